using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Zalvedor.Nautical;

namespace App
{
    /// <summary>
    /// Utility class to extract extra info from .UCSX files
    /// </summary>
    public sealed partial class ChartCell
    {
        /// <summary>
        /// The cell's component files.
        /// </summary>
        public List<CellFile> files = new List<CellFile>();

        /// <summary>
        /// Gets the cell name.
        /// </summary>
        public string CellName { get; private set; }
        /// <summary>
        /// Gets the file extension.
        /// </summary>
        public string CellFileExtension { get; set; }
        /// <summary>
        /// Gets the country code.
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// Gets the directory.
        /// </summary>
        public string Directory { get; private set; }
        /// <summary>
        /// Gets the edition number.
        /// </summary>
        public int EditionNumber { get; set; }
        /// <summary>
        /// Gets the update number.
        /// </summary>
        public int UpdateNumber { get; set; }
        /// <summary>
        /// Gets the uadt.
        /// </summary>
        public DateTime? UADT { get; set; }
        /// <summary>
        /// Gets the issue date.
        /// </summary>
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// Gets the impl.
        /// </summary>
        public string IMPL { get; set; }
        /// <summary>
        /// Gets the checksum.
        /// </summary>
        public string Checksum { get; set; }
        /// <summary>
        /// Gets the lfil.
        /// </summary>
        public string LFIL { get; set; }
        /// <summary>
        /// Gets the slat.
        /// </summary>
        public Double SLAT { get; set; }
        /// <summary>
        /// Gets the wlon.
        /// </summary>
        public Double WLON { get; set; }
        /// <summary>
        /// Gets the nlat.
        /// </summary>
        public Double NLAT { get; set; }
        /// <summary>
        /// Gets the elon.
        /// </summary>
        public Double ELON { get; set; }
        /// <summary>
        /// Gets or sets the is withdrawal.
        /// </summary>
        /// <value>The is withdrawal.</value>
        public bool? IsWithdrawal { get; set; }

        /// <summary>
        /// ChartCell
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="cellName"></param>
        public ChartCell(string directory, string cellName)
        {
            this.Directory = directory;
            this.CellName = cellName.Substring(0, 8);
            this.CountryCode = cellName.Substring(0, 2);
        }

        /// <summary>
        /// Gets the edition and update numbers.
        /// </summary>
        public Revision Edition
        {
            get
            {
                return new Revision(EditionNumber, UpdateNumber);
            }
        }

        /// <summary>
        /// Gets the files to be downloaded, in order of download priority.
        /// </summary>
        /// <value>The files.</value>
        public IEnumerable<String> FileNames
        {
            get 
            {
                yield return Path.Combine(Directory, CellName + CellFileExtension);
                foreach (var cell in this.files)
                {
                    yield return Path.Combine(Directory, cell.FileName); 
                }
            }
        }

        /// <summary>
        /// Gets whether an update application date is set.
        /// </summary>
        public bool HasUpdateApplicationDate
        {
            get
            {
                return UADT.HasValue;
            }
        }

#if !SILVERLIGHT
        /// <summary>
        /// Parses the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Cell Set Exchange file.</returns>
        public static ChartCell Load(String fileName)
        {
            try 
            {
                return ParseCore(fileName);
            }
            catch (Exception ex)
            {
                throw new CorruptUcsxException(S63Resources.RSCorruptUCSX.FormatCurrentCulture(fileName), ex);
            }
        }

        private static ChartCell ParseCore(string fileName)
        {
            string directory = Path.GetDirectoryName(fileName);
            string name = Path.GetFileName(fileName);

            var doc = new XmlDocument();
            using (FileStream fs = File.OpenRead(fileName))
            {
                doc.Load(fileName);
            }
            XmlNode node = doc.DocumentElement.GetChild("UCSDRecord");

            ChartCell result = new ChartCell(directory, name.Substring(0, 8));
            result.CellFileExtension = "." + name.Substring(9, 3);

            XmlNode libraryNode = doc.DocumentElement.GetChild("LibraryRecord");
            if (libraryNode != null)
            {
                XmlNode editionNode = libraryNode.GetChild("EDTN");
                if (editionNode != null)
                    result.EditionNumber = int.Parse(editionNode.InnerText);

                XmlNode updateNode = libraryNode.GetChild("UPDN");
                if (updateNode != null)
                    result.UpdateNumber = int.Parse(updateNode.InnerText);

                string updateDateText = (libraryNode.GetChild("UADT") == null) ? null : libraryNode.GetChild("UADT").InnerText;
                string issueDateText = libraryNode.GetChild("ISDT").InnerText;

                if (updateDateText == null)
                    result.UADT = null;
                else
                    result.UADT = DateTime.ParseExact(updateDateText, Zalvedor.Core.Const.DateTime.Format_yyyyMMdd, CultureInfo.InvariantCulture);

                result.IssueDate = DateTime.ParseExact(issueDateText, Zalvedor.Core.Const.DateTime.Format_yyyyMMdd, CultureInfo.InvariantCulture);

                string withdrawalText = (libraryNode.GetChild("IsWithdrawal") == null) ? null : libraryNode.GetChild("IsWithdrawal").InnerText;
                if (withdrawalText == null)
                    result.IsWithdrawal = null;
                else
                    result.IsWithdrawal = int.Parse(withdrawalText) == 1;
            }

            result.IMPL = (node.GetChild("IMPL") == null) ? null : node.GetChild("IMPL").InnerText;
            result.Checksum = node.GetChild("CRC").InnerText;
            result.LFIL = node.GetChild("LFIL").InnerText;

            result.SLAT = double.Parse(node.GetChild("SLAT").InnerText, CultureInfo.InvariantCulture);
            result.WLON = double.Parse(node.GetChild("WLON").InnerText, CultureInfo.InvariantCulture);
            result.NLAT = double.Parse(node.GetChild("NLAT").InnerText, CultureInfo.InvariantCulture);
            result.ELON = double.Parse(node.GetChild("ELON").InnerText, CultureInfo.InvariantCulture);

            XmlNode cellNode = node.GetChild("CellFile");
            if (cellNode != null)
            {
                foreach (XmlNode child in cellNode)
                {
                    result.files.Add(new CellFile() 
                    { 
                        FileName = child.GetChild("CELF").InnerText,
                        IMPL = child.GetChild("IMPL").InnerText,
                        Checksum = child.GetChild("CRC").InnerText
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Formats the date.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns>String.</returns>
        public static string FormatDate(DateTime? dt)
        {
            if (!dt.HasValue) 
                return null;

            var val = dt.Value;
            return val.ToString(Zalvedor.Core.Const.DateTime.Format_yyyyMMdd, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Saves the exchange file into the specified folder.
        /// </summary>
        /// <param name="folder">The target folder.</param>
        public void Save(String folder)
        {
            String fileName = CellName + "_" + CellFileExtension.Substring(1) + ".ucsx";
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.NewLineOnAttributes = false;
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.IndentChars = "\t";
            using (var xw = XmlWriter.Create(Path.Combine(folder, fileName), xmlWriterSettings))
            {
                xw.WriteStartDocument();
                xw.WriteStartElement("UCSExchange");
                xw.WriteStartElement("UCSDRecord");
                if (IMPL != null)
                {
                    xw.WriteElementString("IMPL", IMPL);
                }

                xw.WriteElementString("SLAT", SLAT.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("WLON", WLON.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("NLAT", NLAT.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("ELON", ELON.ToString(CultureInfo.InvariantCulture));

                xw.WriteElementString("CRC", Checksum);
                xw.WriteElementString("LFIL", LFIL);

                xw.WriteStartElement("CellFile");
                foreach (var cell in files)
                {
                    xw.WriteStartElement("CellRecord");
                    xw.WriteElementString("CELF", cell.FileName);
                    xw.WriteElementString("CRC", cell.Checksum);
                    xw.WriteElementString("IMPL", cell.IMPL);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteStartElement("LibraryRecord");
                xw.WriteElementString("EDTN", EditionNumber.ToString());
                xw.WriteElementString("UPDN", UpdateNumber.ToString());
                xw.WriteElementString("IsWithdrawal", (IsWithdrawal.GetValueOrDefault() ? "1" : "0"));
                if (UADT != null)
                    xw.WriteElementString("UADT", FormatDate(UADT.Value));

                xw.WriteElementString("ISDT", FormatDate(IssueDate));

                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
        }

        /// <summary>
        /// Loads the exchange file of the specified installed package.
        /// </summary>
        /// <param name="package">The installed package.</param>
        /// <returns>The parsed exchange file.</returns>
        public static ChartCell LoadFromPackage(InstalledPackage package)
        {
            return LoadFromDirectory(package.RootPath);
        }

        /// <summary>
        /// Loads the exchange file found in the specified directory.
        /// </summary>
        /// <param name="path">The directory's path.</param>
        /// <returns>The parsed exchange file.</returns>
        /// <exception cref="CorruptUcsxException"></exception>
        public static ChartCell LoadFromDirectory(String path)
        {
            DirectoryInfo di = new DirectoryInfo(path);
            if (!di.Exists)
                throw new CorruptUcsxException(S63Resources.RSCNSDirectory.FormatCurrentCulture(di.FullName));

            FileInfo fi = di.GetFiles("*.ucsx").FirstOrDefault();
            if (fi == null)
                throw new CorruptUcsxException(S63Resources.RSUnableToFindOrOpenUCSX.FormatCurrentCulture(di.FullName));

            return Load(fi.FullName);
        }
#endif
        /// <summary>
        /// Class CellFile
        /// </summary>
        public sealed partial class CellFile
        {
            /// <summary>
            /// Gets the name of the file.
            /// </summary>
            public string FileName { get; set; }
            /// <summary>
            /// Gets the checksum.
            /// </summary>
            public string Checksum { get; set; }
            /// <summary>
            /// Gets the impl.
            /// </summary>
            public string IMPL { get; set; }
        }
    }
}
