using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// A received game invitation row. Child 1 is the join button and child 2 the decline button, and
/// both must carry a Button.
/// </summary>
public class Image_notification_item_script : MonoBehaviour {


	public Text _user_from;
	public string _password;

	private string  notificationURL = "https://scores.example/game/deletenotification.php";

	// Use this for initialization
	void Start () {
		GameObject join_notification_button = this.transform.GetChild (1).gameObject;

		join_notification_button.GetComponent<Button> ().onClick.AddListener (ClickedButtonFriend);

		GameObject decline_notification_button = this.transform.GetChild (2).gameObject;

		decline_notification_button.GetComponent<Button> ().onClick.AddListener (ClickedButtonDecline);

	}

	public void Setup(string user, string password){
		_user_from.text = user;
		_password = password;

	}


	public string Getname(){

		return _user_from.text;
	}
	public void ClickedButtonFriend(){
		Debug.Log ("notification selected:" + _password);
		joinroom_onesignal ();

	}

	public void ClickedButtonDecline(){
		Debug.Log ("declined");

		Destroy (this.gameObject);
		StartCoroutine(deletenotification());
	}


	/// <summary>
	/// Joining works only from the lobby. Outside it the click only logs, and the invitation row
	/// stays.
	/// </summary>
	public void joinroom_onesignal(){

		Debug.Log ("join room");
		if (PhotonNetwork.insideLobby) {

			Debug.Log ("inside lobby");

			RoomInfo[] rinfos = PhotonNetwork.GetRoomList ();
			foreach (RoomInfo room in rinfos) {
				Debug.Log ("rooms: " + room.Name);
				if(room.Name.Contains(_password)){
					Debug.Log ("ok rooms: " );

				}
			}
			// _password is used as the room name. The row is hidden and the server notification
			// removed as soon as the join is requested; the row stays until the list is rebuilt, so
			// that a failed join still reaches OnPhotonJoinRoomFailed here.
			PhotonNetwork.JoinRoom(_password);
			transform.localScale = new Vector2 (0, 0);
			StartCoroutine(deletenotification());
		}else{
			Debug.Log ("not in lobby ");
		} 


	}



	/// <summary>
	/// Asks the server to drop this invitation by sender and game password. Failures are only
	/// logged.
	/// </summary>
	IEnumerator deletenotification(){
		WWWForm form = new WWWForm ();
		form.AddField ("author", _user_from.text);
		form.AddField ("password_game", _password);
		Debug.Log ("author in post:" + _user_from.text);
		Debug.Log ("password_game in post:" + _password);

		UnityWebRequest www = UnityWebRequest.Post(notificationURL, form);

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
		www.Dispose();
	}


	/// <summary>
	/// PUN calls this when the join fails, with code[0] holding the error code. The shared warning
	/// label is shown and hidden again after 2 seconds, if this row is still there then.
	/// </summary>
	void OnPhotonJoinRoomFailed(object[] code){    // called when joining the room isn't successful

		Debug.Log("on photon join room failed for:" + code[0]);
		content_notification_script.warning.transform.localScale = new Vector2 (1, 1);
		content_notification_script.warning.GetComponent<Text> ().text = "Sorry, seems this game is gone!";
		Invoke ("destroy_notification", 2f);

	}



	void destroy_notification(){
		content_notification_script.warning.transform.localScale = new Vector2 (0, 0);

	}





}
