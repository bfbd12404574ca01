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
        public readonly string Method;
        public readonly object[] Args;
        public Sent(string view, string method, object[] args) { View = view; Method = method; Args = args; }
        public override string ToString() => Method + "(" + string.Join(", ", Args.Select(a => a is object[] o ? "[" + string.Join(", ", o) + "]" : a)) + ") on " + View;
    }

    /// <summary>Set to a DisconnectCause value to make connects fail with OnConnectionFail(that cause); null accepts them.</summary>
    public static Enum Refuse;
    /// <summary>Players online in the lobby, outside rooms, besides this client.</summary>
    public static int LobbyPlayers;
    public static readonly List<Room> Rooms = new List<Room>();
    public static PhotonOpponent Opponent { get; private set; } = new PhotonOpponent();

    /// <summary>Adds a room made by other players online, holding that many of them; every property is listed in the lobby.</summary>
    public static Room AddRoom(string name, Hashtable props, int players)
    {
        Room r = Open(name, Options(props));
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
        PhotonNetwork.automaticallySyncScene = false;
        PhotonView.Views.RemoveAll(v => v == null);
        PhotonHandler.Clear();
    }

    // A visible room for two, every property listed in the lobby.
    internal static RoomOptions Options(Hashtable props) => new RoomOptions
    {
        MaxPlayers = 2, CustomRoomProperties = props, CustomRoomPropertiesForLobby = props.Keys.OfType<string>().ToArray()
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
    public Room CreateRoom(string name, Hashtable props)
    {
        Leave();
        Room r = PhotonServer.Open(name, PhotonServer.Options(props));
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
    public int RPC(string viewName, string method, params object[] args)
    {
        SharedRoom();
        PhotonView view = PhotonView.Views.FirstOrDefault(v => v != null && v.name == viewName);
        if (view == null) { Debug.LogWarning("Received RPC \"" + method + "\" for PhotonView " + viewName + " but it does not exist."); return 0; }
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
