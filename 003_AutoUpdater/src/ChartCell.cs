namespace AutoUpdater
{
    /// <summary>
    /// The cell that the editions of an <see cref="ICellEdition"/> belong to.
    /// </summary>
    public interface ChartCell
    {
        string CellCode { get; }

        /// <summary>
        /// Path of the cell relative to the cache root.
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// Path of the cell under its provider's folder.
        /// </summary>
        string StoragePath { get; }
    }
}
