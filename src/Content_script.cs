using UnityEngine;
using System.Data;
using System.Text;
using System;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
public class Content_script : MonoBehaviour
{
    public GameObject prefab;
    GameObject spawnedGameObject;
    public Transform contentPanel;
    GameObject player_obj;

    void Start()
    {
        UnityEngine.Debug.Log("start content_script");
        // Null if no object is tagged "Player".
        player_obj = GameObject.FindGameObjectWithTag("Player");
        RefreshDisplay();
      

    }

    public void RefreshDisplay()
    {
        UnityEngine.Debug.Log("Refreshdiplay ");

        // Missing key returns an empty string, giving no records and no items.
        string temp0 = PlayerPrefs.GetString("Scores");
        // Records are separated by ";", and each holds seven ","-separated fields.
        string[] temp1 = temp0.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string count in temp1)
        {

            // RemoveEmptyEntries drops empty fields, shifting the later ones; fewer than seven
            // then throws and stops the loop.
            string[] temp2 = count.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            spawnedGameObject = Instantiate(prefab);
            spawnedGameObject.transform.SetParent(contentPanel);
            spawnedGameObject.transform.localPosition = new Vector3(0, 0, 0);
            Image_script script = spawnedGameObject.GetComponent<Image_script>();
            // Existing items are kept, so each call adds a full copy of every record.
            script.Setup((temp2[0]).ToString(), (temp2[1]).ToString(), (temp2[2]).ToString(), (temp2[3]).ToString(), (temp2[4]).ToString(), (temp2[5]).ToString(), temp2[6]);


      


       } 
    }

    public void delete_score()
    {
        UnityEngine.Debug.Log("delete scores");
        // Wipes every stored score at once; the panel items are removed below.
        PlayerPrefs.SetString("Scores", string.Empty);


        foreach (Transform child in contentPanel.transform)
        {
            Destroy(child.gameObject);

        }

    }
}
