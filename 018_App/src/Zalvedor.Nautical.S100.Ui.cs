/*
 * Five holder classes each expose one static field that any code in the assembly can set or read;
 * nothing here assigns them, so each starts out null.
 */
using System;

namespace App
{
    internal sealed class ProgressTracker
    {
        internal static IProgress<ReadProgress> Reporter;
    }

    internal sealed class ErrorSlot
    {
        internal static Exception LastError;
    }

    internal sealed class FrameBuffer
    {
        internal static IHashService Buffer;
    }

    internal sealed class OptionsReader
    {
        internal static YearWeek Options;
    }

    internal sealed class RangeLabel
    {
        /// <summary>
        /// A Tuple's items are read-only, so changing either label means assigning a new pair.
        /// </summary>
        internal static Tuple<string, string> Pair;
    }
}
