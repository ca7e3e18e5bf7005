/*
 * Moves a collectible fruit or coin leftward while spinning it. On touching a Player it plays its
 * sound and adds to that player's score. It removes itself at boundary, top or bottom triggers.
 */
using UnityEngine;

public class denaro_script : MonoBehaviour
{
    public float speed;
    public int score;
    public GameObject score_obj;
    public GameObject player_obj;
    public AudioSource sound;
    // Use this for initialization
    void Start()
    {
        sound = GetComponent<AudioSource>();
        player_obj = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {


        // Translate uses local space, and the spin below is around the local x axis, which leaves
        // local x unchanged, so the object keeps moving in a straight line at speed units per
        // second.
        transform.Translate(-speed * Time.deltaTime, 0 * Time.deltaTime, 0f);
        transform.Rotate(Vector3.right, 30 * Time.deltaTime);
    }
    void OnTriggerEnter(Collider other)
    {

        // Touching the player needs a player_control component on the other collider; the object
        // stays for 0.1 s after the score call.
        if (other.CompareTag("Player"))
        {
            Debug.Log("trigger denaro collide");
            sound.Play();
            other.GetComponent<player_control>().Updatescoreplayer();
            Destroy(gameObject, 0.1f);

        }
        // Boundary, top and bottom triggers remove the object at once.
        if (other.CompareTag("boundary") || other.CompareTag("sotto") || other.CompareTag("sopra"))
        {
            Destroy(gameObject);
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
       
    }
    public void setSpeed(float Newspeed)
    {
        speed = Newspeed;
    }

}
