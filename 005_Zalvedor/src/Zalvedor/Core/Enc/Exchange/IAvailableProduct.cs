/*
 * Describes one available cell: its name, base and latest CellVersion, its MediaLocation, and the
 * names listed as replacements for a cancelled cell.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.Exchange
{
    public interface IAvailableProduct
    {
        CellVersion GetBaseVersion();
        string GetCellName();
        CellVersion GetLatestVersion();
        MediaLocation GetLocation();
        IEnumerable<string> GetCancelledCellReplacements();
    }
}
