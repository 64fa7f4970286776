/*
 * Turns an XML stream of waypoint elements into a single route result. ReadPoints walks the reader
 * node by node. It checks the first element against a rejected name. A template element fills a
 * separate builder whose built point seeds the point builder, and each point element yields a
 * point built from the point builder. ReadAttributes copies the recognised attributes into
 * whichever builder it is handed. ReadTrack wraps the lazily produced points in a Track and
 * returns a one-item list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;

namespace GeoExport
{
	internal sealed class TrackReader : PageSourceBase
	{
		/// <summary>
		/// These explicit PageSourceBase members only forward to ReadTrack, KnownNames and Title.
		/// </summary>
		System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ReadTrack(stream);
		System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => KnownNames;
		string PageSourceBase.Label => Title;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor with a single entry.
		/// </summary>
		private static List<string> knownNames;

		static TrackReader()
		{
			System.Collections.Generic.List<string> names = ListFactory.Create();
			ListOps.Append(names, StringTable.ReadString(370));
			knownNames = names;
		}

		public IEnumerable<string> KnownNames
		{
			get
			{
				return knownNames;
			}
		}

		public string Title
		{
			get
			{
				return StringTable.ReadString(1780);
			}
		}

		/// <summary>
		/// Only the argument is normalised, so a match needs the stored entry to equal the
		/// normalised form exactly.
		/// </summary>
		public bool IsKnown(string name)
		{
			return ListChecker.Has(knownNames, NameNormalizer.Normalize(name));
		}

		/// <summary>
		/// This is an iterator, so even the reader is created only when enumeration starts.
		/// Disposing the enumerator early still runs the finally block and disposes the reader.
		/// </summary>
		public IEnumerable<Waypoint> ReadPoints(Stream stream)
		{
			XmlReaderSettings settings = XmlReaderSettingsFactory.Create();
			DtdSettings.Assign(settings, (DtdProcessing)EmbeddedBlob.ReadInt32(4252));
			// With a null resolver, no external entities or schemas are fetched while reading.
			settings.XmlResolver = null;
			XmlReader reader = XmlReaderFactory.Create(stream, settings);
			try
			{
				WayPointBuilder templateBuilder;
				WayPointBuilder pointBuilder;
				templateBuilder = new WayPointBuilder();
				pointBuilder = new WayPointBuilder();
				XmlNodeType startType = ContentMover.Move(reader);
				// Until this flag is set, the next element is treated as the root to check.
				bool rootChecked = EmbeddedBlob.ReadInt32(4260) != 0;
				while (true)
				{
					if ((int)NodeKinds.Read(reader) == EmbeddedBlob.ReadInt32(4264))
					{
						if (!rootChecked)
						{
							string rootName = NodeNameReader.Get(reader);
							if (StringEquality.Matches(rootName, StringTable.ReadString(6969)))
							{
								throw InvalidDataExceptionFactory.Create(StringTable.ReadString(9863));
							}

							rootChecked = EmbeddedBlob.ReadInt32(4268) != 0;
							// Continuing without advancing re-examines the same node under the
							// updated flag.
							continue;
						}
						else
						{
							string elementName = NodeNameReader.Get(reader);
							if (elementName != null)
							{
								if (TextEquality.Matches(elementName, StringTable.ReadString(7033)))
								{
									ReadAttributes(reader, templateBuilder);
									// pointBuilder is never reset, so attributes a point element
									// omits keep their template values or the previous point's
									// values.
									pointBuilder.Load(templateBuilder.Build(EmbeddedBlob.ReadInt32(4272) != 0));
									// This continue skips the explicit advance, so reading the
									// node in ReadAttributes must already have moved the reader
									// past the element.
									continue;
								}

								if (TextEquality.Matches(elementName, StringTable.ReadString(2564)))
								{
									ReadAttributes(reader, pointBuilder);
									yield return pointBuilder.Build(EmbeddedBlob.ReadInt32(4276) != 0);
									continue;
								}
							}
						}
					}

					// A false return means the input is exhausted and ends the sequence.
					if (!ReaderAdvancer.Advance(reader))
					{
						break;
					}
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

		private void ReadAttributes(XmlReader reader, WayPointBuilder builder)
		{
			// Loads the current element as an XElement so its attributes can be enumerated.
			IEnumerator<XAttribute> attributes = AttributeListEnumerator.Get(ElementAttributes.Get(XElementCast.Cast(NodeFromReader.Read(reader))));
			try
			{
				while (AttributeEnumeratorStep.MoveNext(attributes))
				{
					XAttribute attribute = EnumeratorCurrent.Get(attributes);
					// The local name is used, so a namespace prefix does not affect the match, and
					// unrecognised names are ignored.
					string attributeName = LocalNameReader.Read(AttributeNameReader.Read(attribute));
					if (attributeName != null)
					{
						if (TextEquality.Matches(attributeName, StringTable.ReadString(1795)))
						{
							// Distances are in metres, so the text "12.5" becomes a distance of
							// 12.5 metres.
							builder.lowerDistance = DistanceFactory.Create(ValueParser.ConvertWith<double>(AttributeValue.Get(attribute), double.Parse), Zalvedor.Core.Geo.Distance.Metre);
						}
						else if (TextEquality.Matches(attributeName, StringTable.ReadString(1804)))
						{
							builder.upperDistance = DistanceFactory.Create(ValueParser.ConvertWith<double>(AttributeValue.Get(attribute), double.Parse), Zalvedor.Core.Geo.Distance.Metre);
						}
						else if (TextEquality.Matches(attributeName, StringTable.ReadString(1813)))
						{
							builder.description = AttributeValue.Get(attribute);
						}
						else if (TextEquality.Matches(attributeName, StringTable.ReadString(1818)))
						{
							// Latitude and longitude are taken as degrees.
							builder.latitude = AngleFactory.Create(ValueParser.ConvertWith<double>(AttributeValue.Get(attribute), double.Parse), Zalvedor.Core.Geo.Angle.Degree);
						}
						else if (TextEquality.Matches(attributeName, StringTable.ReadString(1825)))
						{
							builder.longitude = AngleFactory.Create(ValueParser.ConvertWith<double>(AttributeValue.Get(attribute), double.Parse), Zalvedor.Core.Geo.Angle.Degree);
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = attributes as IDisposable;
				if (disposable != null)
				{
					Disposer.Dispose(disposable);
				}
			}
		}

		public List<RouteResult> ReadTrack(Stream stream)
		{
			// The points are still unread at this point; the stream is consumed only when the
			// sequence is enumerated.
			Track track = new Track(ReadPoints(stream), (ReadMode)EmbeddedBlob.ReadInt32(560));
			List<RouteResult> results = RouteResultListFactory.Create();
			RouteResultListOps.Append(results, new RouteResult(track, Defaults.Value));
			return results;
		}
	}
}
