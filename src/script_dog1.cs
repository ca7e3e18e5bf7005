/*
 * Moves an obstacle left at 10 units per second, plays its sound and empties the game-over label
 * on spawn. Every trigger contact is logged, but only boundary, sotto or sopra tags destroy it.
 * Unlike script_dog it has no Photon serialize callback, so its position is never streamed.
 */
using UnityEngine;
using UnityEngine.UI;

public class script_dog1 : MonoBehaviour {
    public float speed;
    public AudioSource sound;
	// Use this for initialization
    GameObject canvas;
    Animator animator;
    public GameObject gotext;

	void Start () {
        speed = 10f;
        sound = GetComponent<AudioSource>();
        sound.Play();
        animator = GetComponent<Animator>();
        
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        gotext.GetComponent<Text>().text = "";
    }
	
	// Update is called once per frame
	void Update () {
        // Movement is scaled by deltaTime, so the speed holds at any frame rate.
        transform.Translate(-speed * Time.deltaTime, 0f, 0f);
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("dog collide");
        if (other.CompareTag("boundary") || other.CompareTag("sotto") || other.CompareTag("sopra"))
        {
            Destroy(gameObject);
        }
    }
}
