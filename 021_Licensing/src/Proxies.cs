namespace Licensing
{
    internal sealed class ByteBuffer
    {
        internal static byte[] Create(int length) => new byte[length];
    }

    /// <summary>
    /// The same hidden string table as EmbeddedStrings, under its other proxy name.
    /// </summary>
    internal sealed class EncryptedStrings
    {
        internal static string Get(int offset) => EmbeddedStrings.ReadString(offset);
    }
}
