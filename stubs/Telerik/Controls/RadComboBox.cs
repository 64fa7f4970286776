// Stand-in for Telerik's RadComboBox (not served by any registry), built on WPF's ComboBox.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadComboBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadComboBoxItem;
        }
    }

    public class RadComboBoxItem : ComboBoxItem
    {
    }
}
