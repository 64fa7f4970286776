/*
 * Loads a catalogue of exchange sets from a folder or file path and exposes its provider, date,
 * week, base/update kind and media-set numbers. The constructor first looks for a TICKET.TXT
 * beside or at the path; that lookup must run before any parsing, because its result picks the
 * branch. With a ticket, its first line supplies the catalogue metadata and each line after the
 * second names an inner set to load as an ExchangeSet2. Without one, the whole path is read as a
 * single ExchangeSet2 whose metadata is copied up. Both branches then record an optional
 * INFO\TICKET.ENC path and the derived label and set count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace App
{
    public sealed class ExchangeCatalogue {
        /// <summary>
        /// Set once in the constructor; null selects the single-set branch, otherwise it is the
        /// ticket file that ReadWeekNumberExchangeSetInfo reads.
        /// </summary>
        string pathToWeekNumberExchangeSetInfo;

        public Guid Provider { get; private set; }

        public DateTime Date { get; private set; }

        public YearWeek WeekNumber { get; set; }

        public bool IsBase { get; private set; }

        public string BaseOrUpdate { get; private set; }

        public string InfoPath { get; private set; }

        public int CurrentMediaSet { get; private set; }

        public int NumberOfMediaSets { get; private set; }

        public List<ExchangeSet2> ExchangeSets { get; private set; }

        public int ExchangeSetCount { get; private set; }

        public YearWeek Week { get { return WeekNumber; } }

        /// <summary>
        /// The path the catalogue was read from.
        /// </summary>
        public string RootPath { get; private set; }

        /// <summary>
        /// The name of the catalogue's folder.
        /// </summary>
        public string Name { get { return new DirectoryInfo(RootPath).Name; } }

        public ExchangeCatalogue(string p) {
            RootPath = p;
            pathToWeekNumberExchangeSetInfo = DescendPathToExchangeSetInfo(p);

            ExchangeSets = new List<ExchangeSet2>();

            // No ticket was found, so the path is treated as one set and counts as media set 1 of
            // 1.
            if (pathToWeekNumberExchangeSetInfo == null) {
                var readerForConcatenatedMedia = new ExchangeSet2(p);

                ExchangeSets.Add(readerForConcatenatedMedia);

                this.Provider = readerForConcatenatedMedia.Provider;
                this.Date = readerForConcatenatedMedia.Date;
                this.WeekNumber = readerForConcatenatedMedia.WeekNumber;
                this.IsBase = readerForConcatenatedMedia.IsBase;
                this.CurrentMediaSet = 1;
                this.NumberOfMediaSets = 1;
            } else {
                ReadWeekNumberExchangeSetInfo();
            }

            // InfoPath stays null when this file is absent.
            var infoPath = Path.Combine(p, @"INFO\TICKET.ENC");
            if (File.Exists(infoPath)) {
                this.InfoPath = infoPath;
            }
            this.BaseOrUpdate = (IsBase) ? "BASE" : "UPDATE";
            this.ExchangeSetCount = ExchangeSets.Count;
        }


        /// <summary>
        /// Returns the path itself when it already names TICKET.TXT; otherwise searches only the
        /// top level of the file's folder (or of the folder given) for that name, ignoring case,
        /// and returns null if nothing matches.
        /// </summary>
        string DescendPathToExchangeSetInfo(string searchPath) {
            DirectoryInfo searchDirectory;
            if (File.Exists(searchPath)) {
                if (string.Equals(new FileInfo(searchPath).Name, "TICKET.TXT", StringComparison.InvariantCultureIgnoreCase)) {
                    return searchPath;
                }

                searchDirectory = new DirectoryInfo(new FileInfo(searchPath).DirectoryName);
            } else {
                searchDirectory = new DirectoryInfo(searchPath);
            }

            var infoFile = searchDirectory.GetFiles().FirstOrDefault(fi => string.Equals(fi.Name, "TICKET.TXT", StringComparison.InvariantCultureIgnoreCase));

            return infoFile?.FullName;
        }

        void ReadWeekNumberExchangeSetInfo() {
            try {
                using (var tr = new StreamReader(new FileInfo(pathToWeekNumberExchangeSetInfo).OpenRead())) {
                    string firstLine = tr.ReadLine();

                    // Takes the 12 characters that follow the "DigitalData," prefix as the
                    // provider code.
                    var dataStart = firstLine.Substring("DigitalData,".Length, 12);
                    Provider = KnownFormats.ParseLegacyKind(dataStart);

                    string date = new Regex(@"(?<=FilesSetGenerated:)\d+-\d+-\d+").Match(firstLine).Value;
                    this.Date = DateTime.ParseExact(date, "yy-M-d", CultureInfo.InvariantCulture);

                    this.IsBase = firstLine.EndsWith("BASE");

                    var week = new Regex(@"\.\w(?<week>\d+)\.zip").Match(firstLine);
                    // The whole matched text, including the ".zip" suffix, is passed to
                    // YearWeek.Parse with '.' as the separator.
                    this.WeekNumber = YearWeek.Parse(week.Value, '.');

                    string bits = new Regex(@"\d+/\d+").Match(firstLine).Value;

                    // Reads one digit from each side of the slash; for "3/5", this gives a current
                    // set of 3 and a total of 5.
                    this.CurrentMediaSet = int.Parse(bits.Substring(0, 1));
                    this.NumberOfMediaSets = int.Parse(bits.Substring(2, 1));

                    // The second line is read and discarded, so inner set names start on the third
                    // line.
                    tr.ReadLine();

                    // Continues until Peek no longer reports a character, which happens at the end
                    // of the stream.
                    while (tr.Peek() > 0) {
                        var innerZip = tr.ReadLine();

                        // In an update catalogue, lines starting with 'B' are skipped.
                        if (!IsBase) {
                            if (innerZip[0] == 'B') {
                                continue;
                            }
                        }

                        // Characters 2 to 13 of the line are the inner set's file name, which is
                        // resolved against the ticket's folder.
                        var part = new ExchangeSet2(Path.Combine(new FileInfo(pathToWeekNumberExchangeSetInfo).DirectoryName, innerZip.Substring(2, 12)));

                        ExchangeSets.Add(part);
                    }
                }
            } catch (Exception exc) {
                // Any failure in reading or parsing is rethrown with the ticket path, keeping the
                // cause as the inner exception.
                throw new InvalidDataException(String.Concat("Failed parsing week number exchange set info: ", pathToWeekNumberExchangeSetInfo), exc);
            }
        }
    }
}
