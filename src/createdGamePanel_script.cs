/*
 * Closes the created-game panel, leaving the Photon room first if inside one, and returns to the
 * multiplayer panel with the waiting text reset.
 */
using UnityEngine;
using UnityEngine.UI;


public class createdGamePanel_script : MonoBehaviour
{
    public GameObject createdpanel;
    public GameObject multiplayerpanel;
    public Text waiting_text;

    public void exit()
    {

        // Calls LeaveRoom only when in a room, so closing the panel outside a room just switches
        // panels.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom(true);
            Debug.Log("leaving room");
        }
        createdpanel.SetActive(false);
        multiplayerpanel.SetActive(true);
        waiting_text.text = "..Waiting second Player..";

    }

}
