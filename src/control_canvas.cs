/*
 * Holds a static UI Text reference, gotext, alongside empty Awake and GameOver methods.
 */
using UnityEngine;
using System.Collections.Generic; //work with list
using UnityEngine.SceneManagement;

public class control_canvas : MonoBehaviour
{
    public static UnityEngine.UI.Text gotext;

    void Awake()
    {
    }

    void GameOver()
    {
    }
}
