/*
 * Picks a reader for a file from a fixed, ordered list of PageSourceBase instances built once in
 * the static constructor. IsSupported and ParseFile both ask each entry's IsKnown about the
 * filename. ParseFile tries every entry that claims the file, in list order, returns the first
 * successful result, and otherwise turns the collected failures into an exception. BuildSummary
 * lists every entry's Names, overall and grouped by Label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GeoExport {
    public static class ParserRegistry {
        /// <summary>
        /// Written only in the static constructor, so all entries are shared by every caller.
        /// </summary>
        private static readonly List<PageSourceBase> Formats;
        static ParserRegistry() {
            var list = new List<PageSourceBase>();

            // The order of these Add calls is the order ParseFile tries matching entries, so an
            // earlier entry wins when several claim the same filename.
            list.Add(new TrackParser());
            list.Add(new PlaceReader());
            list.Add(new PlaceIndex());
            list.Add(new SitemapCatalog());
            list.Add(new TrackFileReader());
            list.Add(new TrackReader());
            list.Add(new PlaceReader2());
            list.Add(new GeoRecordReader());
            list.Add(new TrackImporter());
            list.Add(new XmlTrackParser());
            list.Add(new ZipPageSource());
            list.Add(new TrackImporter2());
            list.Add(new PointReader());
            list.Add(new TrackLoader());
            list.Add(new GpxTrackImporter());
            list.Add(new RouteFileReader());
            list.Add(new StopWordList());
            list.Add(new TrackFileReader2());
            list.Add(new NameRegistry());
            list.Add(new RouteLoader());

            Formats = list;
        }

        public static bool IsSupported(string filename) {
            // Checks only the filename through IsKnown and never opens the file.
            return Formats.Any(format => format.IsKnown(filename));
        }

        public static string BuildSummary() {
            var all_names    = JoinNames(Formats.SelectMany(format => format.Names));
            var group_main   = MessageFormatter.Format(StringTable.ReadString(498), all_names);
            // Entries sharing a Label are merged into one group, and groups are sorted by Label;
            // for example, Names ["a","b"] and ["b"] under one Label give one group whose names
            // JoinNames reduces to a, b.
            var group_extra  = Formats.ToLookup(format => format.Label, format => format.Names)
                                    .OrderBy(group => group.Key)
                                    .Select(group => string.Concat(group.Key, StringTable.ReadString(531), JoinNames(group.SelectMany(x => x))));
            var joined_extra = string.Join(StringTable.ReadString(531), group_extra);

            return TemplateFormatter.Format(group_main, StringTable.ReadString(531), joined_extra, StringTable.ReadString(534));
        }

        private static string JoinNames(IEnumerable<string> names) {
            var separator = StringTable.ReadString(563);

            // Duplicates are dropped before sorting; an empty sequence gives an empty string.
            var valid_names    = names.Distinct().OrderBy(name => name);
            var quoted_strings = valid_names.Select(name => MessageFormatter.Format(StringTable.ReadString(9362), name));

            return string.Join(separator, quoted_strings);
        }

        public static List<RouteResult> ParseFile(string filename) {
            // Null, empty or nonexistent paths fail here, before any entry is asked.
            if (String.IsNullOrEmpty(filename) || !BoolConversion.ToBoolean(FileCheck.Exists(filename)))
                throw ExceptionFactory.Create(StringFormatter.Format(StringTable.ReadString(566), filename));

            var currentformat = Formats.Where(format => format.IsKnown(filename)).ToList();

            var exs = new List<Tuple<PageSourceBase, Exception>>();

            foreach (var format in currentformat) {
                // Each attempt opens a fresh stream, so a failed entry's read position never
                // reaches the next one, and using closes it even when the parse returns.
                using (var stream = File.Open(filename, FileMode.Open, FileAccess.Read)) {
                    try {
                        // The first entry that parses without throwing ends the search, and later
                        // matches are not tried.
                        return format.ParseRecords(stream);
                    } catch (Exception ex) {
                        // The failing entry is kept with its exception so the messages below can
                        // name its type.
                        exs.Add(Tuple.Create(format, ex));
                    }
                }
            }

            // This branch reports one recorded failure in detail, with its entry's type name and
            // message, and keeps that exception as the inner exception.
            if (exs.Count == EmbeddedBlob.ReadInt32(120)) {
                Exception ex = exs[EmbeddedBlob.ReadInt32(124)].Item2;

                var parts = new string[EmbeddedBlob.ReadInt32(128)];
                parts[EmbeddedBlob.ReadInt32(132)] = StringTable.ReadString(621);
                parts[EmbeddedBlob.ReadInt32(136)] = filename;
                parts[EmbeddedBlob.ReadInt32(140)] = StringTable.ReadString(682);
                parts[EmbeddedBlob.ReadInt32(144)] = TypeNameReader.GetName(ObjectTypeReader.GetTypeOf(exs[EmbeddedBlob.ReadInt32(148)].Item1));
                parts[EmbeddedBlob.ReadInt32(152)] = StringTable.ReadString(687);
                parts[EmbeddedBlob.ReadInt32(156)] = ExceptionMessageReader.Read(ex);

                throw WrappedInvalidDataExceptionFactory.Create(LineJoiner.Join(parts), ex);
            } else if (exs.Count > EmbeddedBlob.ReadInt32(160)) {
                var exsj = string.Join(StringTable.ReadString(696), exs.Select(entry => TypeNameReader.GetName(ObjectTypeReader.GetTypeOf(entry.Item1))));

                throw WrappedInvalidDataExceptionFactory.Create(
                    string.Concat(StringTable.ReadString(701), filename, StringTable.ReadString(764)),
                    AggregateExceptionFactory.Create(string.Concat(StringTable.ReadString(701), exsj, StringTable.ReadString(764)), exs.Select(entry => entry.Item2)));
            }

            // Thrown when neither count check above applies.
            throw InvalidDataExceptionFactory.Create(string.Concat(StringTable.ReadString(767), filename, StringTable.ReadString(798)));
        }
    }
}
