using System.IO;
using System.IO.Compression;
using System.Text;

namespace Archive
{
    public sealed partial class PackArchive
    {
        /// <summary>
        /// Writes the pack as CellFile reads it: the header (which CellFile reads as its magic
        /// number), the format version and the encryption flag, then the blocks deflated behind
        /// the prefix CellFile skips. With a cell key the prefix carries the bytes CellFile checks
        /// a key against, and prefix and blocks are padded and encrypted with that key.
        /// </summary>
        public void WriteTo(Stream stream)
        {
            bool encrypted = CryptoKey != null;
            WriteHeader(stream, encrypted);
            stream.WriteByte((byte)ValueReader.FormatVersion);
            stream.WriteByte((byte)(encrypted ? 1 : 0));

            byte[] body;
            using (var content = new MemoryStream())
            {
                byte[] prefix = new byte[IntConstantResolver.GetInt(encrypted ? 168 : 172)];
                if (encrypted)
                {
                    prefix[IntConstantResolver.GetInt(140)] = (byte)IntConstantResolver.GetInt(144);
                    prefix[IntConstantResolver.GetInt(148)] = (byte)IntConstantResolver.GetInt(152);
                }
                content.Write(prefix, 0, prefix.Length);
                using (var deflate = new DeflateStream(content, CompressionMode.Compress, true))
                using (var writer = new BinaryWriter(deflate, Encoding.UTF8, true))
                {
                    foreach (RawBlock block in _Blocks)
                    {
                        block.WriteTo(writer);
                    }
                }
                body = content.ToArray();
            }

            if (encrypted)
            {
                body = new Cipher(CryptoKey.Key).Encrypt(ByteArrayPadding.PadToBlock(body));
            }
            stream.Write(body, 0, body.Length);
        }
    }
}
