using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace App
{
    /// <summary>
    /// An S-63 permit file (PERMIT.TXT): header lines starting with ':' (":DATE", ":VERSION",
    /// ":ENC", ":ECS") and one line per cell permit under ":ENC", written as
    /// "permit,service level,edition,data server,comment".
    /// </summary>
    public sealed class DocumentPath
    {
        private const string DateHeader = ":DATE";
        private const string VersionHeader = ":VERSION";
        private const string EncHeader = ":ENC";
        private const string EcsHeader = ":ECS";

        private readonly List<ReportItem> items;

        /// <summary>
        /// Makes a permit file of the given format version from permit lines; with hasEcsSection
        /// an empty ":ECS" section follows the cell permits.
        /// </summary>
        public DocumentPath(int entryCount, IEnumerable<ReportItem> items, bool hasEcsSection)
        {
            EntryCount = entryCount;
            this.items = items.ToList();
            HasEcsSection = hasEcsSection;
        }

        /// <summary>
        /// The format version from the ":VERSION" line.
        /// </summary>
        public int EntryCount { get; private set; }

        public bool HasEcsSection { get; private set; }

        public IEnumerable<ReportItem> Items => items;

        public static DocumentPath Parse(string text)
        {
            using (var reader = new StringReader(text))
            {
                return Read(reader);
            }
        }

        public static DocumentPath Load(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                return Read(reader);
            }
        }

        public static DocumentPath FromFile(string path)
        {
            using (var reader = File.OpenText(path))
            {
                return Read(reader);
            }
        }

        private static DocumentPath Read(TextReader reader)
        {
            int version = 0;
            bool inEnc = false;
            bool hasEcs = false;
            var items = new List<ReportItem>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.StartsWith(":", StringComparison.Ordinal))
                {
                    inEnc = line.StartsWith(EncHeader, StringComparison.Ordinal);
                    hasEcs |= line.StartsWith(EcsHeader, StringComparison.Ordinal);
                    if (line.StartsWith(VersionHeader, StringComparison.Ordinal))
                    {
                        version = int.Parse(line.Substring(VersionHeader.Length).Trim(), CultureInfo.InvariantCulture);
                    }
                    continue;
                }
                if (inEnc)
                {
                    items.Add(ReportItem.Parse(line));
                }
            }
            return new DocumentPath(version, items, hasEcs);
        }

        /// <summary>
        /// Writes the permit file, dated now (UTC).
        /// </summary>
        public string Serialize()
        {
            var text = new StringBuilder();
            text.Append(DateHeader).Append(' ').AppendLine(DateTime.UtcNow.ToString("yyyyMMdd HH:mm", CultureInfo.InvariantCulture));
            text.Append(VersionHeader).Append(' ').AppendLine(EntryCount.ToString(CultureInfo.InvariantCulture));
            text.AppendLine(EncHeader);
            foreach (var item in items)
            {
                text.AppendLine(item.ToString());
            }
            if (HasEcsSection)
            {
                text.AppendLine(EcsHeader);
            }
            return text.ToString();
        }
    }

    /// <summary>
    /// One line of a permit file: the cell permit and the fields after it.
    /// </summary>
    public struct ReportItem
    {
        private readonly string[] fields;

        private ReportItem(PermitCell cell, string[] fields)
        {
            Cell = cell;
            this.fields = fields;
        }

        public PermitCell Cell { get; private set; }

        /// <summary>Service level indicator.</summary>
        public string ServiceLevel => Field(1);

        public string Edition => Field(2);

        public string DataServer => Field(3);

        public string Comment => Field(4);

        internal static ReportItem Parse(string line)
        {
            var fields = line.Split(',');
            return new ReportItem(new PermitCell(fields[0].Trim()), fields);
        }

        private string Field(int index) => fields != null && index < fields.Length ? fields[index].Trim() : string.Empty;

        public override string ToString() => fields == null ? string.Empty : string.Join(",", fields);
    }

    /// <summary>
    /// A cell permit: the cell name (8 characters), its expiry date (yyyyMMdd), the two encrypted
    /// cell keys and a check value, as hexadecimal text.
    /// </summary>
    public sealed class PermitCell
    {
        public PermitCell(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public string Name => Text.Length >= 8 ? Text.Substring(0, 8) : Text;

        public DateTime? ExpiryDate
        {
            get
            {
                DateTime date;
                return Text.Length >= 16 && DateTime.TryParseExact(Text.Substring(8, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                    ? date
                    : (DateTime?)null;
            }
        }
    }
}
