/*
 * Moves the object left along its own x axis at speed units per second, plays its sound on start,
 * and destroys it when it touches a collider tagged boundary, sotto or sopra.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class acquilotto_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    Animator animator;
    public GameObject gotext;


    void Start()
    {
        sound = GetComponent<AudioSource>();
        sound.Play();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext");
    }

    void Update()
    {
        // Speed comes from the Inspector, since Start does not set it.
        transform.Translate(-speed * Time.deltaTime, 0 * Time.deltaTime, 0);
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
