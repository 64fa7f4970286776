using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    public static class PageNames
    {
        private static string[] names;

        private static int[] positions;

        public static HuffmanTree<string> Cache;

        /// <summary>
        /// Splits prefix into fixed-width chunks and returns each distinct chunk once, keeping
        /// first-appearance order; trailing characters shorter than a full chunk are dropped.
        /// </summary>
        public static List<string> GetPageNames(string prefix)
        {
            List<string> pages = Enumerable.Range(IntConstantResolver.Get(4048), prefix.Length / IntConstantResolver.Get(4052))
                .Select(index => prefix.Substring(index * IntConstantResolver.Get(8748), IntConstantResolver.Get(8752)))
                .ToList();

            List<string> result = new List<string>();
            foreach (string page in pages)
            {
                // List.Contains makes this quadratic in chunk count, but preserves order.
                if (!result.Contains(page))
                {
                    result.Add(page);
                }
            }
            return result;
        }
    }
}
