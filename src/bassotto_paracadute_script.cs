/*
 * Moves the object left at 5 units per second while it falls 0.5 units per second, plays its
 * sound, and destroys it on a boundary, sotto or sopra trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class bassotto_paracadute_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    GameObject canvas;
    public Animator animator;
    public GameObject gotext;

    void Start()
    {
        // This replaces any Inspector value each time the object starts.
        speed = 5;
        sound = GetComponent<AudioSource>();
        sound.Play();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
    }

    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, -0.5f * Time.deltaTime, 0);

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
