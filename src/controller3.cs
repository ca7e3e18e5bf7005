/*
 * Runs an endless multiplayer level that spawns enemies and fruit in waves whose delay starts at 9
 * seconds and falls to a floor of 3. Start fills the fruit and enemy lookup arrays, starts
 * SpawnWaves, and then sets waveWait, the background texture and the background scroll speed.
 * Those assignments reach SpawnWaves in time because the coroutine's first step stops at a
 * 2-second wait. Only the PhotonView owner picks random indices and positions, and it broadcasts
 * them through the Fire, FireTerra and FireGold RPCs, so each client makes matching local copies.
 */
using UnityEngine;
using System.Collections;
using Photon;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using System.Collections.Generic;

public class controller3 : Photon.PunBehaviour
{

    public float spawnWait;
    public float startWait;
    public float waveWait;
    public int score;
    public float timepass;
    public GameObject[] enemies;
    public GameObject[] fruits;
    public GameObject dog;
    public GameObject bassotto_running;
    public GameObject bassotto_palloncino;
    public GameObject bassotto_razzo;
    public GameObject bassotto_skate;
    public GameObject bassotto_paracadute;
    public GameObject acquilotto;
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
    public static controller3 instance;
    public static bool gameOver = false;

    void Awake()
    {
        Debug.Log("awake controller3");
        // Keeps the first controller3 as the static instance and destroys the GameObject of any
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
        Debug.Log("start controller3");
        fruits = new GameObject[3];
        fruits[0] = Mela;
        fruits[1] = Banana;
        fruits[2] = Pera;

        // Indices 3 and 7 both refer to bassotto_paracadute; SpawnWaves picks air enemies from 0
        // to 3 and ground enemies from 4 to 5.
        enemies = new GameObject[8];
        enemies[0] = acquilotto;
        enemies[1] = bassotto_palloncino;
        enemies[2] = bassotto_razzo;
        enemies[3] = bassotto_paracadute;
        enemies[4] = dog;
        enemies[5] = bassotto_running;
        enemies[6] = bassotto_skate;
        enemies[7] = bassotto_paracadute;

        gameOver = false;

        // Runs SpawnWaves up to its 2-second wait, so its speed settings take effect before the
        // fields below are assigned.
        StartCoroutine(SpawnWaves());

        score = 0;
        startWait = 1.0f;
        // Read by SpawnWaves only after its 2-second wait, so this value is used from the first
        // wave on.
        waveWait = 9f;

        background_obj = GameObject.FindGameObjectWithTag("background1");
        background_obj.GetComponent<Renderer>().material.mainTexture = composizione4;
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        background_obj.GetComponent<scroll>().speed = 0.1f;
    }

    void OnJoinedLobby()
    {
        Debug.Log("on joined lobby controller");
    }

    IEnumerator SpawnWaves()
    {
        // Fetches the text object itself because this code runs inside StartCoroutine, before
        // Start assigns gotext.
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        gotext.GetComponent<Text>().text = string.Empty;
        
        // Sets speed on the referenced objects that Instantiate copies, so every copy made in this
        // level starts with these speeds.
        bassotto_razzo.GetComponent<bassotto_razzo_script>().speed = 25f;
        bassotto_palloncino.GetComponent<bassotto_palloncino_script>().speed = 10f;
        bassotto_running.GetComponent<bassotto_running_script>().speed = 15f;

        yield return new WaitForSeconds(2);

        while (true)
        {
            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(38, 50), Random.Range(20, 30), 0);
                Vector3 position01 = new Vector3(Random.Range(38, 50), 0, 0);
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                // Integer Random.Range excludes its maximum: air picks are 0 to 3, ground picks
                // are 4 (dog) or 5 (bassotto_running).
                int randomEnemy = Random.Range(0, 4);
                int randomEnemyTerra = Random.Range(4, 6);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("Fire", PhotonTargets.All, randomEnemy, position);
                pv.RPC("FireTerra", PhotonTargets.All, randomEnemyTerra, position01);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position2);
            }
            // Shrinks the delay by 2 times the frame delta per wave; at 60 fps, about 0.033 s each
            // wave from 9 s, so reaching 3 s takes about 180 waves.
            if (waveWait > 3f)
            {
                waveWait -= 2f * Time.deltaTime;
            }
            else
            {
                waveWait = 3f;
            }
            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }
    }
    
    [PunRPC]
    void Fire(int enemy_number, Vector3 pos)
    {
        // Runs on every client and creates a plain local copy of the chosen enemy at the broadcast
        // position.
        Instantiate(enemies[enemy_number], pos, Quaternion.identity);
    }

    [PunRPC]
    void FireTerra(int enemyTerra_number, Vector3 posTerra)
    {
        Instantiate(enemies[enemyTerra_number], posTerra, Quaternion.identity);
    }

    [PunRPC]
    void FireGold(int fruits_number, Vector3 pos)
    {
        GameObject ObjectConstruct;
        ObjectConstruct = Instantiate(fruits[fruits_number], pos, Quaternion.identity);
        // Fruit in this level moves at speed 15.
        ObjectConstruct.GetComponent<denaro_script>().speed = 15;
    }


    public static void GameOver()
    {
        Debug.Log("game over");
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
