/*
 * Extracts edition, update number and dates from a catalogue comment that starts with "chertool:",
 * and derives the application profile and withdrawal status from them. The constructor reads
 * key=value pairs into get-only properties, and anything it does not find stays at its default.
 */
using System;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
    public partial struct DsidInformation
    {
        private const string KEY_VERSION = "VERSION";
        private const string KEY_EDTN = "EDTN";
        private const string KEY_UPDN = "UPDN";
        private const string KEY_UADT = "UADT";
        private const string KEY_ISDT = "ISDT";

        private const string UCP_PRE_1_0 = "1.0";

        public DsidInformation(string comment)
        {
            // Zeroing everything first makes the early returns legal in a struct constructor and
            // leaves Version null, numbers 0 and dates null.
            this = default;

            if (string.IsNullOrWhiteSpace(comment)) return;
            if (!comment.StartsWith("chertool:")) return;

            var info = comment.AsSpan().Slice("chertool:".Length);
            // Set as soon as the prefix matches, so HasInformation is true even when no pair
            // follows.
            Version = UCP_PRE_1_0;

            ReadOnlySpan<char> kv, rem, info1;
            // Reads only the text before the first ';' and walks its comma-separated key=value
            // pairs; "EDTN=2,UPDN=0" yields EDTN, then UPDN.
            kv = SpanParser.SplitUntil(SpanParser.SplitUntil(info, ';', out info1), ',', out rem);
            while (!kv.IsEmpty)
            {
                ReadOnlySpan<char> key, val;
                key = SpanParser.SplitUntil(kv, '=', out val);
                // Pairs with an empty key or value, and unknown keys, are skipped; a repeated key
                // overwrites the earlier value.
                if (!key.IsEmpty)
                {
                    if (!val.IsEmpty)
                    {
                        if (key.SequenceEqual(KEY_EDTN.AsSpan()))
                        {
                            var edtn = ParseInt(val);
                            Edtn = edtn;
                        }
                        else if (key.SequenceEqual(KEY_ISDT.AsSpan()))
                        {
                            var isdt = ParseDate(val);
                            Isdt = isdt;
                        }
                        else if (key.SequenceEqual(KEY_UADT.AsSpan()))
                        {
                            var uadt = ParseDate(val);
                            Uadt = uadt;
                        }
                        else if (key.SequenceEqual(KEY_UPDN.AsSpan()))
                        {
                            var updn = ParseInt(val);
                            Updn = updn;
                        }
                    }
                }
                kv = SpanParser.SplitUntil(rem, ',', out rem);
            }
        }

        public bool HasInformation => Version == UCP_PRE_1_0;

        public ApplicationProfile Profile => Uadt.HasValue ? ApplicationProfile.EN : ApplicationProfile.ER;

        /// <summary>
        /// With no UADT, EDTN=0 and UPDN=3, this gives ER and a withdrawal; any UADT gives EN and
        /// never a withdrawal.
        /// </summary>
        public bool IsWithdrawal => Profile == ApplicationProfile.ER && Edtn == 0 && Updn > 0;

        /// <summary>
        /// Expects YYYYMMDD; a span shorter than eight characters makes Slice throw.
        /// </summary>
        private static DateTime ParseDate(ReadOnlySpan<char> val)
        {
            var year = val.Slice(0, 4);
            var month = val.Slice(4, 2);
            var day = val.Slice(6, 2);
            return new DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
        }

        public string Version { get; }

        public int Edtn { get; }

        public int Updn { get; }

        public DateTime? Uadt { get; }

        public DateTime? Isdt { get; }
    }
}
