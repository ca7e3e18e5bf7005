/*
 * Shows one message row by copying the message, author and target into its three labels.
 */
using UnityEngine;

using UnityEngine.UI;

public class Image_script_message : MonoBehaviour {


	public Text _message;
	public Text _author;
	public Text _target;




	public void Setup(string message, string author, string target){
		_message.text = message;
		_author.text = author;
		_target.text = target;
	}





}
