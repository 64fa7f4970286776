/*
 * Reads a tab-separated dataset file into a date, a version, a load flag and a list of page
 * records, then writes them out as XML under a "Dataset" root. ReportDocument builds its
 * ReportFile in the constructor, so a missing or malformed file fails at construction rather than
 * in WriteXml. WriteXml adds an id attribute, an element with the formatted date and creator, a
 * schema element, and a Cells element with one child per record in file order. ReportFile sets its
 * properties only while its constructor parses the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace App
{
    public sealed partial class ReportDocument {
    /// <summary>
    /// Parsed once in the constructor; every later call reads this instance.
    /// </summary>
    ReportFile loadFile;

        YearWeek creator;
        Guid schemaId;

        public ReportDocument(Guid schemaId, string file,
            YearWeek creator) {
            loadFile = new ReportFile(file);
            this.creator = creator;
            this.schemaId = schemaId;
        }

           /// <summary>
           /// The parsed Date has no time part, so only the year, month and day are written, with
           /// the invariant culture.
           /// </summary>
           string FormatDate() {
            DateTime i = loadFile.Date;
            return i.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        
        /// <summary>
        /// The order of the entries in xobj sets the order of the attribute and child elements in
        /// the saved XML.
        /// </summary>
        public void WriteXml(Stream output) {
            XName xname = "Dataset";
            object[] xobj = new object[4];
            xobj[0] = new XAttribute("id", Constants.c3f5809928ed10f94745b79b48f9d45e0(1740));
            xobj[1] = new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(6439),
                new XElement("ucsDate", FormatDate()),
                new XElement("creator", creator),
                new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(6466)));
            xobj[2] = new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(6481),
                new XElement("schemaId", schemaId),
                new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(828), KnownFormats.GetKindName(schemaId)),
                new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(2070), string.Empty),
                new XElement("load", Constants.c3f5809928ed10f94745b79b48f9d45e0(1788) != 0));
            xobj[3] = CreateCellsElement();
            new XElement(xname, xobj).Save(output);
        }

        XElement CreateCellsElement() {
            XElement cellsParent = new XElement("Cells");
            // Records are added in the order they were parsed; an empty list gives an empty Cells
            // element.
            foreach (PageRecord cellFile in loadFile.Cells) {
                cellsParent.Add(
                    new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(6509),
                        new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(828), cellFile.Title),
                        new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(1760), cellFile.IsPublished),
                        new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(1790),
                            new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(2012),
                                new XElement(StringTable.c810e86b880f25c0d5190962e6690176b(2029), GetExtent(cellFile)))),
                        CellDescription(cellFile)));
            }
            return cellsParent;
        }

        /// <summary>
        /// Returns the table fallback text when the description is null or empty, otherwise the
        /// description unchanged.
        /// </summary>
        string GetDescriptionOrDefault(PageRecord cellFile) {
            if (string.IsNullOrEmpty(cellFile.Description)) {
                return StringTable.c810e86b880f25c0d5190962e6690176b(4379);
            } else {
                return cellFile.Description;
            }
        }

        /// <summary>
        /// Joins four pairs of values, with the coordinate separator inside a pair and the point
        /// separator between pairs: (Url, Category), (Url, Tags), (Body, Tags), (Body, Category).
        /// </summary>
        string GetExtent(PageRecord cellFile) {
            string coordinateSeparator = StringTable.c810e86b880f25c0d5190962e6690176b(6518);
            string pointSeparator = StringTable.c810e86b880f25c0d5190962e6690176b(6521);
            return string.Concat(new string[] {
                cellFile.Url, coordinateSeparator, cellFile.Category, pointSeparator,
                cellFile.Url, coordinateSeparator, cellFile.Tags, pointSeparator,
                cellFile.Body, coordinateSeparator, cellFile.Tags, pointSeparator,
                cellFile.Body, coordinateSeparator, cellFile.Category
            });
        }
    }


    internal sealed class ReportFile    {

        public ReportFile(string fileName) {
            Cells = new List<PageRecord>();

            // Checks for the file before reading, so the caller gets FileNotFoundException with
            // the file name.
            if (!File.Exists(fileName)) {
                throw new FileNotFoundException("Load file dataset file was not found.", fileName);
            }

            string[] lines = File.ReadAllLines(fileName);
            for (int i = 0; i < lines.Length; i += 1) {
                var line = lines[i];
                // IndexOf returning 0 means the line starts with the prefix. If a key appears
                // twice, the later line overwrites the earlier value.
                if (line.IndexOf("type=") == 0) {
                    var line2 = line.Substring("type=".Length);
                    // ParseExact throws FormatException unless the text is exactly in yyyy-MM-dd
                    // form, and .Date drops any time part.
                    Date = DateTime.ParseExact(line2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).Date;
                    continue;
                }
                if (line.IndexOf("version=") == 0) {
                    var line2 = line.Substring("version=".Length);
                    // int.Parse throws on empty or non-numeric text.
                    Version = int.Parse(line2);
                    continue;
                }
                if (line.IndexOf("load=") == 0) {
                    // Trimmed and compared without case, so " TRUE " sets Full to true and any
                    // other word throws.
                    var line2 = line.Substring("load=".Length).Trim();
                    if (line2.Equals("true", StringComparison.InvariantCultureIgnoreCase) == true) {
                        Full = true;
                    } else if (line2.Equals("false", StringComparison.InvariantCultureIgnoreCase) == true) {
                        Full = false;
                    } else {
                        throw new FormatException("Load value was not true or false.");
                    }
                    continue;
                }
                // Lines starting with either of these two table prefixes are skipped without being
                // parsed.
                if (line.IndexOf(StringTable.c810e86b880f25c0d5190962e6690176b(6790)) == 0) {
                    continue;
                }
                if (line.IndexOf(StringTable.c810e86b880f25c0d5190962e6690176b(6799)) == 0) {
                    continue;
                }
                // Every other line is read as a record. An empty line splits into one token and
                // fails the length check below.
                var lineTokens = line.Split(new char[] { '\t' }, StringSplitOptions.None);
                // At least 12 columns are required; any extra columns are ignored.
                if (lineTokens.Length < 12) {
                    throw new FormatException("Data files should have a W, S, E, N format.");
                }
                PageRecord cellFile = new PageRecord {
                    Title = lineTokens[0].Replace("S-57/ENC/", string.Empty),
                    Author = lineTokens[1],
                    Key = lineTokens[2],
                    Slug = lineTokens[3],
                    Summary = lineTokens[4],
                    Body = lineTokens[5],
                    Category = lineTokens[6],
                    Url = lineTokens[7],
                    Tags = lineTokens[8],
                    IsPublished = lineTokens[9].Equals("Loaded", StringComparison.InvariantCultureIgnoreCase),
                    Description = lineTokens[10],
                    Footer = lineTokens[11]
                };
                Cells.Add(cellFile);
            }
        }

        /// <summary>
        /// Stays at default(DateTime) if the file has no "type=" line.
        /// </summary>
        public DateTime Date {
            get;
            private set;
        }

        public bool Full {
            get;
            private set;
        }

        public List<PageRecord> Cells {
            get;
            private set;
        }
        
        public int Version {
            get;
            private set;
        }
    }
}
