/*
 * Builds a list of suggested metrics along a route from a composite rule. The constructor acts
 * only on an AnyRule. Each RouteLeg among its rules yields corridor points, and each point is
 * matched to the one best metric whose area contains it. The results are then deduplicated, and
 * any other rule type leaves the list empty.
 */
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{

    public sealed class NearbySuggestions
    {
        public NearbySuggestions(Rule rule, CellFactory criteria, Distance maxDistance)
        {
            AnyRule anyRule = rule as AnyRule;

            if (anyRule != null)
            {
                Suggested = anyRule.Rules.SelectMany(
                    r => SearchAreas(r, criteria, maxDistance)).Distinct().ToList();

                // This is set even when nothing matched, so it means an AnyRule was handled, not
                // that the list has items.
                SuggestionMade = true;
            }
        }

        public bool SuggestionMade { get; private set; }

        public List<IMetric> Suggested { get; private set; } = new List<IMetric>();

        public ILookup<string, IMetric> GroupByKey()
        {
            var suggested = Suggested;
            // Metrics that share a Name are grouped under one key.
            return suggested.ToLookup(x => x.Name);
        }

        internal static IEnumerable<IMetric> FindCandidates(SPoint point, CellFactory criteria)
        {
            CylRect rect = default;

            // The rect is filled in from the point for a coarse spatial query, and the area test
            // below keeps only metrics that really contain the point.
            rect.Compute(point);

            return criteria.Items.Query(rect).Where(pn => SearchDistance(pn, point));
        }

        static bool SearchDistance(IMetric pn, SPoint point)
        {
            Geometry<SPoint> shapes = ShapeOps.Default;
            // A metric with no areas never passes this test.
            foreach (LimitArea area in pn.Extent.Areas)
            {
                if (shapes.Contains(ref point, area.Points))
                    // If we're in it then the listed file is the best one to use in this context
                    return true;
            }

            return false;
        }

        private static int SerialValue(IMetric pn)
        {
            var serialString = pn.Name;
            // A null Name leaves this null, so TryParse fails and the value stays 0; for
            // "AB123456" the result is 123456.
            var serialValue = serialString?.Substring(2, 6);

            int srlvalue = 0;
            int.TryParse(serialValue, out srlvalue);

            return srlvalue;
        }

        internal static IMetric FindBestMatch(SPoint point, CellFactory criteria)
        {
            var options = FindCandidates(point, criteria);
            // The lowest Scale wins, ties go to the highest serial value, and the result is null
            // when no candidate contains the point.
            return options.OrderBy(pn => pn.Scale).ThenByDescending(pn => SerialValue(pn)).FirstOrDefault();
        }

        private static IEnumerable<IMetric> SearchAreas(Rule rule, CellFactory criteria, Distance maxDistance)
        {
            RouteLeg leg = rule as RouteLeg;
            if (leg != null)
            {
                return SelectCandidates(leg, criteria, maxDistance);
            }
            return Enumerable.Empty<IMetric>();
        }

        internal static IEnumerable<IMetric> SelectCandidates(RouteLeg leg, CellFactory criteria, Distance maxDistance)
        {
            return leg.GetCorridorPoints(maxDistance).Select(
                point => FindBestMatch(point, criteria)).Where(pn => pn != null).Distinct();
        }
    }
}
