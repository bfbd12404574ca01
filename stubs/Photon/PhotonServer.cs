// Stand-in for the Photon cloud server: one lobby with its rooms and players, in process, and a second player for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
    /// <summary>A message this client sent that the other player receives: an RPC, or "Instantiate" (View = prefab path, Args = data), or "LoadLevel".</summary>
    public class Sent
    {
        public readonly string View;
        public readonly int ViewID;
        public readonly string Method;
        public readonly object[] Args;
        public Sent(string view, int viewID, string method, object[] args) { View = view; ViewID = viewID; Method = method; Args = args; }
        public override string ToString() => Method + "(" + string.Join(", ", Args.Select(a => a is object[] o ? "[" + string.Join(", ", o) + "]" : a)) + ") on " + View;
    }

    /// <summary>Set to a DisconnectCause value to make connects fail with OnConnectionFail(that cause); null accepts them.</summary>
    public static Enum Refuse;
    /// <summary>Players online in the lobby, outside rooms, besides this client.</summary>
    public static int LobbyPlayers;
    public static readonly List<Room> Rooms = new List<Room>();
    public static PhotonOpponent Opponent { get; private set; } = new PhotonOpponent();

    /// <summary>Adds a room made by other players online, holding that many of them; every property is listed in the lobby.</summary>
    public static Room AddRoom(string name, Hashtable props, int players, bool visible = true, byte maxPlayers = 2)
    {
        Room r = Open(name, Options(props, visible, maxPlayers));
        for (int i = 0; i < players; i++) r.Add(new PhotonPlayer(false, name + "#" + (i + 1)));
        return r;
    }

    /// <summary>Back to a fresh server and a disconnected client (registered prefabs and live views stay: they belong to the scenes).</summary>
    public static void Reset()
    {
        Refuse = null;
        LobbyPlayers = 0;
        Rooms.Clear();
        Opponent = new PhotonOpponent();
        PhotonNetwork.state = 0;
        PhotonNetwork.player.room = null;
        PhotonNetwork.player.ID = -1;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonView.Views.RemoveAll(v => v == null);
        PhotonHandler.Clear();
    }

    internal static RoomOptions Options(Hashtable props, bool visible, byte maxPlayers) => new RoomOptions
    {
        IsVisible = visible, MaxPlayers = maxPlayers, CustomRoomProperties = props,
        CustomRoomPropertiesForLobby = props == null ? new string[0] : props.Keys.OfType<string>().ToArray()
    };

    internal static Room Find(string name) => Rooms.FirstOrDefault(r => r.Name == name);

    internal static Room Open(string name, RoomOptions o)
    {
        var r = new Room(name, o);
        Rooms.Add(r);
        return r;
    }

    /// <summary>Passes what this client sent on to the opponent if it shares the room; buffered messages also wait in the room for a later joiner.</summary>
    internal static void Relay(Sent s, bool buffered)
    {
        Room r = PhotonNetwork.room;
        if (r == null) return;
        if (buffered) r.Buffered.Add(s);
        if (Opponent.Room == r) Opponent.Received.Add(s);
    }
}

/// <summary>The second player, played by the host or a test.</summary>
public class PhotonOpponent
{
    public readonly PhotonPlayer Player = new PhotonPlayer(false, "Opponent");
    /// <summary>What this client sent to the opponent (RPCs to All/Others/..., Instantiate, LoadLevel), oldest first.</summary>
    public readonly List<PhotonServer.Sent> Received = new List<PhotonServer.Sent>();
    public Room Room => Player.room;

    /// <summary>Opens a room with the opponent as master client; every property is listed in the lobby.</summary>
    public Room CreateRoom(string name, Hashtable props = null, bool visible = true, byte maxPlayers = 2)
    {
        Leave();
        Room r = PhotonServer.Open(name, PhotonServer.Options(props, visible, maxPlayers));
        r.Add(Player);
        return r;
    }

    /// <summary>Joins a room by name (the client's scripts get OnPhotonPlayerConnected if it is theirs); false if absent, full or closed.</summary>
    public bool JoinRoom(string name)
    {
        Room r = PhotonServer.Find(name);
        if (r == null || r == Room || !r.CanJoin) return false;
        Leave();
        r.Add(Player);
        Received.AddRange(r.Buffered);
        return true;
    }

    /// <summary>Leaves the current room (the client's scripts get OnPhotonPlayerDisconnected if it is theirs).</summary>
    public void Leave()
    {
        if (Room != null) Room.Remove(Player);
    }

    /// <summary>Calls the [PunRPC] methods on the client's PhotonView of the GameObject so named, as sent by the opponent; returns how many ran.</summary>
    public int RPC(string viewName, string method, params object[] args) => Deliver(PhotonView.Views.FirstOrDefault(v => v != null && v.name == viewName), viewName, method, args);

    /// <summary>The same, selecting the PhotonView by its viewID.</summary>
    public int RPC(int viewID, string method, params object[] args) => Deliver(PhotonView.Views.FirstOrDefault(v => v != null && v.viewID == viewID), "#" + viewID, method, args);

    int Deliver(PhotonView view, string which, string method, object[] args)
    {
        SharedRoom();
        if (view == null) { Debug.LogWarning("Received RPC \"" + method + "\" for PhotonView " + which + " but it does not exist."); return 0; }
        return view.Invoke(method, args ?? new object[0]);
    }

    /// <summary>Instantiates on the client's side what the opponent's PhotonNetwork.Instantiate made (owner: the opponent).</summary>
    public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, params object[] data)
    {
        SharedRoom();
        return PhotonNetwork.Spawn(prefabName, position, rotation, data, Player);
    }

    void SharedRoom()
    {
        if (Room == null || Room != PhotonNetwork.room) throw new InvalidOperationException("The opponent is not in the client's room.");
    }
}
