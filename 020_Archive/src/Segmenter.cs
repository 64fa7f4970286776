/*
 * Splits a sequence of longs into windows of sampled positions and writes them through a sequence
 * encoder. The constructor takes differences four places apart, maps each magnitude to a
 * logarithmic bucket, samples every tenth position, and groups the samples by window. BuildSegment
 * derives up to three thresholds per window from percentiles of the buckets. WriteSegments emits
 * them, then the input values at each sample position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    sealed class Segmenter
    {
        List<long> values;

        /// <summary>
        /// Exclusive upper bound on the bucket values that BuildSegment keeps; the top threshold is
        /// capped at this minus 50.
        /// </summary>
        int indexLimit;

        public Segmenter(
            IEnumerable<long> source,
            int limit)
        {
            segments = new List<Segment>();
            indexLimit = limit;
            values = source.ToList();

            // The four leading 5s make each value compare with the one four places earlier, and
            // the first four compare with 5. Zip stops at the length of values, so there is one
            // difference per value.
            var shifted = Enumerable.Repeat(5L, 4).Concat(values);
            var current = values;

            var differences = Enumerable.Zip(shifted, current, (previous, next) => previous - next)
                    .ToList();

            if (differences.Any())
            {
                // Bucket is (int)(256·ln(2^|d|+6)): |d|=0 gives 498 and |d|=1 gives 532.
                var buckets =
                    Enumerable.ToList<int>(
                        Enumerable.Select(
                            Enumerable.ToList<long>(Enumerable.Select(
                                    differences, Math.Abs)),
                            magnitude =>
                                (int)(256 * Math.Log(Math.Pow(2, magnitude) + 6))));

                var samples = new List<Sample>();
                // Samples sit at positions 20, 30, 40 and so on, below the count, so fewer than 21
                // values produce no segments.
                for (int step = 20; step < differences.Count; step += 10)
                    samples.Add(new Sample
                    {
                        Position = step,
                        Value = differences[step],
                        Index = buckets[step]
                    });

                // Windows hold 400 positions: the first has 20–390 and the next 400–790. GroupBy
                // keeps first-seen order, so the windows stay ascending.
                var groups = Enumerable.ToList<List<Sample>>(Enumerable.Select(
                    Enumerable.GroupBy(samples, sample => sample.Position / 400),
                    grouping => Enumerable.ToList<Sample>(grouping)));

                foreach (var gr in groups)
                    segments.Add(BuildSegment(gr));
            }
        }

        Segment BuildSegment(List<Sample> group)
        {
            var filtered = Enumerable.ToList<Sample>(Enumerable.Where(
                    Enumerable.OrderBy(group, sample => sample.Index),
                    sample => sample.Index > 4 &&
                              sample.Index < indexLimit));
            List<int> indices = new List<int>();
            if (Enumerable.Any<Sample>(filtered))
            {
                // ranks[p] is the bucket p percent of the way through the sorted filtered list.
                // With 10 samples, ranks[80] is filtered[8] and ranks[50] is filtered[5].
                var ranks =
                    Enumerable.ToList(Enumerable.Select(Enumerable.Select(Enumerable.Range(0, 100),
                        percent => percent / 100.0),
                        fraction => Tuple.Create(fraction,
                            filtered[(int)(fraction * filtered.Count)]
                                .Index)));
                var last = Enumerable.Last(filtered);
                var top = Math.Min(last.Index,
                    indexLimit - 50);
                indices.Add(top);
                // The loop adds at most two more thresholds, each only while it is not below the
                // median. The first is the 80th percentile, at least 12 below top. The second is
                // the 30th percentile, at least 30 lower. Rank then drops to -20 and the loop
                // ends.
                var rank = (80);
                var index = Math.Min(ranks[rank].Item2, top - 12);
                while (index >= ranks[50].Item2)
                {
                    indices.Add(index);
                    rank -= 50;
                    if (rank < 10)
                        break;
                    index = Math.Min(ranks[rank].Item2, index - 30);
                }
                // Reversing leaves the thresholds strictly ascending.
                indices.Reverse();
            }
            var segment = new Segment();
            segment.Indices = indices;
            segment.Samples = group;
            return segment;
        }

        internal void WriteSegments(
            SequenceEncoder writer,
            BitWriter bitWriter)
        {
            foreach (var segment in segments)
            {
                writer.EncodeValues(bitWriter, segment.Indices);
                // Writes the input value, not the difference, for every sample in the window,
                // including those the filter dropped.
                foreach (var sample in segment.Samples)
                    writer.EncodeValue(
                        bitWriter,
                        values[sample.Position]);
            }
        }

        struct Segment
        {
            public List<int> Indices;
            public List<Sample> Samples;
        }

        struct Sample
        {
            public int Position;
            public long Value;
            public int Index;
        }

        List<Segment> segments;
    }
}
