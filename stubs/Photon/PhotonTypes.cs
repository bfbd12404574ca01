// Stand-in for Photon PUN classic (PunRPC, PhotonTargets, PhotonLogLevel, PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby, Hashtable): plain data.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table: a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>
/// PUN also has AllViaServer before AllBufferedViaServer, which is missing here, so that last
/// member is 5 here and 6 in PUN.
/// </summary>
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllBufferedViaServer }

/// <summary>
/// PUN's level Informational, between these two, is missing, so Full is 1 here and 2 in PUN.
/// </summary>
public enum PhotonLogLevel { ErrorsOnly, Full }

public class PhotonPlayer
{
    public string NickName { get; set; }
    public bool IsLocal { get; }
    internal Room room;

    public PhotonPlayer(bool isLocal, string nickName) { IsLocal = isLocal; NickName = nickName; }

    public bool IsMasterClient => room != null && room.Master == this;
}

/// <summary>A room as listed in the lobby: only the lobby-listed custom properties are included.</summary>
public class RoomInfo
{
    public string Name { get; internal set; }
    public virtual int PlayerCount { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    public bool IsOpen { get; internal set; }
    public bool IsVisible { get; internal set; }
    public Hashtable CustomProperties { get; } = new Hashtable();
}

/// <summary>A room on the server; the one the client is in is PhotonNetwork.room.</summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
    internal string[] LobbyKeys = new string[0];
    internal readonly List<PhotonServer.Sent> Buffered = new List<PhotonServer.Sent>();
    internal PhotonPlayer Master;

    public override int PlayerCount => Players.Count;
    /// <summary>
    /// Setting it only stores the flag, unlike PUN, whose setter also sends the change to the
    /// server.
    /// </summary>
    public new bool IsVisible { get { return base.IsVisible; } set { base.IsVisible = value; } }

    internal Room(string name, RoomOptions o)
    {
        Name = name;
        MaxPlayers = o.MaxPlayers;
        IsOpen = o.IsOpen;
        IsVisible = o.IsVisible;
        if (o.CustomRoomProperties != null) foreach (var kv in o.CustomRoomProperties) CustomProperties[kv.Key] = kv.Value;
        LobbyKeys = o.CustomRoomPropertiesForLobby ?? new string[0];
    }

    internal bool CanJoin => IsOpen && (MaxPlayers == 0 || Players.Count < MaxPlayers);

    internal RoomInfo Listing()
    {
        var info = new RoomInfo { Name = Name, PlayerCount = PlayerCount, MaxPlayers = MaxPlayers, IsOpen = IsOpen, IsVisible = IsVisible };
        foreach (string k in LobbyKeys) if (CustomProperties.ContainsKey(k)) info.CustomProperties[k] = CustomProperties[k];
        return info;
    }

    internal void Add(PhotonPlayer p)
    {
        p.room = this;
        Players.Add(p);
        if (Master == null) Master = p;
        if (PhotonNetwork.room == this && !p.IsLocal) PhotonHandler.Send("OnPhotonPlayerConnected", p);
    }

    internal void Remove(PhotonPlayer p)
    {
        bool ours = PhotonNetwork.room == this;
        Players.Remove(p);
        p.room = null;
        if (Players.Count == 0) { PhotonServer.Rooms.Remove(this); return; }
        if (!ours || p.IsLocal) { if (Master == p) Master = Players[0]; return; }
        PhotonHandler.Send("OnPhotonPlayerDisconnected", p);
        if (Master == p) { Master = Players[0]; PhotonHandler.Send("OnMasterClientSwitched", Master); }
    }
}

public class RoomOptions
{
    public byte MaxPlayers { get; set; }
    public bool IsVisible { get; set; } = true;
    public bool IsOpen { get; set; } = true;
    public Hashtable CustomRoomProperties { get; set; }
    public string[] CustomRoomPropertiesForLobby { get; set; } = new string[0];
}

/// <summary>The server keeps one lobby; Default names it.</summary>
public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
