/// <summary>
/// Causes of a disconnect from the server.
/// </summary>
public enum DisconnectCause
{
    /// <summary>
    /// Timeout on connection attempt.
    /// </summary>
    DisconnectByClientTimeout = 1040,

    /// <summary>
    /// Exception in reception of data.
    /// </summary>
    InternalReceiveException = 1039,

    /// <summary>
    /// Server actively disconnected this client.
    /// </summary>
    DisconnectByServerUserLimit = 1042,

    /// <summary>
    /// Exception when trying to connect.<br/>
    /// Check if the server is running and the server/port address can be resolved.
    /// </summary>
    ExceptionOnConnect = 1023,

    /// <summary>
    /// Server actively disconnected this client.
    /// </summary>
    DisconnectByServerTimeout = 1041,

    /// <summary>
    /// Server actively disconnected this client.
    /// </summary>
    DisconnectByServerLogic = 1043,

    /// <summary>
    /// Unspecified exception.
    /// </summary>
    /// <remarks>
    /// Check if the server is available (from this client and others).
    /// </remarks>
    Exception = 1026,

    /// <summary>Photon Cloud user/token could not be verified (for the given Photon Cloud AppId).</summary>
    InvalidAuthentication = 32767,

    /// <summary>Client's Photon Cloud account has reached its CCU limit. New clients must wait.</summary>
    MaxCcuReached = 32757,

    /// <summary>Authentication ticket expired. Client must re-authenticate (or refresh it's token).</summary>
    AuthenticationTicketExpired = 32753,

    /// <summary>Client's region is unavailable or could not be used.</summary>
    InvalidRegion = 32756,

    /// <summary>
    /// Exception in connect.<br/>
    /// Check exception state of security settings on XBox or Web player.
    /// </summary>
    SecurityExceptionOnConnect = 1022
}
