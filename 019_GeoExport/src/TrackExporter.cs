/*
 * Writes a route to an XML file. Process builds a root element, adds one child per route waypoint
 * holding a fixed sequence of property entries, appends a run of empty elements, and saves the
 * result to the given path. Every element name, attribute name, array size, slot index and
 * constant value comes from a StringTable or EmbeddedBlob lookup by numeric key, so those tables
 * fix the layout rather than literals here. Each property entry is built the same way: an object
 * array sized from EmbeddedBlob holds two attributes and becomes the content of a new element.
 * FormatAngle and ToFormatCode produce the coordinate text and leg-format codes written for each
 * point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zalvedor.Core.Geo;

namespace GeoExport
{
	/// <summary>
	/// Has no instance state, so each call to Process builds a fresh document and shares nothing
	/// with earlier calls.
	/// </summary>
	internal sealed class TrackExporter : ExporterBase
	{
		/// <summary>
		/// route supplies the points and the per-point leg formats. path is both the save target
		/// and the source of the file-name entry. wayPoints may be null and only controls whether a
		/// speed entry is written.
		/// </summary>
		public void Process(Track route, string path, List<WayPointInfo> wayPoints)
		{
			XDocument document = new XDocument();
			XElement root = new XElement(StringTable.ReadString(3888));
			XElement settings = new XElement(StringTable.ReadString(1872));

			// Unassigned slots stay null, and LINQ to XML ignores null content, so an array larger
			// than the two filled slots still yields an element with just those two attributes.
			object[] row1 = new object[EmbeddedBlob.ReadInt32(2500)];
			row1[EmbeddedBlob.ReadInt32(2504)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3298));
			// Only the bare file name goes in, without directory or extension, so a path ending in
			// route1.xml yields route1.
			row1[EmbeddedBlob.ReadInt32(2508)] = new XAttribute(StringTable.ReadString(7324), Path.GetFileNameWithoutExtension(path));
			settings.Add(new XElement(StringTable.ReadString(1893), row1));

			object[] row2 = new object[EmbeddedBlob.ReadInt32(2512)];
			row2[EmbeddedBlob.ReadInt32(2516)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8808));
			row2[EmbeddedBlob.ReadInt32(2520)] = new XAttribute(StringTable.ReadString(7324), StringTable.ReadString(6742));
			settings.Add(new XElement(StringTable.ReadString(1893), row2));

			object[] row3 = new object[EmbeddedBlob.ReadInt32(2524)];
			row3[EmbeddedBlob.ReadInt32(2528)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8845));
			row3[EmbeddedBlob.ReadInt32(2532)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2536));
			settings.Add(new XElement(StringTable.ReadString(1893), row3));

			object[] row4 = new object[EmbeddedBlob.ReadInt32(2540)];
			row4[EmbeddedBlob.ReadInt32(2544)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8884));
			row4[EmbeddedBlob.ReadInt32(2548)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2552));
			settings.Add(new XElement(StringTable.ReadString(1893), row4));

			object[] row5 = new object[EmbeddedBlob.ReadInt32(2556)];
			row5[EmbeddedBlob.ReadInt32(2560)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8923));
			row5[EmbeddedBlob.ReadInt32(2564)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2568));
			settings.Add(new XElement(StringTable.ReadString(1893), row5));

			object[] row6 = new object[EmbeddedBlob.ReadInt32(2572)];
			row6[EmbeddedBlob.ReadInt32(2576)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8976));
			row6[EmbeddedBlob.ReadInt32(2580)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2584));
			settings.Add(new XElement(StringTable.ReadString(1893), row6));

			root.Add(new XElement(StringTable.ReadString(9023)));
			root.Add(new XElement(StringTable.ReadString(9040)));

			XElement points = new XElement(StringTable.ReadString(1853));
			// Cursor into route.Legs that starts at a stored offset and advances by a stored step
			// after each point, so points and legs are paired by position rather than by any key.
			int legIndex = EmbeddedBlob.ReadInt32(2588);

			foreach (Waypoint point in route.Points)
			{
				XElement item = new XElement(StringTable.ReadString(2564));
				XElement properties = new XElement(StringTable.ReadString(1872));

				object[] g = new object[EmbeddedBlob.ReadInt32(2592)];
				g[EmbeddedBlob.ReadInt32(2596)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3298));
				g[EmbeddedBlob.ReadInt32(2600)] = new XAttribute(StringTable.ReadString(7324), point.Index);
				properties.Add(new XElement(StringTable.ReadString(1893), g));

				object[] g1 = new object[EmbeddedBlob.ReadInt32(2604)];
				g1[EmbeddedBlob.ReadInt32(2608)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8533));
				g1[EmbeddedBlob.ReadInt32(2612)] = new XAttribute(StringTable.ReadString(7324), point.Name);
				properties.Add(new XElement(StringTable.ReadString(1893), g1));

				object[] g2 = new object[EmbeddedBlob.ReadInt32(2616)];
				g2[EmbeddedBlob.ReadInt32(2620)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3232));
				// The flag comes from a stored integer compared with zero, not from which
				// coordinate is passed, and any nonzero value takes the isLatitude branch in
				// FormatAngle.
				g2[EmbeddedBlob.ReadInt32(2624)] = new XAttribute(StringTable.ReadString(7324), FormatAngle(point.Position.Latitude, EmbeddedBlob.ReadInt32(2628) != 0));
				properties.Add(new XElement(StringTable.ReadString(1893), g2));

				object[] g3 = new object[EmbeddedBlob.ReadInt32(2632)];
				g3[EmbeddedBlob.ReadInt32(2636)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3249));
				g3[EmbeddedBlob.ReadInt32(2640)] = new XAttribute(StringTable.ReadString(7324), FormatAngle(point.Position.Longitude, EmbeddedBlob.ReadInt32(2644) != 0));
				properties.Add(new XElement(StringTable.ReadString(1893), g3));

				// ElementAtOrDefault returns null when legIndex is negative or past the end of
				// Legs, so a route with fewer legs than points still exports and the format falls
				// back to the stored default below.
				CoordinateFormats leg = route.Legs.ElementAtOrDefault(legIndex);
				CoordinateFormats.CoordinateFormat? legFormat = leg == null ? null : (CoordinateFormats.CoordinateFormat?)leg.Format;

				object[] g4 = new object[EmbeddedBlob.ReadInt32(2648)];
				g4[EmbeddedBlob.ReadInt32(2652)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(9065));
				g4[EmbeddedBlob.ReadInt32(2656)] = new XAttribute(StringTable.ReadString(7324), ToFormatCode(legFormat.GetValueOrDefault((CoordinateFormats.CoordinateFormat)EmbeddedBlob.ReadInt32(2660))));
				properties.Add(new XElement(StringTable.ReadString(1893), g4));

				// A null list omits the speed entry for every point. A non-null list writes it for
				// every point and keeps the stored default when no name matches.
				if (wayPoints != null)
				{
					double speed = EmbeddedBlob.ReadDouble(2664);
					// Matching uses exact, case-sensitive string equality and takes the first hit,
					// so waypoints that share a name all get the first record's speed.
					WayPointInfo info = wayPoints.FirstOrDefault(v => v.Name == point.Name);
					if (info != null)
					{
						speed = info.Speed.In((Speed.Units)EmbeddedBlob.ReadInt32(2672));
					}
					object[] g5 = new object[EmbeddedBlob.ReadInt32(2676)];
					g5[EmbeddedBlob.ReadInt32(2680)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(1985));
					g5[EmbeddedBlob.ReadInt32(2684)] = new XAttribute(StringTable.ReadString(7324), speed);
					properties.Add(new XElement(StringTable.ReadString(1893), g5));
				}

				// Written only for strictly positive distances, so a zero or negative value leaves
				// no entry at all rather than a 0 entry.
				if (point.DistanceToNext > Distance.Zero)
				{
					object[] g6 = new object[EmbeddedBlob.ReadInt32(2688)];
					g6[EmbeddedBlob.ReadInt32(2692)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3047));
					g6[EmbeddedBlob.ReadInt32(2696)] = new XAttribute(StringTable.ReadString(7324), point.DistanceToNext.In((Distance.Units)EmbeddedBlob.ReadInt32(2700)));
					properties.Add(new XElement(StringTable.ReadString(1893), g6));
				}

				if (point.DistanceFromStart > Distance.Zero)
				{
					object[] g7 = new object[EmbeddedBlob.ReadInt32(2704)];
					g7[EmbeddedBlob.ReadInt32(2708)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(3064));
					g7[EmbeddedBlob.ReadInt32(2712)] = new XAttribute(StringTable.ReadString(7324), point.DistanceFromStart.In((Distance.Units)EmbeddedBlob.ReadInt32(2716)));
					properties.Add(new XElement(StringTable.ReadString(1893), g7));
				}

				// These entries carry constant values from EmbeddedBlob and come out identical for
				// every point.
				object[] g8 = new object[EmbeddedBlob.ReadInt32(2720)];
				g8[EmbeddedBlob.ReadInt32(2724)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(9082));
				g8[EmbeddedBlob.ReadInt32(2728)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2732));
				properties.Add(new XElement(StringTable.ReadString(1893), g8));

				object[] g9 = new object[EmbeddedBlob.ReadInt32(2736)];
				g9[EmbeddedBlob.ReadInt32(2740)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8845));
				g9[EmbeddedBlob.ReadInt32(2744)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2748));
				properties.Add(new XElement(StringTable.ReadString(1893), g9));

				object[] g10 = new object[EmbeddedBlob.ReadInt32(2752)];
				g10[EmbeddedBlob.ReadInt32(2756)] = new XAttribute(StringTable.ReadString(1910), StringTable.ReadString(8923));
				g10[EmbeddedBlob.ReadInt32(2760)] = new XAttribute(StringTable.ReadString(7324), EmbeddedBlob.ReadInt32(2764));
				properties.Add(new XElement(StringTable.ReadString(1893), g10));

				item.Add(properties);
				points.Add(item);

				legIndex += EmbeddedBlob.ReadInt32(2768);
			}

			root.Add(points);
			// Empty elements follow the points in this fixed order, and the saved file keeps the
			// Add order.
			root.Add(new XElement(StringTable.ReadString(9107)));
			root.Add(new XElement(StringTable.ReadString(9132)));
			root.Add(new XElement(StringTable.ReadString(9155)));
			root.Add(new XElement(StringTable.ReadString(9178)));
			root.Add(new XElement(StringTable.ReadString(9197)));
			root.Add(new XElement(StringTable.ReadString(9040)));
			root.Add(new XElement(StringTable.ReadString(9234)));
			root.Add(new XElement(StringTable.ReadString(9259)));
			root.Add(new XElement(StringTable.ReadString(9280)));
			root.Add(new XElement(StringTable.ReadString(9293)));
			root.Add(new XElement(StringTable.ReadString(9322)));
			document.Add(root);
			// Save creates or replaces the file at path. An exception thrown anywhere above stops
			// the method before this point, so no file is written in that case.
			document.Save(path);
		}

		/// <summary>
		/// Splits the angle into whole degrees and a fractional part scaled by a stored factor,
		/// then formats both either as-is or negated. The int cast truncates toward zero, so -12.5
		/// gives degrees -12 and a fraction of -0.5 before scaling. If the comparison sends it to
		/// the second branch, both are negated to 12 and 0.5 times the factor, paired with the
		/// second hemisphere string for the chosen axis.
		/// </summary>
		private string FormatAngle(Angle angle, bool isLatitude)
		{
			int degrees = (int)angle.Degrees;
			double minutes = (angle.Degrees - degrees) * EmbeddedBlob.ReadDouble(2772);
			// The hemisphere decision tests the full angle, not the truncated degrees.
			if (angle.Degrees > EmbeddedBlob.ReadInt32(2780)) return string.Format(StringTable.ReadString(9341), degrees, minutes.ToString(CultureInfo.InvariantCulture), isLatitude ? StringTable.ReadString(6483) : StringTable.ReadString(5442));
			string format = StringTable.ReadString(9341);
			int absDegrees = -degrees;
			double absMinutes = -minutes;
			// Invariant culture makes the minutes use a period as the decimal separator on every
			// locale. Degrees are ints and need no separator.
			string minutesText = absMinutes.ToString(CultureInfo.InvariantCulture);
			string hemisphere;
			if (!isLatitude) hemisphere = StringTable.ReadString(6486);
			else hemisphere = StringTable.ReadString(6480);

			return string.Format(format, absDegrees, minutesText, hemisphere);
		}

		/// <summary>
		/// Maps a leg format to an integer code: the enum's zero value and one stored value each
		/// get their own code. Any other value throws ArgumentException with the format in its
		/// message, which aborts Process before the file is saved.
		/// </summary>
		private static int ToFormatCode(CoordinateFormats.CoordinateFormat format)
		{
			if (format == default(CoordinateFormats.CoordinateFormat))
				return EmbeddedBlob.ReadInt32(2788);
			if ((int)format == EmbeddedBlob.ReadInt32(2784))
				return EmbeddedBlob.ReadInt32(2792);
			throw new ArgumentException(string.Format(StringTable.ReadString(4675), format));
		}
	}
}
