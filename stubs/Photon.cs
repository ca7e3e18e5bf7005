// Stand-in for Photon PUN classic and the Photon cloud it talks to: an in-process server of
// rooms and a lobby, offline mode, PhotonViews with RPCs run here, player scores, and callbacks
// delivered at once to every live script; only a refused join by name answers on the next frame,
// as the server's reply does. The remote players of the stand-in server are played by
// the host through the calls at the end of PhotonNetwork; their own code does not run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    static int lastId;
    /// <summary>
    /// Numbers come from one process-wide counter that Reset does not rewind, whereas Photon gives
    /// actor numbers per room.
    /// </summary>
    public readonly int ID = ++lastId;
    public string NickName { get; set; } = "";
    public string name { get => NickName; set => NickName = value; }
    public object TagObject { get; set; }
    public ExitGames.Client.Photon.Hashtable CustomProperties { get; } = new ExitGames.Client.Photon.Hashtable();
    public override string ToString() => "#" + ID + " '" + NickName + "'";
}

public static class PunPlayerScores
{
    /// <summary>
    /// Only the local table changes, and no OnPhotonPlayerPropertiesChanged is raised, unlike PUN,
    /// which syncs custom properties and raises that callback.
    /// </summary>
    public static void SetScore(this PhotonPlayer player, int score) => player.CustomProperties["score"] = score;
    public static int GetScore(this PhotonPlayer player) => player.CustomProperties.TryGetValue("score", out var s) ? (int)s : 0;
    public static void AddScore(this PhotonPlayer player, int add) => player.SetScore(player.GetScore() + add);
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
}

public class RoomInfo
{
    public string Name { get; protected set; }
    public string name => Name;
    public byte MaxPlayers { get; protected set; }
    public bool IsVisible { get; protected set; }
    public bool IsOpen { get; protected set; }
    public int PlayerCount { get; protected set; }
    public override string ToString() => "Room: '" + Name + "' " + PlayerCount + "/" + MaxPlayers;
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;

    internal Room(string name, RoomOptions options)
    {
        options ??= new RoomOptions();
        Name = name;
        MaxPlayers = options.MaxPlayers;
        IsVisible = options.IsVisible;
        IsOpen = options.IsOpen;
    }

    internal bool Full => MaxPlayers > 0 && players.Count >= MaxPlayers;
    internal void Add(PhotonPlayer p) { players.Add(p); PlayerCount = players.Count; master ??= p; }
    internal void Remove(PhotonPlayer p) { players.Remove(p); PlayerCount = players.Count; if (master == p) master = players.FirstOrDefault(); }
    internal RoomInfo Info() => (RoomInfo)MemberwiseClone();
}

public class TypedLobby
{
    public string Name { get; set; } = "";
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender { get; }
    public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class PhotonStream
{
    readonly List<object> data;
    int next;
    public bool isWriting { get; }
    public PhotonStream(bool write, object[] incomingData) { isWriting = write; data = new List<object>(incomingData ?? new object[0]); }
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[next++];
    public object[] ToArray() => data.ToArray();
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    /// <summary>Null for a scene object, whose view belongs to the master client.</summary>
    public PhotonPlayer owner;

    public bool isMine => PhotonNetwork.offlineMode || (owner ?? PhotonNetwork.masterClient) == PhotonNetwork.player;

    public static PhotonView Get(Component component) => component.GetComponent<PhotonView>();
    public static PhotonView Get(GameObject gameObj) => gameObj.GetComponent<PhotonView>();

    /// <summary>All and AllBuffered run the [PunRPC] method here on each script of this object that
    /// has it; Others and OthersBuffered go only to the remote players.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // AllViaServer and AllBufferedViaServer run here at once like All, while PUN runs them
        // locally only when the server sends them back.
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        foreach (var script in gameObject.GetComponents<MonoBehaviour>())
            for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null);
                if (m == null) continue;
                // A [PunRPC] method whose last parameter is a PhotonMessageInfo, which PUN fills
                // in itself, only matches here if the caller passes that argument too.
                Engine.Call(script, methodName, parameters);
                break;
            }
    }
}

public static class PhotonNetwork
{
    static readonly List<Room> serverRooms = new List<Room>();
    static bool offline;

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom => room != null;
    public static TypedLobby lobby => TypedLobby.Default;
    public static bool automaticallySyncScene { get; set; }
    public static bool autoJoinLobby { get; set; } = true;
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static PhotonPlayer masterClient => room == null ? player : room.master;
    public static bool isMasterClient => masterClient == player;
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.players.ToArray();
    public static PhotonPlayer[] otherPlayers => playerList.Where(p => p != player).ToArray();

    /// <summary>Connected to a local-only server: rooms made now are local, the local player their master.</summary>
    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (offline == value) return;
            offline = value;
            room = null;
            insideLobby = false;
            // Turning offline mode on raises no OnConnectedToMaster here, unlike PUN.
            connected = value;
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline) offlineMode = false;
        if (connected) return true;
        connected = true;
        Callback("OnConnectedToMaster");
        if (autoJoinLobby) EnterLobby();
        return true;
    }

    public static void Disconnect()
    {
        bool wasInRoom = room != null;
        if (wasInRoom) LeaveRoomQuietly();
        offline = insideLobby = connected = false;
        if (wasInRoom) Callback("OnLeftRoom");
        Callback("OnDisconnectedFromPhoton");
    }

    public static RoomInfo[] GetRoomList() =>
        insideLobby ? serverRooms.Where(r => r.IsVisible).Select(r => r.Info()).ToArray() : new RoomInfo[0];

    public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
    {
        if (!connected) return false;
        if (!offline && serverRooms.Any(r => r.Name == roomName))
        {
            Callback("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with this name exists already" } });
            return false;
        }
        // A null or empty roomName stays the room's name here, while the Photon server would make
        // up a unique name.
        var created = new Room(roomName, roomOptions);
        created.Add(player);
        if (!offline) serverRooms.Add(created);
        Enter(created);
        Callback("OnCreatedRoom");
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected) return false;
        var found = serverRooms.FirstOrDefault(r => r.Name == roomName);
        if (found == null || found.Full || !found.IsOpen)
        {
            var code = new object[] { found == null ? (short)32758 : (short)32765, found == null ? "Game does not exist" : "Game full" };
            Engine.incoming.Add(() => Callback("OnPhotonJoinRoomFailed", new object[] { code }));
            return false;
        }
        found.Add(player);
        Enter(found);
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool JoinRandomRoom()
    {
        var open = serverRooms.FirstOrDefault(r => r.IsVisible && r.IsOpen && !r.Full);
        if (open != null) return JoinRoom(open.Name);
        Callback("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
        return false;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) =>
        serverRooms.Any(r => r.Name == roomName) ? JoinRoom(roomName) : CreateRoom(roomName, roomOptions, typedLobby);

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null) return false;
        LeaveRoomQuietly();
        Callback("OnLeftRoom");
        if (!offline && connected && autoJoinLobby) EnterLobby();
        return true;
    }

    public static void LoadLevel(int levelNumber) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // Unlike PUN, this also works outside a room and gives the views no new viewIDs, and the
        // group is ignored.
        var clone = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        foreach (var view in clone.GetComponentsInChildren<PhotonView>()) view.owner = player;
        clone.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player));
        return clone;
    }

    static void Enter(Room r)
    {
        room = r;
        insideLobby = false;
    }

    static void LeaveRoomQuietly()
    {
        room.Remove(player);
        if (room.PlayerCount == 0) RemoveServerRoom(room);
        room = null;
    }

    static void EnterLobby()
    {
        insideLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
    }

    static void RemoveServerRoom(Room r)
    {
        if (serverRooms.Remove(r) && r.IsVisible && insideLobby) Callback("OnReceivedRoomListUpdate");
    }

    /// <summary>Calls the method of that name on every live script, at once.</summary>
    static void Callback(string methodName, params object[] args)
    {
        foreach (var script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (script && script.gameObject.activeInHierarchy) Engine.Call(script, methodName, args);
    }

    // ------------------------------------------------------------------------------------------
    // Host-facing calls: the other device, and a clean start.
    // ------------------------------------------------------------------------------------------

    /// <summary>Puts a room holding a remote player, its master, on the server.</summary>
    public static PhotonPlayer HostRemoteRoom(string roomName, string remoteName, bool visible = true, byte maxPlayers = 2)
    {
        var remote = new PhotonPlayer { NickName = remoteName };
        var r = new Room(roomName, new RoomOptions { IsVisible = visible, MaxPlayers = maxPlayers });
        r.Add(remote);
        serverRooms.Add(r);
        if (visible && insideLobby) Callback("OnReceivedRoomListUpdate");
        return remote;
    }

    /// <summary>A remote player joins the local player's room.</summary>
    public static PhotonPlayer RemoteJoin(string remoteName)
    {
        var remote = new PhotonPlayer { NickName = remoteName };
        room.Add(remote);
        Callback("OnPhotonPlayerConnected", remote);
        return remote;
    }

    /// <summary>A remote player leaves its room; the master passes on to who stays.</summary>
    public static void RemoteLeave(PhotonPlayer remote)
    {
        var r = serverRooms.FirstOrDefault(x => x.players.Contains(remote));
        if (r == null) return;
        r.Remove(remote);
        if (r == room) Callback("OnPhotonPlayerDisconnected", remote);
        if (r.PlayerCount == 0) RemoveServerRoom(r);
    }

    public static void Reset()
    {
        serverRooms.Clear();
        offline = connected = insideLobby = automaticallySyncScene = false;
        autoJoinLobby = true;
        room = null;
        player = new PhotonPlayer();
    }
}

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public PhotonView photonView => PhotonView.Get(this);
        public virtual void OnJoinedLobby() { }
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}
