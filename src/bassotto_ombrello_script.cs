/*
 * Moves the object left at 3 units per second while it sinks 0.1 units per second, plays its
 * sound, and destroys it on a boundary, sotto or sopra trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class bassotto_ombrello_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    GameObject canvas;
    public Animator animator;
    public GameObject gotext;

    void Start()
    {
        // This is assigned in Start, so any value set in the Inspector is replaced.
        speed = 3;
        sound = GetComponent<AudioSource>();
        sound.Play();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");

    }

    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, -0.1f * Time.deltaTime, 0);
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
