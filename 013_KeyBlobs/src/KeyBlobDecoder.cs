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

        static string GetAssemblySimpleName(Assembly assembly)
        {
            string name = AssemblyNameReader.Invoke(assembly);
            int index = StringSearch.Invoke(name, ',');
            if (index >= 0)
                name = StringSlicer.Invoke(name, 0, index);
            return name;
        }

        static byte[] GetPublicKeyToken(Assembly assembly)
        {
			try {
				string name = AssemblyNameReader.Invoke(assembly);
				int index = StringLocator.Invoke(name, "PublicKeyToken=");
				if (index < 0)
					index = StringLocator.Invoke(name, "publickeytoken=");
				if (index < 0)
					return EmptyByteArrays.Value;
				index += 15;
				if (StringCharReader.Invoke(name, index) == 'n' ||
					StringCharReader.Invoke(name, index) == 'N')
					return EmptyByteArrays.Value;
				string tokenText = StringSlicer.Invoke(name, index, 16);
				long tokenValue = HexParser.Execute(tokenText, NumberStyles.HexNumber);
				byte[] token = BigEndianConverter.Execute(tokenValue);
				ByteBufferWiper.Execute(token);
				return token;
			}
			catch {
			}
			return default(byte[]);
        }

        internal static byte[] DecodeLocked(Stream input)
		{
			byte[] result;
			object lockObject;
			LockAcquirer.Execute(lockObject = SyncRoot);
			try {
				result = DecodeCore(DefaultKeyId, input);
			}
			finally {
				LockReleaser.Execute(lockObject);
			}
            return result;
        }

        internal static byte[] Decode(long keyId, Stream input)
        {
			try {
				return DecodeLocked(input);
			}
			catch (System.Security.HostProtectionException) {
				return DecodeCore(DefaultKeyId, input);
			}
        }

        static readonly object SyncRoot = SyncRootFactory.Execute();

        internal static byte[] DecodeCore(long keyId, Stream input)
        {
            Stream current = input;
            MemoryStream result = EmptyStreams.Value;
            for (int i = 1; i < 4; i++)
                StreamByteReader.Invoke(input);
            ushort flags = (ushort)StreamByteReader.Invoke(input);
            flags = (ushort)~flags;
            DESCryptoServiceProvider des = default(DESCryptoServiceProvider);
            byte[] key = default(byte[]);
            
            byte[] iv = default(byte[]);
            if ((flags & 0x2) != 0)
			{
                des = DesProviderFactory.Execute();
                key = ByteArrayFactory.Create(8);
                StreamReader.Invoke(input, key, 0, 8);
                DesKeyAssigner.Invoke(des, key);
                iv = ByteArrayFactory.Create(8);
                StreamReader.Invoke(input, iv, 0, 8);
                bool allZero = true;
                foreach (byte value in iv)
                    if (value != 0)
                    {
                        allZero = false;
                        break;
                    }
                if (allZero)
                    iv = GetPublicKeyToken(CallingAssemblyProvider.Execute());

				DesIvAssigner.Invoke(des, iv);
				if (DecryptedStream == null)
				{
					if (DecryptedCapacity == global::System.Int32.MaxValue)
						CapacityAdjuster.Invoke(DecryptedStream, (global::System.Int32)StreamLengthReader.Invoke(input));
					else
						CapacityAdjuster.Invoke(DecryptedStream, DecryptedCapacity);
				}
				StreamPositionSetter.Invoke(DecryptedStream, 0);
				var decryptor = DesDecryptorFactory.Invoke(des);
				var inputBlockSize = InputBlockSizeReader.Invoke(decryptor);
				var outputBlockSize = OutputBlockSizeReader.Invoke(decryptor);

				var outputBlock = ByteArrayFactory.Create((int)OutputBlockSizeReader.Invoke(decryptor));
				var inputBlock = ByteArrayFactory.Create((int)InputBlockSizeReader.Invoke(decryptor));
				var position = (int)StreamPositionReader.Invoke(input);
				while (position + inputBlockSize < StreamLengthReader.Invoke(input))
				{
					StreamReader.Invoke(input, inputBlock, 0, inputBlockSize);
					var written = CryptoBlockTransformer.Invoke(decryptor, inputBlock, 0, inputBlockSize, outputBlock, 0);
					StreamWriter.Invoke(DecryptedStream, outputBlock, 0, written);
					position += inputBlockSize;
				}
				StreamReader.Invoke(input, inputBlock, 0, (int)(StreamLengthReader.Invoke(input) - position));
				var finalBlock = CryptoFinalBlockTransformer.Invoke(decryptor, inputBlock, 0, (int)(StreamLengthReader.Invoke(input) - position));
				StreamWriter.Invoke(DecryptedStream, finalBlock, 0, (int)ArrayLengthReader.Get(finalBlock));
				current = DecryptedStream;
				StreamPositionSetter.Invoke(current, 0);
				result = DecryptedStream;
            }
            if ((flags & 0x8) != 0)
			{
				if (InflatedStream == null)
				{
					if (InflatedCapacity == global::System.Int32.MinValue)
						CapacityAdjuster.Invoke(InflatedStream, (global::System.Int32)StreamLengthReader.Invoke(current) * 2);
					else
						CapacityAdjuster.Invoke(InflatedStream, InflatedCapacity);
				}
				StreamPositionSetter.Invoke(InflatedStream, 0);
				var inflater = DeflateStreamFactory.Execute(current, CompressionMode.Decompress);
				const int BUFFER_SIZE = 1000;
				var buffer = ByteArrayFactory.Create(BUFFER_SIZE);
				int count;
				do
				{
					count = StreamReader.Invoke(inflater, buffer, 0, BUFFER_SIZE);
					if (count > 0)
						StreamWriter.Invoke(InflatedStream, buffer, 0, count);
				}
				while (count >= BUFFER_SIZE);
				result = InflatedStream;
            }
            if (result != null)
                return MemoryStreamExporter.Invoke(result);
            byte[] buf = ByteArrayFactory.Create((int)checked((nint)unchecked(StreamLengthReader.Invoke(input) - StreamPositionReader.Invoke(input))));
			int read = StreamReader.Invoke(input, buf, 0, (int)ArrayLengthReader.Get(buf));
            return buf;
        }

        static readonly MemoryStream DecryptedStream = MemoryStreamFactory.Execute(0);
        static readonly MemoryStream InflatedStream = MemoryStreamFactory.Execute(0);
		static readonly int DecryptedCapacity = int.MaxValue;
		static readonly int InflatedCapacity = int.MinValue;
	}
}
