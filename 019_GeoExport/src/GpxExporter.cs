using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GeoExport
{
	/// <summary>
	/// Writes a track as one XML document: a header element first, then one entry per segment
	/// point, saved only once everything is built.
	/// </summary>
	internal sealed class GpxExporter : ExporterBase
	{
		void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => WriteTrack(track, path, wayPoints);
		public void WriteTrack(
			Track track
			, string fileName
			, List<WayPointInfo> wayPoints
			)
		{
			// The same base name goes into the header and into every entry's name element.
			string baseName = PathHelper.Invoke(
				fileName
				);

			XDocument document = Lexicon.Invoke();
			XElement root = XmlRootFactory.Invoke(
				SharedHolder060.Invoke(StringTable.ReadString(3530))
				);
			AddSchemaDeclaration(root);
			XElement description = XmlRootFactory.Invoke(
				SharedHolder060.Invoke(StringTable.ReadString(3636))
				);
			// The report time falls back to the reset default when the list is null or empty;
			// otherwise it is the first waypoint's timestamp, which may itself hold no value.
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

			XmlNodeAppender.Run(
				description,
				XmlElementFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(3298)),
					baseName
					)
				);

			object reportTimeText;
			// A time with no value gets fixed placeholder text instead of a formatted date.
			if (SharedHolder148.Invoke(ref reportTime) == false)
			{
				reportTimeText = SharedHolder076.Value;
			}
			else
			{
				DateTime time = SharedHolder146.Invoke(ref reportTime);
				reportTimeText = DateFormatter.Invoke(
					ref time,
					StringTable.ReadString(7509),
					SharedHolder047.Invoke()
					);
			}
			XmlNodeAppender.Run(
				description,
				XmlElementFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(3655)),
					reportTimeText
					)
				);

			Distance searchDistance = SharedHolder078.Run(track);
			XmlNodeAppender.Run(
				description,
				XmlElementFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(7512)),
					Chronicle.Invoke(
						ref searchDistance,
						(Distance.Units)EmbeddedBlob.ReadInt32(2004)
						)
					)
				);

			XmlNodeAppender.Run(
				description,
				XmlRootFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(7529))
					)
				);
			XmlNodeAppender.Run(
				description,
				XmlRootFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(7498))
					)
				);

			XElement columns = XmlRootFactory.Invoke(
				SharedHolder060.Invoke(StringTable.ReadString(7552))
				);
			SharedHolder101.Run(
				columns,
				StringTable.ReadString(7563)
				);
			XmlNodeAppender.Run(
				description,
				columns
				);

			// The creation time is taken once, after the header fields that come before it.
			DateTime now = Clock.Invoke();
			XmlNodeAppender.Run(
				description,
				XmlElementFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(7572)),
					DateFormatter.Invoke(
						ref now,
						StringTable.ReadString(7597),
						SharedHolder047.Invoke()
						)
					)
				);

			XmlNodeAppender.Run(
				description,
				XmlElementFactory.Invoke(
					SharedHolder060.Invoke(StringTable.ReadString(7600)),
					EmbeddedBlob.ReadInt32(2008) != 0
					)
				);

			// The header is appended before any entry, so it always comes first under the root.
			XmlNodeAppender.Run(
				root,
				description
				);

			// The order counter starts at a fixed value and grows by a fixed step after each
			// entry, so entries are numbered in enumeration order.
			int order = EmbeddedBlob.ReadInt32(2012);
			List<Waypoint>.Enumerator pointEnumerator = SharedHolder121.Run(
				SegmentPoints.Run(track)
				);
			// The enumerator is disposed even when building an entry throws.
			try
			{
				while (EnumeratorMoveNext2.Invoke(ref pointEnumerator))
				{
					Waypoint point = EnumeratorCurrent.Invoke(ref pointEnumerator);
					XElement entry = XmlRootFactory.Invoke(
						SharedHolder060.Invoke(StringTable.ReadString(3682))
						);

					{
						XElement nameElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(3709))
							);

						SharedHolder101.Run(
							nameElement,
							baseName
							);

						XmlNodeAppender.Run(
							entry,
							nameElement
							);
					}

					{
						XElement orderElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(7617))
							);

						SharedHolder101.Run(
							orderElement,
							SequenceNumbers.Invoke(ref order)
							);

						XmlNodeAppender.Run(
							entry,
							orderElement
							);
					}

					// The description element is written only when the validity check on the
					// formatted index fails; the formatter runs again to get its text.
					if (Validity.Invoke(IndexFormatter.Run(point)) == false)
					{
						XElement descriptionElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(3298))
							);

						SharedHolder101.Run(
							descriptionElement,
							IndexFormatter.Run(point)
							);

						XmlNodeAppender.Run(
							entry,
							descriptionElement
							);
					}

					{
						XElement latitudeElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(3232))
							);
						// The position is converted separately for latitude and longitude.
						GeoPoint position = GeoPointConverter.Run(point);
						Angle latitude = LatitudeAngleConverter.Invoke(ref position);
						double latitudeValue = AngleFormatter.Invoke(ref latitude);

						// Coordinates use the same format provider as the header dates, so the
						// output does not depend on the current culture's decimal separator.
						SharedHolder101.Run(
							latitudeElement,
							SharedHolder102.Invoke(
								ref latitudeValue,
								SharedHolder047.Invoke()
								)
							);

						XmlNodeAppender.Run(
							entry,
							latitudeElement
							);
					}

					{
						XElement longitudeElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(3249))
							);
						GeoPoint position = GeoPointConverter.Run(point);
						Angle longitude = SharedHolder011.Invoke(ref position);
						double longitudeValue = AngleFormatter.Invoke(ref longitude);

						SharedHolder101.Run(
							longitudeElement,
							SharedHolder102.Invoke(
								ref longitudeValue,
								SharedHolder047.Invoke()
								)
							);

						XmlNodeAppender.Run(
							entry,
							longitudeElement
							);
					}

					// These fields come straight from the string table and are identical for every
					// point.
					AppendTextElement(entry, 7646, 2619);
					AppendTextElement(entry, 7667, 7686);
					AppendTextElement(entry, 7691, 2619);
					AppendTextElement(entry, 7742, 2619);
					AppendTextElement(entry, 7781, 2619);

					{
						XElement modeElement = XmlRootFactory.Invoke(
							SharedHolder060.Invoke(StringTable.ReadString(3728))
							);

						String modeText = FormatCoordinateFormat(
							SharedHolder118.Run(point)
							);

						SharedHolder101.Run(
							modeElement,
							modeText
							);

						XmlNodeAppender.Run(
							entry,
							modeElement
							);
					}

					XmlNodeAppender.Run(
						root,
						entry
						);

					order += EmbeddedBlob.ReadInt32(2016);
				}
			}
			finally
			{
				pointEnumerator.Dispose();
			}

			XmlNodeAppender.Run(
				document,
				root
				);

			// Saving comes last, so an exception while building entries, such as an unsupported
			// mode, stops the method before this method writes anything to the file.
			XmlDocumentSaver.Run(
				document,
				fileName
				);
		}

		/// <summary>
		/// Adds a child whose name and text are both read from the string table by key.
		/// </summary>
		private static void AppendTextElement(
			XElement parent
			, int nameKey
			, int valueKey
			)
		{
			XElement element = XmlRootFactory.Invoke(
				SharedHolder060.Invoke(StringTable.ReadString(nameKey))
				);

			SharedHolder101.Run(
				element,
				StringTable.ReadString(valueKey)
				);

			XmlNodeAppender.Run(
				parent,
				element
				);
		}

		private static void AddSchemaDeclaration(
			XElement root
			)
		{
			XmlNodeAppender.Run(
				root,
				SharedHolder033.Invoke(
					SchemaDefaults.Invoke()
					)
				);
		}

		private string FormatCoordinateFormat(
			CoordinateFormats.CoordinateFormat format
			)
		{
			// Only the default format and one other value are mapped; any other value throws and
			// aborts the whole export.
			if (format == default(CoordinateFormats.CoordinateFormat))
			{
				return StringTable.ReadString(3777);
			}
			if ((int)format == EmbeddedBlob.ReadInt32(2020))
			{
				return StringTable.ReadString(7852);
			}
			throw ExceptionFactory3.Invoke(
				StringFormatter.Invoke(
					StringTable.ReadString(4675),
					format
					)
				);
		}
	}
}
