using System.IO;

namespace Archive
{
    /// <summary>
    /// Turns the embedded resource stream into the byte table that ResourceBlob and
    /// PackedStringReader index. This assembly references no decoder, so the resource is read as
    /// it stands; with the resource absent the stream is null and the first read fails.
    /// </summary>
    internal sealed class AssemblyKeyLoader
    {
        internal static byte[] DecodeWithFallback(long marker, Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
