/*
 * Moves the object left at the Inspector speed, destroys it on a boundary, sotto or sopra trigger,
 * and syncs its position over Photon. It fetches its AudioSource but does not play it.
 */
using UnityEngine;
using System.Collections.Generic; //work with list
public class bassotto_running_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    GameObject canvas;
    Animator animator;
    public GameObject gotext;

    void Start()
    {
        sound = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
    }

    void Update()
    {

        transform.Translate(-speed * Time.deltaTime, 0, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("boundary") || other.CompareTag("sotto") || other.CompareTag("sopra"))
            Destroy(gameObject);

    }

  void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The writing side sends the position, and the reading side sets its own position to the
        // received value.
        if (stream.isWriting)
            stream.SendNext(transform.position);
        else
            transform.position = (Vector3)stream.ReceiveNext();

    }
}
