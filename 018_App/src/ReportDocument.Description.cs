namespace App
{
    public sealed partial class ReportDocument {

        /// <summary>
        /// The cell's description, or the table's default text when it has none; it closes the
        /// cell element.
        /// </summary>
        string c1098190c1fe35d0a913e46fd1901d6cb(PageRecord cellFile) {
            return GetDescriptionOrDefault(cellFile);
        }
    }
}
