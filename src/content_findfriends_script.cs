/*
 * Fills a friend-search list from a server. Each time the script is enabled it loads all players,
 * and GetNameUsers reruns the query for typed text. GetPlayers requests the URL with the escaped
 * name, splits the reply into entries, and spawns one prefab per entry under contentPanel, handing
 * each its two fields. Before a load, the old items are removed from this object's own children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.UI;
public class content_findfriends_script : MonoBehaviour {

    public GameObject prefab;
    GameObject spawnedGameObject;
    public Transform contentPanel;
    WWW hs_get;
    /// <summary>
    /// This ends in "?", so GetPlayers can append "name=" and the escaped search text.
    /// </summary>
    public string getplayerURL = "https://duckdogs.example/papero/getusers.php?" ;

    void Start()
    {
        UnityEngine.Debug.Log("start content_findfriends_script");
      


    }


    void OnEnable()
    {
        UnityEngine.Debug.Log("script was enabled");
        StartCoroutine(GetPlayers("all"));


    }

    IEnumerator GetPlayers(string value)
    {
        UnityEngine.Debug.Log("getplayer");


        // EscapeDataString keeps spaces and symbols from breaking the query; for example, "a b"
        // becomes "a%20b".
        string getplayerURL1 = getplayerURL + "name=" + Uri.EscapeDataString(value);

        UnityEngine.Debug.Log("url  :" + getplayerURL1);
        hs_get = new WWW(getplayerURL1);

        yield return hs_get;

        // On error nothing is cleared here, though GetNameUsers clears the list before it starts a
        // request.
        if (hs_get.error != null)
        {
            print("There was an error getting the players: " + hs_get.error);
        }
        else
        {

            UnityEngine.Debug.Log("risultato lista :" + hs_get.text);
           //pulisce la lista vecchia

            string[] lista_id = hs_get.text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);

            }

            // Entries are separated by "," and each has the form "first;second", so the reply
            // "a1;foo,b2;bar" spawns two items.
            foreach (string lista in lista_id)
            {
                UnityEngine.Debug.Log("risultato  nome:" + lista);
                string[] lista_nome = lista.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // An entry without both fields is skipped.
                if (lista_nome.Length < 2) continue;

                spawnedGameObject = Instantiate(prefab);
                spawnedGameObject.transform.SetParent(contentPanel);
                spawnedGameObject.transform.localPosition = new Vector3(0, 0, 0);
                Image_friend_item_script script = spawnedGameObject.GetComponent<Image_friend_item_script>();
                script.Setup(lista_nome[0], lista_nome[1]);



            }
            



        }

    }

    public void GetNameUsers(string value)

    {
        // Only the newest search runs: an earlier request still pending would read hs_get after
        // this one has replaced it.
        StopAllCoroutines();
        // Only empty or whitespace-only text falls back to "all". Any other value is sent
        // untrimmed, so " bob " is searched with its spaces.
        if (value.Trim().Length > 0)
        {
            UnityEngine.Debug.Log("value =" + value);
            //unity elimina i prefab di content e fa la query

            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);

            }


            StartCoroutine(GetPlayers(value));
        }

        else
        {
            

            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);

            }

            StartCoroutine(GetPlayers("all"));
         
        }
    }
}//class end
