/*
 * Holds only inspector references: a join button, status text and player prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;

public class NetworkManager_main : PunBehaviour
{
    public GameObject joinRoomBtn;
    public Text status;
    public GameObject playerPrefab;
}
