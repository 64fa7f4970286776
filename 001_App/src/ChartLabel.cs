using System.Windows.Controls;

namespace App
{
    /// <summary>
    /// The chart legend laid over the chart surface in the main window; it shows the labels
    /// given to it as its content.
    /// </summary>
    public sealed class ChartLabel : ContentControl
    {
    }
}
