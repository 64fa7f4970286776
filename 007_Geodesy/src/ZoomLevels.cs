using System;

namespace Geodesy
{
    /// <summary>
    /// Snaps a computed zoom level to a power of two, the steps in which the tile levels double,
    /// rounding in the direction asked for.
    /// </summary>
    internal static class ZoomLevels
    {
        internal enum Rounding
        {
            Down,
            Up,
        }

        internal static int Round(int level, Rounding rounding)
        {
            if (level <= 1)
                return 1;
            int lower = 1 << (31 - System.Numerics.BitOperations.LeadingZeroCount((uint)level));
            if (lower == level || rounding == Rounding.Down)
                return lower;
            return lower << 1;
        }
    }
}
