/*
 * Enumerable collection of CellEntry2 items that accepts additions and looks up a HoldingGroup by
 * name.
 */
using System.Collections.Generic;

namespace App
{
    public interface IItemCollection : IEnumerable<CellEntry2>
    {
        HoldingGroup Find(string ReportCellName);

        void Add(CellEntry2 entry);
    }
}
