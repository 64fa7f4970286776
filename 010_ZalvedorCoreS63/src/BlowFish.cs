using System;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// Blowfish in ECB mode over 8-byte blocks (BouncyCastle). Items shorter than a block are
    /// padded with bytes that each hold the number of padding bytes, as S-63 pads a 5-byte key
    /// with three 0x03 and a 4-byte checksum with four 0x04.
    /// </summary>
    internal sealed class BlowFish
    {
        internal const int BlockSize = 8;

        private readonly byte[] _key;

        internal BlowFish(ReadOnlySpan<byte> key)
        {
            _key = key.ToArray();
        }

        private BlowfishEngine CreateEngine(bool forEncryption)
        {
            var engine = new BlowfishEngine();
            engine.Init(forEncryption, new KeyParameter(_key));
            return engine;
        }

        internal EncryptedCellKey Encrypt<T>(in T item) where T : ICryptable
        {
            if (item.Length > BlockSize)
                throw new ArgumentException("Item is longer than one block", nameof(item));
            Span<byte> plain = stackalloc byte[BlockSize];
            item.CopyTo(plain);
            var pad = (byte)(BlockSize - item.Length);
            plain.Slice(item.Length).Fill(pad);
            Span<byte> cipher = stackalloc byte[BlockSize];
            CreateEngine(true).ProcessBlock(plain, cipher);
            return new EncryptedCellKey(cipher);
        }

        /// <summary>
        /// Decrypts one block and checks that it carries the padding of an item of the given
        /// length; a wrong key shows up here as wrong padding.
        /// </summary>
        internal void Decrypt(in EncryptedCellKey encrypted, int length, Span<byte> plain)
        {
            Span<byte> cipher = stackalloc byte[BlockSize];
            encrypted.CopyBytesTo(cipher);
            Span<byte> block = stackalloc byte[BlockSize];
            CreateEngine(false).ProcessBlock(cipher, block);
            var pad = (byte)(BlockSize - length);
            for (var i = length; i < BlockSize; i++)
            {
                if (block[i] != pad)
                    throw new System.Security.Cryptography.CryptographicException("Decrypted block has invalid padding");
            }
            block.Slice(0, length).CopyTo(plain);
        }

        /// <summary>
        /// Decrypts whole blocks in place; the data length must be a multiple of the block size.
        /// </summary>
        internal void DecryptBlocks(Span<byte> data)
        {
            if (data.Length % BlockSize != 0)
                throw new System.IO.InvalidDataException("Encrypted data is not a whole number of blocks");
            var engine = CreateEngine(false);
            Span<byte> block = stackalloc byte[BlockSize];
            for (var offset = 0; offset < data.Length; offset += BlockSize)
            {
                engine.ProcessBlock(data.Slice(offset, BlockSize), block);
                block.CopyTo(data.Slice(offset, BlockSize));
            }
        }
    }
}
