/*
 * Looks up cell records by key text and turns their two encrypted cell keys into two 64-bit
 * values. Each key is decrypted with a string built from the hardware ID, sliced into a fixed
 * buffer and re-encoded as hex, then parsed into bytes, padded, and decrypted again with a cipher
 * keyed by the seed. Offsets, lengths and flags come from the EmbeddedData table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.S63;

namespace Licensing
{
    /// <summary>
    /// Provides the cell key pairs of a resource source bound to a hardware ID.
    /// </summary>
    public sealed class HardwareKeyProvider : VectorProvider
    {
        /// <summary>
        /// Keyed by each record's key text; ToDictionary throws if two entries share key text.
        /// </summary>
        private Dictionary<string, ResourceEntry> entries;

        private string hardwareId;

        /// <summary>
        /// Hardware ID followed by a substring of itself; keys the first decryption in DecryptKey.
        /// </summary>
        private string derivedKey;

        private ulong seed;

        public HardwareKeyProvider(ResourceSource source, string hardwareId, ulong seed)
        {
            this.hardwareId = hardwareId;
            derivedKey = string.Concat(hardwareId, hardwareId.Substring(EmbeddedData.ReadInt32(700), EmbeddedData.ReadInt32(704)));
            this.seed = seed;
            new ResourceSource(source, new HardwareId(hardwareId));
            entries = source.Entries.ToDictionary(entry => entry.Record.KeyText);
        }

        public bool HasEntry(string name)
        {
            if (entries.ContainsKey(name))
            {
                ResourceEntry entry = entries[name];
                // An entry counts only while its expiry date is today or later.
                return entry.Record.ExpiryDate >= DateTime.Today;
            }
            // Names with no entry fall back to a flag in the embedded table rather than false.
            return EmbeddedData.ReadInt32(644) != 0;
        }

        public Tuple<ulong, ulong> GetVectorPair(string name)
        {
            if (!entries.ContainsKey(name))
            {
                // IssueLicense treats this null as having no keys for the cell.
                return null;
            }
            ResourceEntry entry = entries[name];
            byte[] firstKey = ToKeyBytes(DecryptKey(entry.Record.EncryptedCellKey1.ToString()));
            byte[] secondKey = ToKeyBytes(DecryptKey(entry.Record.EncryptedCellKey2.ToString()));
            // The seed's bytes, in the machine's byte order, key the second decryption of both
            // cell keys.
            KeyCipher cipher = new KeyCipher(BitConverter.GetBytes(seed));
            ulong first = BitConverter.ToUInt64(cipher.Decrypt(firstKey), EmbeddedData.ReadInt32(648));
            ulong second = BitConverter.ToUInt64(cipher.Decrypt(secondKey), EmbeddedData.ReadInt32(652));
            return Tuple.Create(first, second);
        }

        private string DecryptKey(string value)
        {
            KeyCipher cipher = new KeyCipher(derivedKey);
            byte[] decrypted = cipher.DecryptData(HexConverter.ToBytes(value));
            byte[] result = ByteBuffer.Create(EmbeddedData.ReadInt32(656));
            // Only a slice of the decrypted bytes, chosen by table offsets and length, goes into
            // the fixed-size buffer.
            Array.Copy(decrypted, EmbeddedData.ReadInt32(660), result, EmbeddedData.ReadInt32(664), EmbeddedData.ReadInt32(668));
            return HexConverter.ToHex(result);
        }

        public static byte[] ExtractBytes(string source)
        {
            // Keeps each position whose remainder by one table value equals another, and parses a
            // substring of table-given width there in a table-given base.
            IEnumerable<int> indices = Enumerable.Range(EmbeddedData.ReadInt32(672), source.Length);
            return indices
                .Where(index => index % EmbeddedData.ReadInt32(708) == EmbeddedData.ReadInt32(712))
                .Select(index => Convert.ToByte(source.Substring(index, EmbeddedData.ReadInt32(716)), EmbeddedData.ReadInt32(720)))
                .ToArray();
        }

        private byte[] ToKeyBytes(string value)
        {
            byte[] extracted = ExtractBytes(value);
            byte[] result = ByteBuffer.Create(EmbeddedData.ReadInt32(676));
            extracted.CopyTo(result, EmbeddedData.ReadInt32(680));
            // Fills later slots by copying the byte a table-given distance earlier, so the padding
            // repeats bytes already placed.
            for (int i = EmbeddedData.ReadInt32(684); i < EmbeddedData.ReadInt32(696); i += EmbeddedData.ReadInt32(692))
            {
                result[i] = result[i - EmbeddedData.ReadInt32(688)];
            }
            return result;
        }
    }
}
