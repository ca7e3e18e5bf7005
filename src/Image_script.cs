/*
 * Fills one match-history row with names, scores, date and time, and marks the winner unless
 * Photon is in offline mode.
 */
using UnityEngine;

using UnityEngine.UI;

public class Image_script : MonoBehaviour {


	public Text mynameLabel;
	public Text nameLabel;
	public Text enemyscorelabel;
	public Text scoreText;
	public Text oraLabel;
	public Text dataText;
	public Text myname_win;
	public Text enemy_win;




	public void Setup(string enemyname, string enemyscore, string punti, string data, string ora, string myname, string winner){
		mynameLabel.text = myname;
		nameLabel.text = enemyname;
		enemyscorelabel.text = enemyscore;
		dataText.text = data;
		oraLabel.text = ora;
		scoreText.text = punti;

		if (!PhotonNetwork.offlineMode) {

			// Only the exact string "1" makes the local player the winner. Any other value gives
			// the win, and the red colour, to the opponent.
			if (winner == "1") {
				myname_win.text = "win";
				myname_win.color = Color.red;
				enemy_win.text = "lose";

			} else {
				enemy_win.text = "win";
				enemy_win.color = Color.red;
				myname_win.text = "lose";
			}
		}

	}



}
