/*
 * Builds a fixed map scene in which every coordinate, number, enum value and text comes from
 * EmbeddedData and EmbeddedStrings. The constructor reads a hit-test mode. Query creates one list
 * and passes it in turn to four private builders, which fill it with projected rings, lines and
 * bounds, labels and point markers. Each builder projects its geographic values through the
 * Projection given to Query. The numeric reads form one unbroken run: each builder starts at the
 * offset where the previous one stopped, and the constructor's value sits just past the last.
 */
namespace Zalvedor.Draw
{
	using System;
	using System.Collections.Generic;
	using Zalvedor.Core.Geo.GeoPix;

	/// <summary>
	/// Map layer that builds filled areas, boundaries, labels and markers from embedded data.
	/// </summary>
	public sealed class RegionLayer : MapLayer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RegionLayer"/> class.
		/// </summary>
		public RegionLayer()
		{
			// The mode is the 4-byte value at 1856, directly after the last double read by
			// AddArcPiece (1848 + 8), so it lies at the tail of the same run of data.
			HitTestModeSetter.Set(this, (LayerKey)EmbeddedData.ReadInt32(1856));
		}

		/// <inheritdoc/>
		public override EntryResult Query(Projection projection, Zalvedor.Core.Geo.CylRect viewRect)
		{
			// One list is shared by all four builders, and nothing is cached, so every Query call
			// reads the embedded data again and projects every item again.
			List<MarkerBase> entries = FeatureLists.Create();

			// The builders are called in this fixed order: rings first, then line and bounds, then
			// outline and labels, then point markers.
			this.AddMPiece(projection, entries);
			this.AddIPiece(projection, entries);
			this.AddAPiece(projection, entries);
			this.AddArcPiece(projection, entries);

			return new EntryResult(entries);
		}

		/// <summary>
		/// Builds three four-point polygons and adds each one as a projected ring with its own
		/// default fill colour. Each point takes 20 bytes: a double, a double and an Int32
		/// angle-unit value. For example, the first point reads 800, 808 and 816, and the next
		/// point starts at 820.
		/// </summary>
		private void AddMPiece(Projection projection, List<MarkerBase> entries)
		{
			List<Zalvedor.Core.Geo.SPoint> firstPoints = PointLists.Create();
			PointListWriter.Add(firstPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(800), EmbeddedData.ReadDouble(808), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(816)));
			PointListWriter.Add(firstPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(820), EmbeddedData.ReadDouble(828), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(836)));
			PointListWriter.Add(firstPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(840), EmbeddedData.ReadDouble(848), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(856)));
			PointListWriter.Add(firstPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(860), EmbeddedData.ReadDouble(868), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(876)));
			// The polygon is built from the whole list, so all four points must be added before
			// this line.
			Polygon firstPolygon = new Polygon((System.Collections.Generic.IList<Zalvedor.Core.Geo.SPoint>)firstPoints);
			System.Collections.Generic.List<Zalvedor.Core.Geo.SPoint> secondPoints = PointLists.Create();
			PointListWriter.Add(secondPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(880), EmbeddedData.ReadDouble(888), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(896)));
			PointListWriter.Add(secondPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(900), EmbeddedData.ReadDouble(908), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(916)));
			PointListWriter.Add(secondPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(920), EmbeddedData.ReadDouble(928), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(936)));
			PointListWriter.Add(secondPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(940), EmbeddedData.ReadDouble(948), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(956)));
			Polygon secondPolygon = new Polygon((System.Collections.Generic.IList<Zalvedor.Core.Geo.SPoint>)secondPoints);
			System.Collections.Generic.List<Zalvedor.Core.Geo.SPoint> thirdPoints = PointLists.Create();
			PointListWriter.Add(thirdPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(960), EmbeddedData.ReadDouble(968), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(976)));
			PointListWriter.Add(thirdPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(980), EmbeddedData.ReadDouble(988), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(996)));
			PointListWriter.Add(thirdPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1000), EmbeddedData.ReadDouble(1008), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1016)));
			PointListWriter.Add(thirdPoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1020), EmbeddedData.ReadDouble(1028), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1036)));
			Polygon thirdPolygon = new Polygon((System.Collections.Generic.IList<Zalvedor.Core.Geo.SPoint>)thirdPoints);
			// Projection starts only after all three polygons exist, and rings and colours are
			// then paired in order: first, second, third.
			ProjectedRing firstRing = GeoProjector.ProjectRing(firstPolygon, projection);
			MarkerCategory color = StyleDefaults.FirstFill;
			// The alpha factor is a 4-byte single read at 1040, right after the last point's unit
			// value at 1036. The second and third factors follow at 1044 and 1048.
			FeatureListWriter.Add(entries, new FeatureStyle(firstRing, color.ScaleAlpha(EmbeddedData.ReadSingle(1040))));
			ProjectedRing secondRing = GeoProjector.ProjectRing(secondPolygon, projection);
			color = StyleDefaults.SecondFill;
			FeatureListWriter.Add(entries, new FeatureStyle(secondRing, color.ScaleAlpha(EmbeddedData.ReadSingle(1044))));
			ProjectedRing thirdRing = GeoProjector.ProjectRing(thirdPolygon, projection);
			color = StyleDefaults.ThirdFill;
			// Only the third ring gets an explicit DrawMode, read from 1052. The other two use
			// FeatureStyle's two-argument constructor.
			FeatureListWriter.Add(entries, new FeatureStyle(thirdRing, color.ScaleAlpha(EmbeddedData.ReadSingle(1048)), (DrawMode)EmbeddedData.ReadInt32(1052)));
		}

		/// <summary>
		/// Adds one line segment and six bounds, each defined by two points of 20 bytes apiece.
		/// Each shape is projected and wrapped in a SceneItem together with a colour and a double
		/// read after the geometry.
		/// </summary>
		private void AddIPiece(Projection projection, List<MarkerBase> entries)
		{
			// The segment's endpoints occupy 1056 to 1095 and the first bounds' corners 1096 to
			// 1135. The doubles at 1136 and 1144 belong to the two styled items below.
			LineSegment segment = new LineSegment(GeoPoints.Create(EmbeddedData.ReadDouble(1056), EmbeddedData.ReadDouble(1064), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1072)), GeoPoints.Create(EmbeddedData.ReadDouble(1076), EmbeddedData.ReadDouble(1084), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1092)));
			GeoBounds firstBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1096), EmbeddedData.ReadDouble(1104), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1112)), GeoPoints.Create(EmbeddedData.ReadDouble(1116), EmbeddedData.ReadDouble(1124), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1132)));
			// Both the segment and the bounds are cast to PolygonSource, so the same ProjectSource
			// call handles both kinds of shape.
			SceneItem segmentItem = new SceneItem(GeoProjector.ProjectSource((PolygonSource)segment, projection), StyleDefaults.LineColor, EmbeddedData.ReadDouble(1136));
			// Only the segment and the first bounds get a StyleWriter call, each with its own
			// string entry.
			StyleWriter.Apply(segmentItem, EmbeddedStrings.ReadString(203));
			FeatureListWriter.Add(entries, segmentItem);
			SceneItem boundsItem = new SceneItem(GeoProjector.ProjectSource((PolygonSource)firstBounds, projection), StyleDefaults.BoundsColor, EmbeddedData.ReadDouble(1144));
			StyleWriter.Apply(boundsItem, EmbeddedStrings.ReadString(240));
			FeatureListWriter.Add(entries, boundsItem);
			// The remaining four bounds are all built before any of them is added. Their corners
			// run without gaps from 1152 to 1271, at 40 bytes per bounds.
			GeoBounds secondBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1152), EmbeddedData.ReadDouble(1160), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1168)), GeoPoints.Create(EmbeddedData.ReadDouble(1172), EmbeddedData.ReadDouble(1180), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1188)));
			GeoBounds thirdBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1192), EmbeddedData.ReadDouble(1200), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1208)), GeoPoints.Create(EmbeddedData.ReadDouble(1212), EmbeddedData.ReadDouble(1220), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1228)));
			GeoBounds fourthBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1232), EmbeddedData.ReadDouble(1240), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1248)), GeoPoints.Create(EmbeddedData.ReadDouble(1252), EmbeddedData.ReadDouble(1260), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1268)));
			GeoBounds fifthBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1272), EmbeddedData.ReadDouble(1280), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1288)), GeoPoints.Create(EmbeddedData.ReadDouble(1292), EmbeddedData.ReadDouble(1300), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1308)));
			GeoBounds sixthBounds = new GeoBounds(GeoPoints.Create(EmbeddedData.ReadDouble(1312), EmbeddedData.ReadDouble(1320), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1328)), GeoPoints.Create(EmbeddedData.ReadDouble(1332), EmbeddedData.ReadDouble(1340), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1348)));
			FeatureListWriter.Add(entries, new SceneItem(GeoProjector.ProjectSource((PolygonSource)secondBounds, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1352)));
			// The middle three items also take an ItemKind read right after their double. That is
			// why these steps take 12 bytes (1360 to 1372), while the plain items before and after
			// take 8.
			FeatureListWriter.Add(entries, new SceneItem(GeoProjector.ProjectSource((PolygonSource)thirdBounds, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1360), (ItemKind)EmbeddedData.ReadInt32(1368)));
			FeatureListWriter.Add(entries, new SceneItem(GeoProjector.ProjectSource((PolygonSource)fourthBounds, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1372), (ItemKind)EmbeddedData.ReadInt32(1380)));
			FeatureListWriter.Add(entries, new SceneItem(GeoProjector.ProjectSource((PolygonSource)fifthBounds, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1384), (ItemKind)EmbeddedData.ReadInt32(1392)));
			FeatureListWriter.Add(entries, new SceneItem(GeoProjector.ProjectSource((PolygonSource)sixthBounds, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1396)));
		}

		/// <summary>
		/// Adds one outlined area, five text labels and one pixel marker.
		/// </summary>
		private void AddAPiece(Projection projection, List<MarkerBase> entries)
		{
			List<Zalvedor.Core.Geo.SPoint> outlinePoints = PointLists.Create();
			PointListWriter.Add(outlinePoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1404), EmbeddedData.ReadDouble(1412), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1420)));
			PointListWriter.Add(outlinePoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1424), EmbeddedData.ReadDouble(1432), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1440)));
			PointListWriter.Add(outlinePoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1444), EmbeddedData.ReadDouble(1452), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1460)));
			PointListWriter.Add(outlinePoints, new Zalvedor.Core.Geo.SPoint(EmbeddedData.ReadDouble(1464), EmbeddedData.ReadDouble(1472), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1480)));
			Polygon outline = new Polygon((System.Collections.Generic.IList<Zalvedor.Core.Geo.SPoint>)outlinePoints);
			// This first label is added before the outline, and it gets no offset, no font and no
			// StyleWriter call.
			FeatureListWriter.Add(entries, new MapLabel(EmbeddedStrings.ReadString(283), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1484), EmbeddedData.ReadDouble(1492), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1500)), projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1504)));
			// The outline uses the two-argument FeatureStyle, so it gets no alpha scaling and no
			// DrawMode, unlike the rings from AddMPiece.
			FeatureStyle outlineStyle = new FeatureStyle(GeoProjector.ProjectRing(outline, projection), StyleDefaults.AreaColor);
			StyleWriter.Apply(outlineStyle, EmbeddedStrings.ReadString(326));
			FeatureListWriter.Add(entries, outlineStyle);
			MapLabel firstLabel = new MapLabel(EmbeddedStrings.ReadString(355), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1512), EmbeddedData.ReadDouble(1520), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1528)), projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1532));
			StyleWriter.Apply(firstLabel, EmbeddedStrings.ReadString(355));
			FeatureListWriter.Add(entries, firstLabel);
			// Labels two to five each take 56 bytes. That is a 20-byte anchor point, a LabelOffset
			// of one Int32 plus two doubles (20 bytes), and a TextFont of one double plus two
			// Int32 alignment values (16 bytes). For example, 1540 + 56 gives 1596 for the next
			// label.
			MapLabel secondLabel = new MapLabel(EmbeddedStrings.ReadString(420), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1540), EmbeddedData.ReadDouble(1548), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1556)), projection), StyleDefaults.TitleColor, new LabelOffset((FontStyle)EmbeddedData.ReadInt32(1560), EmbeddedData.ReadDouble(1564), EmbeddedData.ReadDouble(1572)), new TextFont(EmbeddedData.ReadDouble(1580), (HorizontalAlign)EmbeddedData.ReadInt32(1588), (VerticalAlign)EmbeddedData.ReadInt32(1592)));
			StyleWriter.Apply(secondLabel, EmbeddedStrings.ReadString(420));
			FeatureListWriter.Add(entries, secondLabel);
			MapLabel thirdLabel = new MapLabel(EmbeddedStrings.ReadString(449), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1596), EmbeddedData.ReadDouble(1604), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1612)), projection), StyleDefaults.CaptionColor, new LabelOffset((FontStyle)EmbeddedData.ReadInt32(1616), EmbeddedData.ReadDouble(1620), EmbeddedData.ReadDouble(1628)), new TextFont(EmbeddedData.ReadDouble(1636), (HorizontalAlign)EmbeddedData.ReadInt32(1644), (VerticalAlign)EmbeddedData.ReadInt32(1648)));
			StyleWriter.Apply(thirdLabel, EmbeddedStrings.ReadString(449));
			FeatureListWriter.Add(entries, thirdLabel);
			MapLabel fourthLabel = new MapLabel(EmbeddedStrings.ReadString(478), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1652), EmbeddedData.ReadDouble(1660), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1668)), projection), StyleDefaults.CaptionColor, new LabelOffset((FontStyle)EmbeddedData.ReadInt32(1672), EmbeddedData.ReadDouble(1676), EmbeddedData.ReadDouble(1684)), new TextFont(EmbeddedData.ReadDouble(1692), (HorizontalAlign)EmbeddedData.ReadInt32(1700), (VerticalAlign)EmbeddedData.ReadInt32(1704)));
			StyleWriter.Apply(fourthLabel, EmbeddedStrings.ReadString(478));
			FeatureListWriter.Add(entries, fourthLabel);
			// The fifth label uses StyleDefaults.ThirdFill, the same colour as the third ring in
			// AddMPiece.
			MapLabel fifthLabel = new MapLabel(EmbeddedStrings.ReadString(509), GeoProjector.ProjectPoint(GeoPoints.Create(EmbeddedData.ReadDouble(1708), EmbeddedData.ReadDouble(1716), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1724)), projection), StyleDefaults.ThirdFill, new LabelOffset((FontStyle)EmbeddedData.ReadInt32(1728), EmbeddedData.ReadDouble(1732), EmbeddedData.ReadDouble(1740)), new TextFont(EmbeddedData.ReadDouble(1748), (HorizontalAlign)EmbeddedData.ReadInt32(1756), (VerticalAlign)EmbeddedData.ReadInt32(1760)));
			StyleWriter.Apply(fifthLabel, EmbeddedStrings.ReadString(509));
			FeatureListWriter.Add(entries, fifthLabel);
			// This marker's position is built directly from two singles as pixel coordinates.
			// Unlike every other item in the layer, it is not passed through the projection.
			PixelMarker pixelMarker = new PixelMarker(new Zalvedor.Core.Geo.GeoPix.PixelPointF(EmbeddedData.ReadSingle(1764), EmbeddedData.ReadSingle(1768)), StyleDefaults.PixelMarkerColor, EmbeddedData.ReadDouble(1772));
			StyleWriter.Apply(pixelMarker, EmbeddedStrings.ReadString(536));
			FeatureListWriter.Add(entries, pixelMarker);
		}

		/// <summary>
		/// Places markers at two geographic points, projecting the point again for each marker.
		/// </summary>
		private void AddArcPiece(Projection projection, List<MarkerBase> entries)
		{
			Zalvedor.Core.Geo.GeoPoint firstPoint = GeoPoints.Create(EmbeddedData.ReadDouble(1780), EmbeddedData.ReadDouble(1788), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1796));
			Zalvedor.Core.Geo.GeoPoint secondPoint = GeoPoints.Create(EmbeddedData.ReadDouble(1800), EmbeddedData.ReadDouble(1808), (Zalvedor.Core.Geo.AngleUnits)EmbeddedData.ReadInt32(1816));
			// Two markers are added at the same projected point, first with RingColor and then
			// with DefaultColor. Each has its own double, read from 1820 and 1828.
			FeatureListWriter.Add(entries, new PixelMarker(GeoProjector.ProjectPoint(firstPoint, projection), StyleDefaults.RingColor, EmbeddedData.ReadDouble(1820)));
			FeatureListWriter.Add(entries, new PixelMarker(GeoProjector.ProjectPoint(firstPoint, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1828)));
			// The second point's pixel position is kept in a local for the styled marker, while
			// the plain marker after it projects the same point again.
			Zalvedor.Core.Geo.GeoPix.PixelPointF secondPixel = GeoProjector.ProjectPoint(secondPoint, projection);
			MarkerCategory color = StyleDefaults.PointColor;
			// This marker uses the overload with an alpha-scaled fill and a nullable outline
			// colour. The factor at 1836 is a 4-byte single, so the following double starts at
			// 1840.
			FeatureListWriter.Add(entries, new PixelMarker(secondPixel, color.ScaleAlpha(EmbeddedData.ReadSingle(1836)), new System.Nullable<MarkerCategory>(StyleDefaults.OutlineColor), EmbeddedData.ReadDouble(1840)));
			// Its double at 1848 ends at 1856, which is where the constructor's hit-test value
			// begins.
			FeatureListWriter.Add(entries, new PixelMarker(GeoProjector.ProjectPoint(secondPoint, projection), StyleDefaults.DefaultColor, EmbeddedData.ReadDouble(1848)));
		}
	}
}
