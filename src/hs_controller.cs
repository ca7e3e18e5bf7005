/*
 * Downloads the high-score text when the object starts or when postdati is called, then draws it
 * in an IMGUI scroll view below a gap kept for the ad banner. GetScores keeps the request in
 * hs_get and sets gui_appear only on success, so OnGUI draws nothing until a download succeeds.
 * Update turns a one-finger drag into vertical scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Text;

using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;

using System.Collections.Generic;
using System.Linq;




public class hs_controller : MonoBehaviour {


	public Text TextHS;
	private bool gui_appear;
	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	public string addScoreURL = "https://scores.example/game/addscore.php?"; //be sure to add a ? to your url
	public string highscoreURL = "https://scores.example/game/display.php";
	public GUIStyle mystyle;
	private Touch touch;	
	WWW hs_get;
	public Vector2 scrollPosition;
	public string longString;

	void Start()
	{
		Debug.Log ("start hs_controller");
		StartCoroutine(GetScores());
	}


	public void postdati(){



		StartCoroutine(GetScores());
	}

	IEnumerator GetScores()
	{
		hs_get = new WWW(highscoreURL);
		yield return hs_get;

		if (hs_get.error != null) {
			print ("There was an error getting the high score: " + hs_get.error);
		} else {

			string[]   separatingStrings = { " " };
			string[] valueArray = hs_get.text.Split (separatingStrings, System.StringSplitOptions.RemoveEmptyEntries);

			foreach(string value in valueArray)
			{
			}

			gui_appear = true;

		}


	}


	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so 10 becomes "a" and is padded to "0a".
			// The 16 bytes give 32 characters.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}



	void OnGUI() {
		if (gui_appear == true) {

			// The gap is the banner height in pixels but never less than 50, and the scroll view's
			// height shrinks by the same amount.
			float heightDeviceAdmob = Mathf.Max (50f, admob_script.heightPixels);

			GUILayout.Space (heightDeviceAdmob);


			scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.Width (0.95f * Screen.width), GUILayout.Height (0.9f * Screen.height - heightDeviceAdmob));

			mystyle.alignment = TextAnchor.UpperCenter;
			mystyle.alignment = TextAnchor.LowerLeft;
			mystyle.fontSize = 60;

			GUILayout.Label(longString, mystyle);

			// The label above drew the text saved on the previous pass, so the display runs one
			// OnGUI call behind hs_get.text.
			longString = hs_get.text;
			GUILayout.EndScrollView();
		}

	}



	void Update(){
		if (Input.touchCount > 0) {

			touch = Input.touches [0];
			if (touch.phase == TouchPhase.Moved) {
				scrollPosition.y += touch.deltaPosition.y;
			}
		}

	}

}
