using AutoUpdater;

namespace App.CellSources
{
    /// <summary>
    /// A cached edition of a cell: an <see cref="ICellEdition"/> with the status it was cached with.
    /// </summary>
    public interface CacheItem : ICellEdition
    {
        int Status { get; set; }
    }
}
