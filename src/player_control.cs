/*
 * Drives one networked player avatar. On start, the owning client sends buffered RPCs for its
 * colour, head style and photo, while every copy sets collision layers, the score text and an
 * interstitial ad. A layer-9 trigger ends the game for the owner, which sends a death message to
 * all copies and a win message to the others; each side writes a match record to PlayerPrefs.
 * event_endplay then shows the ad and either leaves the room (offline) or opens the chat panel,
 * whose exit button makes every client leave. OnLeftRoom waits for the disconnect from the room,
 * destroys the avatar and reloads scene 0.
 */
using System.Collections;
using GoogleMobileAds.Api;
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using GoogleMobileAds;
using System.Collections.Generic;
using Photon;

public class player_control : Photon.PunBehaviour
{
    public float speed;

    public AudioSource sound_dead;
    SphereCollider collider;
    Rigidbody rb;
    Animator animator;
    GameObject score_obj;
    GameObject gotext;
    BoxCollider box_collider;
    public GameObject testa_obj;
    public GameObject corpo_obj;
    public GameObject mask_papero;
    public int color_testa;
    private string enemyName;
    private int enemyScore;
    /// <summary>
    /// Filled in Awake with 7 entries, so colour indices 0 to 6 are valid.
    /// </summary>
    public Color[] colors;
    public GameObject scritta;
    public GameObject photo;
    private Sprite sprite_photo;
    GameObject messaggiotesto;
    InputField inputfieldmessage;
    GameObject chatpaneldralavex_obj;

    void Awake()
    {
        score_obj = GameObject.FindGameObjectWithTag("score");
        messaggiotesto = GameObject.Find("TextMessage");
        chatpaneldralavex_obj = GameObject.Find("ChatPanelDralavex");
        animator = GetComponent<Animator>();
        // Keeps the avatar's GameObject across scene loads; OnLeftRoom destroys it explicitly.
        DontDestroyOnLoad(this);
        colors = new Color[7];
        colors[0] = Color.cyan;
        colors[1] = Color.red;
        colors[2] = Color.green;
        colors[3] = Color.blue;
        colors[4] = Color.yellow;
        colors[5] = Color.magenta;
        colors[6] = Color.white;
    }


    // Use this for initialization
    void Start()
    {
        // 1 means won; only the losing owner sets it to 0, and it is written as the last field of
        // the scoreboard record.
        winner = 1;
        if (photonView.isMine)
        {
            scritta.GetComponent<TextMesh>().text = PhotonNetwork.playerName;
            // AllBuffered also delivers the colour, head and photo calls to clients that join
            // later.
            photonView.RPC("customize_player_color", PhotonTargets.AllBuffered, NetworkManager.color_index);
            //controlla che esista la foto
            if (NetworkManager.UseYuorFace && System.IO.File.Exists(Application.persistentDataPath + "/profilo/" + "AvatarPhoto.png"))
            {
                photonView.RPC("customize_testa", PhotonTargets.AllBuffered, NetworkManager.UseYuorFace);
                // The photo sent is the in-memory NetworkManager.texture1 re-encoded as PNG, while
                // the check above only tests that the saved file exists.
                var bytes1 = NetworkManager.texture1.EncodeToPNG();
                photonView.RPC("get_photo_player", PhotonTargets.AllBuffered, bytes1);
            }
            else
            {
                photonView.RPC("customize_testa", PhotonTargets.AllBuffered, false);
            }
        }
        else
        {
            // Copies not owned here show the nickname of the first entry in otherPlayers, which in
            // a two-player room is the opponent.
            scritta.GetComponent<TextMesh>().text = PhotonNetwork.otherPlayers[0].NickName;
        }
        speed = 70f;
        collider = GetComponent<SphereCollider>();
        rb = GetComponent<Rigidbody>();
        PhotonNetwork.player.SetScore(0);
        firstScore();
        gotext = GameObject.FindGameObjectWithTag("gameovertext1");
        box_collider = GetComponent<BoxCollider>();
        // Collision-ignore settings are global and the death handlers turn them on, so each new
        // avatar turns them back off.
        Physics.IgnoreLayerCollision(8, 9, false);
        Physics.IgnoreLayerCollision(9, 10, false);
        Physics.IgnoreLayerCollision(9, 9, false);
        Physics.IgnoreLayerCollision(8, 10, false);
        photo.transform.localScale = new Vector3(3f, 3f, 0f);
        // The name label is removed 6 seconds after spawning.
        Destroy(scritta, 6.0f);
        RequestInterstitial();
    }

    [PunRPC]
    private void get_photo_player(byte[] byte_entry)
    {
        // LoadImage replaces the 73×73 size with the PNG's own size, so the sprite rect below
        // covers the loaded image, e.g. 100×100 from the snapshot.
        var texture = new Texture2D(73, 73);
        texture.LoadImage(byte_entry);
        sprite_photo = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        photo.GetComponent<SpriteRenderer>().sprite = sprite_photo;
        photo.GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// Turns the photo 180° about z only when the flag is 1; any other value leaves it as it is.
    /// </summary>
    [PunRPC]
    private void ruotafoto(int iphone)
    {
        if (iphone == 1)
        {
            Debug.Log("ruoto_foto");
            photo.transform.Rotate(0f, 0f, 180f);


        }
    }
    /// <summary>
    /// Offline, the score text is built locally as "score:0"; online, a buffered RPC rebuilds it
    /// from every player's score on all clients.
    /// </summary>
    void firstScore()
    {
        if (PhotonNetwork.offlineMode)
        {
            scores = scores + ("score:" + PhotonNetwork.player.GetScore());
            score_obj.GetComponent<Text>().text = scores;
        }
        else
        {
            photonView.RPC("aggiorna_score", PhotonTargets.AllBuffered);
        }
    }


    [PunRPC]
    void customize_player_color(int color)
    {
        // An index outside the palette is logged and no colour is applied.
        if (colors == null || color < 0 || color >= colors.Length)
        {
            Debug.Log("color index out of range = " + color);
            return;
        }
        // Which parts are tinted depends on this client's own UseYuorFace setting, not the
        // sender's.
        if (NetworkManager.UseYuorFace)
        {
            Debug.Log("color mask = " + color);
            mask_papero.GetComponent<Renderer>().material.color = colors[color];
            testa_obj.GetComponent<Renderer>().material.color = colors[color];
        }
        else
        {
            Debug.Log("color testa = " + color);
            testa_obj.GetComponent<Renderer>().material.color = colors[color];
        }
        corpo_obj.GetComponent<Renderer>().material.color = colors[color];
    }

    [PunRPC]
    void customize_testa(bool useyourface)
    {
        // Shows exactly one of the plain head or the mask.
        testa_obj.SetActive(!useyourface);
        mask_papero.SetActive(useyourface);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "strada")
        {
            animator.SetTrigger("walk");
        }
        // The gameOver check stops a second hit from running the loss sequence again, and only the
        // owning client acts on it.
        if (other.gameObject.layer == 9 && !controller.gameOver)
        {
            Debug.Log("ontriggerenter layer 9");
            if (photonView.isMine)
            {
                Debug.Log("photon view is mine");
                controller.GameOver();
                Physics.IgnoreLayerCollision(8, 10, true);
                Physics.IgnoreLayerCollision(8, 9, true);
                // Set before aggiorna_scoreboard so the record stores a loss.
                winner = 0;
                gotext.GetComponent<Text>().text = "You Lose";
                // Others turns this avatar's remote copies into "You Win" screens, while All plays
                // the death on every copy, including this one.
                photonView.RPC("on_win_message", PhotonTargets.Others);
                photonView.RPC("on_dead_message", PhotonTargets.All);
              
                if (!PhotonNetwork.offlineMode)
                {
                    // Online, the opponent's score is read before the record is written.
                    enemyScore = PhotonNetwork.otherPlayers[0].GetScore();
                }
                aggiorna_scoreboard();
            }
            else { Debug.Log("is not mine..morte apparente"); }
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.tag == "strada")
        {
            animator.SetTrigger("fly");
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    [PunRPC]
    public void on_dead_message()
    {
        Debug.Log("messaggio on dead " + PhotonNetwork.playerName);

        Physics.IgnoreLayerCollision(8, 10, true);
        Physics.IgnoreLayerCollision(8, 9, true);
        animator.Play("dead_g");
        sound_dead.Play();
        NetworkManager.openscorepanel = 1;
        GetComponent<player_movements>().enabled = false;
    }

    /// <summary>
    /// Runs on the other clients' copies of the losing avatar; winner is still 1 there, so their
    /// record stores a win.
    /// </summary>
    [PunRPC]
    void on_win_message()
    {
        Debug.Log("messaggio on win ");

        Physics.IgnoreLayerCollision(8, 10, true);
        Physics.IgnoreLayerCollision(8, 9, true);
        gotext.GetComponent<Text>().text = "You Win";
        GetComponent<player_movements>().enabled = false;
        if (!PhotonNetwork.offlineMode)
        {
            enemyScore = PhotonNetwork.otherPlayers[0].GetScore();
        }
        aggiorna_scoreboard();

    }

    /// <summary>
    /// Shows the interstitial only if it has loaded; offline play leaves right away, online play
    /// opens the chat first.
    /// </summary>
    void event_endplay()
    {
        Debug.Log("end animation player ");
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        if (PhotonNetwork.offlineMode)
        {
            escidallastanza_funct();
        }
        else
        {
            prepara_chat();
        }
    }

    private void prepara_chat()
    {
        Debug.Log("prepara chat");
        chatpaneldralavex_obj.transform.Find("Timer").gameObject.SetActive(true);
        // Moving the panel to the last sibling draws it above the other canvas children.
        chatpaneldralavex_obj.GetComponent<RectTransform>().SetAsLastSibling();
        Text TextChat = chatpaneldralavex_obj.transform.Find("TitleChat").GetComponent<Text>();
        TextChat.gameObject.SetActive(true);

        Button exitButton = chatpaneldralavex_obj.transform.Find("ExitButton").GetComponent<Button>();
        exitButton.gameObject.SetActive(true);
        // Each call to prepara_chat adds one more listener to each button.
        exitButton.onClick.AddListener(() => { escidallastanza_funct(); });

        Button SendButton = chatpaneldralavex_obj.transform.Find("SendButton").GetComponent<Button>();
        SendButton.gameObject.SetActive(true);
        inputfieldmessage = chatpaneldralavex_obj.transform.Find("InputFieldMessage").GetComponent<InputField>();
        inputfieldmessage.gameObject.SetActive(true);
        SendButton.onClick.AddListener(() => { SubmitMessage_funct(inputfieldmessage.text); });
    }

    void SubmitMessage_funct(string messaggio)
    {
        Debug.Log("submit_funct_mess = " + messaggio);
        // The text has already been passed in as messaggio, so clearing the field does not change
        // what is sent.
        inputfieldmessage.text = string.Empty;
        photonView.RPC("SubmitMessage_rpc", PhotonTargets.All, messaggio, NetworkManager.color_index);
    }
    [PunRPC]
    void SubmitMessage_rpc(string messaggio, int color)
    {
        Debug.Log("submit_funct_rpc " + messaggio);
        Text message_1 = messaggiotesto.GetComponent<Text>();
        message_1.text += messaggio + "\n";
    }

    string scores = string.Empty;

    string secretKey = "YOUR_SECRET_KEY";

    public string addScoreURL = "https://scores.example/papero/addscore.php?";
    int winner;

    /// <summary>
    /// Turns collisions back on; when connected, every client leaves the room through the RPC,
    /// otherwise the application quits.
    /// </summary>
    public void escidallastanza_funct()
    {
        Physics.IgnoreLayerCollision(8, 10, false);
        Physics.IgnoreLayerCollision(8, 9, false);
        if (PhotonNetwork.connected)
        {
            photonView.RPC("escidallastanza", PhotonTargets.All);
        }
        else
        {
            Debug.Log("non esce dalla stanza ");
            Application.Quit();
        }
    }

    [PunRPC]
    void escidallastanza()
    {
        Debug.Log("esce dalla stanza ");
        PhotonNetwork.LeaveRoom(true);
    }
    IEnumerator PostScores(string name, int score, string date)
    {

        // The hash input is name, score and key joined together, e.g. name "Ann" and score 12 give
        // "Ann12" followed by the key.
        string hash = Md5Sum(name + score + secretKey);

        // The name is URL-escaped, and score, hash and date go in as they are.
        string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash + "&date=" + date;


        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
        yield return hs_post; // Wait until the download is done

        // Only an error is acted on, by logging it; the response body is not read.
        if (hs_post.error != null)
        {
            print("There was an error posting the high score: " + hs_post.error);
        }
    }

    // Create a Md5 sum string of this string
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }



    /// <summary>
    /// Called when the local user/client left a room, so the game's logic can clean up it's internal state.
    /// </summary>
    IEnumerator OnLeftRoom()
    {
        // Waits frame by frame until the room is gone and the client is connected again before
        // tearing down.
        while (PhotonNetwork.room != null || !PhotonNetwork.connected)
            yield return 0;

        Destroy(gameObject);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Adds a record of opponent name, opponent score, own score, date, time, own name and winner
    /// to the front of a semicolon-separated list in the "Scores" preference; offline play uses
    /// "Single" and "Player" as the first two fields and also posts the score.
    /// </summary>
    void aggiorna_scoreboard()
    {
        string data_attuale = DateTime.Now.ToString("dd/MM/yyyy");
        string ora_attuale = DateTime.Now.ToString("HH:mm:ss");

        string my_score = PhotonNetwork.player.GetScore().ToString();
        string saved_scores = PlayerPrefs.GetString("Scores");
        var records = saved_scores.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        System.Collections.Generic.List<string> slist = new System.Collections.Generic.List<string>(records);
        // Keeps at most 30 records: with exactly 30 stored, the oldest (index 29) is dropped,
        // leaving 29, and the insert brings it back to 30.
        if (slist.Count == 30)
        {
            slist.RemoveAt(29);
        }

        if (PhotonNetwork.offlineMode)
        {
            slist.Insert(0, "Single" + "," + "Player" + "," + my_score + "," + data_attuale + "," + ora_attuale + "," + PhotonNetwork.playerName + "," + winner);
            StartCoroutine(PostScores(PhotonNetwork.playerName, PhotonNetwork.player.GetScore(), data_attuale));
        }
        else
        {
            enemyName = PhotonNetwork.otherPlayers[0].NickName;
            slist.Insert(0, enemyName + "," + enemyScore + "," + my_score + "," + data_attuale + "," + ora_attuale + "," + PhotonNetwork.playerName + "," + winner);

        }
        saved_scores = string.Join(";", slist.ToArray());

        PlayerPrefs.SetString("Scores", saved_scores);

        NetworkManager.openscorepanel = 1;
    }

    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Links the sending player to this avatar, so the GameObject can be reached from its
        // PhotonPlayer.
        info.sender.TagObject = this.gameObject;
    }

    /// <summary>
    /// Only the owner adds a point and broadcasts the new scores; in offline mode the text is also
    /// set directly to "score:N".
    /// </summary>
    public void Updatescoreplayer()
    {
        if (photonView.isMine)
        {
            PhotonNetwork.player.AddScore(1);
            photonView.RPC("aggiorna_score", PhotonTargets.AllBuffered);
        }
        if (PhotonNetwork.offlineMode)
        {
            scores = string.Empty;
            scores = scores + ("score:" + PhotonNetwork.player.GetScore());
            score_obj.GetComponent<Text>().text = scores;
        }
    }

    /// <summary>
    /// Rebuilds one "name :score" line per player, e.g. "Ann :3\nBob :1\n".
    /// </summary>
    [PunRPC]
    void aggiorna_score()
    {
        scores = string.Empty;

        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            scores += (player.NickName + " :" + player.GetScore() + "\n");
        }

        score_obj.GetComponent<Text>().text = scores;
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        Debug.Log("WARNING: OnPhotonPlayerDisconnected()  " + other.name);
    }

    /// <summary>
    /// Static, so all avatars share one ad; each Start, local or remote, destroys the previous ad
    /// and loads a new one.
    /// </summary>
    static InterstitialAd interstitial;

    void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        // Initialize an InterstitialAd, after releasing the one it replaces.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Interstitial failed to load: " + args.Message);
    }
}
