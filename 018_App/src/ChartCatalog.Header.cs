namespace App {
    using System.Globalization;
    using dbu=global::System.Xml.Linq;
    
    public sealed partial class ChartCatalog {
        
        /// <summary>
        /// Reads the header as the dataset writer lays it out: the issue date in "ucsDate"
        /// (yyyy-MM-dd) and the week in "creator" (year/week). A missing child leaves its value
        /// unset.
        /// </summary>
        private static void ReadHeader(ChartCatalog catalog, dbu.XElement header) {
            dbu.XElement date = header.Element("ucsDate");
            if (date != null) {
                catalog.UpdateDate = System.DateTime.ParseExact(date.Value.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            }
            dbu.XElement week = header.Element("creator");
            if (week != null) {
                catalog.WeekNumber = YearWeek.Parse(week.Value.Trim());
            }
        }
    }
}
