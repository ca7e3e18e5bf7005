/*
 * A row in a friend list. Clicking it scales the panel tagged "confirmplayer" to full size and
 * writes this friend's name into that panel's fourth child. It also stores the friend's id and
 * name in static fields of confirm_play_script and connects to Photon with version "0.1" if not
 * already connected. Setup must fill the row before it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class Image_friend_item_script : MonoBehaviour {


	public Text _user;
	public string _userid;
	public GameObject panel;

	// Use this for initialization
	void Start () {
		Button button = GetComponent<Button> ();
		button.onClick.AddListener (ClickedButtonFriend);
		panel = GameObject.FindGameObjectWithTag ("confirmplayer");
		panel.transform.Translate (0f, 0f, 0f);

	}

	public void Setup(string user, string userid){
		_user.text = user;
		_userid = userid;
	}


	public void ClickedButtonFriend(){
		Debug.Log ("friend selected:" + _userid);
		Panel_appear ();
		// GetChild(3) is the fourth child, so the panel needs at least four children.
		GameObject secondPanel = panel.transform.GetChild (3).gameObject;

		secondPanel.GetComponent<Text> ().text = _user.text;
		confirm_play_script.friendtoinvite_id = _userid;
		confirm_play_script.friendtoinvite_name = _user.text;
		if (PhotonNetwork.connected) {
			Debug.Log ("already connected");
		} else {
			PhotonNetwork.ConnectUsingSettings ("0.1");
			Debug.Log ("Connected v01 onesignal second author");
		}

	}


	public void Panel_appear(){
		panel.transform.localScale = new Vector2 (1, 1);
	}
	public void Panel_disaappear(){
		panel.transform.localScale = new Vector2 (0, 0);
	}



}
