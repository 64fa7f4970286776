using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    public sealed partial class ReportBuilder
    {
        private sealed partial class DedupeContext
        {
            /// <summary>
            /// Whether a target cell of a higher usage band (the digit after the two-letter
            /// producer code of the cell name) covers the whole rectangle of this cell.
            /// </summary>
            public bool IsCoveredLowerBand(IMetric cell)
            {
                int band = UsageBand(cell);
                if (band < 0)
                {
                    return false;
                }
                CylRect bounds = cell.Extent.Bounds;
                return Targets.Any(target => UsageBand(target) > band && Covers(target.Extent.Bounds, bounds));
            }

            private static int UsageBand(IMetric cell)
            {
                string name = cell.Name;
                return name != null && name.Length > 2 && char.IsDigit(name[2]) ? name[2] - '0' : -1;
            }

            private static bool Covers(CylRect outer, CylRect inner)
            {
                return !inner.IsEmpty && outer.Contains(inner.Min) && outer.Contains(inner.Max);
            }
        }
    }
}
