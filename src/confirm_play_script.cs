/*
 * Runs the invite flow for a two-player match. Sendmessage pushes a OneSignal notification to the
 * chosen friend, opens a hidden Photon room with a random numeric name, and posts the friend's ID,
 * onesignalmanager.getuserID() and that room name to a server script. disconnetti1 leaves Photon
 * and asks a second script to delete the record, keyed by the same ID and room name. The continue
 * button is enabled on joining a lobby and disabled after sending or disconnecting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using UnityEngine.UI;  //mandatorio per usare i Text Field
using System.Linq;      //for  SequenceEqual()
using System.Text;
using OneSignalPush.MiniJSON;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine.XR.WSA.Input;
public class confirm_play_script : MonoBehaviour
{
    public Text notification_label; private string extraMessage;
    /// <summary>
    /// These are static, so every instance shares them. Sendmessage uses the ID as the push target
    /// and form field, and the name in the waiting label.
    /// </summary>
    public static string friendtoinvite_id;
    public static string friendtoinvite_name;
    public GameObject continue_button;
    public GameObject friendtoinvite_label;
    public Text labeltitle;
    string notificationURL = "https://duckdogs.example/papero/createnotification.php";
    string deleteURL = "https://duckdogs.example/papero/deletenotification.php";
    /// <summary>
    /// Holds the room name made in Sendmessage, which deletenotification reuses to identify the
    /// same record.
    /// </summary>
    string password_random;

    void Start()
    {
        // Shows extraMessage as it stands at Start; the push callbacks show their result too.
        notification_label.text = extraMessage;
        password_random = string.Empty;


    }

    public void sendmessage()
    {
        StartCoroutine(Sendmessage());
    }

    IEnumerator Sendmessage()
    {
        var notification = new Dictionary<string, object>();
        // Headings and contents are keyed by the language codes en and it, and the contents
        // include PhotonNetwork.playerName.
        notification["headings"] = new Dictionary<string, string>() { { "en", "Duck and Dogs Multiplayer" }, { "it", "Duck and Dogs it Multiplayer" } };
        notification["contents"] = new Dictionary<string, string>() { { "en", PhotonNetwork.playerName + " wants to play whit you \nCheck Menu Notifications" }, { "it", PhotonNetwork.playerName + " vuole giocare con te \nControlla il Menù Notifiche" } };
        notification["include_player_ids"] = new List<string>() { friendtoinvite_id };

        extraMessage = "Posting test notification now.";

        // The result arrives through one of these two callbacks, which writes it to the label, so
        // the label may change after the rest of this coroutine has run.
        OneSignal.PostNotification(notification, (responseSuccess) =>
        {
            extraMessage = "Notification posted successful! Delayed by about 30 secounds to give you time to press the home button to see a notification vs an in-app alert.\n" + Json.Serialize(responseSuccess);
            notification_label.text = extraMessage;
            UnityEngine.Debug.Log(Json.Serialize(responseSuccess));
        }, (responseFailure) =>
        {
            extraMessage = "Notification failed to post:\n" + Json.Serialize(responseFailure);
            notification_label.text = extraMessage;
            UnityEngine.Debug.Log(Json.Serialize(responseFailure));
        });





        byte[] randomBytes = new byte[4];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            rng.GetBytes(randomBytes);
        // Gives a room name from 1 to 9999; for example 10000 % 9999 = 1, plus 1, makes room "2".
        password_random = (BitConverter.ToUInt32(randomBytes, 0) % 9999 + 1).ToString();
        // The room is joined or created only while inside a lobby, but the form below is posted
        // either way with the same room name.
        if (PhotonNetwork.insideLobby)
        {
            Debug.Log("inside lobby author");
            RoomOptions roomoptions = new RoomOptions();
            // Hidden rooms do not appear in lobby room lists, so the friend can reach this room
            // only by its name, and it holds at most two players.
            roomoptions.IsVisible = false;
            roomoptions.MaxPlayers = 2;
            PhotonNetwork.JoinOrCreateRoom(password_random, roomoptions, TypedLobby.Default);
            UnityEngine.Debug.Log("room created: " + password_random);


        }





        WWWForm form = new WWWForm();
        form.AddField("userid", friendtoinvite_id);
        form.AddField("author", onesignalmanager.getuserID());
        form.AddField("password_game", password_random);
        using (UnityWebRequest www = UnityWebRequest.Post(notificationURL,form))
        {
            yield return www.SendWebRequest();

            // On failure only the error is logged, and the label and button changes after this
            // block still run.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log("response1:" + www.downloadHandler.text);
                Debug.Log("response2:" + www.downloadHandler.data);

            }
        }


        // After this, the continue button cannot start another invite until OnJoinedLobby enables
        // it again.
        friendtoinvite_label.GetComponent<UnityEngine.UI.Text>().text = " Good!! waiting for " + friendtoinvite_name;
        continue_button.GetComponent<UnityEngine.UI.Button>().interactable = false;
        labeltitle.text = string.Empty;
    }

    public void Panel_appear()

    {
        // Scaling to zero hides the panel but keeps it active, so its callbacks and coroutines go
        // on running.
        transform.localScale = new Vector2(1, 1);

    }

    public void Panel_disaappear()
    {
        transform.localScale = new Vector2(0, 0);
    }

    public void OnJoinedLobby()
    {
        Debug.Log("Joined lobby author ");
        continue_button.GetComponent<UnityEngine.UI.Button>().interactable = true;



    }

    public void disconnetti()
    {
        PhotonNetwork.Disconnect();
        Debug.Log("disconnected ");
        continue_button.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    public void disconnetti1()
    {
        PhotonNetwork.Disconnect();
        Debug.Log("disconnected 1 ");
        Debug.Log("start couroutine delete");

        StartCoroutine(deletenotification());




    }

    IEnumerator deletenotification()
    {
        WWWForm form = new WWWForm();
        form.AddField("author", onesignalmanager.getuserID());
        form.AddField("password_game", password_random);

        Debug.Log("password_game in post:" + password_random);

        using (UnityWebRequest www = UnityWebRequest.Post(deleteURL, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log("response1:" + www.downloadHandler.text);
                Debug.Log("response2:" + www.downloadHandler.data);

            }
        }

    }



    public void connect_if_not_connected()
    
{
        if (PhotonNetwork.connected == true)
        {

        }
        else
        {
            // Connects only when not already connected; "0.1" is the game version passed to
            // Photon.
            PhotonNetwork.ConnectUsingSettings("0.1");

            UnityEngine.Debug.Log("connect_if_not_connected");
        }

    }



}
