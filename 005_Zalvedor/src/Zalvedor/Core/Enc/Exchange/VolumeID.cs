using System;

namespace Zalvedor.Core.Enc.Exchange
{
    /// <summary>An identifier of where a file should reside.</summary>
    public readonly struct VolumeId
    {
        private readonly char prefix;
        private readonly byte n;
        private readonly byte of;
        private const string validTypes = "VMBU";

        /// <param name="prefix">The type of disc.</param>
        /// <param name="n">The number of the disc. <see cref="Number"/>and <see cref="Total"/> will both be bytes.</param>
        /// <param name="of">The total number of discs.</param>
        public VolumeId(char prefix, int n, int of) : this(prefix,
            (byte)n, (byte)of)
        {
        }

        /// <summary>Allows the user of the transfer set to indicate where files should be written.</summary>
        /// <param name="prefix"><see cref="Type"/>.</param>
        /// <param name="n"><see cref="Number"/>.</param>
        /// <param name="of"><see cref="Total"/>.</param>
        public VolumeId(char prefix, byte n, byte of)
        {
            this.prefix=prefix;
            this.n=n;
            this.of=of;
        }

        public char Type => prefix;
        /// <summary>Which disc this shoud be. Will be greater than 0 and less than or equal to <see cref="Total"/>.</summary>
        public byte Number => n;
        /// <summary>Number of discs overall.</summary>
        public byte Total => of;
        /// <summary>
        /// A zero prefix, disc zero or a disc number above the total makes the id invalid. The
        /// prefix is not checked against validTypes.
        /// </summary>
        public bool IsValid => prefix!=0 && n>0 && n<=of;

        /// <summary>
        /// Reads the six-character form of SERIAL.ENC and MEDIA.TXT, type letter, number, 'X',
        /// total: "V01X03" is volume 1 of 3. Text that does not fit gives the invalid default.
        /// </summary>
        public static VolumeId Parse(ReadOnlySpan<char> s)
        {
            s = s.Trim();
            int x = s.IndexOf('X');
            if (s.Length < 4 || x < 2 || validTypes.IndexOf(s[0]) < 0)
                return default;
            if (!int.TryParse(s.Slice(1, x - 1), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var n)
                || !int.TryParse(s.Slice(x + 1), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var of))
                return default;
            return new VolumeId(s[0], n, of);
        }

        public override string ToString()
        {
            var t = Type;
            if (!IsValid)
                return string.Empty;
            // Three-digit padding gives a fixed width, so disc 2 of 5 with prefix V gives
            // "V002005".
            return $"{t}{n.ToString("D3")}{of.ToString("D3")}";
        }
    }
}
