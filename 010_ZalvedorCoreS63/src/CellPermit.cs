using System;
using System.Globalization;
using System.IO;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// An S-63 cell permit, 64 characters: the 8-character cell name, the expiry date as
    /// yyyyMMdd, the two encrypted cell keys and the encrypted checksum (16 hex each).
    /// </summary>
    public sealed class CellPermit
    {
        internal const int Length = 64;
        internal const int CheckedLength = 48;

        private readonly string _text;

        public CellPermit(string text)
        {
            if (text is null)
                throw new ArgumentNullException(nameof(text));
            if (text.Length != Length)
                throw new InvalidDataException("Expected a 64-character cell permit");
            _text = text;
            CellName = text.Substring(0, 8);
            if (!DateTime.TryParseExact(text.Substring(8, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var expiry))
                throw new InvalidDataException("Invalid expiry date in cell permit");
            ExpiryDate = expiry.Date;
            try
            {
                EncryptedCellKey1 = text.AsSpan(16, 16).C16();
                EncryptedCellKey2 = text.AsSpan(32, 16).C16();
                EncryptedChecksum = text.AsSpan(48, 16).C16();
            }
            catch (FormatException e)
            {
                throw new InvalidDataException("Invalid key in cell permit", e);
            }
        }

        public string CellName { get; }

        public DateTime ExpiryDate { get; }

        public EncryptedCellKey EncryptedCellKey1 { get; }

        public EncryptedCellKey EncryptedCellKey2 { get; }

        public EncryptedCellKey EncryptedChecksum { get; }

        /// <summary>
        /// The permit holds through its expiry day and has expired from the next day on.
        /// </summary>
        public bool HasExpired(DateTime now) => now.Date > ExpiryDate;

        /// <summary>
        /// The bytes the checksum covers: name, date and both encrypted keys, as ASCII.
        /// </summary>
        internal void CopyCheckedPart(Span<byte> destination)
        {
            for (var i = 0; i < CheckedLength; i++)
                destination[i] = (byte)_text[i];
        }

        public override string ToString() => _text;
    }
}
