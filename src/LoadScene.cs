/*
 * Loads the scene with the given build index, replacing the open scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {

	public void start_scene(int SceneIndex){

		SceneManager.LoadScene (SceneIndex);

	}
}
