/*
 * Code-behind for a port list control. It applies the shared theme and creates its own
 * RoutePlannerViewModel as the data context. It then sizes the items of both combo boxes to the
 * view model's item width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zalvedor.Core.Geo;
using Telerik.Windows.Controls;


namespace App 
{
    /// <summary>
    /// Interaction logic for PortListControl.xaml
    /// </summary>
    public sealed partial class PortListControl : UserControl
    {

        public PortListControl() 
        {
            // The theme is assigned before InitializeComponent so that resources referenced in the
            // markup can be found while it loads.
            this.Resources = ThemeResources.Theme;

            InitializeComponent();

            var viewModel = new RoutePlannerViewModel();
            this.DataContext = viewModel;
            
            // Each combo box gets its own style. ItemWidth is read once here, so later changes to
            // it do not resize the items.
            Style startPropertiesStyle = new Style(typeof(RadComboBoxItem));

            startPropertiesStyle.Setters.Add(new Setter(WidthProperty, viewModel.ItemWidth));

            Style stopPropertiesStyle = new Style(typeof(RadComboBoxItem));
            stopPropertiesStyle.Setters.Add(new Setter(WidthProperty, viewModel.ItemWidth));

            PortComboBox.ItemContainerStyle = startPropertiesStyle;
            CodeComboBox.ItemContainerStyle = stopPropertiesStyle;
        }


        private void PortList_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var state=CodeComboBox.IsDropDownOpen;
                // Marking Enter as handled stops it from reaching handlers further along the
                // route, unless they listen for handled events.
                e.Handled = true;
            }
        }
    }
}
