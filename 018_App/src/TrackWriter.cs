/*
 * Exports chart entries as a text file made of a dated header, one formatted line per entry and a
 * closing line. Save prepares the folder and the writer, and CreateHeader builds the header from
 * the factory's update date. FormatEntry turns each entry's version history and bounding box into
 * an array of fields and substitutes it into a template. Dates and numbers use the invariant
 * culture, so the output does not depend on the machine's locale.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// Writes a collection of chart entries to a data file
    /// </summary>
    public sealed class TrackWriter
    {
        /// <summary>
        /// Creates a new TrackWriter instance
        /// </summary>
        public TrackWriter() { }

        /// <summary>
        /// Saves a header and one line per entry to the specified file, creating its folder if it does not exist
        /// </summary>
        /// <param name="cells">The source of the entries</param>
        /// <param name="path">The file to save to</param>
        public void Save(CellFactory cells, string path)
        {
            FileInfo file = FileInfoFactory.Make(path);
            // A path whose folder comes back null is rejected before anything is created or
            // opened.
            if (FileDirectory.Get(file) == null)
                throw ArgumentError.Create(StringTable.Get(8184));
            
            if (!InfoPresence.DirectoryExists((FileDirectory.Get(file))))
                DirectoryInfoCreation.Create(FileDirectory.Get(file));

            // The writer's boolean flag comes from a constant compared with zero. The using block
            // disposes the writer even when an entry fails to format.
            using (StreamWriter writer = StreamWriterFactory.Create(path, Constants.Get(2324) != 0))
            {
                WriterText.Write(writer, CreateHeader(cells));

                foreach (var entry in cells.ItemList)
                {
                    string line = FormatEntry(entry);
                    // Entries whose formatted line is empty are skipped, so the file holds no
                    // blank entry lines.
                    if (TextComparison.Differ(line, string.Empty))
                        WriterLine.WriteLine(writer, line);
                }

                WriterLine.WriteLine(writer, StringTable.Get(6799));
                WriterFlush.Flush(writer);
            }
        }

        private string CreateHeader(CellFactory cells)
        {
            StringBuilder builder = StringBuilderFactory.Create();
            // The header starts with a fixed prefix and the factory's update date in the invariant
            // culture, followed by three fixed strings.
            DateTime created = CellFactoryUpdateDate.Get(cells);
            BuilderAppender.Append(builder, TextJoin.Concat(StringTable.Get(6579), DateFormatter.Format(ref created, StringTable.Get(6592), CultureProvider.Invariant())));
            BuilderAppender.Append(builder, StringTable.Get(8247));
            BuilderAppender.Append(builder, StringTable.Get(8268));
            BuilderAppender.Append(builder, StringTable.Get(6790));
            return ObjectText.From(builder);
        }

        private string FormatEntry(IMetric entry)
        {
            // Last throws InvalidOperationException when an entry has no samples, so each entry
            // needs at least one. The last sample is treated as the current version.
            IPolicyVersion last = entry.Samples.Last();
            Revision revision = PolicyVersionNumber.Read(last);

            string name = TextJoin.Concat(MetricName.Read(entry), StringTable.Get(6873));
            // Searches from the newest sample back for the most recent base version. First throws
            // InvalidOperationException when no sample is a base version.
            IPolicyVersion dated = Enumerable.Reverse(entry.Samples).First(version => PolicyVersionIsBase.Get(version));

            string issueDate = "";
            if (dated != null)
            {
                DateTime? issued = PolicyVersionIssueDate.Get(dated);
                if (NullableDateCheck.HasValue(ref issued))
                {
                    DateTime value = NullableDateValue.Get(ref issued);
                    issueDate = DateFormatter.Format(ref value, StringTable.Get(3575), CultureProvider.Invariant());
                }
            }

            // A withdrawn current version writes a constant in place of its edition. Otherwise the
            // edition is the major number, so a revision 3.2 that is not withdrawn gives 3.
            int edition = PolicyVersionWithdrawal.Get(last)
                    ? Constants.Get(2328)
                    : revision.Major;

            // updated acts as a flag. A non-base current version takes a constant, and a base one
            // is 1 only when its minor number exceeds a constant threshold.
            int updated = !PolicyVersionIsBase.Get(last)
                ? Constants.Get(2336)
                : (revision.Minor > Constants.Get(2332) ? 1 : 0);

            // The update date and number are filled only when updated is non-zero. For a revision
            // 3.2 that counts as updated, the number field reads "2".
            string updateDate = "";
            if (updated != 0)
            {
                DateTime? updatedOn = PolicyVersionIssueDate.Get(last);
                if (NullableDateCheck.HasValue(ref updatedOn))
                {
                    DateTime value = NullableDateValue.Get(ref updatedOn);
                    updateDate = DateFormatter.Format(ref value, StringTable.Get(3575), CultureProvider.Invariant());
                }
            }

            string updateNumber;
            if (updated == 0)
            {
                updateNumber = "";
            }
            else
            {
                int minor = revision.Minor;
                updateNumber = IntCultureText.From(ref minor, CultureProvider.Invariant());
            }

            // The box's minimum corner becomes firstCorner and its maximum corner becomes
            // secondCorner, each converted to latitude and longitude in degrees.
            CylRect bounds = ExtentAccessor.Get(entry).Bounds;
            SPoint corner = BoundsMin.Get(ref bounds);
            GeoPoint firstCorner = GeoPointConversion.From(ref corner);
            bounds = ExtentAccessor.Get(entry).Bounds;
            corner = BoundsMax.Get(ref bounds);
            GeoPoint secondCorner = GeoPointConversion.From(ref corner);

            Angle angle = GeoLatitude.Get(ref firstCorner);
            double firstLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref firstCorner);
            double firstLon = AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref secondCorner);
            double secondLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref secondCorner);
            double secondLon = AngleDegrees.Get(ref angle);

            // The same product text fills two fields; which of the two strings it is depends only
            // on whether the entry's provider is set.
            string productText = ProviderPresence.IsSet(MetricProvider.Get(entry))
                ? StringTable.Get(4382)
                : StringTable.Get(4379);

            // The base version's minor number is written separately from the current version's
            // update number.
            int datedMinor = PolicyVersionNumber.Read(dated).Minor;
            string de3String = "";
            string de4String = "";
            string de5String = "";

            string[] fields = StringArrayFactory.Create(Constants.Get(2340));
            fields[Constants.Get(2344)] = name;
            fields[Constants.Get(2348)] = issueDate;
            fields[Constants.Get(2352)] = IntText.From(ref edition);
            fields[Constants.Get(2356)] = updateDate;
            fields[Constants.Get(2360)] = updateNumber;
            fields[Constants.Get(2364)] = string.Empty;
            // The maximum corner's latitude and longitude come before the minimum corner's. All
            // four use the same format string and the invariant culture.
            fields[Constants.Get(2368)] = DoubleText.From(ref secondLat, StringTable.Get(8295), CultureProvider.Invariant());
            fields[Constants.Get(2372)] = DoubleText.From(ref secondLon, StringTable.Get(8295), CultureProvider.Invariant());
            fields[Constants.Get(2376)] = DoubleText.From(ref firstLat, StringTable.Get(8295), CultureProvider.Invariant());
            fields[Constants.Get(2380)] = DoubleText.From(ref firstLon, StringTable.Get(8295), CultureProvider.Invariant());
            fields[Constants.Get(2384)] = "";
            fields[Constants.Get(2388)] = "";
            fields[Constants.Get(2392)] = "";
            fields[Constants.Get(2396)] = "";
            fields[Constants.Get(2400)] = "";
            fields[Constants.Get(2404)] = "";
            fields[Constants.Get(2408)] = "";
            fields[Constants.Get(2412)] = "";
            fields[Constants.Get(2416)] = "";
            fields[Constants.Get(2420)] = "";
            fields[Constants.Get(2424)] = "";
            fields[Constants.Get(2428)] = "";
            fields[Constants.Get(2432)] = "";
            fields[Constants.Get(2436)] = "";
            fields[Constants.Get(2440)] = "";
            fields[Constants.Get(2444)] = "";
            fields[Constants.Get(2448)] = "";
            fields[Constants.Get(2452)] = "";
            fields[Constants.Get(2456)] = "";
            fields[Constants.Get(2460)] = "";
            fields[Constants.Get(2464)] = productText;
            fields[Constants.Get(2468)] = productText;
            fields[Constants.Get(2472)] = IntText.From(ref datedMinor);
            fields[Constants.Get(2476)] = de3String;
            fields[Constants.Get(2480)] = de4String;
            fields[Constants.Get(2484)] = de5String;

            // The field array is substituted into a template from the string table to give the
            // entry's line.
            return TextFormatter.Format(StringTable.Get(6518), fields);
        }
    }
}
