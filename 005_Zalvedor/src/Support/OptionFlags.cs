/*
 * Four single-bit flags packed in a byte that may be combined; None is zero.
 */
using System;

namespace Support
{[Flags]
    internal enum OptionFlags : byte
    {
        None = 0,
        Primary = 0x01,
        Secondary = 0x02,
        Tertiary = 0x04,
        Quaternary = 0x08,
    }
}
