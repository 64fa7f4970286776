/*
 * Returns a payload's bytes from a stream whose header holds a flags byte that selects optional
 * DES decryption and Deflate decompression. ReadPayload takes a lock on a shared object before
 * calling ReadPayloadCore, because decrypted and inflated bytes go into two static MemoryStreams
 * that every call reuses. ReadPayloadSafe calls ReadPayload and, on HostProtectionException, calls
 * ReadPayloadCore without the lock. Decryption writes into Base, and decompression then reads from
 * Base (or from the original stream if nothing was decrypted) and writes into Scales. When neither
 * flag is set, the stream's remaining bytes are returned as they are.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Threading;

namespace App
{
    internal sealed class PackedResourceReader
    {
        /// <summary>
        /// ReadPayload locks on this object so that one caller at a time writes into Base and
        /// Scales.
        /// </summary>
        private static readonly object _base;
        private static readonly int MaximumOffset;
        private static readonly int MinimumOffset;
        /// <summary>
        /// Shared buffer for decrypted bytes; its Position is reset to 0 before each use.
        /// </summary>
        private static readonly MemoryStream Base;
        /// <summary>
        /// Shared buffer for inflated bytes; its Position is reset to 0 before each use.
        /// </summary>
        private static readonly MemoryStream Scales;

        #region constructor

        static PackedResourceReader()
        {
            MaximumOffset = int.MaxValue;
            MinimumOffset = int.MinValue;
            Base = new MemoryStream();
            Scales = new MemoryStream();
            _base = new object();
        }

        #endregion

        #region methods

        private static string GetName(Assembly a)
        {
            string strRet = a.FullName;
            var idx = strRet.IndexOf(',');
            if (idx >= 0)
            {
                strRet = strRet.Substring(0, idx);
            }

            return strRet;
        }

        /// <summary>
        /// Returns the 8 token bytes, or null when FullName has no token, the token text starts
        /// with 'n' or 'N', or any step throws.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly a)
        {
            try
            {
                var strFullNam = a.FullName;
                var idx = strFullNam.IndexOf("PublicKeyToken="); // NOI18N
                if (idx < 0)
                    idx = strFullNam.IndexOf("publickeytoken="); // NOI18N

                // Return null in case we don't have a public key.
                if (idx < 0)
                {
                    return null;
                }

                // Moves past the 15 characters of "PublicKeyToken=" to the first hex digit.
                idx += 15;
                if (strFullNam[idx] == 'n' || strFullNam[idx] == 'N')
                {
                    return null;
                }
                var strHex = strFullNam.Substring(idx, 16);
                var ul = long.Parse(strHex, NumberStyles.HexNumber);
                var ab = BitConverter.GetBytes(ul);
                // On a little-endian machine this restores the written order, so the token
                // 0011223344556677 gives the bytes 00 11 22 33 44 55 66 77.
                Array.Reverse(ab);

                return ab;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] ReadPayload(Stream stream)
        {
            Monitor.Enter(_base);
            try
            {
                return ReadPayloadCore(97, stream);
            }
            finally
            {
                Monitor.Exit(_base);
            }
        }

        /// <summary>
        /// The l argument is not used.
        /// </summary>
        internal static byte[] ReadPayloadSafe(long l, Stream stream)
        {
            try
            {
                return ReadPayload(stream);
            }
            catch (HostProtectionException)
            {
                return ReadPayloadCore(97, stream);
            }
        }

        internal static byte[] ReadPayloadCore(long l, Stream stream)
        {
            var inS = stream;
            MemoryStream ret = null;

            // Discards the first three header bytes.
            for (var idx = 1; idx < 4; idx++)
            {
                var data = stream.ReadByte();
            }

            var datb = (ushort) stream.ReadByte();
            // The fourth byte is complemented to form the flags, so 0xFD yields bit 2 set. At end
            // of stream ReadByte returns -1, which becomes 0xFFFF and then 0, so no flag is set.
            datb = (ushort) ~datb;

            if ((datb & 2) != 0)
            {
                var des = new DESCryptoServiceProvider();

                // The 8-byte key and the 8-byte IV follow directly after the flags byte.
                var key = new byte[8];

                var kread = stream.Read(key, 0, 8);

                des.Key = key;

                var iv = new byte[8];

                kread = stream.Read(iv, 0, 8);

                var fOnlyNulls = true;
                foreach (var b in iv)
                {
                    if (b != 0)
                    {
                        fOnlyNulls = false;
                        break;
                    }
                }

                // If the IV is all zeros, the executing assembly's public key token is used in its
                // place.
                if (fOnlyNulls)
                {
                    iv = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.IV = iv;

                if (Base == null)
                {
                    if (MaximumOffset == int.MaxValue)
                    {
                        Base.SetLength((int) stream.Length);
                    }
                    else
                    {
                        Base.SetLength(MaximumOffset);
                    }
                }

                Base.Position = 0;

                var dec = des.CreateDecryptor();

                var blocksize = dec.InputBlockSize;
                var outputblocksize = dec.OutputBlockSize;
                var key1 = new byte[dec.InputBlockSize];
                var output = new byte[dec.OutputBlockSize];
                var work = stream.Position;
                // Full blocks are decrypted while more than one block is left, so the last block
                // goes to TransformFinalBlock. With 24 bytes left and 8-byte blocks, two blocks
                // pass through the loop and the final call gets 8 bytes.
                while (work + blocksize < stream.Length)
                {
                    var read = stream.Read(key1, 0, blocksize);
                    var outputBytes = dec.TransformBlock(key1, 0, blocksize, output, 0);
                    Base.Write(output, 0, outputBytes);
                    work = work + blocksize;
                }

                var kr = stream.Read(key1, 0, (int) (stream.Length - work));
                var finalBytes = dec.TransformFinalBlock(key1, 0, (int) (stream.Length - work));
                Base.Write(finalBytes, 0, (int) finalBytes.Length);
                // Decompression then reads the decrypted bytes from the start of Base, not from
                // the original stream.
                inS = Base;
                Base.Position = 0;
                ret = Base;
            }

            if ((datb & 8) != 0)
            {
                if (Scales == null)
                {
                    if (MinimumOffset == int.MinValue)
                    {
                        Scales.SetLength((int) inS.Length * 2);
                    }
                    else
                    {
                        Scales.SetLength(MinimumOffset);
                    }
                }

                Scales.Position = 0;
                // Without encryption, inS is the original stream at its current position, just
                // past the header.
                var def = new DeflateStream(inS, CompressionMode.Decompress);
                var chunk = 1000;
                var buffer = new byte[chunk];
                int read;
                do
                {
                    // Inflated output is copied in chunks of 1000 bytes, and the loop ends as soon
                    // as a read returns less than a full chunk.
                    read = def.Read(buffer, 0, chunk);
                    if (read > 0)
                        Scales.Write(buffer, 0, read);
                } while (read >= chunk);

                ret = Scales;
            }

            if (ret != null)
            {
                // ToArray copies the shared stream's contents into a new array, so the caller owns
                // what it gets back.
                return ret.ToArray();
            }

            // With neither flag set, the remaining bytes after the header are returned without
            // change.
            var tmp = new byte[stream.Length - stream.Position];

            var r = stream.Read(tmp, 0, (int) tmp.Length);

            return tmp;
        }

        #endregion
    }
}
