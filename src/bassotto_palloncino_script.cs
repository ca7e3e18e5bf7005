/*
 * Moves a balloon left at the Inspector speed while it rises 0.5 units per second, tints its first
 * child's sprite a random colour on start, and destroys it on a boundary, sotto or sopra trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class bassotto_palloncino_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    GameObject canvas;
    public Animator animator;
    public GameObject gotext;

    Color[] colors = new Color[7];

    void Start()
    {
        colors[0] = Color.cyan;
        colors[1] = Color.red;
        colors[2] = Color.green;
        colors[3] = Color.blue;
        colors[4] = Color.yellow;
        colors[5] = Color.magenta;
        colors[6] = Color.white;
        sound = GetComponent<AudioSource>();
        sound.Play();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext");

        // With integer arguments, Random.Range excludes the upper bound, so the index runs from 0
        // to 6 and any of the seven colours can be picked. Child 0 must carry a SpriteRenderer.
        gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = colors[Random.Range(0, colors.Length)];
    }

    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, 0.5f * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("boundary") || other.CompareTag("sotto") || other.CompareTag("sopra"))
        {
            Destroy(gameObject);
        }

    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }
}
