using System;
using System.Globalization;
using System.Xml.Linq;
using App.CellSources;

namespace Lanbezo.Core.Domain
{
    /// <summary>
    /// One cached cell description file (u_ch*.xml): the cell, its edition and update, status and
    /// issue date, under the element names of the cache index.
    /// </summary>
    internal sealed class SourceDocument
    {
        public string CellCode { get; private set; }

        /// <summary>
        /// The producer code, the first two characters of the cell code.
        /// </summary>
        public string CountryCode { get; private set; }

        public int Edition { get; private set; }

        public int Update { get; private set; }

        public int Status { get; private set; }

        public DateTime IssueDate { get; private set; }

        /// <summary>
        /// Throws when the file is not XML or lacks the code, edition or update.
        /// </summary>
        public static SourceDocument Open(string path)
        {
            XElement root = XElement.Load(path);
            Configuration names = Configuration.Current;
            string code = (string)root.Element(names.CodeTag);
            if (code == null || code.Length < 2)
            {
                throw new FormatException(path);
            }
            SourceDocument document = new SourceDocument();
            document.CellCode = code;
            document.CountryCode = code.Substring(0, 2);
            document.Edition = int.Parse((string)root.Element(names.EditionCodeTag), CultureInfo.InvariantCulture);
            document.Update = int.Parse((string)root.Element(names.UpdateNumberTag), CultureInfo.InvariantCulture);
            document.Status = ((string)root.Element(names.StatusTag)).to_cell_status_code();
            DateTime issueDate;
            if (DateTime.TryParse((string)root.Element(names.DateTag), DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out issueDate))
            {
                document.IssueDate = issueDate;
            }
            return document;
        }
    }
}
