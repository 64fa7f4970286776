/*
 * Builds WPF brushes from a BrushSource's color channels and caches each one under its source and
 * kind, so equal requests get the same instance. The one-argument GetBrush reads its kind from
 * embedded data and forwards to the two-argument overload. Each new entry starts as a frozen solid
 * brush, and one kind instead draws a line stroked with that brush into a tiled VisualBrush.
 */
#pragma warning disable

using Zalvedor.Draw;

using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;

namespace App.Core
{
    internal sealed class BrushCache
    {
        private readonly Dictionary<CacheKey, Brush> brushes = new Dictionary< CacheKey, Brush >();

        public Brush GetBrush(
            BrushSource source
            ) => GetBrush( source, (BrushKind)EmbeddedData.ReadInt32( 0 ) );

        internal Brush GetBrush(
            BrushSource source,
            BrushKind kind
            )
        {
            var key = new CacheKey(source, kind);
            // Only a missing key builds a brush, and later calls go straight to the lookup at the
            // end.
            if ( !brushes.ContainsKey( key ) )
            {
                var solidBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb( (byte)source.Alpha, (byte)source.Red, (byte)source.Green, (byte)source.Blue ));
                // Freezing makes the brush unmodifiable, which matters because every caller asking
                // for this key shares the same instance.
                solidBrush.Freeze();
                // The default kind is tested first, so it stays a solid brush even if the value
                // read at offset 4 is also zero.
                if ( kind == default(BrushKind) )
                {
                    brushes[key] = solidBrush;
                }
                else if ( (int)kind == EmbeddedData.ReadInt32( 4 ) )
                {
                    var line = new Line();
                    double size = EmbeddedData.ReadDouble( 8 );
                    line.X1 = EmbeddedData.ReadDouble( 16 );
                    line.Y1 = EmbeddedData.ReadDouble( 24 );
                    // The line ends at (size, size), and the same size sets the tile's width and
                    // height below.
                    line.X2 = size;
                    line.Y2 = size;
                    line.StrokeThickness = EmbeddedData.ReadDouble( 32 );
                    line.Stroke = solidBrush;
                    var visualBrush = new VisualBrush(line);
                    visualBrush.ViewportUnits = (BrushMappingMode)EmbeddedData.ReadInt32( 40 );
                    visualBrush.ViewboxUnits = (BrushMappingMode)EmbeddedData.ReadInt32( 44 );
                    var tile = new System.Windows.Rect(EmbeddedData.ReadDouble( 48 ), EmbeddedData.ReadDouble( 56 ), size, size);
                    visualBrush.Viewport = tile;
                    visualBrush.Viewbox = tile;
                    visualBrush.TileMode = (TileMode)EmbeddedData.ReadInt32( 64 );
                    brushes[key] = visualBrush;
                }
                else
                {
                    brushes[key] = solidBrush;
                }
            }
            return brushes[key];

        }

        /// <summary>
        /// Equality and hashing over both fields let separately created keys with equal source and
        /// kind find the same dictionary entry.
        /// </summary>
        private sealed class CacheKey : System.IEquatable<BrushCache.CacheKey>
        {
            private BrushSource source;
            private BrushKind kind;

            public CacheKey(
                BrushSource source,
                BrushKind kind
                )
            {
                this.source = source;
                this.kind = kind;
            }

            public bool Equals( CacheKey other) => (source.Equals( other.source ) && kind == other.kind);
            public override bool Equals(object obj) => obj is BrushCache.CacheKey && this.Equals( (CacheKey)obj);
            public override int GetHashCode() => source.GetHashCode() ^ kind.GetHashCode();
        }
    }
}
