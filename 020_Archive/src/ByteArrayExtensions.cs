/*
 * Extension methods for byte arrays and sequences: they parse and produce text forms of bytes,
 * left-pad arrays with zeros, print byte dumps to the console, count runs of equal items and split
 * sequences into batches. Numeric constants and format strings come from IntConstantResolver and
 * TextResolver, so bases, widths and thresholds are set there. The methods share no state and need
 * no call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Archive
{
    public static class ByteArrayExtensions
    {
        #region Internal Methods

        internal static byte[] StringToBytes(this String hex)
        {
            var length = hex.Length;
            // The output size is the string length divided by a resolved constant, and each step
            // parses one fixed-width substring in the resolved base; a character that is not valid
            // in that base makes Convert.ToByte throw.
            var result = new Byte[length / IntConstantResolver.Get(1032)];
            for (var index = IntConstantResolver.Get(1036); index < length; index += IntConstantResolver.Get(1052))
                result[index / IntConstantResolver.Get(1040)] = Convert.ToByte(hex.Substring(index, IntConstantResolver.Get(1044)), IntConstantResolver.Get(1048));
            return result;
        }

        internal static byte[] PadToLength(this byte[] bytes, int length)
        {
            // The input array itself is returned, not a copy, when it is already long enough.
            if (bytes.Length >= length) return bytes;
            var result = new Byte[length];
            // Bytes are copied to the right end, leaving leading zeros: 3 bytes padded to 5 land
            // at offsets 2 to 4.
            Array.Copy(bytes, 0, result, length - bytes.Length, bytes.Length);
            return result;
        }

        internal static String ToHexString(this byte[] data)
        {
            // Capacity is pre-sized from the per-byte width so the builder need not grow.
            var builder = new System.Text.StringBuilder(data.Length * IntConstantResolver.Get(1056));

            var source = data;

            for (var index = IntConstantResolver.Get(1060); index < source.Length; index += IntConstantResolver.Get(1064))
            {
                var value = source[index];
                builder.AppendFormat(TextResolver.Get(1240), value);
            }

            return builder.ToString();
        }

        public static void PrintHexDump(this byte[] bytes)
        {
            var chunkSize = IntConstantResolver.Get(1068);
            // Pairs each byte with its index and groups by index / chunkSize, so rows keep input
            // order and only the last row can be short.
            var rows = bytes.Select((value, index) => new { First = value, Second = index })
                .GroupBy(pair => pair.Second / chunkSize)
                .Select((group, groupIndex) => group.Select(pair => pair.First).ToList())
                .ToList();
            foreach (var row in rows)
            {
                foreach (var value in row)
                {
                    Console.Write(Convert.ToString(value, IntConstantResolver.Get(1072)).PadLeft(IntConstantResolver.Get(1076), (char)IntConstantResolver.Get(1080)));
                    Console.Write(TextResolver.Get(1253));
                }
                Console.WriteLine();
            }
            Console.WriteLine();
        }

        /// <summary>
        /// caller is filled with the calling member's name by the compiler unless passed
        /// explicitly; rowSize must be non-zero, since it is used as a divisor.
        /// </summary>
        public static void DumpHex(this byte[] bytes
        , Boolean showAll = true, Int32 rowSize = 20, [System.Runtime.CompilerServices.CallerMemberName] String caller = "")
        {
            void PrintRow(IEnumerable<byte> row)
            {
                var values = row.ToList(); //in case row is a grouped IEnumerable from LINQ
                var format = TextResolver.Get(1334);
                var separator = TextResolver.Get(1253);
                Console.Write(format, string.Join(separator, from value in values select string.Format(TextResolver.Get(1240), value)));
                Console.Write(TextResolver.Get(1357));
                var joiner = "";
                // Two chosen characters and every control character are swapped for substitutes so
                // the text column stays on one line.
                char ToDisplayChar(byte value) { var character = (char)value; if (character == IntConstantResolver.Get(8564) || character == IntConstantResolver.Get(8568)) return (char)IntConstantResolver.Get(8572); if (char.IsControl(character)) return (char)IntConstantResolver.Get(8576); return character; }
                Console.WriteLine(string.Join(joiner, from value in values select ToDisplayChar(value)));
            }

            Console.WriteLine(TextResolver.Get(1256), bytes.LongLength, caller);
            // With the default rowSize of 20, 45 bytes become rows of 20, 20 and 5.
            var rows = (from pair in bytes.Select((value, index) => new { First = value, Second = index })
                        group pair by pair.Second / rowSize
                into g
                        select g.Select(pair => pair.First).ToList()).ToList();
            // In the else branch, two rows from the start and two from the end are printed around
            // a marker line.
            if (showAll || rows.Count < IntConstantResolver.Get(1092))
                foreach (var row in rows)
                    PrintRow(row);
            else
            {
                PrintRow(rows[IntConstantResolver.Get(1096)]);
                PrintRow(rows[IntConstantResolver.Get(1100)]);
                Console.WriteLine(TextResolver.Get(1289));
                PrintRow(rows[rows.Count - IntConstantResolver.Get(1104)]);
                PrintRow(rows[rows.Count - IntConstantResolver.Get(1108)]);
            }
        }

        /// <summary>
        /// Iteration is deferred; nothing runs until the result is enumerated.
        /// </summary>
        public static IEnumerable<Tuple<Int32, T>> WithRunCounts<T>(this IEnumerable<T> source)
        {
            var previous = default(T); var count = 0;
            foreach (var item in source)
            {
                // The default comparer also handles null items, and previous starts as default(T).
                if (EqualityComparer<T>.Default.Equals(previous, item))
                {
                    count += 1;
                    continue;
                }
                // On a change, the finished run is emitted only when its count exceeds the
                // resolved threshold, then a new run starts.
                if (count > IntConstantResolver.Get(8608)) yield return Tuple.Create(count, previous);
                previous = item;
                count = IntConstantResolver.Get(8624);
            }
            // The last run has no following item to close it, so it is emitted here.
            if (count > IntConstantResolver.Get(8628)) yield return Tuple.Create(count, previous);
        }

        public static IEnumerable<IList<T>> Batch<T>(this IEnumerable<T> source
        , Int32 size)
        {
            var batch = new List<T>();
            foreach (var item in source)
            {
                batch.Add(item);
                var count = batch.Count;
                if (count != size) continue;
                else
                {
                    yield return batch;
                    // A new list is started so that later items are not added to a batch already
                    // handed out.
                    batch = new List<T>();
                }
            }
            // A trailing partial batch is yielded here; with size zero or below, the count never
            // matches, so every item ends up in this one batch.
            if (batch.Count > IntConstantResolver.Get(8696)) yield return batch;
        }
        #endregion
    }
}
