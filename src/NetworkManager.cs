/*
 * Drives the main menu and the move into a game. Awake keeps the first instance as the static
 * instance, turns on PUN scene syncing and lobby auto-join, and loads a saved avatar photo. Start
 * localizes labels, restores the player name and colour and insets the panels. OnEnable restores
 * saved toggles and starts polling the notification endpoint, redrawing the badge only when the
 * list changes. Online play joins a random room or creates one, and the second player to join
 * sends an RPC so both clients load level 1; single player enters PUN offline mode, whose own room
 * join loads level 1 directly.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using System.Linq;
using UnityEngine.Networking;

public class NetworkManager : PunBehaviour
{
    public Button joinRoomBtn;
    public GameObject startBtn;
    public GameObject multistartBtn;
    public Text status;
    public InputField inputFieldMulti;
    public InputField inputFieldSingle;
    string defaultName;
    /// <summary>
    /// Read once in Start, where a value of 1 opens the score panel instead of the menu; it is
    /// static, so a value set elsewhere survives scene loads.
    /// </summary>
    public static int openscorepanel=0;
    public GameObject menupanel;
    public GameObject scorepanel;
    public GameObject playersettingsingle;
    public GameObject HSpanel;
    public GameObject PanelRomms;
    public Button startButton;
    public Transform createdgamepanel;
    GameObject spawnedGameObject;
    public GameObject prefab;
    public static NetworkManager Instance=null;
    public InputField name_room_created;
    public static NetworkManager instance = null;
    public RawImage profile_display;
    public Text players_connected;
    public Text waiting_text;
    /// <summary>
    /// Index into colors, kept within 0..6 by select_left_color and select_right_color and saved
    /// under the ColorFace preference.
    /// </summary>
    public static int color_index;
    Color[] colors;
    public GameObject testa_ui;
    public Toggle m_Toggle;
    public Toggle notification_Toggle;
    public Toggle music_Toggle;
    /// <summary>
    /// Settings mirrored from the three toggles and saved as 1/0 preferences; UseYuorFace and
    /// UseNotifications start true and UseMusic false until OnEnable loads a saved value.
    /// </summary>
    public static bool UseYuorFace = true;
    public static bool UseNotifications = true;
    public static bool UseMusic;
    public GameObject mask_testa_ui;
    /// <summary>
    /// Avatar photo loaded in Awake from profilo/AvatarPhoto.png under persistentDataPath; it stays
    /// null when that file is absent.
    /// </summary>
    public static Texture2D texture1 = null;
    /// <summary>
    /// Picks the branch in onContinued_clicked; set by setSingleplayer and cleared by
    /// notSingleplayer, by Start and after the single-player panel opens.
    /// </summary>
    public static bool isSinglePlayer = false;
    public Button btnContinue;
    public GameObject SinglePlayerPanel;
    public GameObject MultiPlayerPanel;
    public GameObject NamePlayerPanel;
    public GameObject FindFriendPanel;
    public GameObject ConfirmPlayPanel;
    public GameObject NotificationPanel;
    public GameObject CreatedGamePanel;
    public Button button_cam;
    public GameObject papero_noface;

    public GameObject creaRoomBtn;

    public Text notification_state;
    AudioSource audio;

    public Text numeronotifiche_text;
    public GameObject pallinorosso;

    int numero_notifiche;
 

    /// <summary>
    /// Last parsed notification list; a new response redraws the badge only when it differs entry
    /// by entry. Start seeds it with one entry, so any first response other than exactly that entry
    /// counts as new.
    /// </summary>
    private string[] esistente;

    string notificationURL = "https://game.example/papero/getallnotification.php";



    void Awake()
    {


        audio = GetComponent<AudioSource>();
        // Keeps the first NetworkManager in the static instance and destroys the GameObject of any
        // later one.
        if (instance == null)
        	instance = this;
        else if (instance != null)
        	Destroy(gameObject);

        // With scene sync, LoadLevel on the master client also moves the other clients in the
        // room; autoJoinLobby makes a successful connection join the lobby, which fires
        // OnJoinedLobby.
        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.autoJoinLobby = true;
        startBtn.SetActive(true);
        multistartBtn.SetActive(true);
        // Room creation stays disabled until OnJoinedLobby enables it.
        creaRoomBtn.GetComponent<Button>().interactable = false;



        if (System.IO.File.Exists(Application.persistentDataPath + "/profilo/AvatarPhoto.png"))
        {
            byte[] byteArray = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/profilo/AvatarPhoto.png");
            // 73x73 is only a starting size; LoadImage replaces it with the PNG's own dimensions.
            texture1 = new Texture2D(73, 73);
            texture1.LoadImage(byteArray);
            profile_display.texture = texture1;
        }
    }

    public void quit_application()
    {
    	Application.Quit();
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("start netw");
        // Gives get_number_notification_co a list to compare the first response against.
        esistente = new string[1];esistente[0] = "nullo";
        audio.Play();
        
     
    	// The Italian branch rewrites labels by position: GetComponentsInChildren returns the
    	// active Text components in hierarchy order, so each index depends on the panel's child
    	// layout and on which children are active. Indices that are not listed keep their scene
    	// text.
    	if (Application.systemLanguage == SystemLanguage.Italian)
        {
            Text[] lista =  menupanel.GetComponentsInChildren<Text>();
            lista[0].text ="Giocatore singolo";
            lista[1].text ="Due giocatori";
            lista[2].text ="Punteggio";
            lista[3].text ="Classifica generale";
            lista[4].text ="Notifiche";
            lista[6].text ="Esci";

            Text[] lista1 =  playersettingsingle.GetComponentsInChildren<Text>();
            lista1[0].text = "Impostazioni";
            lista1[1].text = "continua";
            lista1[2].text = "indietro";
            lista1[6].text = " Tua faccia!";
            lista1[7].text = " Musica";

            Text[] lista2 = SinglePlayerPanel.GetComponentsInChildren<Text>();
            lista2[0].text =  "Giocatore singolo";
            lista2[1].text =  "Inserisci nome";
            lista2[2].text =  "Indietro";
            lista2[3].text =  "Gioca";


            Text[] lista3 = MultiPlayerPanel.GetComponentsInChildren<Text>();
            lista3[0].text = "Due giocatori";
            lista3[1].text =  "Inserisci nome";
            lista3[3].text =  "Random";
            lista3[4].text =  "Indietro";
            lista3[5].text =  "In attesa";
            lista3[7].text =  "..oppure sfida un avversario a caso..";
            lista3[8].text =  "Cerca";
            lista3[10].text =  "Notifiche";

            Text[] lista4 = NamePlayerPanel.GetComponentsInChildren<Text>();
            lista4[0].text = "Inserisci il nome";
            lista4[2].text = "Indietro";
            lista4[3].text = "Continua";


            Text[] lista5 = FindFriendPanel.GetComponentsInChildren<Text>();
            lista5[0].text = "Inserisci nome";
            lista5[2].text = "Indietro";

            Text[] lista6 = ConfirmPlayPanel.GetComponentsInChildren<Text>();
            lista6[0].text = "Stai per invitare...";
            lista6[1].text = "Indietro";
            lista6[2].text = "Continua";

            Text[] lista7 = NotificationPanel.GetComponentsInChildren<Text>();
            lista7[0].text = "Notifiche";
            lista7[1].text = "Indietro";

            Text[] lista8 = CreatedGamePanel.GetComponentsInChildren<Text>();
            lista8[1].text = "Attendi player 2";



            

            Debug.Log("This system is in Italian. ");
        }
		else
            if (Application.systemLanguage == SystemLanguage.English)
            {
                Debug.Log("This system is in English. ");
            }

        Debug.Log("start network manager");    
		isSinglePlayer=false;
        // Start runs once per component, so the Continue listener is added only once.
        Button btn = btnContinue.GetComponent<Button>();
        btn.onClick.AddListener(onContinued_clicked);
        waiting_text.text= "..Waiting second Player..";
        // Fills both name fields and PhotonNetwork.playerName from the saved name.
        addname();
        players_connected.text = "connected";
        // colors must be built before set_papero_color indexes it. A saved ColorFace is expected
        // to be within 0..6; without one the colour defaults to index 1 (red).
        setcolor();
        if (PlayerPrefs.HasKey("ColorFace"))
        {
            int index= PlayerPrefs.GetInt("ColorFace");
            set_papero_color(index);
            color_index=index;
        }
        else
        {
            
            set_papero_color(1);
            color_index=1;
        }
 


        

        if(openscorepanel==1)
        {
        scorepanel.SetActive(true);
        menupanel.SetActive(false);
        }



        // Pushes the top edge of each panel down by at least 50 units, because offsetMax (0,
        // -length) lowers the top-right corner: a heightPixels of 30 gives 50, and 120 gives 120.
        float heightPixels;
        float length;
        heightPixels = admob_script.heightPixels;
        length =  Mathf.Max (50, heightPixels);
    
        menupanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
        SinglePlayerPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);


        scorepanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
        createdgamepanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);

        MultiPlayerPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
        playersettingsingle.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
        HSpanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
       

        NamePlayerPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, -length);
                                                                                   

    }
    
    /// <summary>
    /// Target of the InvokeRepeating started in OnEnable. Each call starts a separate coroutine,
    /// whether or not an earlier request is still running.
    /// </summary>
    public void get_number_notification()
    {
        Debug.Log("get_num_notification");
    	StartCoroutine (get_number_notification_co ()); 
    }
  
	
	/// <summary>
	/// Posts the OneSignal user id as the userid field and reads the reply as a semicolon-separated
	/// list; every poll also calls ConnectUsingSettings before sending.
	/// </summary>
	IEnumerator get_number_notification_co ()
	{
        PhotonNetwork.ConnectUsingSettings("0.1");
        WWWForm form = new WWWForm();
        form.AddField("userid", onesignalmanager.getuserID());

		using (UnityWebRequest www= UnityWebRequest.Post(notificationURL, form) ) 
		{
			yield return www.SendWebRequest(); 

			// On a network or HTTP error only the error is logged, and the badge keeps its last
			// state.
			if (www.isNetworkError || www.isHttpError) 
			{
  				Debug.Log(www.error);
 			}
 
 			
 
			else 
			{ 
                
                Debug.Log("response1:"+www.downloadHandler.text);
                Debug.Log("response2:"+www.downloadHandler.data);

                string[] separators = {";"};
                // Empty entries are dropped, so a reply of a;b;;c gives three entries and an empty
                // reply gives none.
                string[] risultato = www.downloadHandler.text.Split(separators,System.StringSplitOptions.RemoveEmptyEntries);

                
                // SequenceEqual compares entries in order, so the same items in a different order
                // count as a new list.
                if (risultato.SequenceEqual(esistente))
                { 
                    Debug.Log(" valori uguali............." + risultato.ToString());
                }
                else
                {
                    Debug.Log(" valori nuovi............." + risultato.ToString());
                    esistente=risultato;
                

                    // Destroys every child of this NetworkManager's own GameObject before the
                    // badge is redrawn.
                    foreach (Transform child in transform) 
                    {
                        Destroy(child.gameObject);
                    }

                    // The loop adds one per entry, so three entries show 3, and an empty list
                    // leaves the count at 0.
                    numero_notifiche=0;
                    numeronotifiche_text.text= "" +numero_notifiche;
                    pallinorosso.gameObject.SetActive(false);
                    //crea il pulsante rosso solo se ha almeno una notifica
                    foreach (string temp in risultato)
                    {  
                        pallinorosso.gameObject.SetActive(true);
                        numero_notifiche++;
                        Debug.Log ("num notifiche: "+  numero_notifiche );
                        Debug.Log ("risultato1  nome:"+temp);
                        numeronotifiche_text.text= "" +numero_notifiche;

                    }
                }
 			}
		}
	} 
	
    /// <summary>
    /// Returns the static avatar texture from Awake, or null when no photo file existed.
    /// </summary>
    public Texture2D get_photo_profile()
    {
        return texture1;
    }


    /// <summary>
    /// When on, shows the face mask, camera button and profile image; when off, shows the faceless
    /// model. The choice is saved as 1/0 under ToggleValueFace.
    /// </summary>
    public void ChangeToggleValue()
    {
        UseYuorFace = m_Toggle.isOn; 
        mask_testa_ui.SetActive(m_Toggle.isOn);
        papero_noface.SetActive(!m_Toggle.isOn);
        profile_display.GetComponent<RawImage>().enabled = m_Toggle.isOn;
        button_cam.gameObject.SetActive(m_Toggle.isOn);

        PlayerPrefs.SetInt("ToggleValueFace", (UseYuorFace ? 1 : 0));   
    }


    /// <summary>
    /// Pushes the toggle to the OneSignal subscription, shows the subscribed state read back from
    /// OneSignal, and saves 1/0 under ToggleValueNotification.
    /// </summary>
    public void ChangeToggleValueNotification()
    {
        UseNotifications = notification_Toggle.isOn;
        Debug.Log("Toggle notification is on " + notification_Toggle.isOn);
        OneSignal.SetSubscription(notification_Toggle.isOn);
        OSPermissionSubscriptionState status = OneSignal.GetPermissionSubscriptionState();
        notification_state.text = "sub is:" + status.subscriptionStatus.subscribed;

        PlayerPrefs.SetInt("ToggleValueNotification", (UseNotifications ? 1 : 0));
    }

    /// <summary>
    /// Mutes this object's AudioSource when the toggle is off, mirrors the value into
    /// parameter_script.usemusic_param, and saves 1/0 under ToggleValueMusic.
    /// </summary>
    public void ChangeToggleValueMusic()
    {
        UseMusic = music_Toggle.isOn;
        parameter_script.usemusic_param = music_Toggle.isOn;
        Debug.Log("Toggle music is on " + music_Toggle.isOn);
        Debug.Log("use music is on " + UseMusic);
        audio.mute = !(music_Toggle.isOn);
       

        PlayerPrefs.SetInt("ToggleValueMusic", (UseMusic ? 1 : 0));

  
    }

    void OnEnable()
    {
        Debug.Log("script netw was enabled");
        // Polls the notification count immediately and then every five seconds while this
        // component is enabled; nothing cancels the repeat.
        InvokeRepeating("get_number_notification", 0.0f, 5.0f);

        // Each setting is restored only when its key exists; otherwise the static default stays
        // and the toggle keeps its scene state.
        if(PlayerPrefs.HasKey("ToggleValueFace"))
        {
            UseYuorFace =  PlayerPrefs.GetInt("ToggleValueFace") != 0;
            Debug.Log("UseYuorFace: " + UseYuorFace);
            m_Toggle.isOn = UseYuorFace;
        }

        if(PlayerPrefs.HasKey("ToggleValueMusic"))
        {
            UseMusic =  PlayerPrefs.GetInt("ToggleValueMusic") != 0;
            Debug.Log("UseMusic: " + UseMusic);
            music_Toggle.isOn = UseMusic;
        }


        if(PlayerPrefs.HasKey("ToggleValueNotification"))
        {
            UseNotifications =  PlayerPrefs.GetInt("ToggleValueNotification") != 0;
            Debug.Log("UseNotifications: " + UseNotifications);
            notification_Toggle.isOn = UseNotifications;
            OneSignal.SetSubscription(UseNotifications);
        }
     
    }

    

    /// <summary>
    /// In single-player mode, opens SinglePlayerPanel and clears the flag, so the next click takes
    /// the multiplayer path. Otherwise it starts the Photon connection and opens MultiPlayerPanel.
    /// </summary>
    void onContinued_clicked()
    {
        if(isSinglePlayer)
        {
            SinglePlayerPanel.SetActive(true);
            isSinglePlayer= false;
        }
        else
        {
            multiplayer();
            MultiPlayerPanel.SetActive(true);
        }

    }

    /// <summary>
    /// Builds the seven-colour palette that color_index points into; Start calls it before any
    /// colour is applied.
    /// </summary>
    void setcolor()
    {
        colors = new Color[7];
        colors[0]= Color.cyan;
        colors[1]= Color.red;
        colors[2]= Color.green;
        colors[3]= Color.blue;
        colors[4]= Color.yellow;
        colors[5]= Color.magenta;
        colors[6]= Color.white;       

    }

    /// <summary>
    /// Tints both the face and faceless models and saves the index under ColorFace; the index must
    /// be within 0..6.
    /// </summary>
    void set_papero_color(int index)
    {
        testa_ui.GetComponent<Image>().color= colors[index];
        papero_noface.GetComponent<Image>().color= colors[index];
        PlayerPrefs.SetInt("ColorFace", index) ;
    }

    /// <summary>
    /// Wraps forward: from 6 the index becomes 7, which equals colors.Length, so it resets to 0.
    /// </summary>
    public void select_right_color()
    {
        color_index++;
        if(color_index==colors.Length)
        color_index=0;
        
        set_papero_color(color_index);
    }

    /// <summary>
    /// Wraps backward: from 0 the index becomes -1 and jumps to 6.
    /// </summary>
    public void select_left_color()
    {
        color_index--;
        if(color_index==-1)
        color_index=colors.Length-1;

        set_papero_color(color_index);
    }

    public void setSingleplayer()
    {
        isSinglePlayer=true;
    }
    public void notSingleplayer()
    {
        isSinglePlayer=false;
    }
    /// <summary>
    /// Leaves the Photon session and makes the join button usable again.
    /// </summary>
    public void notmultiplayer()
    {

        PhotonNetwork.Disconnect();
        joinRoomBtn.interactable = true;
        Debug.Log("disconnected");
   
    }

    
    
    /// <summary>
    /// Offline mode is cleared before connecting, so the session goes to the server; with
    /// autoJoinLobby, a successful connection ends in OnJoinedLobby.
    /// </summary>
    public void multiplayer()
    {
        Debug.Log("multiplayer");
        PhotonNetwork.offlineMode = false;
        PhotonNetwork.ConnectUsingSettings("0.1");
        Debug.Log("Connected v01");
        
    }

    /// <summary>
    /// Preference key for the saved player name, shared by addname and SetPlayerName.
    /// </summary>
    private static string playerNamePrefKey = "PlayerName";

    /// <summary>
    /// Without a saved name, the input fields keep their scene text and Photon gets Anonymous.
    /// </summary>
    void addname()
    {
        Debug.Log("add name()");
        if (PlayerPrefs.HasKey(playerNamePrefKey))
        {
            defaultName = PlayerPrefs.GetString(playerNamePrefKey);
            inputFieldMulti.text = defaultName;
            inputFieldSingle.text = defaultName;
            Debug.Log("add name= " + defaultName);
            PhotonNetwork.playerName = defaultName;

        }
        else
        {
            PhotonNetwork.playerName = "Anonymous";
            Debug.Log("add name anonymous");
        }
    }

    /// <summary>
    /// A blank or whitespace-only value falls back to Anonymous and stores an empty string. Any
    /// other value is used untrimmed, so ' ab ' is saved with its spaces.
    /// </summary>
    public void SetPlayerName(string value)
    {
  
        if (value.Trim().Length > 0)
        {
            PhotonNetwork.playerName = value;
            PlayerPrefs.SetString(playerNamePrefKey, value);
            Debug.Log("setplayer name " + value);
            inputFieldMulti.text = value;
            inputFieldSingle.text = value;
        }
        else
        {
            PhotonNetwork.playerName = "Anonymous";
            PlayerPrefs.SetString(playerNamePrefKey, string.Empty);
            Debug.Log("setplayerlengh =0");
        }

        






    }

    /// <summary>
    /// Runs once the auto-joined lobby is reached; rooms can be created only from this point.
    /// </summary>
    public override void OnJoinedLobby()
    {
        Debug.Log("Joined lobby ");
        startBtn.SetActive(true);
        multistartBtn.SetActive(true);
        creaRoomBtn.GetComponent<Button>().interactable = true;






    }

    /// <summary>
    /// Without a connection nothing is attempted; a failed random join is handled by
    /// OnPhotonRandomJoinFailed.
    /// </summary>
    public void randomGame()
    {
        Debug.Log("randomGame");
        if (PhotonNetwork.connected)
        {
            
            Debug.Log("join randomGame");
             PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            Debug.Log("not connected for random");
        }
    }

    /// <summary>
    /// Shows the number of listed rooms, not players, in players_connected; an empty list also
    /// shows 0.
    /// </summary>
    void OnReceivedRoomListUpdate()
    {
        Debug.Log("onreceiveroomlistupdate");
        foreach (RoomInfo game in PhotonNetwork.GetRoomList())
        {
            MonoBehaviour.print("game name is " + game.name);
        }

        Debug.Log("nr players on received =" + PhotonNetwork.playerList.Length);
        Debug.Log("getroomlist lenght =" + PhotonNetwork.GetRoomList().Length);


        if (PhotonNetwork.GetRoomList().Length != 0)
        {

            players_connected.text = PhotonNetwork.GetRoomList().Length.ToString();

        }
        else
        {
            players_connected.text = "0";
        }

    }

    /// <summary>
    /// Hosts instead: creates a room named by Random.Range(1, 1000), an integer from 1 to 999
    /// because the upper bound is exclusive, then shows the waiting panel. If that name is already
    /// in use, creation fails and reaches OnPhotonCreateRoomFailed, which only logs.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed");
        string random_room_name = Random.Range(1, 1000).ToString();
        PhotonNetwork.CreateRoom(random_room_name);
        Debug.Log("random room created: " + random_room_name);
        createdgamepanel.gameObject.SetActive(true);
        MultiPlayerPanel.SetActive(false);
        // The English waiting text is set first and replaced on an Italian system.
        createdgamepanel.GetComponent<createdGamePanel_script>().waiting_text.text = "..waiting for someone..";

        if (Application.systemLanguage == SystemLanguage.Italian)
        {
            createdgamepanel.GetComponent<createdGamePanel_script>().waiting_text.text = "..in attesa di qualcuno..";
        }

    }

    void OnDisconnectedFromPhoton()
    {
        Debug.Log("on diconnected from photon");
    }

    /// <summary>
    /// Online, the host joins alone, matches neither branch and waits; the second joiner sees two
    /// players and sends inizia to everyone. Offline, the single-player room has one player, so
    /// level 1 loads at once.
    /// </summary>
    void OnJoinedRoom()
    {

        if (PhotonNetwork.playerList.Length == 2 && PhotonNetwork.offlineMode == false)
        {
            // PhotonView.Get needs a PhotonView on this GameObject to send the RPC.
            PhotonView photonView = PhotonView.Get(this);
            photonView.RPC("inizia", PhotonTargets.All);
        }

        if (PhotonNetwork.playerList.Length == 1 && PhotonNetwork.offlineMode == true)
        {
            PhotonNetwork.LoadLevel(1);
        }

    }
    /// <summary>
    /// RPC target: each client in the room loads level 1.
    /// </summary>
    [PunRPC]
    private void inizia()
    {
        
        PhotonNetwork.LoadLevel(1);
    }

    public void OnPhotonCreateRoomFailed()
    {
        Debug.Log("on photon create room failed for:");
    }

    void OnPhotonJoinRoomFailed(object[] code)
    {
        // Only the first element of the callback's array is logged.
        Debug.Log("on photon join room failed for:" + code[0]);
        waiting_text.text = "Sorry, but you can not join this game.\n Try changing game name";
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("player connected = " + player);
    }
    
    /// <summary>
    /// Loads level 1 directly, without the RPC used when a second player joins.
    /// </summary>
    public void play_button()
    {
        PhotonNetwork.LoadLevel(1);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }

    /// <summary>
    /// PUN will not switch to offline mode while connected, so any session is dropped first. The
    /// offline CreateRoom then triggers OnJoinedRoom, which loads level 1.
    /// </summary>
    public void singlePlayer()
    {
        if (PhotonNetwork.connected)
        {
            Debug.Log("try to disconnect");
            PhotonNetwork.Disconnect();
        }
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("some name");
    }







}
