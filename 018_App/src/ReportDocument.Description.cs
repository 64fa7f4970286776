namespace App
{
    public sealed partial class ReportDocument {

        /// <summary>
        /// The cell's description, or the table's default text when it has none; it closes the
        /// cell element.
        /// </summary>
        string CellDescription(PageRecord cellFile) {
            return GetDescriptionOrDefault(cellFile);
        }
    }
}
