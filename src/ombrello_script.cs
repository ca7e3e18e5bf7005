/*
 * When a Player enters the trigger, this plays the sound, scores through Updatescoreplayer and
 * spawns explosion particles. It then drops the grandparent object by turning on its gravity and
 * playing bassotto_ombrello_fall, and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;

public class ombrello_script : MonoBehaviour
{
    private Animator animator;
    public ParticleSystem Explosion;
    public AudioSource explosion;

    void Start()
    {
        animator = GetComponentInParent<Animator>();
        explosion= GetComponent<AudioSource>();
        

        
    }

    void OnTriggerEnter(Collider other)
    {


        if (other.CompareTag("Player"))
        {
            explosion.Play();
            Debug.Log("paracadute");
            other.GetComponent<player_control>().Updatescoreplayer();
           




            Instantiate(Explosion, transform.position, Quaternion.identity);

            // Assumes this object sits two levels below the object that holds the Rigidbody and
            // bassotto_ombrello_script.
            gameObject.transform.parent.parent.GetComponent<Rigidbody>().useGravity = true;
            gameObject.transform.parent.parent.GetComponent<bassotto_ombrello_script>().animator.Play("bassotto_ombrello_fall");
            Destroy(gameObject, 0);
        }

    }



}
