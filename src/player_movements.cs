/*
 * Steers the avatar from touch input only on the client that owns its PhotonView, and does it in
 * FixedUpdate so forces line up with physics steps. A touch to the right of the avatar in world x
 * pushes it right and up, a touch to the left pushes it left and up, and the flap sound plays only
 * on the frame a touch begins.
 */
using UnityEngine;
using Photon;

public class player_movements : Photon.PunBehaviour
{
    public float speed;
    public AudioClip sound_fly;
    public AudioSource sound_dead;
    private Rigidbody rb;
    public GameObject scritta;
    public GameObject testa_obj;
    private AudioSource audio;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        speed = 70f;
        audio = GetComponent<AudioSource>();


    }

    void FixedUpdate()
    {
        if (photonView.isMine)
        {
            InputMovement();
        }
    }

    /// <summary>
    /// With speed 70, each physics step adds a vertical force of 21 and a horizontal force of ±10;
    /// a touch at exactly the avatar's x adds nothing.
    /// </summary>
    void InputMovement()
    {

        if (Input.touchCount > 0)
        {
            Vector3 m1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            if (Input.touchCount > 0 && m1.x > transform.position.x)
            {
                rb.AddForce(10.0f, 0.3f * speed, 0f);
                audio.clip = sound_fly;
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    audio.Play();
                }
            }
            else if (Input.touchCount > 0 && m1.x < transform.position.x)
            {
                rb.AddForce(-10.0f, 0.3f * speed, 0f);
                audio.clip = sound_fly;
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    audio.Play();
                }
            }
        }
    }
}
