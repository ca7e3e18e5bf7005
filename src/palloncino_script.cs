/*
 * When a Player enters the trigger, this plays the sound, scores through Updatescoreplayer and
 * spawns an explosion that is removed after two seconds. It then drops the parent by turning on
 * its gravity and playing falling through bassotto_palloncino_script, and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;

public class palloncino_script : MonoBehaviour
{
    private Animator animator;
    public ParticleSystem Explosion;
    public AudioSource explosion;

    void Start()
    {
        animator = GetComponentInParent<Animator>();
        // Start replaces any inspector value of explosion with this object's own AudioSource.
        explosion= GetComponent<AudioSource>(); 

        
    }

    void OnTriggerEnter(Collider other)
    {


        if (other.CompareTag("Player"))
        {
            explosion.Play();
            Debug.Log("palloncinooooooooooooo");
            other.GetComponent<player_control>().Updatescoreplayer();
           



            ParticleSystem myExplosionInstance;


            myExplosionInstance = Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(myExplosionInstance.gameObject,2);

            gameObject.transform.parent.GetComponent<Rigidbody>().useGravity = true;
            gameObject.transform.parent.GetComponent<bassotto_palloncino_script>().animator.Play("falling");

            Destroy(gameObject, 0);
        }

    }



}
