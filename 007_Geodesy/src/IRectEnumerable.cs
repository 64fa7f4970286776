/*
 * Declares a generic contract that enumerates items for a given CylRect.
 */
using Zalvedor.Core.Geo;
using System.Collections.Generic;

namespace Geodesy
{
    public interface IRectEnumerable<PairItem>
    {
        IEnumerator<PairItem> EnumerateInRect(CylRect rect);
    }
}
