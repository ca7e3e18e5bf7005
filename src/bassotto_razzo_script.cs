/*
 * Moves the object left at the Inspector speed, plays its sound at half pitch, blanks the text of
 * the object tagged gameovertext1, and destroys it on a boundary, sotto or sopra trigger.
 */
using UnityEngine;
using System.Collections.Generic; //work with list

public class bassotto_razzo_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    GameObject canvas;
    Animator animator;
    public GameObject gotext;

    void Start()
    {
        sound = GetComponent<AudioSource>();
        sound.pitch = 0.5f;
        sound.Play();
        animator = GetComponent<Animator>();
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        // This needs an object tagged gameovertext1 with a UI Text, or Start throws here.
        gotext.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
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
        
    }
}
