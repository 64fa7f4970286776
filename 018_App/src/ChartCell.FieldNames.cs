using System;
using System.IO;

namespace App
{
    /// <summary>
    /// The names under which the import and export steps read and write a cell's fields. A cell
    /// file's catalogue record (CATD) carries the same fields: LFIL is the title, IMPL the
    /// publisher, CRCS the category, and SLAT, WLON, NLAT, ELON the minimum, maximum, step and
    /// offset values (in the order RecordFile writes them).
    /// </summary>
    public sealed partial class ChartCell
    {
        public string Name { get { return CellName; } }

        public string Title { get { return LFIL; } set { LFIL = value; } }

        public string Publisher { get { return IMPL; } set { IMPL = value; } }

        public string Category { get { return Checksum; } set { Checksum = value; } }

        public double Minimum { get { return SLAT; } set { SLAT = value; } }

        public double Maximum { get { return WLON; } set { WLON = value; } }

        public double Step { get { return NLAT; } set { NLAT = value; } }

        public double Offset { get { return ELON; } set { ELON = value; } }

        public string Producer { get { return CountryCode; } set { CountryCode = value; } }

        public string ProducerCode { get { return CountryCode; } }

        public string Extension { get { return CellFileExtension; } }

        public DateTime? UpdateDate { get { return UADT; } set { UADT = value; } }

        /// <summary>
        /// The edition taken from the cell's folder.
        /// </summary>
        public int DirectoryEdition { get { return EditionNumber; } set { EditionNumber = value; } }

        /// <summary>
        /// The update (instance) number, as Revision.InstanceNumber reads it.
        /// </summary>
        public int Number { get { return UpdateNumber; } }

        public bool IsCancelled { get { return IsWithdrawal.GetValueOrDefault(); } set { IsWithdrawal = value; } }

        /// <summary>
        /// The cell file's path; setting it takes the file's extension.
        /// </summary>
        public string FullPath
        {
            get { return Path.Combine(Directory, CellName + CellFileExtension); }
            set { CellFileExtension = Path.GetExtension(value); }
        }

        /// <summary>
        /// Set when the cell carries no edition of its own and takes that of its node's first
        /// candidate; such a cell shares that edition's instance.
        /// </summary>
        public bool? EditionInherited { get; set; }

        public bool? SharedInstance { get { return EditionInherited; } set { EditionInherited = value; } }

        public string Prefix { get; set; }

        public int FeatureType { get; set; }

        public sealed partial class CellFile
        {
            public string Name { get { return FileName; } set { FileName = value; } }

            public string Category { get { return Checksum; } set { Checksum = value; } }

            public string Publisher { get { return IMPL; } set { IMPL = value; } }
        }
    }
}
