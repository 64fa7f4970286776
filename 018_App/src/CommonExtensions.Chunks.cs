/*
 * Splits a sequence into runs of neighbours, lazily: each item joins the current chunk while
 * predicate(last item of the chunk, item) holds, otherwise it starts a new chunk. For example,
 * 1,2,3,5,6 with "b == a + 1" gives [1,2,3] and [5,6].
 */
using System;
using System.Collections.Generic;
using System.Linq;




namespace App
{
    public static partial class CommonExtensions
    {
        public static IEnumerable<IList<T>> ChunkWhile<T>(IEnumerable<T> source, Func<T, T, bool> predicate)
        {
            var chunk = new List<T>();

            foreach (var item in source)
            {
                if (!chunk.Any())
                {
                    chunk.Add(item);
                    continue;
                }

                if (predicate(chunk.Last(), item))
                {
                    chunk.Add(item);
                    continue;
                }

                // A fresh list is assigned next, so a chunk already handed out is never changed.
                yield return chunk;

                chunk = new List<T> { item };
            }

            if (chunk.Any())
                yield return chunk;
        }
    }
}
