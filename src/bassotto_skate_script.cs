/*
 * Moves the object left at a fixed 10 units per second, destroys it on a boundary, sotto or sopra
 * trigger, and syncs its position over Photon.
 */
using UnityEngine;
using System.Collections.Generic; //work with list
public class bassotto_skate_script : MonoBehaviour
{
    public float speed;
    public AudioSource sound;
    GameObject canvas;
    Animator animator;
    public GameObject gotext;

    void Start()
    {
        speed = 10;
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext");

    }

    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, 0, 0);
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
        // Sending and receiving must stay matched in order and type: one Vector3 per
        // serialization.
        if (stream.isWriting)
            stream.SendNext(transform.position);
        else
            transform.position = (Vector3)stream.ReceiveNext();
    }
}
