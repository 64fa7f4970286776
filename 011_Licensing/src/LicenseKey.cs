/*
 * Parses license text of one fixed length into a server identifier, an expiry date and three
 * CellKey values. Each part is cut from a position and length read from embedded data. IsExpiredOn
 * compares whole days against the parsed expiry, and WriteTo lays the parts out again at their own
 * embedded offsets.
 */
namespace Licensing
{
    using System;

    public sealed partial class LicenseKey
    {
        private static System.Int32 reserved;
        private ServerIdentifier serverIdentifier;

        private readonly DateTime expiryDate;

        private readonly CellKey encryptedCellKey1;

        private readonly CellKey encryptedCellKey2;

        private readonly CellKey crc;

        public LicenseKey(string text) : this(System.MemoryExtensions.AsSpan(text))
        {
        }

        public LicenseKey(System.ReadOnlySpan<System.Char> text)
        {
            // Text of any other length is rejected before any slice is taken.
            if (text.Length != EmbeddedData.ReadInt32(52))
            {
                throw new System.IO.InvalidDataException(EmbeddedStrings.ReadString(69));
            }

            this.serverIdentifier = (ServerIdentifier)text.Slice(EmbeddedData.ReadInt32(56), EmbeddedData.ReadInt32(60));
            try
            {
                // Year, month and day come from the text, while hour, minute, second and kind are
                // embedded constants. .Date drops the time of day but keeps the kind. A month
                // field of 13, for example, makes the DateTime constructor throw, and the handler
                // below reports that as invalid data.
                this.expiryDate = new System.DateTime(SpanTextHelper.ParseInt32(text.Slice(EmbeddedData.ReadInt32(64), EmbeddedData.ReadInt32(68))), SpanTextHelper.ParseInt32(text.Slice(EmbeddedData.ReadInt32(72), EmbeddedData.ReadInt32(76))), SpanTextHelper.ParseInt32(text.Slice(EmbeddedData.ReadInt32(80), EmbeddedData.ReadInt32(84))), EmbeddedData.ReadInt32(88), EmbeddedData.ReadInt32(92), EmbeddedData.ReadInt32(96), (System.DateTimeKind)EmbeddedData.ReadInt32(100)).Date;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // Only out-of-range date parts are translated here, and other exception types are
                // not caught.
                throw new System.IO.InvalidDataException(EmbeddedStrings.ReadString(138));
            }

            this.encryptedCellKey1 = new CellKey(text.Slice(EmbeddedData.ReadInt32(104), EmbeddedData.ReadInt32(108)));
            this.encryptedCellKey2 = new CellKey(text.Slice(EmbeddedData.ReadInt32(112), EmbeddedData.ReadInt32(116)));
            this.crc = new CellKey(text.Slice(EmbeddedData.ReadInt32(120), EmbeddedData.ReadInt32(124)));
        }

        public bool IsExpiredOn(DateTime date)
        {
            // A date of any other kind is refused rather than converted.
            if ((System.Int32)date.Kind != EmbeddedData.ReadInt32(0))
            {
                throw new System.ArgumentException(EmbeddedStrings.ReadString(1));
            }

            // Only calendar days are compared. On the expiry day itself this returns false, and
            // from the following day on it returns true.
            return date.Date > ExpiryDate.Date;
        }

        public string KeyText
        {
            get
            {
                return (string)serverIdentifier;
            }
        }

        public DateTime ExpiryDate
        {
            get
            {
                return this.expiryDate;
            }
        }

        public CellKey EncryptedCellKey1
        {
            get
            {
                return this.encryptedCellKey1;
            }
        }

        public CellKey EncryptedCellKey2
        {
            get
            {
                return this.encryptedCellKey2;
            }
        }

        public CellKey Crc
        {
            get
            {
                return this.crc;
            }
        }

        internal void WriteTo(System.Span<System.Byte> destination)
        {
            // A short buffer throws before anything is written, which protects all the fixed
            // offsets below.
            if (destination.Length < EmbeddedData.ReadInt32(4))
            {
                throw new System.InvalidOperationException();
            }

            SpanTextHelper.WriteText(KeyText, destination, EmbeddedData.ReadInt32(8));
            // The invariant culture keeps the written date independent of the current thread's
            // culture.
            SpanTextHelper.WriteText(ExpiryDate.ToString(EmbeddedStrings.ReadString(52), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture), destination, EmbeddedData.ReadInt32(12));
            EncryptedCellKey1.WriteTo(destination.Slice(EmbeddedData.ReadInt32(16), EmbeddedData.ReadInt32(20)));
            EncryptedCellKey2.WriteTo(destination.Slice(EmbeddedData.ReadInt32(24), EmbeddedData.ReadInt32(28)));
            Crc.WriteTo(destination.Slice(EmbeddedData.ReadInt32(32), EmbeddedData.ReadInt32(36)));
        }

        public override string ToString()
        {
            return Format();
        }
    }
}
