/*
 * Empty component; its per-frame Update does nothing at all.
 */
using UnityEngine;

public class gameover_script : MonoBehaviour
{

	void Update () {
	   
	}
}
