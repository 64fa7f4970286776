/*
 * Turns an embedded byte stream back into plain bytes. DecodePayload reads a four-byte header
 * whose last byte, bit-inverted, holds flags. One flag selects DES decryption into a shared static
 * buffer, and another selects Deflate inflation into a second one. With neither flag set, the rest
 * of the stream is returned as it is. The buffers are reused across calls, so DecodeWithLock
 * serialises decoding through UnzipLock, and DecodeWithFallback decodes without the lock if
 * HostProtectionException is raised.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace AutoUpdater
{
	/// <summary>
	/// Decodes encrypted and compressed payloads.
	/// </summary>
	internal sealed class PayloadDecoder
	{
		#region Private Fields
		/// <summary>
		/// Guards the two static buffers below, which decode calls clear and refill.
		/// </summary>
		private static readonly object UnzipLock = new object();

		private static readonly MemoryStream DecryptedDataBuffer;
		private static readonly MemoryStream UnzippedDataBuffer;

		private static readonly int MaxCompressedDataSize       = int.MaxValue;
		private static readonly int MaxUncompressedDataSize     = int.MinValue;
		#endregion Private Fields

		#region Static Constructor
		static PayloadDecoder()
		{
			PayloadDecoder.DecryptedDataBuffer  = new MemoryStream(0);
			PayloadDecoder.UnzippedDataBuffer   = new MemoryStream(0);
		}
		#endregion
		#region Private Methods
		private static string GetAssemblyShortName(Assembly asm)
		{
			string tok = asm.FullName;

			int index = tok.IndexOf(',');
			if (index >= 0) {
				tok = tok.Substring(0, index);
			}

			return tok;
		}

		/// <summary>
		/// Returns the eight token bytes in the order they are written in the full name, or null
		/// when the token is absent, is "null", or parsing throws.
		/// </summary>
		private static byte[] GetModernAssemblyPublicKeyToken(Assembly asm)
		{
			try
			{
				string asmName;
				int position;
				char nullChar;
				long tokenAsLong;
				byte[] returnData;


				asmName = asm.FullName;
				position = asmName.IndexOf("PublicKeyToken=");
				if (position < 0) {
					position = asmName.IndexOf("publickeytoken=");
				}
				if (position < 0) {
					return null;
				}
				// Skips the 15 characters of the marker so position points at the token value.
				position += 15;

				nullChar = asmName[position];
				if (nullChar.Equals('n') || nullChar.Equals('N')) {
					return null;
				}

				string tokenAsString = asmName.Substring(position, 16);


				tokenAsLong = long.Parse(tokenAsString, System.Globalization.NumberStyles.HexNumber);
				returnData = BitConverter.GetBytes(tokenAsLong);
				// BitConverter gives little-endian bytes on little-endian hosts, so reversing
				// restores text order; "0011223344556677" becomes 00 11 22 33 44 55 66 77.
				Array.Reverse(returnData);
				return returnData;
			}
			catch {}

			return null;
		}
		#endregion Private Methods

		/// <summary>
		/// Decodes the specified payload while holding the decoder lock.
		/// </summary>
		/// <param name="zippedData">The encoded data.</param>
		/// <returns>The decoded data.</returns>
		internal static byte[] DecodeWithLock(Stream zippedData)
		{
			// Stops concurrent callers from interleaving writes into the shared buffers.
			lock (UnzipLock)
			{
				return DecodePayload(97, zippedData);
			}
		}


		internal static byte[] DecodeWithFallback(long xMethodNumber, Stream zippedData)
		{
			try
			{
				return DecodeWithLock(zippedData);
			}
			catch (HostProtectionException)
			{
				return DecodePayload(97, zippedData);
			}
		}

		/// <summary>
		/// Decodes the specified payload, decrypting and inflating it as its header flags require.
		/// </summary>
		internal static byte[] DecodePayload(long xMethodNumber, Stream zippedData)
		{
			Stream workData = zippedData;
			MemoryStream unzippedData = null;
			// Skips the first three header bytes; only the fourth is kept.
			for (int i = 1, n = 4; i < n; i++)
			{
				zippedData.ReadByte();
			}
			ushort flags = (ushort)zippedData.ReadByte();

			// The flags are stored inverted: a stored 0xF5 becomes 0xFF0A, which sets both bit 2
			// and bit 8.
			flags = (ushort)~flags;

			// After the header comes an 8-byte IV, then an 8-byte key, then ciphertext to the end
			// of the stream.
			if ((flags & 2) == 2)
			{

				DESCryptoServiceProvider cryptographicServiceProvider = new DESCryptoServiceProvider();


				byte[] IV = new byte[8];

				zippedData.Read(IV, 0, 8);
				cryptographicServiceProvider.IV = IV;


				// The stored key is used unless it is empty, in which case the assembly's public key token is used.
				byte[] tokenData = new byte[8];
				zippedData.Read(tokenData, 0, 8);
				bool empty = true;
				foreach (byte tokenByte in tokenData)
				{
					if (tokenByte != 0)
					{
						empty = false;
						break;
					}
				}
				if (empty)
				{
					tokenData = GetModernAssemblyPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				cryptographicServiceProvider.Key = tokenData;

				if (DecryptedDataBuffer == null)
				{
					if (MaxCompressedDataSize == int.MaxValue)
					{
						DecryptedDataBuffer.Capacity = (int)zippedData.Length;
					}
					else
					{
						DecryptedDataBuffer.Capacity = MaxCompressedDataSize;
					}
				}
				DecryptedDataBuffer.SetLength(0);

				ICryptoTransform decryptor = cryptographicServiceProvider.CreateDecryptor();
				int inputBufferSize = decryptor.InputBlockSize;
				int outputBufferSize = decryptor.OutputBlockSize;
				byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
				byte[] inputBuffer = new byte[decryptor.InputBlockSize];
				int currentPos = (int)zippedData.Position;
				// Whole blocks are transformed while more than one block remains, so the padded
				// last block goes to TransformFinalBlock; 24 ciphertext bytes give two
				// TransformBlock calls and one final 8-byte block.
				while (currentPos + inputBufferSize < zippedData.Length)
				{
					int readLength = zippedData.Read(inputBuffer, 0, inputBufferSize);
					int outputCount = decryptor.TransformBlock(inputBuffer, 0, inputBufferSize, outputBuffer, 0);
					DecryptedDataBuffer.Write(outputBuffer, 0, outputCount);
					currentPos += inputBufferSize;
				}
				int read = zippedData.Read(inputBuffer, 0, (int)(zippedData.Length - currentPos));
				byte[] final = decryptor.TransformFinalBlock(inputBuffer, 0, (int)(zippedData.Length - currentPos));
				DecryptedDataBuffer.Write(final, 0, final.Length);


				// Later steps read the decrypted bytes from the start.
				workData = DecryptedDataBuffer;
				workData.Position = 0;
				unzippedData = DecryptedDataBuffer;
			}

			// Inflates workData, which is the decrypted buffer if that flag was set and otherwise
			// the original stream from its current position.
			if ((flags & 8) == 8)
			{

				if (UnzippedDataBuffer == null)
				{
					if (MaxUncompressedDataSize == int.MinValue)
					{
						UnzippedDataBuffer.Capacity = (int)workData.Length * 2;
					}
					else
					{
						UnzippedDataBuffer.Capacity = MaxUncompressedDataSize;
					}
				}
				UnzippedDataBuffer.SetLength(0);

				DeflateStream deflateStream = new DeflateStream(workData, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Reads in 1000-byte chunks and stops after the first read that returns fewer.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);

					if (read > 0)
					{
						UnzippedDataBuffer.Write(buffer, 0, read);
					}
				} while (read >= bufferSize);
				unzippedData = UnzippedDataBuffer;
			}

			// ToArray copies the bytes out of the shared buffer, so later calls cannot change the
			// result.
			if (unzippedData != null)
			{
				return unzippedData.ToArray();
			}

			// With neither flag set, the bytes after the header are returned unchanged.
			byte[] allTheRest = new byte[(int)(zippedData.Length - zippedData.Position)];
			int readAll = zippedData.Read(allTheRest, 0, allTheRest.Length);

			return allTheRest;
		}
	}
}
