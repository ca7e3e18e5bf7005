/*
 * When a collider tagged denaro enters, plays the parent Animator's eat state and sets its fly
 * trigger.
 */
using UnityEngine;

public class boxcollider_script : MonoBehaviour {


  Animator animator;

	// Use this for initialization
	void Start () {
     animator = GetComponentInParent<Animator>();

        
	}
	
	
    void OnTriggerEnter(Collider other)
    

        {
      if (other.tag == "denaro")
        {
            animator.Play("eat");
            animator.SetTrigger("fly");

        }


    }
}
