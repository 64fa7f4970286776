/*
 * Stores a set of geometry primitives as bit flags in one value, built either from Primitive
 * values or from the letters P, L, A and N. Each primitive maps to its own flag, and the
 * constructors OR those flags together, so duplicates change nothing and unknown inputs add
 * nothing. IsPermitted tests the flag of a single primitive. The int conversions let the set be
 * passed around as a plain number.
 */
namespace Zalvedor.Core.Enc
{
    using Support;

    /// <summary>
    /// A collection of <see cref="Primitive"/> objects.
    /// </summary>
    public readonly struct PrimitiveSet
    {
        private readonly OptionFlags flags;


        internal PrimitiveSet(OptionFlags f)
        {
            this.flags = f;
        }
        public PrimitiveSet(params Primitive[] primitives)
        {
            OptionFlags f = OptionFlags.None;
            foreach (var p in primitives) { f |= FlagsFor(p); }
            flags = f;
        }
        public PrimitiveSet(string s)
        {
            OptionFlags f = OptionFlags.None;
            // For example, "PA" yields Primary | Tertiary; any other character, lowercase letters
            // included, adds nothing.
            foreach (var c in s) { f |= FlagsFor(c); }
            flags = f;
        }

        private static readonly PrimitiveSet empty = new PrimitiveSet((OptionFlags)0);
        private static readonly PrimitiveSet all = new PrimitiveSet((OptionFlags)15);

        /// <summary>
        /// Gets a new, empty PrimitiveSet.
        /// </summary>
        public static PrimitiveSet Empty => empty;

        /// <summary>
        /// Gets a <see cref="PrimitiveSet"/> containg all available primitives.
        /// </summary>
        public static PrimitiveSet All => all;

        /// <summary>
        /// Both conversions go through byte, so only the low eight bits survive; for example, 0x103
        /// becomes 3.
        /// </summary>
        public static explicit operator int(PrimitiveSet ps) => (int)(byte)ps.flags;
        public static explicit operator PrimitiveSet(int ps) => new PrimitiveSet((OptionFlags)(byte)ps);

        /// <summary>
        /// Tells whether the given primitive is included in this set.
        /// </summary>
        public bool IsPermitted(Primitive primitive)
        {
            return flags.HasFlag(FlagsFor(primitive));
        }

        private static OptionFlags FlagsFor(Primitive c)
        {
            switch (c)
            {
                default: return OptionFlags.None;
                case Primitive.Point: return OptionFlags.Primary;
                case Primitive.Line: return OptionFlags.Secondary;
                case Primitive.NoGeometry: return OptionFlags.Quaternary;
                case Primitive.Area: return OptionFlags.Tertiary;
            }
        }

        /// <summary>
        /// Uses the same mapping as the Primitive overload, so a string and a Primitive array
        /// naming the same primitives build equal sets.
        /// </summary>
        private static OptionFlags FlagsFor(char c)
        {
            switch (c)
            {
                default: return OptionFlags.None;
                case 'P': return OptionFlags.Primary;
                case 'L': return OptionFlags.Secondary;
                case 'N': return OptionFlags.Quaternary;
                case 'A': return OptionFlags.Tertiary;
            }
        }

        public override string ToString() => flags.ToString();
    }
}
