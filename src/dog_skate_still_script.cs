/*
 * Moves a ground enemy to the left at a fixed speed and destroys it when it touches a trigger
 * tagged boundary, sotto or sopra.
 */
using UnityEngine;

public class dog_skate_still_script : MonoBehaviour
{

    public float speed;
    public AudioSource sound;
    private GameObject canvas;
    private Animator animator;
    public GameObject gotext;

    // Use this for initialization
    void Start()
    {
        // Overrides any value set in the Inspector, so every copy moves at 10 units per second.
        speed = 10;
        animator = GetComponent<Animator>();
        // Looks up the tag gameovertext, which is not the gameovertext1 tag used by the
        // controllers.
        gotext = GameObject.FindGameObjectWithTag("gameovertext");
    }

    // Update is called once per frame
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
