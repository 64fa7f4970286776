namespace App.CellSources
{
    internal sealed partial class CacheEntry
    {
        /// <summary>
        /// The status code the edition was cached with.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The code of the cell holding this entry; null until the entry is added to a directory.
        /// </summary>
        public string Title
        {
            get { return Parent == null ? null : Parent.CellCode; }
        }

        /// <summary>
        /// Edition and update, e.g. "3.2".
        /// </summary>
        public string Description
        {
            get { return VersionNumber == null ? string.Empty : VersionNumber.ToString(); }
        }
    }
}
