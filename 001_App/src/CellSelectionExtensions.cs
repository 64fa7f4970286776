using System.Collections.Generic;

namespace App
{
    /// <summary>The cell lists' selection handlers under the names the split view calls.</summary>
    internal static class CellSelectionExtensions
    {
        /// <summary>The selection of the download list.</summary>
        public static void ProcessSelectedDownloadedChartCells(this DownloadViewModel model, IEnumerable<object> items)
        {
            model.SelectedDownloadCells = items;
        }

        /// <summary>The selection of the list of all cells.</summary>
        public static void ProcessSelectedDownloadableChartCells(this DownloadViewModel model, IEnumerable<object> items)
        {
            model.SelectedAllCells = items;
        }
    }
}
