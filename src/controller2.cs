/*
 * Runs a short fruit-only multiplayer level and then loads scene index 3. Start fills the fruit
 * array and starts SpawnWaves. The fields that SpawnWaves needs are assigned after StartCoroutine,
 * which works because the coroutine's first step only waits 2 seconds. Only the PhotonView owner
 * picks the fruit and position, and it broadcasts them through FireGold to every client.
 */
using UnityEngine;
using System.Collections;
using Photon;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using System.Collections.Generic;

public class controller2 : Photon.PunBehaviour
{

    public float spawnWait;
    public float startWait;
    public float waveWait;
    public int score;
    public float timepass;
    public GameObject[] fruits;
    public GameObject gotext;
    public GameObject player_obj;
    public GameObject background_obj;
    public GameObject Denaro;
    public GameObject Mela;
    public GameObject Pera;
    public GameObject Banana;
    public Texture deserto_sprite;
    public Texture composizione4;

    public PhotonView photonView;
    public static controller2 instance;
    public static bool gameOver = false;

    void Awake()
    {
        Debug.Log("awake controller2");
        // Keeps the first controller2 as the static instance and destroys the GameObject of any
        // later one.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Debug.Log("instance not null");
            Destroy(gameObject);
        }
    }
    void Start()
    {
        Debug.Log("start controller2");
        fruits = new GameObject[3];
        fruits[0] = Mela;
        fruits[1] = Banana;
        fruits[2] = Pera;

        gameOver = false;

        // waveWait, gotext and background_obj are set below; SpawnWaves reads them only after its
        // 2-second wait, so they are ready in time.
        StartCoroutine(SpawnWaves());

        score = 0;
        startWait = 1.0f;
        waveWait = 2f;

        background_obj = GameObject.FindGameObjectWithTag("background1");
        background_obj.GetComponent<Renderer>().material.mainTexture = composizione4;
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        background_obj.GetComponent<scroll>().speed = 0.15f;

    }

    void OnJoinedLobby()
    {
        Debug.Log("on joined lobby controller");
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(2);
        gotext.GetComponent<Text>().text = string.Empty;

        // timepass starts at 0 and grows by one frame's deltaTime per wave, so any frame longer
        // than 5 ms ends the loop after one wave; at 60 fps (about 0.0167) exactly one row of
        // fruit is sent.
        while (timepass < 0.005f)
        {
            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position);
            }

            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }

        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        gotext.GetComponent<Text>().text = "livello 3";
        yield return new WaitForSeconds(3f);
        // Loads scene build index 3 through PhotonNetwork after the banner has shown for 3
        // seconds.
        PhotonNetwork.LoadLevel(3);
    }
    
    [PunRPC]
    void FireGold(int fruits_number, Vector3 pos)
    {
        // Spawns ten fruit in a row, 5 units apart along x, each moving at speed 35.
        for (int i = 0; i < 10; i++)
        {
            GameObject ObjectConstruct;
            ObjectConstruct = Instantiate(fruits[fruits_number], pos + new Vector3(5 * i, 0, 0), Quaternion.identity);
            ObjectConstruct.GetComponent<denaro_script>().speed = 35;
        }
    }
    public static void GameOver()
    {
        Debug.Log("controller game over");
        gameOver = true;
        
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        
    }

    /// <summary>
    /// Starts the leave-room sequence unless GameOver has already set the flag.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (!gameOver)
        {
            Debug.Log(" on photon player disconnect = " + otherPlayer.name);
            StartCoroutine(end_on_disconnected());
        }
        
    }
    IEnumerator end_on_disconnected()
    {
        gotext.GetComponent<Text>().text = "other player diconnect";
        yield return new WaitForSeconds(3);
        PhotonNetwork.LeaveRoom(true);
        yield break;
    }

}
