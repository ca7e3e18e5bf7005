/*
 * Shows the score list saved on the device. RefreshDisplay reads the PlayerPrefs string under
 * "Scores" and spawns one prefab item per record, while delete_score blanks that string and
 * destroys the shown items. Start runs one refresh, and later calls add items without removing the
 * earlier ones.
 */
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
        player_obj = GameObject.FindGameObjectWithTag("Player");
        RefreshDisplay();
      

    }

    public void RefreshDisplay()
    {
        UnityEngine.Debug.Log("Refreshdiplay ");

        string saved_scores = PlayerPrefs.GetString("Scores");
        // Records are split on ";" and fields on ",". Each record needs at least seven fields, and
        // because empty entries are dropped, "a,,b" yields only two fields. A missing key gives no
        // records.
        string[] records = saved_scores.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string record in records)
        {

            string[] fields = record.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            spawnedGameObject = Instantiate(prefab);
            spawnedGameObject.transform.SetParent(contentPanel);
            spawnedGameObject.transform.localPosition = new Vector3(0, 0, 0);
            Image_script script = spawnedGameObject.GetComponent<Image_script>();
            script.Setup(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6]);


      


       } 
    }

    public void delete_score()
    {
        UnityEngine.Debug.Log("delete scores");
        PlayerPrefs.SetString("Scores", string.Empty);


        foreach (Transform child in contentPanel.transform)
        {
            Destroy(child.gameObject);

        }

    }
}
