/*
 * A source of cells. Callers can wait for readiness through IsReady or WhenReady, list cells, look
 * one up by name or search by bounding box, and open a cell as an ICell either synchronously or
 * with cancellation. Auxiliary files can be read per cell or by namespace and name, and
 * OnSourceUpdated carries a CylRect.
 */
using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zalvedor.Core.Enc
{
    public interface IEncSource
    {
        bool IsReady { get; }
        Task WhenReady { get; }
        DateTimeOffset? LastUpdated { get; }
        ICell OpenCell(CellInfoBase ch);
        Task<ICell> OpenCellAsync(CellInfoBase ch, CancellationToken ct);
        IEnumerable<CellInfoBase> Cells { get; }
        CellInfoBase GetCellInfo(string cellName);
        IEnumerable<CellInfoBase> SearchCells(CylRect boundingBox);
        IAuxiliaryFileAccessor GetAuxiliaryFiles(CellInfoBase cellInfoBase);
        Stream GetAuxiliaryFile(string auxNamespace, string auxName);

        event EventHandler<CylRect> OnSourceUpdated;
    }
}
