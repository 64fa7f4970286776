/*
 * Holds ExtentProjector's nested helpers for clipping and point selection. ClipContext is built
 * once from an owner, a pixel rectangle, a margin and a wrap width. It merges the rectangle into
 * cylindrical bounds, records the wrapped west, east and center longitudes and the projected
 * bounds, and narrows the margin-expanded rectangle to the pixel box of the bounds' four corners.
 * ClipPosition pairs a row and column with a wrapped projected point and an outcode computed
 * against that context. SelectorCache exposes a shared instance whose SelectPoint reads an
 * EdgeRecord's point.
 */
namespace Geodesy
{
    using Zalvedor.Core;
    using Zalvedor.Core.Geo;
    using Zalvedor.Core.Geo.GeoPix;
    using System;

    internal sealed partial class ExtentProjector : IPixelConverter2<SPoint>, IGeoPixelTransform, IPixelConverter, IPixelConverter2<EdgeRecord>
    {
        private partial struct ClipPosition
        {
            /// <summary>
            /// Row paired with the column wrapped to int by the wrap width.
            /// </summary>
            private ProjectedPoint position;
            /// <summary>
            /// Unwrapped column as passed in, kept alongside the wrapped one.
            /// </summary>
            private long timestamp;
            /// <summary>
            /// Outcode from ComputeOutcode for this row and raw column against the clip context.
            /// </summary>
            private int zoom;
            /// <summary>
            /// The context is taken by ref so the struct is not copied; the outcode is computed
            /// from the raw column, not the wrapped one.
            /// </summary>
            public ClipPosition(int row, long column, int wrapWidth, ref ClipContext context)
            {
                position = new ProjectedPoint(row, ExtentProjector.WrapLongitudeToInt(column, wrapWidth));
                timestamp = column;
                zoom = ExtentProjector.ComputeOutcode(row, timestamp, ref context);
            }

            /// <summary>
            /// Copies all three fields, giving an independent value with the same position, column
            /// and outcode.
            /// </summary>
            internal ClipPosition(ExtentProjector.ClipPosition other)
            {
                position = other.position;
                timestamp = other.timestamp;
                zoom = other.zoom;
            }

            public ProjectedPoint GetPosition()
            {
                return position;
            }

            public long GetTimestamp()
            {
                return timestamp;
            }

            public int GetZoom()
            {
                return zoom;
            }
        }

        private struct ClipContext
        {
            /// <summary>
            /// Result rectangle: the margin-expanded input limited to the pixel extents of the
            /// corners.
            /// </summary>
            internal PixelRect pixelBounds;
            internal readonly CylRect cylBounds;
            internal ProjectedRect projectedBounds;
            /// <summary>
            /// startColumn and startRow hold the wrapped west and east edges of cylBounds; endRow
            /// holds its wrapped center longitude, and projectedIndex holds the Y of the projected
            /// center.
            /// </summary>
            internal long startColumn;
            internal long startRow;
            internal int projectedIndex;
            internal long endRow;
            internal ClipContext(ExtentProjector owner, PixelRect rect, int margin, int wrapWidth)
            {
                // cylBounds comes from merging the input rectangle with one built from the margin
                // plus four stored constants, one for each side.
                cylBounds = owner.MergeRects(rect, new PixelRect(margin + NumericConstants.Get(12204), margin + NumericConstants.Get(12208), margin + NumericConstants.Get(12212), margin + NumericConstants.Get(12216)));
                startColumn = ExtentProjector.WrapLongitude(CylRectWest.Get(ref cylBounds), wrapWidth);
                startRow = ExtentProjector.WrapLongitude(CylRectEast.Get(ref cylBounds), wrapWidth);
                PixelPointF firstCorner, secondCorner, thirdCorner, fourthCorner;
                long leftLimit, rightLimit, topLimit, bottomLimit;
                ProjectedPoint origin = owner.projector.Project(CylRectCenter.Get(ref cylBounds));
                projectedIndex = ProjectedPointY.Get(ref origin);
                SPoint corner = CylRectCenter.Get(ref cylBounds);
                endRow = ExtentProjector.WrapLongitude(SPointLongitude.Get(ref corner), wrapWidth);
                projectedBounds = owner.projector.Project(cylBounds);
                corner = CylRectNorthWest.Get(ref cylBounds);
                // TryToPixel's return value is ignored, so each corner's out value is used as
                // produced.
                owner.TryToPixel(out firstCorner, ref corner);
                corner = CylRectSouthWest.Get(ref cylBounds);
                owner.TryToPixel(out secondCorner, ref corner);
                corner = CylRectNorthEast.Get(ref cylBounds);
                owner.TryToPixel(out thirdCorner, ref corner);
                corner = CylRectSouthEast.Get(ref cylBounds);
                owner.TryToPixel(out fourthCorner, ref corner);
                float[] leftValues = FloatArrayFactory.Create(NumericConstants.Get(12220));
                leftValues[NumericConstants.Get(12224)] = firstCorner._x;
                leftValues[NumericConstants.Get(12228)] = secondCorner._x;
                leftValues[NumericConstants.Get(12232)] = thirdCorner._x;
                leftValues[NumericConstants.Get(12236)] = fourthCorner._x;
                // Low limits are floored and high limits are ceiled, so the box covers every
                // corner's fractional pixel.
                leftLimit = (long)Floor.Of(FloatArrayMin.Of(leftValues));
                float[] rightValues = FloatArrayFactory.Create(NumericConstants.Get(12240));
                rightValues[NumericConstants.Get(12244)] = firstCorner._x;
                rightValues[NumericConstants.Get(12248)] = secondCorner._x;
                rightValues[NumericConstants.Get(12252)] = thirdCorner._x;
                rightValues[NumericConstants.Get(12256)] = fourthCorner._x;
                rightLimit = (long)Ceiling.Of(FloatArrayMax.Of(rightValues));
                float[] topValues = FloatArrayFactory.Create(NumericConstants.Get(12260));
                topValues[NumericConstants.Get(12264)] = firstCorner._y;
                topValues[NumericConstants.Get(12268)] = secondCorner._y;
                topValues[NumericConstants.Get(12272)] = thirdCorner._y;
                topValues[NumericConstants.Get(12276)] = fourthCorner._y;
                topLimit = (long)Floor.Of(FloatArrayMin.Of(topValues));
                float[] bottomValues = FloatArrayFactory.Create(NumericConstants.Get(12280));
                bottomValues[NumericConstants.Get(12284)] = firstCorner._y;
                bottomValues[NumericConstants.Get(12288)] = secondCorner._y;
                bottomValues[NumericConstants.Get(12292)] = thirdCorner._y;
                bottomValues[NumericConstants.Get(12296)] = fourthCorner._y;
                bottomLimit = (long)Ceiling.Of(FloatArrayMax.Of(bottomValues));
                // Each edge takes the tighter of the margin-expanded rectangle and the corner
                // limit. With left 100 and margin 8 the expanded edge is 92; a minimum corner x of
                // 95.3 floors to 95, so left becomes 95. With right 500 the expanded edge is 508;
                // a maximum corner x of 503.2 ceils to 504, so right becomes 504.
                pixelBounds._left = (int)LongMaximum.Of(rect._left - margin, leftLimit);
                pixelBounds._right = (int)LongMinimum.Of(rect._right + margin, rightLimit);
                pixelBounds._top = (int)LongMaximum.Of(rect._top - margin, topLimit);
                pixelBounds._bottom = (int)LongMinimum.Of(rect._bottom + margin, bottomLimit);
            }
        }

        [Serializable]
        internal sealed class SelectorCache
        {
            public static Func<EdgeRecord, SPoint> pointSelector;

            /// <summary>
            /// Single shared instance, created through SelectorCacheFactory when the class is
            /// initialized.
            /// </summary>
            public static readonly ExtentProjector.SelectorCache Instance = SelectorCacheFactory.Create();

            public SelectorCache()
            {
            }

            /// <summary>
            /// Returns the point held by the record; its signature matches Func&lt;EdgeRecord,
            /// SPoint&gt;.
            /// </summary>
            internal SPoint SelectPoint(EdgeRecord record)
            {
                return record.GetPoint();
            }
        }
    }
}
