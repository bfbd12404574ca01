/// <summary>
/// Enumerates the available Photon Cloud regions as code.
/// </summary>
public enum CloudRegionCode
{
    /// <summary>Disables any region so the region becomes unavailable.</summary>
    none = 4,

    /// <summary>Region for Europe.</summary>
    eu = 0,

    /// <summary>Region for the USA (East Coast).</summary>
    us = 1,

    /// <summary>Region for Asia.</summary>
    asia = 2,

    /// <summary>Region for Japan.</summary>
    jp = 3,

    /// <summary>Region for Australia.</summary>
    au = 5,

    /// <summary>Region for the USA (West Coast).</summary>
    usw = 6,

    /// <summary>Region for South America.</summary>
    sa = 7,

    /// <summary>Region for Canada (East Coast).</summary>
    cae = 8,

    /// <summary>Region for South Korea.</summary>
    kr = 9,

    /// <summary>Region for India.</summary>
    @in = 10
}


/// <summary>
/// Defines several ways to do secure authentication.
/// </summary>
/// <remarks>
/// This is a server-side setting and affects client web requests done to authenticate a user.
/// </remarks>
public enum AuthModeOption
{
    /// <summary>
    /// Always uses an AES encrypted connection. Debugging traffic becomes harder but information stays private.
    /// </summary>
    Auth = 0,
    /// <summary>
    /// Uses http authentication when you connect and after that uses an encrypted connection to exchange further data.
    /// </summary>
    AuthOnce = 1,
    /// <summary>
    /// Uses http authentication when you connect. This creates a per-player token that is then used to establish a web socket connection.
    /// After the initial web request, a websocket connection is established and used for all further operations. It is encrypted on all platforms.
    /// This can only be used when the server-side application was setup for WSS connections (with SSL).
    /// </summary>
    AuthOnceWss = 2,
}
