/*
 * Restricts metrics to one cell: candidates are fetched from the spatial index by the cell's
 * bounds, then Matches keeps only those whose extent actually intersects the cell.
 */
using System.Collections.Generic;

namespace App
{
    internal sealed class CellFilter : Rule
    {
        private Cell cell;

        internal CellFilter(Cell cell)
        {
            this.cell = cell;
        }

        public override bool IsStatic
        {
            get
            {
                return true;
            }
        }

        public override IEnumerable<IMetric> Resolve(SpatialIndex index)
        {
            return index.Query(cell.Bounds);
        }

        public override bool Matches(IMetric metric)
        {
            return metric.Extent.Intersects(cell);
        }
    }
}
