/*
 * Picks a grid row style by building a new GridViewRow style on top of an application resource
 * style. For AppItem rows it adds background and foreground setters from ThemeBrushes, chosen by
 * usage, load status and authenticity.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace App
{
    public sealed class StatusStyleSelector : StyleSelector
    {
        #region constructor

        public StatusStyleSelector()
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// A new Style is built on every call, so setters never pile up on a shared instance. Items
        /// that are not AppItem get the based-on style with no setters.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var style = new Style(typeof(GridViewRow),
                Application.Current.Resources[StringTable.ReadString(2338)] as Style);
            var product = item as AppItem;

            if (product != null)
            {
                Brush brush = null;

                // Only one background applies: idle beats the load-status match, and the
                // load-status match beats non-authentic.
                if (!product.Usage)
                    brush = ThemeBrushes.IdleBrush;
                else if ((int) product.LoadStatus == EmbeddedDataReader.ReadInt32(908))
                    brush = ThemeBrushes.SelectedBrush;
                else if (!product.IsAuthentic)
                    brush = ThemeBrushes.ErrorBrush;

                if (brush != null)
                    style.Setters.Add(new Setter(Control.BackgroundProperty, brush));

                // The foreground is set separately, so it can be combined with any of the
                // backgrounds.
                if ((int) product.LoadStatus == EmbeddedDataReader.ReadInt32(912))
                    style.Setters.Add(new Setter(Control.ForegroundProperty, ThemeBrushes.BaseBrush));
            }

            return style;
        }

        #endregion
    }
}
