using System;

/// <summary>
/// Flags for codificaion of useful Photon Cloud regions known by this client, to use for matchmaking or for RegionPinging.
/// </summary>
/// <remarks>
/// Each server (NameServer, MasterServer) can tell the available regions and the client can ping each region to find the one with best ping.
/// Defining region options in the client allows it to find a specific region and avoids join-problems in case a user had a room open while another user left it.
/// In such a case, the 2nd player would "find" a closed room but fail to join (no room with that name (anymore)).
/// To avoid this issue the client should connect to the right region directly.
/// See: https://doc.photonengine.com/en-us/realtime/current/connection-and-authentication/regions#special_situations_when_switching_between_regions
/// See documentation for details on each region and setting that you want to use. In result, you should set up EnabledRegions (value: eu, us, asia and jp) .
/// If you only expect EU users, set only these "eu".
/// </remarks>
[Flags]
public enum CloudRegionFlag
{
    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    eu = 1,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    us = 2,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    asia = 4,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    jp = 8,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    au = 16,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    usw = 32,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    sa = 64,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    cae = 128,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    kr = 256,

    /// <summary>Cloud Region flag in format 'x' used for definition of flag sets, when client should be able to use a specific cloud Region.</summary>
    @in = 512,
}


/// <summary>State values for a client, which makes it easier to distinguish connecting (semi automatically) vs. being manually "offline" or fully initialized.</summary>
public enum ConnectionState : int
{
    /// <summary>Not running on Unity, Client is not connected to a server.</summary>
    Disconnected,

    /// <summary>Client is in the process of connecting to a Master Server.</summary>
    Connecting,

    /// <summary>Client is connected to a Master Server and can send operation requests (like accessing Lobbies and Rooms).</summary>
    Connected,

    /// <summary>Client is on a server and doing an ordered disconnect from that (Master or Room Server).</summary>
    Disconnecting,

    /// <summary>On Unity, the client has loaded the Scene and started the PhotonServerSettings singleton. Use settings for initial connect (and possible cloud app).</summary>
    InitializingApplication
}
