using UnityEngine;
using UnityEngine.UI;

public class scoretext_script : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Keeps the score text object across scene loads.
        DontDestroyOnLoad(this);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
