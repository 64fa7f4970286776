/*
 * Renders a map section into a WPF bitmap: Render sets up a projection for the bitmap's pixel size
 * and asks DrawLayer to paint into a DrawingVisual, which is then rendered into the bitmap.
 * DrawLayer fills the background, then hit-tests each layer against the projection bounds and
 * sends every returned entry to a drawing routine chosen by its runtime type. Groups first
 * transform their shared shape, then draw their geometry children. Brushes, pens and typefaces
 * come from caches held by the renderer, so repeated renders reuse them.
 */
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Transform = System.Windows.Media.Transform;

namespace App.Core
{
	public sealed  class MapRenderer
	{
		double lastFrameTimeMilliseconds;

		/// <summary>
		/// Created once in the constructor and shared by all renders of this instance.
		/// </summary>
		BrushCache brushCache;

		PenCache penCache;

		TypefaceCache typefaceCache;

		public MapRenderer()
			: base()
		{
			brushCache = new BrushCache();
			penCache = new PenCache();
			typefaceCache = new TypefaceCache();
		}

		public double LastFrameTimeMilliseconds
		{
			get { return lastFrameTimeMilliseconds; }
			private set { lastFrameTimeMilliseconds = value; }
		}

		public void Render(RenderTargetBitmap bitmap, GeoSection surface, int dpi, GeoPoint forCenter)
		{
			// The drawing context must be disposed before bitmap.Render, because a DrawingVisual's
			// content is only committed when its context closes; the finally block guarantees this
			// even if drawing throws.
			DrawingVisual drawingVisual = new DrawingVisual();
			DrawingContext drawingContext = drawingVisual.RenderOpen();
			try
			{
				MapProjection frame = CreateProjection(surface);
				// The viewport size has to be set before DrawLayer runs, since DrawLayer sizes the
				// background rectangle from it and hit-tests against the frame's bounds.
				frame.VPSizeDipInPixelPoint = new PixelSize(bitmap.PixelWidth, bitmap.PixelHeight);
				// These overwrite the dpi and centre that SetUpProjection just set.
				frame.SetDpi(dpi, DateTime.UtcNow);
				frame.SetCenter(forCenter, DateTime.UtcNow);
				DrawLayer(drawingContext, surface, frame);
			}
			finally { ((IDisposable)drawingContext)?.Dispose(); }
			bitmap.Render(drawingVisual);
		}

		public MapProjection CreateProjection(GeoSection surface)
		{
			// The projection type comes from the surface, and SetUpProjection then gives it
			// default dpi, centre and pixel distance.
			return SetUpProjection(ProjectionFactory.Create(surface.Projection));
		}

		public MapProjection SetUpProjection(MapProjection frame)
		{
			frame.SetDpi(EmbeddedData.ReadInt32(236), DateTime.UtcNow);
			frame.SetCenter(new GeoPoint(EmbeddedData.ReadDouble(240), EmbeddedData.ReadDouble(248), (AngleUnits)EmbeddedData.ReadInt32(256)), DateTime.UtcNow);
			// The property is looked up by reflection, with its name taken from StringPool and its
			// binding flags from embedded data, and it is read as a static int.
			PropertyInfo property = Type.GetTypeFromHandle(SystemParametersHandleHelper.GetTypeHandle()).GetProperty(StringPool.ReadString(144), (BindingFlags)EmbeddedData.ReadInt32(260));
			int num = (int)property.GetValue(null, EmptyIndexArgs.Value);
			// Dividing a double by the int yields a double, so for instance a stored 0.5 over a
			// property value of 1000 gives 0.0005 per pixel; a zero property value gives infinity
			// or NaN rather than an exception.
			double pixelDistance = EmbeddedData.ReadDouble(264) / num;
			frame.PixelDistance = new Distance(pixelDistance, (Distance.Units)EmbeddedData.ReadInt32(272));
			return frame;
		}

		public void DrawLayer(DrawingContext context, GeoSection surface, MapProjection frame)
		{
			// A null or empty surface leaves the context untouched, so the bitmap gets no
			// background at all.
			if (surface == null || surface.IsEmpty)
			{
				return;
			}
			Brush brush = brushCache.GetBrush(surface.BackgroundColor);
			Rect rectangle = default;
			rectangle.X = EmbeddedData.ReadDouble(276);
			rectangle.Y = EmbeddedData.ReadDouble(284);
			PixelSize vPSizeDipInPixelPoint = frame.VPSizeDipInPixelPoint;
			rectangle.Width = vPSizeDipInPixelPoint._width;
			rectangle.Height = vPSizeDipInPixelPoint._height;
			// The background is drawn first so that every layer paints over it.
			context.DrawRectangle(brush, null, rectangle);
			IEnumerator<GeoLayer> layerEnumerator = surface.GetEnumerator();
			try
			{
				while (layerEnumerator.MoveNext())
				{
					GeoLayer layer = layerEnumerator.Current;
					// Layers are drawn in enumeration order, so later layers cover earlier ones; a
					// null match or null entry list skips the layer.
					GeoMatch match = layer.TestHit(frame, frame.Bounds);
					if (match == null)
					{
						continue;
					}
					if (match.Entries != null)
					{
						IEnumerator<HitItem> entryEnumerator = match.Entries.GetEnumerator();
						try
						{
							while (entryEnumerator.MoveNext())
							{
								HitItem entry = entryEnumerator.Current;
								SceneGroup item = entry as SceneGroup;
								if (item != null)
								{
									ScaleTransform scale = new ScaleTransform(item.ScaleX, item.ScaleY);
									TranslateTransform translate = new TranslateTransform(item.OffsetX, item.OffsetY);
									TransformGroup groupTransform = new TransformGroup();
									groupTransform.Children.Add(scale);
									groupTransform.Children.Add(translate);
									PolylineShape shape = item.Shape as PolylineShape;
									// The matrix scales first and then translates, in the same
									// order as groupTransform's children: with scale 2 and offset
									// 10, x = 5 becomes 20.
									Matrix matrix = Matrix.Identity;
									matrix.Scale(item.ScaleX, item.ScaleY);
									matrix.Translate(item.OffsetX, item.OffsetY);
									// The shape is transformed before the children are drawn, so
									// the geometries that DrawGeometries later builds from it
									// already carry the group's scale and offset.
									shape.Transform(matrix);
									IEnumerator<HitItem> childEnumerator = item.LayerItems.GetEnumerator();
									try
									{
										while (childEnumerator.MoveNext())
										{
											HitItem child = childEnumerator.Current;
											DoDrawGroup(item.Shape as PolylineShape, context, child, groupTransform);
										}
										// Leaves the loop iteration straight after the children
										// are drawn; the finally block still disposes the child
										// enumerator, and the group itself never reaches
										// DoDrawItem.
										continue;
									}
									finally { childEnumerator?.Dispose(); }
								}
								DoDrawItem(context, entry);
							}
						}
						finally { entryEnumerator?.Dispose(); }
					}
				}
			}
			finally { layerEnumerator?.Dispose(); }
		}

		/// <summary>
		/// Only GeometryItem children of a group are drawn; other child types are ignored.
		/// </summary>
		void DoDrawGroup(PolylineShape shape, DrawingContext context, HitItem ioData, Transform groupTransform)
		{
			GeometryItem geometryItem = ioData as GeometryItem;
			if (geometryItem != null)
			{
				DrawGeometries(shape, context, geometryItem, groupTransform);
			}
		}

		void DoDrawItem(DrawingContext context, HitItem inputData)
		{
			// Each type test is independent, so an item that matches more than one of these types
			// is drawn once for each match.
			PointItem pointItem = inputData as PointItem;
			if (pointItem != null)
			{
				DrawPoint(context, pointItem);
			}
			GeometryItem geometryItem = inputData as GeometryItem;
			if (geometryItem != null)
			{
				DrawGeometryList(context, geometryItem);
			}
			PolylineItem polylineItem = inputData as PolylineItem;
			if (polylineItem != null)
			{
				DrawPolylines(context, polylineItem);
			}
			LabelItem labelItem = inputData as LabelItem;
			if (labelItem != null)
			{
				DrawLabel(context, labelItem);
			}
		}

		internal void DrawPoint(DrawingContext context, PointItem ioData)
		{
			PixelPointF symbolHotSpot = ioData.GetPoint();
			// Without a hover category the point is drawn with NullPen instead of a cached pen.
			Pen pen = NullPen.Value;
			if (ioData.HasHoverCategory)
			{
				pen = penCache.GetPen(ioData.HoverCategory);
			}
			DrawShapeWithPen(context, ioData, brushCache.GetBrush(ioData.Color), pen, new Point((double)symbolHotSpot._x, (double)symbolHotSpot._y));
		}

		protected void DrawShapeWithPen(DrawingContext drawingContext, PointItem item, Brush brush, Pen pen, Point location)
		{
			// Both radii are Size, so the point is a circle of diameter 2 × Size centred on its
			// hot spot.
			drawingContext.DrawEllipse(brush, pen, location, item.Size, item.Size);
		}

		internal void DrawGeometries(PolylineShape shape, DrawingContext context, GeometryItem target, Transform groupTransform)
		{
			// One stroke-only geometry is drawn for each geometry the shape creates for this
			// target's Id, and all of them use the same cached pen.
			IEnumerator<StreamGeometry> enumerator = shape.CreateGeometries(target.Id).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					StreamGeometry current = enumerator.Current;
					DrawGeometry(context, target, penCache.GetPen(target.Color, target.Weight, target.Kind), current);
				}
			}
			finally { enumerator?.Dispose(); }
		}

		internal void DrawGeometryList(DrawingContext context, GeometryItem target)
		{
			// List<T>.Enumerator is a struct, so it needs no null check before disposal.
			List<StreamGeometry>.Enumerator enumerator = StreamGeometryBuilder.ToGeometries(target.GetParent()).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					StreamGeometry current = enumerator.Current;
					DrawGeometry(context, target, penCache.GetPen(target.Color, target.Weight, target.Kind), current);
				}
			}
			finally { enumerator.Dispose(); }
		}

		protected void DrawGeometry(DrawingContext drawingContext, GeometryItem target, Pen pen, StreamGeometry mapInfo)
		{
			// A null brush leaves the geometry's interior unfilled, so only its outline is
			// stroked.
			drawingContext.DrawGeometry(null, pen, mapInfo);
		}

		internal void DrawPolylines(DrawingContext context, PolylineItem target)
		{
			PolylineData data = target.GetSource();
			IEnumerator<IList<PixelPoint>> enumerator = data.Parts.GetEnumerator();
			IList<PixelPoint> current;
			int pointCount;
			PointCollection pointCollection;
			PixelPoint pixelPoint;
			Point startPoint = default;
			try
			{
				while (enumerator.MoveNext())
				{
					current = enumerator.Current;
					pointCount = current.Count;
					pointCollection = new PointCollection(pointCount);
					// The figure's start point, and the first index, step and end of the loop that
					// follows, come from embedded values, so they decide which points of each part
					// are used.
					pixelPoint = current[EmbeddedData.ReadInt32(292)];
					startPoint = new Point(pixelPoint._x, pixelPoint._y);
					for (int i = EmbeddedData.ReadInt32(296); i < pointCount; i += EmbeddedData.ReadInt32(300))
					{
						PixelPoint l = current[i];
						pointCollection.Add(new Point((double)l._x, (double)l._y));
					}
					// Freezing makes the collection immutable, so WPF can skip change tracking
					// when the geometry uses it.
					FreezeIfPossible(pointCollection);
					StreamGeometry mapInfo = new StreamGeometry();
					StreamGeometryContext streamGeometryContext = mapInfo.Open();
					try
					{
						streamGeometryContext.BeginFigure(startPoint, EmbeddedData.ReadInt32(304) != 0, EmbeddedData.ReadInt32(308) != 0);
						streamGeometryContext.PolyLineTo(pointCollection, EmbeddedData.ReadInt32(312) != 0, EmbeddedData.ReadInt32(316) != 0);
					}
					finally { ((IDisposable)streamGeometryContext)?.Dispose(); }
					FreezeIfPossible(mapInfo);
					// Each part becomes its own filled geometry with no outline, and its brush
					// depends on both the colour and the theme.
					DrawFilledGeometry(context, target, brushCache.GetBrush(target.Color, target.Theme), mapInfo);
				}
			}
			finally { enumerator?.Dispose(); }
		}

		protected void DrawFilledGeometry(DrawingContext drawingContext, PolylineItem item, Brush brush, StreamGeometry mapInfo)
		{
			drawingContext.DrawGeometry(brush, null, mapInfo);
		}

		internal void DrawLabel(DrawingContext context, LabelItem target)
		{
			FormattedText formattedText = new FormattedText(target.Text, CultureInfo.CurrentCulture, (FlowDirection)EmbeddedData.ReadInt32(320), typefaceCache.GetTypeface(target.Font.FontFace, target.Font.FontStyle), target.Font.FontSize, brushCache.GetBrush(target.Color));
			// The text is measured first, so that the item can place its anchor using the real
			// rendered width and height.
			PixelPointF position = target.ComputePosition((float)formattedText.Width, (float)formattedText.Height);
			DrawText(context, target, formattedText, new Point((double)position._x, (double)position._y));
		}

		protected void DrawText(DrawingContext context, LabelItem target, FormattedText hotText, Point symbolUI)
		{
			context.DrawText(hotText, symbolUI);
		}

		protected static void FreezeIfPossible(Freezable sink)
		{
			// Freeze throws on objects that cannot be frozen, so CanFreeze is checked first.
			if (sink.CanFreeze)
			{
				sink.Freeze();
			}
		}
	}
}
