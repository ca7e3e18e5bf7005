using UnityEngine;

/// <summary>
/// player_control switches between the walk and fly animations on triggers tagged "strada". This
/// component does nothing by itself.
/// </summary>
public class strada_script : MonoBehaviour {
    Animator animator;
     
	// Use this for initialization
	void Start () {
		
       
	}
 	
}
