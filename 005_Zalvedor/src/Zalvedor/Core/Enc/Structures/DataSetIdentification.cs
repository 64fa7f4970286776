using System;
using System.Globalization;
using Zalvedor.Core.Enc.Iso8211;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// The data set identification field (DSID) of a base cell or an update.
    /// </summary>
    public sealed class DataSetIdentification
    {
        public DataSetIdentification(in FieldHandle field)
        {
            var r = field.ReadContent();
            Name = r.Read<Name>();
            ExchangePurpose = r.Read<ExchangePurpose>();
            IntendedUsage = new IntendedUsage(r.Read<byte>());
            DataSetName = r.ReadBasicText();
            EditionNumber = ParseNumber(r.ReadBasicText());
            UpdateNumber = ParseNumber(r.ReadBasicText());
            UpdateApplicationDate = r.ReadFixedText(8);
            IssueDate = r.ReadFixedText(8);
            S57Edition = r.ReadFixedText(4);
            ProductSpecification = r.Read<byte>();
            ProductSpecificationDescription = r.ReadBasicText();
            ProductSpecificationEdition = r.ReadBasicText();
            ApplicationProfile = r.Read<ApplicationProfile>();
            ProducingAgency = r.Read<Agency>();
            Comment = r.IsEmpty ? string.Empty : r.ReadBasicText();
        }

        public Name Name { get; }
        public ExchangePurpose ExchangePurpose { get; }
        public IntendedUsage IntendedUsage { get; }
        public string DataSetName { get; }
        public uint EditionNumber { get; }
        public uint UpdateNumber { get; }
        /// <summary>
        /// UADT as written (YYYYMMDD); blank in update files.
        /// </summary>
        public string UpdateApplicationDate { get; }
        /// <summary>
        /// ISDT as written (YYYYMMDD).
        /// </summary>
        public string IssueDate { get; }
        public string S57Edition { get; }
        public byte ProductSpecification { get; }
        public string ProductSpecificationDescription { get; }
        public string ProductSpecificationEdition { get; }
        public ApplicationProfile ApplicationProfile { get; }
        public Agency ProducingAgency { get; }
        public string Comment { get; }

        private static uint ParseNumber(string s) =>
            uint.TryParse(s?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

        public override string ToString() => $"{DataSetName} {EditionNumber}/{UpdateNumber} {ApplicationProfile}";
    }
}
