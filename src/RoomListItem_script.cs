/*
 * A room list button that shows a room name set through Setup and, when clicked, joins the Photon
 * room whose name is the label's current text. Start wires the click listener and looks up the
 * tagged notification object, and the click handler logs the current player list before it joins.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomListItem_script : MonoBehaviour
{
    public Text nameRoomLabel;
    public Transform createdgamepanel;
    private GameObject spawnedGameObject;
    public GameObject prefab;
    public GameObject notifica_player;

    // Use this for initialization
    void Start()
    {
        Button button_obj = gameObject.GetComponent<Button>();
        button_obj.onClick.AddListener(TaskOnClick);
        notifica_player = GameObject.FindGameObjectWithTag("notifica_player");
    }


    void TaskOnClick()
    {
        Debug.Log("You have clicked the button = " + getname());
        Debug.Log("nr players =" + PhotonNetwork.playerList.Length);

        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            Debug.Log("name of players ="+p.name);
        }
        {
            PhotonNetwork.JoinRoom(getname());
        }
    }

    public void Setup(string name)
    {
        nameRoomLabel.text = name;
    }

    /// <summary>
    /// The label text is the only place the room name is kept, so whatever the label shows is the
    /// room that gets joined.
    /// </summary>
    public string getname()
    {
        return nameRoomLabel.text;
    }
}
