/*
 * Declares one operation that applies an IMetric to a ChartCell list, given a factory and a
 * logger.
 */
using System.Collections.Generic;

namespace App
{
    public interface IPriceApplier
    {
        void Apply(IMetric metric, List<ChartCell> cells, CellFactory factory, ImportLogger logger);
    }
}
