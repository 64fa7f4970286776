/*
 * Decodes a byte stream whose header picks optional DES decryption and optional deflate
 * decompression, and returns the payload as a byte array. DecodeCore discards three header bytes
 * and complements a fourth to get flag bits. It then runs the decrypt stage and the inflate stage
 * in that order, each writing into a shared static MemoryStream that the next stage reads.
 * DecodeLocked holds SyncRoot around DecodeCore because those buffers are reused by every call.
 * When the IV read from the stream is all zero, the calling assembly's public key token takes its
 * place.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Globalization;

namespace Zalvedor.Draw {
    internal sealed class KeyBlobDecoder
    {
        const long DefaultKeyId = 97;

        /// <summary>
        /// Cuts the full name at its first comma, so "Name, Culture=neutral" gives "Name"; with no
        /// comma the whole name is returned.
        /// </summary>
        static string GetAssemblySimpleName(Assembly assembly)
        {
            string name = AssemblyNameReader.GetFullName(assembly);
            int index = StringSearch.IndexOf(name, ',');
            if (index >= 0)
                name = StringSlicer.Substring(name, 0, index);
            return name;
        }

        static byte[] GetPublicKeyToken(Assembly assembly)
        {
			try {
				string name = AssemblyNameReader.GetFullName(assembly);
				int index = StringLocator.IndexOf(name, "PublicKeyToken=");
				if (index < 0)
					index = StringLocator.IndexOf(name, "publickeytoken=");
				if (index < 0)
					return EmptyByteArrays.Value;
				// 15 is the length of "PublicKeyToken=", so index now points at the first token
				// character.
				index += 15;
				// An 'n' here means a "null" token, so an empty array is returned.
				if (StringCharReader.CharAt(name, index) == 'n' ||
					StringCharReader.CharAt(name, index) == 'N')
					return EmptyByteArrays.Value;
				// Sixteen hex characters give an 8-byte value, which is converted to bytes and
				// then reversed in place.
				string tokenText = StringSlicer.Substring(name, index, 16);
				long tokenValue = HexParser.Parse(tokenText, NumberStyles.HexNumber);
				byte[] token = LongToBytes.Convert(tokenValue);
				ByteOrderReverser.Reverse(token);
				return token;
			}
			catch {
			}
			// Reached only when an exception was swallowed, for example a name too short for the
			// substring, and yields null.
			return default(byte[]);
        }

        /// <summary>
        /// The lock is released in finally, so a throwing decode never leaves SyncRoot held.
        /// </summary>
        internal static byte[] DecodeLocked(Stream input)
		{
			byte[] result;
			object lockObject;
			LockAcquirer.Enter(lockObject = SyncRoot);
			try {
				result = DecodeCore(DefaultKeyId, input);
			}
			finally {
				LockReleaser.Exit(lockObject);
			}
            return result;
        }

        /// <summary>
        /// Tries the locked path first and retries DecodeCore without the lock if
        /// HostProtectionException is thrown.
        /// </summary>
        internal static byte[] Decode(long keyId, Stream input)
        {
			try {
				return DecodeLocked(input);
			}
			catch (System.Security.HostProtectionException) {
				return DecodeCore(DefaultKeyId, input);
			}
        }

        static readonly object SyncRoot = SyncRootFactory.Create();

        internal static byte[] DecodeCore(long keyId, Stream input)
        {
            Stream current = input;
            MemoryStream result = NoStream.Value;
            // Runs for i = 1, 2, 3, discarding three header bytes.
            for (int i = 1; i < 4; i++)
                StreamByteReader.ReadByte(input);
            ushort flags = (ushort)StreamByteReader.ReadByte(input);
            // The ushort is promoted to int before ~ and cut back afterwards: byte 0xFD gives
            // 0xFF02 (bit 0x2 set, 0x8 clear); end of stream (-1) gives 0, so no stage runs.
            flags = (ushort)~flags;
            DESCryptoServiceProvider des = default(DESCryptoServiceProvider);
            byte[] key = default(byte[]);
            
            byte[] iv = default(byte[]);
            // Bit 0x2 means an 8-byte DES key and then an 8-byte IV follow the header.
            if ((flags & 0x2) != 0)
			{
                des = DesProviderFactory.Create();
                key = ByteArrayFactory.Create(8);
                StreamBlockReader.Read(input, key, 0, 8);
                DesKeyAssigner.Assign(des, key);
                iv = ByteArrayFactory.Create(8);
                StreamBlockReader.Read(input, iv, 0, 8);
                bool allZero = true;
                foreach (byte value in iv)
                    if (value != 0)
                    {
                        allZero = false;
                        break;
                    }
                if (allZero)
                    iv = GetPublicKeyToken(CallingAssemblyProvider.Get());

				DesIvAssigner.Assign(des, iv);
				if (DecryptedStream == null)
				{
					// The int.MaxValue setting means the capacity is sized to the whole input
					// length.
					if (DecryptedCapacity == global::System.Int32.MaxValue)
						CapacityAdjuster.Set(DecryptedStream, (global::System.Int32)StreamLengthReader.Get(input));
					else
						CapacityAdjuster.Set(DecryptedStream, DecryptedCapacity);
				}
				// Writing restarts at offset 0 of the reused buffer.
				StreamPositionSetter.Set(DecryptedStream, 0);
				var decryptor = DesDecryptorFactory.Create(des);
				var inputBlockSize = InputBlockSizeReader.Get(decryptor);
				var outputBlockSize = OutputBlockSizeReader.Get(decryptor);

				var outputBlock = ByteArrayFactory.Create(OutputBlockSizeReader.Get(decryptor));
				var inputBlock = ByteArrayFactory.Create(InputBlockSizeReader.Get(decryptor));
				var position = (int)StreamPositionReader.Get(input);
				// Only full blocks with at least one byte after them go through TransformBlock,
				// leaving the last 1 to 8 bytes for the final block. With position 20 and length
				// 44, blocks at 20 and 28 are transformed, and bytes 36–43 are the final block.
				while (position + inputBlockSize < StreamLengthReader.Get(input))
				{
					StreamBlockReader.Read(input, inputBlock, 0, inputBlockSize);
					var written = CryptoBlockTransformer.TransformBlock(decryptor, inputBlock, 0, inputBlockSize, outputBlock, 0);
					StreamBlockWriter.Write(DecryptedStream, outputBlock, 0, written);
					position += inputBlockSize;
				}
				StreamBlockReader.Read(input, inputBlock, 0, (int)(StreamLengthReader.Get(input) - position));
				var finalBlock = CryptoFinalBlockTransformer.TransformFinalBlock(decryptor, inputBlock, 0, (int)(StreamLengthReader.Get(input) - position));
				StreamBlockWriter.Write(DecryptedStream, finalBlock, 0, ArrayLengthReader.Get(finalBlock));
				// Inflation, if flagged, then reads the decrypted plaintext instead of the raw
				// input.
				current = DecryptedStream;
				StreamPositionSetter.Set(current, 0);
				result = DecryptedStream;
            }
            // Bit 0x8 means deflate data follows, read from the input or from the decrypted
            // buffer.
            if ((flags & 0x8) != 0)
			{
				if (InflatedStream == null)
				{
					// The int.MinValue setting means the capacity is twice the current stream's
					// length.
					if (InflatedCapacity == global::System.Int32.MinValue)
						CapacityAdjuster.Set(InflatedStream, (global::System.Int32)StreamLengthReader.Get(current) * 2);
					else
						CapacityAdjuster.Set(InflatedStream, InflatedCapacity);
				}
				StreamPositionSetter.Set(InflatedStream, 0);
				var inflater = DeflateStreamFactory.Create(current, CompressionMode.Decompress);
				const int BUFFER_SIZE = 1000;
				var buffer = ByteArrayFactory.Create(BUFFER_SIZE);
				int count;
				do
				{
					count = StreamBlockReader.Read(inflater, buffer, 0, BUFFER_SIZE);
					if (count > 0)
						StreamBlockWriter.Write(InflatedStream, buffer, 0, count);
				}
				while (count >= BUFFER_SIZE);
				result = InflatedStream;
            }
            // A non-null result holds the last stage's buffer, which is copied out.
            if (result != null)
                return MemoryStreamExporter.ToArray(result);
            // With no stage, the bytes from the current position to the end are returned as read.
            byte[] buf = ByteArrayFactory.Create((int)checked((nint)unchecked(StreamLengthReader.Get(input) - StreamPositionReader.Get(input))));
			int read = StreamBlockReader.Read(input, buf, 0, ArrayLengthReader.Get(buf));
            return buf;
        }

        /// <summary>
        /// These static buffers are shared across calls, which is why DecodeLocked serializes
        /// access.
        /// </summary>
        static readonly MemoryStream DecryptedStream = MemoryStreamFactory.Create(0);
        static readonly MemoryStream InflatedStream = MemoryStreamFactory.Create(0);
		static readonly int DecryptedCapacity = int.MaxValue;
		static readonly int InflatedCapacity = int.MinValue;
	}
}
