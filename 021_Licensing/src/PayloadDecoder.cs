// Stand-in for the obfuscator's resource decoder, which is not in the tree: the resource is
// read as it stands, with no decoding. The resources it is asked for are not in the tree either,
// so the first read throws.
using System;
using System.IO;

namespace Licensing
{
    internal sealed class PayloadDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            if (stream == null)
            {
                throw new InvalidOperationException("Embedded resource not found");
            }
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
