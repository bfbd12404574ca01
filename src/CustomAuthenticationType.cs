/// <summary>
/// The enum is byte-backed. None is byte.MaxValue (255), outside the 0 to 5 sequence, so more
/// providers can be numbered upward without colliding with it.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Use a custom authentication service.</summary>
    Custom = 0,

    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
    Steam = 1,

    /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly!</summary>
    Facebook = 2,

    /// <summary>Authenticates users by their Oculus Account and token. Set auth values accordingly!</summary>
    Oculus = 3,

    /// <summary>Authenticates users by their PSN Account and token. Set auth values accordingly!</summary>
    PlayStation = 4,

    /// <summary>Authenticates users by their Xbox Account and XSTS token. Set AuthPostData with a json containing "Token" (Xsts token) and "Env" (sandbox id, use "" for retail).</summary>
    Xbox = 5,

    /// <summary>Disables custom authentication. Same as not providing any AuthenticationValues for connect (more precisely for: Client.AuthValues).</summary>
    None = byte.MaxValue
}
