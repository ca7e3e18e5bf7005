/*
 * Runs a timed multiplayer level that spawns enemies and fruit in phases and changes the
 * background texture between phases. Start fills the enemy and fruit lookup arrays, spawns the
 * local player over the network, and launches two coroutines. SpawnWaves drives the phases and
 * SpawnGold adds extra fruit. Both coroutines share waveWait and let only the PhotonView owner
 * pick random indices and positions. That owner broadcasts the choices through the Fire,
 * FireTerra, FireGold and FireGoldRandom RPCs, so every client creates matching local copies. The
 * static gameOver flag stops the disconnect handler once GameOver has run.
 */
using UnityEngine;
using System.Collections;
using Photon;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using System.Collections.Generic;

public class controller : Photon.PunBehaviour
{
    public GameObject[] enemies;
    public GameObject dog;
    public GameObject dog_skate_still;
    public GameObject bassotto_running;
    public GameObject bassotto_palloncino;
    public GameObject bassotto_razzo;
    public GameObject bassotto_paracadute_new;
    public GameObject bassotto_ombrello;
    public GameObject bassotto_skate;
    public GameObject bassotto_auto;
    public GameObject acquilotto;
    public GameObject uccelletto_piccolo;
    public GameObject uccelletto_blu;
    public GameObject[] fruits;
    public GameObject Mela;
    public GameObject Pera;
    public GameObject Banana;
    public float startWait;
    /// <summary>
    /// Delay in seconds before SpawnGold starts its loop; assigned in Start.
    /// </summary>
    float startWaitGold;
    public float acquilotto_speed;
    public float waveWait;
    /// <summary>
    /// Phase clock: each wave adds one frame's Time.deltaTime, not the seconds waited, so at 60 fps
    /// (about 0.0167 per wave) reaching 0.5 takes roughly 30 waves.
    /// </summary>
    public float timepass;
    public GameObject gotext;
    public GameObject background_obj;
    public Texture deserto_sprite;
    public Texture composizione4;
    public Texture cityscape;
    bool offline;
    PhotonView photonView;
    public static controller instance;
    private AudioSource audio;
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads; Start
    /// resets it.
    /// </summary>
    public static bool gameOver = false;

    void Awake()
    {
        // Keeps the first controller as the static instance and destroys the GameObject of any
        // later one.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        audio = GetComponent<AudioSource>();
        if (NetworkManager.UseMusic)
        {
            audio.Play();
        }
        Debug.Log("music:" + NetworkManager.UseMusic);
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        // Index layout matters to SpawnWaves: indices 0 to 6 are the airborne picks used with
        // Fire, and 7 to 11 are the ground picks used with FireTerra.
        enemies = new GameObject[12];
        enemies[0] = acquilotto;
        enemies[1] = bassotto_palloncino;
        enemies[2] = bassotto_razzo;
        enemies[3] = bassotto_paracadute_new;
        enemies[4] = uccelletto_piccolo;
        enemies[5] = uccelletto_blu;
        enemies[6] = bassotto_ombrello;
        enemies[7] = dog;
        enemies[8] = bassotto_running;
        enemies[9] = bassotto_skate;
        enemies[10] = bassotto_auto;
        enemies[11] = dog_skate_still;
        fruits = new GameObject[3];
        fruits[0] = Mela;
        fruits[1] = Banana;
        fruits[2] = Pera;

        // Resets the static flag left over from an earlier game in the same session.
        gameOver = false;
        background_obj = GameObject.FindGameObjectWithTag("background1");
        background_obj.GetComponent<Renderer>().material.mainTexture = composizione4;

        // Each client spawns its own networked player at a random spot with x between -20 and 0
        // and y between 0 and 20.
        PhotonNetwork.Instantiate("Player_giallo", new Vector3(Random.Range(-20f, 0f), Random.Range(0f, 20f), 0), Quaternion.identity, 0);
        timepass = 0f;

        // These are assigned before the coroutines start, because each coroutine reads its delay
        // on its first step, which runs inside StartCoroutine.
        startWait = 5f;
        startWaitGold = 20f;
        waveWait = 7f;
        acquilotto_speed = 8f;

        StartCoroutine(SpawnWaves());
        StartCoroutine(SpawnGold());

    }

    void OnJoinedLobby()
    {    
        
    }

    /// <summary>
    /// Adds one fruit per waveWait seconds, forever, on top of what SpawnWaves spawns, after a
    /// first delay of startWaitGold seconds.
    /// </summary>
    IEnumerator SpawnGold()
    {
        yield return new WaitForSeconds(startWaitGold);
        while(true)
        {
            var pv = PhotonView.Get(this);
            // Only the owner of this PhotonView chooses the index and position, and RPC with
            // PhotonTargets.All runs FireGold on every client, the sender included, so each client
            // sees the same fruit.
            if (pv.isMine)
            {
                Vector3 position2 = new Vector3(Random.Range(40, 90), Random.Range(5, 30), 0);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position2);
            }
            
            yield return new WaitForSeconds(waveWait);
        }
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        // First phase: air enemies 1 to 3 plus ground enemies 7 to 9, with the wave delay
        // shrinking toward 2 seconds.
        while (timepass < 0.5f)
        {
            //velocità iniziale nemici
            bassotto_razzo.GetComponent<bassotto_razzo_script>().speed = 20f;
            bassotto_palloncino.GetComponent<bassotto_palloncino_script>().speed = 5f;
            bassotto_running.GetComponent<bassotto_running_script>().speed = 10f;

            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(38, 50), Random.Range(20, 30), 0);
                Vector3 position01 = new Vector3(Random.Range(38, 50), 0, 0);
                // Integer Random.Range excludes its maximum, so (1, 4) yields 1, 2 or 3 and (7,
                // 10) yields 7, 8 or 9.
                int randomEnemy = Random.Range(1, 4);
                int randomEnemyTerra = Random.Range(7, 10);
                pv.RPC("Fire", PhotonTargets.All, randomEnemy, position);
                pv.RPC("FireTerra", PhotonTargets.All, randomEnemyTerra, position01);
            }
            
            // Shrinks the delay by two frames' worth per wave; at 60 fps that is about 0.033 s, so
            // 7 s takes about 150 waves to reach the floor.
            if (waveWait > 2f)
            {
                waveWait -= 2f * Time.deltaTime;
            }
            else
            {
                waveWait = 2f;
            }
            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }
        // Shows a fruit banner for 3 seconds between phases, fetching the text object again by
        // tag.
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        gotext.GetComponent<Text>().text = "...Some Fruits..";
        yield return new WaitForSeconds(3);
        gotext.GetComponent<Text>().text = string.Empty;
        // Fruit-only phase: each wave sends a row of ten fruit, and waveWait is left unchanged.
        while (timepass < 0.57f)
        {

            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("FireGoldRandom", PhotonTargets.All, randomfruits, position2);
            }

            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }


        // Desert phase: air picks widen to 0 to 4, fruit joins each wave, and the delay floor
        // becomes 3 seconds.
        background_obj.GetComponent<Renderer>().material.mainTexture = deserto_sprite;
        while (timepass < 1f)
        {
            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(38, 50), Random.Range(20, 30), 0);
                Vector3 position01 = new Vector3(Random.Range(38, 50), 0, 0);
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomEnemy = Random.Range(0, 5);
                int randomEnemyTerra = Random.Range(7, 10);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("Fire", PhotonTargets.All, randomEnemy, position);
                pv.RPC("FireTerra", PhotonTargets.All, randomEnemyTerra, position01);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position2);
            }
            
            // Any value at or below 3, including the 2 left over from the first phase, is set back
            // to 3.
            if (waveWait > 3f)
            {
                waveWait -= 2f * Time.deltaTime;
            }
            else
            {
                waveWait = 3f;
            }
            timepass += Time.deltaTime;
            // Eagle speed grows with the phase clock: with acquilotto_speed 8 and timepass 0.6,
            // new copies get 8 + 1.2 = 9.2.
            acquilotto.GetComponent<acquilotto_script>().speed = acquilotto_speed + 2*timepass;

            yield return new WaitForSeconds(waveWait);

        }
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        gotext.GetComponent<Text>().text = "...Some Fruits..";
        yield return new WaitForSeconds(3);
        gotext.GetComponent<Text>().text = string.Empty;
        while (timepass < 1.08f)
        {

            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("FireGoldRandom", PhotonTargets.All, randomfruits, position2);
            }

            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }

        // City phase: air picks 0 to 5 and ground picks 7 to 10.
        background_obj.GetComponent<Renderer>().material.mainTexture = cityscape;

        while (timepass < 1.6f)
        {
            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(38, 50), Random.Range(20, 30), 0);
                Vector3 position01 = new Vector3(Random.Range(38, 50), 0, 0);
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomEnemy = Random.Range(0, 6);
                int randomEnemyTerra = Random.Range(7, 11);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("Fire", PhotonTargets.All, randomEnemy, position);
                pv.RPC("FireTerra", PhotonTargets.All, randomEnemyTerra, position01);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position2);
            }
            if (waveWait > 3f)
            {
                waveWait -= 2f * Time.deltaTime;
            }
            else
            {
                waveWait = 3f;
            }
            timepass += Time.deltaTime;
            acquilotto.GetComponent<acquilotto_script>().speed = acquilotto_speed + 2 * timepass;

            yield return new WaitForSeconds(waveWait);

        }

        // Second fruit-only phase, ending when timepass reaches 1.68.
        while (timepass < 1.68f)
        {

            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("FireGoldRandom", PhotonTargets.All, randomfruits, position2);
            }

            timepass += Time.deltaTime;

            yield return new WaitForSeconds(waveWait);
        }

        // Endless final phase on the first background, using the full ranges: air 0 to 6 and
        // ground 7 to 11.
        background_obj.GetComponent<Renderer>().material.mainTexture = composizione4;

        while (true)
        {
            var pv = PhotonView.Get(this);
            if (pv.isMine)
            {
                Vector3 position = new Vector3(Random.Range(38, 50), Random.Range(20, 30), 0);
                Vector3 position01 = new Vector3(Random.Range(38, 50), 0, 0);
                Vector3 position2 = new Vector3(Random.Range(40, 60), Random.Range(5, 30), 0);
                int randomEnemy = Random.Range(0, 7);
                int randomEnemyTerra = Random.Range(7, 12);
                int randomfruits = Random.Range(0, fruits.Length);
                pv.RPC("Fire", PhotonTargets.All, randomEnemy, position);
                pv.RPC("FireTerra", PhotonTargets.All, randomEnemyTerra, position01);
                pv.RPC("FireGold", PhotonTargets.All, randomfruits, position2);
            }

            if (waveWait > 3f)
            {
                waveWait -= 2f * Time.deltaTime;
            }
            else
            {
                waveWait = 3f;
            }
            timepass += Time.deltaTime;
            acquilotto.GetComponent<acquilotto_script>().speed = acquilotto_speed + 2 * timepass;

            yield return new WaitForSeconds(waveWait);

        }

    }
    
    
    /// <summary>
    /// Runs on every client and creates a plain local copy with Instantiate, so each client owns
    /// its own enemy at the broadcast position; an index outside enemies throws.
    /// </summary>
    [PunRPC]
    void Fire(int enemy_number, Vector3 pos)
    {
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
        // Makes a single fruit moving left at speed 7.
        ObjectConstruct = Instantiate(fruits[fruits_number], pos, Quaternion.identity);
        ObjectConstruct.GetComponent<denaro_script>().speed = 7;
    }

    [PunRPC]
    void FireGoldRandom(int fruits_number, Vector3 pos)
    {
        // Builds a row of ten fruit spaced 5 units apart along x; from pos.x 40 the copies sit at
        // 40, 45 and so on up to 85, all moving at speed 35.
        for (int i = 0; i < 10; i++)
        {
            GameObject ObjectConstruct;
            ObjectConstruct = Instantiate(fruits[fruits_number], pos + new Vector3(5 * i, 0, 0), Quaternion.identity);
            ObjectConstruct.GetComponent<denaro_script>().speed = 35;
        }
    }

    /// <summary>
    /// Static, so it can be called without the instance; it only sets the flag and changes physics
    /// settings.
    /// </summary>
    public static void GameOver()
    {
        Debug.Log("game over");
        gameOver = true;
        // Turns off collisions between layer 8 and layers 10 and 9; this is a global physics
        // setting that stays in force after the scene changes.
        Physics.IgnoreLayerCollision(8, 10, true);
        Physics.IgnoreLayerCollision(8, 9, true);

    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        
    }


    /// <summary>
    /// A disconnect after GameOver is ignored; otherwise the room is left through
    /// end_on_disconnected.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (!gameOver)
        {
            Debug.Log(" on photon player disconnect = " + otherPlayer.name);
            StartCoroutine(end_on_disconnected());
        }
        
    }
    /// <summary>
    /// Waits 3 seconds, shows the disconnect message for 3 more, then leaves the room.
    /// </summary>
    IEnumerator end_on_disconnected()
    {
        yield return new WaitForSeconds(3);
        gotext.GetComponent<Text>().text = "other player diconnect";
        yield return new WaitForSeconds(3);
        PhotonNetwork.LeaveRoom(true);
        yield break;
    }

}
