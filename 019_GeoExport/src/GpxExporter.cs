/*
 * Builds an XML document for a track and saves it to the given file name. A root element receives
 * a schema-instance namespace attribute and then a description element. The description holds the
 * file's base name, a report time, the track distance, fixed elements, the current time and a
 * flag. After it comes one entry element per point in the track's segment points, each carrying
 * name, order, optional description, latitude, longitude, fixed text elements and a
 * coordinate-format string. Entries are built in enumeration order with a running order counter,
 * and the file is written only after every entry has been built.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GeoExport
{
	internal sealed class GpxExporter : ExporterBase
	{
		/// <summary>
		/// The interface member forwards to WriteTrack, passing the path through as the file name.
		/// </summary>
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteTrack(track, path, wayPoints);
		public void WriteTrack(
			Track track
			, string fileName
			, List<WayPointInfo> wayPoints
			)
		{
			// The base name is reused twice: as the description's first child and as the name
			// element of every entry.
			string baseName = FileNameWithoutExtension.Get(
				fileName
				);

			XDocument document = XDocumentFactory.Create();
			XElement root = EmptyElementFactory.Create(
				XNameFactory.Get(StringTable.ReadString(3530))
				);
			AddSchemaDeclaration(root);
			XElement description = EmptyElementFactory.Create(
				XNameFactory.Get(StringTable.ReadString(3636))
				);
			// The report time comes from the first waypoint's Timestamp. When the list is null or
			// empty, it comes from DateDefaults.Reset applied to a null nullable.
			DateTime? emptyTime = default(DateTime?);
			DateTime? reportTime;
			if (wayPoints == null)
			{
				DateDefaults.Reset(ref emptyTime);
				reportTime = emptyTime;
			}
			else
			{
				WayPointInfo firstPoint = wayPoints.FirstOrDefault();

				if (firstPoint == null)
				{
					DateDefaults.Reset(ref emptyTime);
					reportTime = emptyTime;
				}
				else
				{
					reportTime = firstPoint.Timestamp;
				}
			}

			XmlNodeAppender.Append(
				description,
				XmlElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(3298)),
					baseName
					)
				);

			object reportTimeText;
			// A report time with no value is written as empty text. Otherwise it is formatted with
			// a string-table pattern and the invariant culture, so the output does not depend on
			// the machine's locale.
			if (NullableDateCheck.HasValue(ref reportTime) == false)
			{
				reportTimeText = EmptyString.Value;
			}
			else
			{
				DateTime time = NullableDateValue.GetValueOrDefault(ref reportTime);
				reportTimeText = DateFormatter.Format(
					ref time,
					StringTable.ReadString(7509),
					InvariantCultureSource.Get()
					);
			}
			XmlNodeAppender.Append(
				description,
				XmlElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(3655)),
					reportTimeText
					)
				);

			// The track distance is converted into the unit whose enum value is read from the
			// embedded blob before it is written as element content.
			Distance searchDistance = TrackDistance.Get(track);
			XmlNodeAppender.Append(
				description,
				XmlElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(7512)),
					DistanceConverter.Convert(
						ref searchDistance,
						(Distance.Units)EmbeddedBlob.ReadInt32(2004)
						)
					)
				);

			XmlNodeAppender.Append(
				description,
				EmptyElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(7529))
					)
				);
			XmlNodeAppender.Append(
				description,
				EmptyElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(7498))
					)
				);

			XElement columns = EmptyElementFactory.Create(
				XNameFactory.Get(StringTable.ReadString(7552))
				);
			ElementContent.Add(
				columns,
				StringTable.ReadString(7563)
				);
			XmlNodeAppender.Append(
				description,
				columns
				);

			// The current clock time is stamped into the description, so two exports of the same
			// track produce different files.
			DateTime now = Clock.Now();
			XmlNodeAppender.Append(
				description,
				XmlElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(7572)),
					DateFormatter.Format(
						ref now,
						StringTable.ReadString(7597),
						InvariantCultureSource.Get()
						)
					)
				);

			// The flag element receives true when the blob value is nonzero and false when it is
			// zero.
			XmlNodeAppender.Append(
				description,
				XmlElementFactory.Create(
					XNameFactory.Get(StringTable.ReadString(7600)),
					EmbeddedBlob.ReadInt32(2008) != 0
					)
				);

			// The description is attached before the loop, so it precedes all entries in document
			// order.
			XmlNodeAppender.Append(
				root,
				description
				);

			// The order counter starts at a blob value and grows by another blob value after each
			// entry. With a start s and a step d, the third entry receives s + 2d.
			int order = EmbeddedBlob.ReadInt32(2012);
			List<Waypoint>.Enumerator pointEnumerator = WaypointListEnumerator.Get(
				SegmentPoints.Get(track)
				);
			// The finally block disposes the enumerator even when FormatCoordinateFormat throws.
			// In that case the exception escapes and no file is saved.
			try
			{
				while (WaypointEnumeratorStep.MoveNext(ref pointEnumerator))
				{
					Waypoint point = EnumeratorCurrent.Get(ref pointEnumerator);
					XElement entry = EmptyElementFactory.Create(
						XNameFactory.Get(StringTable.ReadString(3682))
						);

					{
						XElement nameElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(3709))
							);

						ElementContent.Add(
							nameElement,
							baseName
							);

						XmlNodeAppender.Append(
							entry,
							nameElement
							);
					}

					{
						XElement orderElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(7617))
							);

						ElementContent.Add(
							orderElement,
							IntFormatter.Format(ref order)
							);

						XmlNodeAppender.Append(
							entry,
							orderElement
							);
					}

					// A null or empty waypoint name produces no element at all, rather than an
					// empty one. This element reuses the same name key as the description's first
					// child.
					if (EmptyTextCheck.IsNullOrEmpty(WaypointName.Get(point)) == false)
					{
						XElement descriptionElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(3298))
							);

						ElementContent.Add(
							descriptionElement,
							WaypointName.Get(point)
							);

						XmlNodeAppender.Append(
							entry,
							descriptionElement
							);
					}

					{
						// Latitude and longitude are written as degrees formatted with the
						// invariant culture.
						XElement latitudeElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(3232))
							);
						GeoPoint position = WaypointPosition.Get(point);
						Angle latitude = PointLatitude.Get(ref position);
						double latitudeValue = AngleDegrees.Get(ref latitude);

						ElementContent.Add(
							latitudeElement,
							DoubleFormatter.Format(
								ref latitudeValue,
								InvariantCultureSource.Get()
								)
							);

						XmlNodeAppender.Append(
							entry,
							latitudeElement
							);
					}

					{
						XElement longitudeElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(3249))
							);
						GeoPoint position = WaypointPosition.Get(point);
						Angle longitude = PointLongitude.Get(ref position);
						double longitudeValue = AngleDegrees.Get(ref longitude);

						ElementContent.Add(
							longitudeElement,
							DoubleFormatter.Format(
								ref longitudeValue,
								InvariantCultureSource.Get()
								)
							);

						XmlNodeAppender.Append(
							entry,
							longitudeElement
							);
					}

					// Each call appends a fixed name and value pair. Several calls share the same
					// value key.
					AppendTextElement(entry, 7646, 2619);
					AppendTextElement(entry, 7667, 7686);
					AppendTextElement(entry, 7691, 2619);
					AppendTextElement(entry, 7742, 2619);
					AppendTextElement(entry, 7781, 2619);

					{
						XElement modeElement = EmptyElementFactory.Create(
							XNameFactory.Get(StringTable.ReadString(3728))
							);

						String modeText = FormatCoordinateFormat(
							WaypointFormat.Read(point)
							);

						ElementContent.Add(
							modeElement,
							modeText
							);

						XmlNodeAppender.Append(
							entry,
							modeElement
							);
					}

					XmlNodeAppender.Append(
						root,
						entry
						);

					// The increment comes after the entry is appended, so the first entry carries
					// the starting value.
					order += EmbeddedBlob.ReadInt32(2016);
				}
			}
			finally
			{
				pointEnumerator.Dispose();
			}

			XmlNodeAppender.Append(
				document,
				root
				);

			XmlDocumentSaver.Save(
				document,
				fileName
				);
		}

		/// <summary>
		/// The helper creates an element named by one string-table entry, sets its text to another
		/// entry, and appends it to the parent.
		/// </summary>
		private static void AppendTextElement(
			XElement parent
			, int nameKey
			, int valueKey
			)
		{
			XElement element = EmptyElementFactory.Create(
				XNameFactory.Get(StringTable.ReadString(nameKey))
				);

			ElementContent.Add(
				element,
				StringTable.ReadString(valueKey)
				);

			XmlNodeAppender.Append(
				parent,
				element
				);
		}

		/// <summary>
		/// The helper adds the schema-instance namespace attribute to the root before any child is
		/// appended.
		/// </summary>
		private static void AddSchemaDeclaration(
			XElement root
			)
		{
			XmlNodeAppender.Append(
				root,
				XsiNamespaceAttribute.Create(
					SchemaInstanceNamespace.Get()
					)
				);
		}

		/// <summary>
		/// The default format and the one value matching a blob integer each map to a fixed string.
		/// Any other value throws with a message composed from the format, which ends the whole
		/// export.
		/// </summary>
		private string FormatCoordinateFormat(
			CoordinateFormats.CoordinateFormat format
			)
		{
			if (format == default(CoordinateFormats.CoordinateFormat))
			{
				return StringTable.ReadString(3777);
			}
			if ((int)format == EmbeddedBlob.ReadInt32(2020))
			{
				return StringTable.ReadString(7852);
			}
			throw NotSupportedExceptionFactory.Create(
				StringFormatter.Compose(
					StringTable.ReadString(4675),
					format
					)
				);
		}
	}
}
