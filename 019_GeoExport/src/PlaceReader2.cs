/*
 * Reads line-based records from a stream and turns them into waypoints collected in one track.
 * ReadRecords lazily groups each header line and the key/value lines after it into a RawRecord.
 * BuildWaypoint keeps only records whose id and keys pass its checks, and maps named properties to
 * a position, a distance and a coordinate format. ParseRecords runs both through a LINQ pipeline
 * and wraps the resulting Track in a single RouteResult. The supported name list is built once in
 * the static constructor and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Zalvedor.Core.Geo;

namespace GeoExport
{
    internal sealed class PlaceReader2 : PageSourceBase
    {
        static List<string> _supportedNames;
        
        static PlaceReader2()
        {
            var names = ListFactory.Create();
            ListOps.Append(names, StringTable.ReadString(480));
            _supportedNames = names;
        }
        
		public IEnumerable<string> Names {get { return _supportedNames; }}

        public string Label {get{ return StringTable.ReadString(3445); }}

        public bool IsKnown(string name)
        {
            // The name is normalized before lookup, so matching follows NameNormalizer rather than
            // the raw input.
            return ListChecker.Has(_supportedNames, NameNormalizer.Normalize(name));
        }

		/// <summary>
		/// As an iterator, this reads nothing until the result is enumerated. The finally block
		/// disposes the reader when enumeration ends or the enumerator is disposed early.
		/// </summary>
		static IEnumerable<RawRecord> ReadRecords(Stream inputStream)
		{
			var pairs = PairListFactory.Create();
			var reader = StreamReaderFactory.Create(inputStream);
			try
			{
				// If this starting id is non-null, pairs read before the first header line are
				// yielded as a record under it.
				string id = EmptyText.Value;
				string line;
				while (!ReaderEndCheck.IsEndOfStream(reader) && (line = LineReader.ReadLine(reader)) != null)
				{
					if (PrefixCheck.StartsWith(line, StringTable.ReadString(10049)) && SuffixCheck.EndsWith(line, StringTable.ReadString(10052)))
					{
						if (id != null)
						{
							yield return new RawRecord { Id = id, Pairs = PairListView.AsReadOnly(pairs) };
							// A fresh list is created after yielding, so the read-only view of the
							// previous record never sees the next record's pairs.
							pairs = PairListFactory.Create();
						}

						var trimChars = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(4576));
						trimChars[EmbeddedBlob.ReadInt32(4580)] = (char)EmbeddedBlob.ReadInt32(4584);
						trimChars[EmbeddedBlob.ReadInt32(4588)] = (char)EmbeddedBlob.ReadInt32(4592);
						id = StringTrimmer.Trim(line, trimChars);
					}
					else
					{
						var separators = CharArrayFactory.Create(EmbeddedBlob.ReadInt32(4596));
						separators[EmbeddedBlob.ReadInt32(4600)] = (char)EmbeddedBlob.ReadInt32(4604);
						var split = FieldSplitter.Split(line, separators, EmbeddedBlob.ReadInt32(4608));
						// Lines whose split does not produce the expected number of parts are
						// dropped without error.
						if ((int)StringArrayHelpers.GetStringArrayLength(split) == EmbeddedBlob.ReadInt32(4612))
						{
							PairListOps.Add(pairs, Tuple.Create(split[EmbeddedBlob.ReadInt32(4616)], split[EmbeddedBlob.ReadInt32(4620)]));
						}
					}
				}

				// Emits the final record, since no later header line comes to trigger it.
				if (id != null)
				{
					yield return new RawRecord { Id = id, Pairs = PairListView.AsReadOnly(pairs) };
				}
			}
			finally
			{
				if (reader != null)
				{
					Disposer.Dispose(reader);
				}
			}
		}
		
		static Waypoint BuildWaypoint(RawRecord record)
		{
			// A record without the id prefix, or without the required key checked below, yields
			// null, and ParseRecords removes it with OfType.
			if (!PrefixCheck.StartsWith(record.Id, StringTable.ReadString(3458)))
			{
				return null;
			}
			
			// ToDictionary throws if a record repeats a key.
			var properties = record.Pairs.ToDictionary(pair => PairFirst.Get(pair), pair => PairSecond.Get(pair));
			
			if (!DictionaryKeyCheck.ContainsKey(properties, StringTable.ReadString(3475)))
			{
				return null;
			}
			
			Angle firstAngle = AngleFactory.Create(ValueParser.ParseNumber(DictionaryLookup.Get(properties, StringTable.ReadString(1818))), Angle.Radian);
			Angle secondAngle = AngleFactory.Create(ValueParser.ParseNumber(DictionaryLookup.Get(properties, StringTable.ReadString(1825))), Angle.Radian);
			Distance distance = DistanceFactory.Create(ValueParser.ParseNumber(DictionaryLookup.Get(properties, StringTable.ReadString(3490))), Distance.Metre);
			// The parsed integer selects one of two format values: one when it equals the compared
			// value, the other in every other case.
			var format = (CoordinateFormats.CoordinateFormat)(ValueParser.ConvertWith<int>(DictionaryLookup.Get(properties, StringTable.ReadString(3513)), new Func<string, CultureInfo, int>(int.Parse), EmbeddedBlob.ReadInt32(828)) == EmbeddedBlob.ReadInt32(832) ? EmbeddedBlob.ReadInt32(840) : EmbeddedBlob.ReadInt32(836));
			string recordValue = DictionaryLookup.Get(properties, StringTable.ReadString(3475));
			string id = record.Id;
			var waypoint = new Waypoint(recordValue, id, GeoPointFactory.Create(firstAngle, secondAngle), format);
			// The same distance is set as both the minimum and the maximum.
			WaypointMinDistanceSetter.Assign(waypoint, distance);
			WaypointMaxDistanceSetter.Assign(waypoint, distance);
			return waypoint;
		}
		
        public List<RouteResult> ParseRecords(Stream inputStream)
        {
			// ToList forces the lazy reader to run to the end, so the stream is fully consumed and
			// the reader is disposed before the track is built.
			var track = new Track(ReadRecords(inputStream).Select(BuildWaypoint).OfType<Waypoint>().ToList(), (ReadMode)EmbeddedBlob.ReadInt32(844));
			var results = RouteResultListFactory.Create();
			RouteResultListOps.Append(results, new RouteResult(track, Defaults.Value));
			return results;
        }

        private sealed class RawRecord
        {
            public string Id;

            public IReadOnlyList<Tuple<string, string>> Pairs;
        }
    }
}
