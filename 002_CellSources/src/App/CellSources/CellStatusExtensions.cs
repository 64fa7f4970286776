using System.Globalization;

namespace App.CellSources
{
    internal static class CellStatusExtensions
    {
        /// <summary>
        /// Reads a status code written by the cache index; text that is not a number gives 0.
        /// </summary>
        internal static int to_cell_status_code(this string value)
        {
            int code;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out code) ? code : 0;
        }
    }
}
