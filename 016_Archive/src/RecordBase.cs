/*
 * Holds the header and directory read for one record, plus a running count of bytes consumed. It
 * renders them as text in one of two forms: the compact form concatenates the header and directory
 * strings, and the detailed form calls their detailed report methods instead.
 */
using System.Text;

namespace Archive {
    public abstract class RecordBase
    {
        public EntryTable Label;
        public LicenseKey Header;

        protected RecordBase()
        {
        }

        /// <summary>
        ///   Gets the total number of bytes read from the file associated
        ///   with this record.
        /// </summary>
        public uint BytesRead { get; internal set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Header);
            sb.Append(Label);
            return sb.ToString();
        }

        /// <summary>
        /// When detailed is false this falls back to ToString, so subclasses overriding only
        /// ToString still affect the compact output.
        /// </summary>
        public virtual string FormatDetails(bool detailed)
        {
            if (detailed)
            {
                var sb = new StringBuilder();
                sb.Append(Header.ToDetailedString());
                sb.Append(Label.ToReport());
                return sb.ToString();
            }
            return ToString();
        }
    }
}
