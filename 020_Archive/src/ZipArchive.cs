/*
 * Unpacks byte streams and native libraries from a stored form. ResourceLoader runs a whole stream
 * through a string-keyed Cipher, and the decrypting path rejects output that fails a check.
 * ResourceDecryptor reads a small header, then optionally DES-decrypts and then inflates into two
 * static buffers that every call shares and resets. NativeLibraryLoader first extracts an embedded
 * library under the temp folder, then Load wraps a LoadLibrary handle that resolves exports to
 * delegates until it is disposed.
 */
namespace Archive
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;

    internal sealed class ResourceLoader
    {
        /// <summary>
        /// Reads the whole stream, so it must be seekable with a Length that fits in an int; throws
        /// instead of returning data when DecoderHolder's check on the plaintext does not give the
        /// expected value.
        /// </summary>
        public static Stream OpenVerifiedStream(string key, Stream stream)
        {
            var cipher = new Cipher(key);
            var reader = new BinaryReader(stream);
            byte[] data = cipher.Decrypt(reader.ReadBytes((int)stream.Length));
            if ((int)DecoderHolder.Invoke(data, IntConstantResolver.Resolve(1292)) != IntConstantResolver.Resolve(1296))
            {
                throw InstanceHolder104.Invoke(TextResolver.GetString(1726));
            }

            return new MemoryStream(data);
        }

        /// <summary>
        /// Encrypting counterpart of OpenVerifiedStream, with no check on the result.
        /// </summary>
        public static Stream OpenStream(string key, Stream stream)
        {
            var cipher = new Cipher(key);
            var reader = new BinaryReader(stream);
            return new MemoryStream(cipher.Encrypt(reader.ReadBytes((int)stream.Length)));
        }
    }

    internal sealed class ResourceDecryptor
    {
        /// <summary>
        /// Locks DecodeWithLock, because DecodeStreamCore reuses the two static buffers below and
        /// concurrent calls would overwrite each other's output.
        /// </summary>
        private static readonly object SyncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;

        /// <summary>
        /// The capacity sentinels int.MaxValue and int.MinValue mean "size the buffer from the
        /// input" when a buffer's capacity is chosen.
        /// </summary>
        static ResourceDecryptor()
        {
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            SyncRoot = new object();
        }

        /// <summary>
        /// Parses the 16 hex digits after the token label into 8 bytes in the order they are
        /// written. For example, "0123456789abcdef" parses to a long, and on a little-endian
        /// machine GetBytes gives EF CD AB 89 67 45 23 01, which Reverse turns back into 01 23 45
        /// 67 89 AB CD EF. Returns null when there is no token, when the token is "null", or on any
        /// parse failure.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string name = assembly.FullName;

                int index = name.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = name.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                index += 15;
                // Assemblies without a strong name report "PublicKeyToken=null", so a leading n
                // means there is no token.
                if (name[index] == 'n' || name[index] == 'N')
                {
                    return null;
                }

                string token = name.Substring(index, 16); // 64-bit keyToken
                long value = long.Parse(token, NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                return bytes;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] DecodeWithLock(Stream stream)
        {
            byte[] result;
            lock (SyncRoot)
            {
                result = DecodeStreamCore(97, stream);
            }

            return result;
        }

        /// <summary>
        /// If the locked path throws HostProtectionException, it decodes again without taking the
        /// lock.
        /// </summary>
        internal static byte[] DecodeWithFallback(long marker, Stream stream)
        {
            try
            {
                return DecodeWithLock(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return DecodeStreamCore(97, stream);
            }
        }

        /// <summary>
        /// The header is three skipped bytes, then one byte that is inverted into the flags. For
        /// example, a stored 0xF5 becomes (ushort)~0x00F5 = 0xFF0A, which has bits 2 and 8 set, so
        /// the data is decrypted and then inflated. At end of stream ReadByte returns -1, which
        /// becomes 0xFFFF and then 0, so the remaining bytes are returned unchanged.
        /// </summary>
        internal static byte[] DecodeStreamCore(long marker, Stream stream)
        {
            Stream source = stream;
            MemoryStream output = null;
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                // The flags byte is followed by an 8-byte DES key and then an 8-byte IV.
                var des = new DESCryptoServiceProvider();
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                des.Key = key;
                var iv = new byte[8];
                stream.Read(iv, 0, 8);
                var emptyIv = true;
                foreach (byte value in iv)
                {
                    if (value != 0)
                    {
                        emptyIv = false;
                        break;
                    }
                }

                // An all-zero IV means the IV is taken from the public key token of the assembly
                // returned by ExecutingAssembly.Get().
                if (emptyIv)
                {
                    iv = GetPublicKeyToken(ExecutingAssembly.Get());
                }

                des.IV = iv;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                // The buffer is reset on every call so that output from an earlier call is not
                // mixed in.
                decryptBuffer.Position = 0L;
                decryptBuffer.SetLength(0L);
                ICryptoTransform transform = des.CreateDecryptor();
                int inputBlockSize = transform.InputBlockSize;
                byte[] outputBlock = new byte[transform.OutputBlockSize];
                byte[] inputBlock = new byte[transform.InputBlockSize];
                int position = (int)stream.Position;
                // The strict comparison always leaves the last block for TransformFinalBlock,
                // which removes the padding. For example, with 24 bytes left, the loop decrypts
                // bytes 0–7 and 8–15 and stops at 16 because 16+8 is not less than 24.
                while (position + inputBlockSize < stream.Length)
                {
                    stream.Read(inputBlock, 0, inputBlockSize);
                    int written = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }

                stream.Read(inputBlock, 0, (int)(stream.Length - position));
                var finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted bytes, rewound to the start, become the input for the inflate
                // step.
                source = decryptBuffer;
                source.Position = 0L;
                output = decryptBuffer;
            }

            // Inflates from whichever source is current: the raw stream at its present position,
            // or the decrypted buffer.
            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0L;
                inflateBuffer.SetLength(0L);
                var inflater = new DeflateStream(source, CompressionMode.Decompress);
                var chunkSize = 1000;
                var chunk = new byte[chunkSize];

                int read;
                // Reads in 1000-byte chunks until the DeflateStream reports 0 bytes, which marks
                // the end of the compressed data.
                do
                {
                    read = inflater.Read(chunk, 0, chunkSize);
                    if (read > 0)
                    {
                        inflateBuffer.Write(chunk, 0, read);
                    }
                }
                while (read > 0);
                output = inflateBuffer;
            }

            if (output != null)
            {
                // ToArray returns a copy, so the result does not share memory with the static
                // buffer that the next call resets.
                return output.ToArray();
            }

            // With neither flag set, the rest of the stream is returned as is; checked throws
            // OverflowException if the remainder exceeds int.MaxValue.
            var data = new byte[checked((int)(stream.Length - stream.Position))];
            stream.Read(data, 0, data.Length);
            return data;
        }
    }

    internal sealed class NativeLibraryLoader
    {
        /// <summary>
        /// Runs once before the first Load. It writes the embedded bytes only when no file exists
        /// at the path, so an existing file is kept as it is, and it creates the directory first so
        /// the write has somewhere to go.
        /// </summary>
        static NativeLibraryLoader()
        {
            var path = GetLibraryPath(TextResolver.GetString(1850));
            if (!FileExistence.Exists(path))
            {
                var directoryInfo = Directory.CreateDirectory(DirectoryName.Of(path));
                FileBytesWriter.WriteAllBytes(path, EmbeddedLibraryBytes.Read());
            }
        }

        /// <summary>
        /// Builds the path as temp folder, then a fixed subfolder, then fileName.
        /// </summary>
        private static string GetLibraryPath(string fileName)
        {
            return PathCombiner.Combine(TempFolder.Get(), TextResolver.GetString(1773), fileName);
        }

        public static LoadedLibrary Load(string fileName)
        {
            return new LoadedLibrary(GetLibraryPath(fileName));
        }

        public sealed class LoadedLibrary : IDisposable
        {
            /// <summary>
            /// IntPtr.Zero means the load failed or Dispose has already run.
            /// </summary>
            private IntPtr handle;

            public LoadedLibrary(string path)
            {
                handle = NativeMethods.LoadLibrary(path);
            }

            public IntPtr GetProcAddress(string name)
            {
                if (handle == IntPtr.Zero)
                {
                    throw InvalidOperationFactory.Create(TextResolver.GetString(10528));
                }

                return NativeMethods.GetProcAddress(handle, name);
            }

            public Delegate GetDelegate(string name, Type delegateType)
            {
                return Marshal.GetDelegateForFunctionPointer(GetProcAddress(name), delegateType);
            }

            /// <summary>
            /// T must be a delegate type that matches the export's native signature.
            /// </summary>
            public T GetDelegate<T>(string name)
                where T : class
            {
                return (object)GetDelegate(name, typeof(T)) as T;
            }

            /// <summary>
            /// Zeroing the handle makes a second Dispose a no-op, and any later GetProcAddress call
            /// throws.
            /// </summary>
            public void Dispose()
            {
                if (handle != IntPtr.Zero)
                {
                    NativeMethods.FreeLibrary(handle);
                }

                handle = IntPtr.Zero;
            }
        }
    }
}
