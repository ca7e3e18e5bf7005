/*
 * Polls a server every five seconds while enabled for the current user's notifications, and
 * rebuilds the item list only when the reply differs from the last one. Each poll asks Photon to
 * connect, posts the ID from onesignalmanager.getuserID(), splits the reply into entries and
 * spawns one prefab per entry under contentPanel. The last reply is kept in esistente for the
 * comparison.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.UI;
using System.Linq;//per SequenceEqual()
using UnityEngine.Networking;
using Firebase.Database;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class content_notification_script : MonoBehaviour
{

    public GameObject prefab;
    GameObject spawnedGameObject;
    public Transform contentPanel;

    /// <summary>
    /// This is static, and Start sets it from the object tagged warning.
    /// </summary>
    public static GameObject warning; 
    string[] esistente;
    string notificationURL = "https://duckdogs.example/papero/getallnotification.php";





    void Start()
    {
        UnityEngine.Debug.Log("start content_notification_script");

        warning = GameObject.FindGameObjectWithTag("warning");
        // This is seeded with the single entry "nullo", so the first reply rebuilds the list
        // unless it splits to exactly that one entry.
        esistente = new string[1];
        esistente[0] = "nullo";



    }


void OnEnable()
    {
        UnityEngine.Debug.Log("PrintOnEnable: script was enabled");
        // The first poll runs at once and then repeats every 5 seconds, until OnDisable cancels
        // it.
        InvokeRepeating("getnotification",0,5);
    }



    void OnDisable()
    {
        UnityEngine.Debug.Log("on disable");
        CancelInvoke();
    }

    public void getnotification()
    {
        StartCoroutine(GetallNotification());
    }

    IEnumerator GetallNotification()
    {
        PhotonNetwork.ConnectUsingSettings("0.1");

        WWWForm form = new WWWForm();
        form.AddField("userid", onesignalmanager.getuserID());
        using (UnityWebRequest www = UnityWebRequest.Post(notificationURL, form))
        {
            yield return www.SendWebRequest();

            // On error, both the shown list and esistente stay as they were.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("response1:" + www.downloadHandler.text);
                Debug.Log("response2:" + www.downloadHandler.data);
                string[] lista_id = www.downloadHandler.text.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                // SequenceEqual compares the entries one by one in order, so the same
                // notifications in a different order still count as new.
                if (lista_id.SequenceEqual(esistente))
                    {
                        Debug.Log(" valori uguali............." + lista_id.ToString());
                    }
                else
                     {

                    Debug.Log(" valori nuovi............." + lista_id.ToString());
                    esistente = lista_id;

                    // The old items are taken from this object's own children, while the new ones
                    // are parented to contentPanel.
                    foreach (Transform child in transform)
                    {
                        Destroy(child.gameObject);

                    }

                    foreach (string lista in lista_id)
                    {
                        UnityEngine.Debug.Log("risultato1  nome:" + lista);
                        // Entries are split on ";" and their fields on ",", so the reply "x,1;y,2"
                        // gives Setup("x","1") and Setup("y","2").
                        string[] lista_nome = lista.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        // An entry without both fields is skipped.
                        if (lista_nome.Length < 2) continue;

                        spawnedGameObject = Instantiate(prefab);
                        spawnedGameObject.transform.SetParent(contentPanel);
                        spawnedGameObject.transform.localPosition = new Vector3(0, 0, 0);
                        Image_notification_item_script script = spawnedGameObject.GetComponent<Image_notification_item_script>();
                        script.Setup(lista_nome[0], lista_nome[1]);





                    }



                    
                }




            }




        }



    }






}//class
public class MyClass
{
    public string nome {get; set;}


}
