// Stand-in for Photon PUN classic (PhotonNetwork, NetworkingPeer, PhotonHandler): the client calls, talking to the in-process PhotonServer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    // ConnectionState values (the enum lives in the game's own code): Disconnected 0, Connecting 1, Connected 2.
    internal static int state;
    internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
    public static bool automaticallySyncScene;
    public static PhotonPlayer player { get; } = new PhotonPlayer(true, "");
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    /// <summary>The game's ConnectionState value (looked up by name, as this assembly cannot name the game's enum).</summary>
    public static Enum connectionState => (Enum)Enum.ToObject(Type.GetType("ConnectionState, Game", true), state);
    internal static bool connected => state == 2;
    public static Room room => player.room;
    public static bool isMasterClient => player.IsMasterClient;
    /// <summary>Players online: in the lobby and in every room, this client included.</summary>
    public static int countOfPlayers => PhotonServer.LobbyPlayers + (connected && room == null ? 1 : 0) + PhotonServer.Rooms.Sum(r => r.PlayerCount);

    /// <summary>Makes a prefab loadable by PhotonNetwork.Instantiate under its resource path.</summary>
    public static void RegisterPrefab(string path, GameObject prefab) { Prefabs[path] = prefab; }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != 0) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'."); return false; }
        state = 1;
        PhotonHandler.Later(() =>
        {
            if (state != 1) return;
            if (PhotonServer.Refuse != null) { state = 0; PlayerLoop.SendToAll("OnConnectionFail", PhotonServer.Refuse); return; }
            state = 2;
            PlayerLoop.SendToAll("OnJoinedLobby");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (room != null) room.Remove(player);
        if (state == 0) return;
        state = 0;
        PhotonHandler.Send("OnDisconnectedFromPhoton");
    }

    static bool Ready(string op)
    {
        if (connected && room == null) return true;
        Debug.LogError(op + " failed: the client is " + (connected ? "in a room" : "not connected") + ".");
        return false;
    }

    public static RoomInfo[] GetRoomList() => PhotonServer.Rooms.Where(r => r.IsVisible).Select(r => r.Listing()).ToArray();

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!Ready("CreateRoom")) return false;
        roomName = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        if (PhotonServer.Find(roomName) != null) return Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
        Room r = PhotonServer.Open(roomName, roomOptions ?? new RoomOptions());
        PhotonHandler.Send("OnCreatedRoom");
        return Enter(r);
    }

    // Joins the room; the scripts get OnJoinedRoom next frame.
    static bool Enter(Room r)
    {
        r.Add(player);
        PhotonHandler.Send("OnJoinedRoom");
        return true;
    }

    // The operation was sent and failed on the server: the scripts get that callback with the error code and message.
    static bool Fail(string callback, short code, string message)
    {
        PhotonHandler.Send(callback, (object)new object[] { code, message });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!Ready("JoinRoom")) return false;
        Room r = PhotonServer.Find(roomName);
        if (r == null || !r.CanJoin)
            return Fail("OnPhotonJoinRoomFailed", (short)(r == null ? 32758 : r.IsOpen ? 32765 : 32764), r == null ? "Game does not exist" : r.IsOpen ? "Game full" : "Game closed");
        return Enter(r);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return PhotonServer.Find(roomName) != null ? JoinRoom(roomName) : CreateRoom(roomName, roomOptions, typedLobby);
    }

    /// <summary>Joins an open, visible, not full room whose lobby-listed properties hold every expected one.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!Ready("JoinRandomRoom")) return false;
        Room r = PhotonServer.Rooms.FirstOrDefault(x => x.IsVisible && x.CanJoin && (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
            && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(kv => Equals(x.Listing().CustomProperties[kv.Key], kv.Value))));
        return r == null ? Fail("OnPhotonRandomJoinFailed", 32760, "No match found") : Enter(r);
    }

    public static bool LeaveRoom()
    {
        if (room == null) { Debug.LogWarning("PhotonNetwork.LeaveRoom() failed: not in a room."); return false; }
        room.Remove(player);
        PhotonHandler.Send("OnLeftRoom");
        PhotonHandler.Send("OnJoinedLobby");
        return true;
    }

    public static void LoadLevel(int levelNumber)
    {
        if (automaticallySyncScene && isMasterClient) PhotonServer.Relay(new PhotonServer.Sent("", "LoadLevel", new object[] { levelNumber }), true);
        SceneManager.LoadScene(levelNumber);
    }

    /// <summary>Copies the prefab registered under prefabName; its PhotonView is ours and carries data. The other player is told.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (room == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
        GameObject go = Spawn(prefabName, position, rotation, data, player);
        PhotonServer.Relay(new PhotonServer.Sent(prefabName, "Instantiate", data ?? new object[0]), true);
        return go;
    }

    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
    {
        GameObject prefab;
        if (!Prefabs.TryGetValue(prefabName, out prefab)) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
        // The copy is made inactive so that its scripts' Awake already sees the owner and the data.
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        prefab.SetActive(active);
        foreach (PhotonView v in go.GetComponents<PhotonView>()) { v.owner = owner; v.instantiationData = data; }
        go.SetActive(true);
        return go;
    }
}

public class NetworkingPeer
{
    /// <summary>Returns whether commands are left to send; in-process everything has already gone out, so false.</summary>
    public bool SendOutgoingCommands() => false;
}

/// <summary>Delivers the server's answers as Unity messages to the active scripts, one frame later, as PUN's PhotonHandler does.</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
    static PhotonHandler instance;
    static List<Action> queue = new List<Action>();

    internal static void Send(string method, params object[] args) { Later(() => PlayerLoop.SendToAll(method, args)); }

    internal static void Later(Action a)
    {
        queue.Add(a);
        if (instance != null) return;
        var go = new GameObject("PhotonMono");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<PhotonHandler>();
    }

    internal static void Clear() { queue.Clear(); }

    void Update()
    {
        List<Action> due = queue;
        queue = new List<Action>();
        foreach (Action a in due) a();
    }
}
