/*
 * Fills a UI panel with one prefab item per Photon room in the lobby, rebuilding it at Start and
 * whenever the room list update callback runs. Each rebuild first destroys the panel's existing
 * children, then, only while inside a lobby, instantiates the prefab under contentPanel and passes
 * it the room's name.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
public class ContentPanelRooms_script : MonoBehaviour
{
    public GameObject prefab;
    GameObject spawnedGameObject;
    public Transform contentPanel;
    GameObject player_obj;

    void Start()
    {
        UnityEngine.Debug.Log("start contentpanel_script");
        RefreshDisplay();
       
        
        
        


    }


    void OnReceivedRoomListUpdate()

    {
        UnityEngine.Debug.Log("onreceiveroomlistupdate");
        RefreshDisplay();

    }


    void RefreshDisplay()
    {
        UnityEngine.Debug.Log("Refreshdiplay ");

        // Destroy is deferred to the end of the frame, so old items are still children while the
        // new ones are added, and they disappear before the next frame is drawn.
        foreach (Transform child in contentPanel.transform)
        {
            Destroy(child.gameObject);
        }





        // Outside a lobby the panel is simply left empty.
        if (PhotonNetwork.insideLobby == true)
        {
            UnityEngine.Debug.Log("Inside a Lobby");
            foreach (RoomInfo roomsInfo in PhotonNetwork.GetRoomList())
            {
               
                UnityEngine.Debug.Log("RoomInfo" + roomsInfo );


                spawnedGameObject = Instantiate(prefab);
                spawnedGameObject.transform.SetParent(contentPanel);
                spawnedGameObject.transform.localPosition = new Vector3(0, 0, 0);
                RoomListItem_script script = spawnedGameObject.GetComponent<RoomListItem_script>();


                script.Setup(roomsInfo.name);
                script.nameRoomLabel.text = "" + roomsInfo.name;



            }

        }
        else UnityEngine.Debug.Log("not Inside a Lobby");
    }







    void OnConnectedToMaster()
    {

        UnityEngine.Debug.Log("onconnectedtomaster");

    }





    public void OnJoinedLobby()
    {
        UnityEngine.Debug.Log("Joined lobby: " + PhotonNetwork.lobby.Name);


    }





}//class
