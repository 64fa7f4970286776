/*
 * Holds a geographic anchor and a listener, and on BeginDrag reports to the listener the pixel
 * extent between the projected anchor and the cursor. Mouse down and up only set Handled from
 * flags in embedded data. Dispose clears both fields, so the tool must not be used afterwards.
 */
#pragma warning disable

using System;
using Zalvedor.Core.Geo;
using Zalvedor.Draw;
using System.Windows;
using System.Windows.Input;

namespace App.Core
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }

    public sealed class MapSelectionTool : IMouseInteractionHandler, IDisposable
    {
        private GeoPoint anchor;
        private ISelectionListener listener;
        public MapSelectionTool( GeoPoint anchor, ISelectionListener listener)
        {
            this.anchor = anchor;
            this.listener = listener;
        }

        public void BeginDrag( Point point, MapProjection projection )
        {
            // WPF points hold doubles, which are narrowed to float for the pixel type.
            var cursor = new Zalvedor.Core.Geo.GeoPix.PixelPointF((float)point.X, (float)point.Y);
            var origin = new Zalvedor.Core.Geo.GeoPix.PixelPointF();
            // origin starts as the default point and is passed by ref with the anchor; whatever
            // the call leaves in it becomes one corner of the size.
            var projected = projection.TryGeoToPixel( ref origin, ref anchor );
            var size = new Zalvedor.Core.Geo.GeoPix.PixelSize( new Zalvedor.Core.Geo.GeoPix.PixelPoint( origin ), new Zalvedor.Core.Geo.GeoPix.PixelPoint( cursor ) );
            listener.UpdateSelection( size );
        }

        public void HandleMouseDown( MouseButtonEventArgs e )
        {
            e.Handled = EmbeddedData.ReadInt32( 68 ) != 0;
        }

        public void HandleMouseUp( MouseButtonEventArgs e )
        {
            e.Handled = EmbeddedData.ReadInt32( 72 ) != 0;
        }

        public void Dispose()
        {
            anchor = default(GeoPoint);
            listener = null;
        }
    }
}
