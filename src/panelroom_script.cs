/*
 * exit switches the visible panel from panelroom back to multiplayerpanel.
 */
using UnityEngine;

public class panelroom_script : MonoBehaviour
{
    public GameObject panelroom;
    public GameObject multiplayerpanel;
    public GameObject startButton;
    public GameObject networkmanager;

    public void exit()
    {
        panelroom.SetActive(false);
        multiplayerpanel.SetActive(true);
    }

}
