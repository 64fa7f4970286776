using System;
using System.IO;

namespace GeoExport
{
    /// <summary>
    /// The obfuscator's resource decoder is not in the tree: the resource is read as it stands,
    /// and a missing resource fails here.
    /// </summary>
    internal sealed class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            if (stream == null)
                throw new InvalidOperationException("Embedded resource not found");
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
