/// <summary>
/// Defines available encryption modes.
/// </summary>
public enum EncryptionMode
{
    /// <summary>
    /// Use standard encryption: All messages will be fully encrypted after secret exchange.
    /// </summary>
    PayloadEncryption,

    /// <summary>
    /// Use datagram encryption: All messages will only have their payload and headers encrypted after secret exchange.
    /// </summary>
    DatagramEncryption = 10,
}


/// <summary>
/// Keys of the encryption initialization data.
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Encryption mode to use (of type EncryptionMode).
    /// </summary>
    public const byte Mode = 0;

    /// <summary>
    /// The secret one.
    /// </summary>
    public const byte Secret1 = 1;

    /// <summary>
    /// The secret two.
    /// </summary>
    public const byte Secret2 = 2;
}
