using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Text.RegularExpressions;


using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Lets the player choose a name, keeps it in PlayerPrefs, passes it to Photon and registers it on
/// the server together with the push user id.
/// </summary>
public class nameplayerpanel_script : MonoBehaviour {



	public Text warning;
	public GameObject playersettingpanel;



	public InputField inputFieldMulti;
	public static string defaultName;
	public InputField inputFieldSingle;
	static string playerNamePrefKey = "PlayerName";


	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	public string addUserURL = "https://scores.example/game/adduser.php?";





	private void Start()
	{


		addname ();

	}

	private void OnEnable()
	{

		warning.text = string.Empty;


	}



	/// <summary>
	/// Puts a saved name into both input fields and into Photon. With no saved key, Photon gets
	/// "Anonymous" and the fields keep their text.
	/// </summary>
	void addname(){
		Debug.Log ("add name()");

		if(PlayerPrefs.HasKey(playerNamePrefKey)){   // aggiunge il nome preso da playerpref



			defaultName = PlayerPrefs.GetString(playerNamePrefKey);
			inputFieldMulti.text = defaultName;
			inputFieldSingle.text = defaultName;
			Debug.Log ("add name= " + defaultName);
			PhotonNetwork.playerName = defaultName;


		}else{
			PhotonNetwork.playerName = "Anonymous";
			Debug.Log ("add name anonymous");
		}
	}


	public void SetPlayerName(string value)
	{

		// Keeps only ASCII letters, digits, spaces and hyphens, so "Zoë_99!" becomes "Zo99". The
		// blank check runs after filtering: input such as "!!!" or whitespace only falls back to
		// "Anonymous" and clears the stored name.
		value = Regex.Replace(value, "[^a-zA-Z0-9 -]", string.Empty);
		if (value.Trim().Length > 0)
		{
			value = value.Trim();
			PhotonNetwork.playerName = value;
			PlayerPrefs.SetString(playerNamePrefKey, value);		//it keeps the setting also when closing the app
			Debug.Log("setplayer name " + value);
			inputFieldMulti.text = value;
			inputFieldSingle.text = value;

		}else{
			PhotonNetwork.playerName = "Anonymous";
			PlayerPrefs.SetString(playerNamePrefKey, string.Empty);		//it keeps the setting also when closing the app
			Debug.Log("setplayerlengh =0");
		}

	}




	public void registername(){

		Debug.Log ("registername one signal");
		// The name is read from the multiplayer field, which SetPlayerName overwrites with the
		// filtered value.
		string userid = onesignalmanager.getuserID ();
		StartCoroutine(PostUser(inputFieldMulti.text, userid));

	}


	IEnumerator PostUser(string username,string userID)
	{
		Debug.Log ("post user :" + username + " userID :" + userID);
		WWWForm form = new WWWForm();
		form.AddField("userid", userID);
		form.AddField("username", username);

		UnityWebRequest www = UnityWebRequest.Post(addUserURL, form);

		yield return www.SendWebRequest();

		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log(www.error);
		}
		else
		{
			Debug.Log("Form user upload complete!");
			Debug.Log("response1:" + www.downloadHandler.text);

			// The server answers in plain text. "user_exist" keeps the panel open with a warning,
			// in Italian when the system language is Italian. "updated" or "new_user" closes it
			// and opens the settings panel, and any other reply changes nothing.
			if (www.downloadHandler.text == "user_exist") {
				Debug.Log ("user exist");
				warning.text = "This username already exist! \n Choose another please!";
				if(Application.systemLanguage==SystemLanguage.Italian){
					warning.text = "Username esistente! \n Prova un altro username!";
				}
			}else if(www.downloadHandler.text == "updated"){
				Debug.Log ("user updated");
				this.gameObject.SetActive (false);
				playersettingpanel.SetActive (true);
			}else if(www.downloadHandler.text == "new_user"){
				Debug.Log ("new user created");
				this.gameObject.SetActive (false);
				playersettingpanel.SetActive (true);
			}
			


		}
		www.Dispose();

	}




	/// <summary>
	/// Returns 32 lowercase hex digits, two for each of the 16 MD5 bytes.
	/// </summary>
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
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}



}
