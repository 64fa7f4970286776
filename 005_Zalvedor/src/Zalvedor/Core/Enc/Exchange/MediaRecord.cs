/*
 * Parses one comma-separated media record line into an immutable value and keeps its fields as
 * read-only properties. Parse walks the line with SpanParser.SplitUntil, which returns the text
 * before a separator and passes the rest back out through its out parameter. Each call therefore
 * starts where the previous one stopped. Quoted fields are taken by first discarding up to an
 * opening quote and then reading up to the closing one.
 */
using System;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
    public struct MediaRecord
    {
        /// <summary>
        /// Eight digits of year, month and day. MediaTxt.Read also uses this format for the date in
        /// its header line.
        /// </summary>
        internal const string IssueDateFormat = "yyyyMMdd";

        private readonly MediaLocation _mediaLocation;
        private readonly DateTime _issueDate;
        private readonly String _setNumber;

        private readonly String _regionalInformation;
        private readonly String _reserved;
        private readonly String _comments;

        public MediaRecord(MediaLocation loc, DateTime isdt, String setNumber, String regionalInfo, String reserved, String comments)
        {
            _mediaLocation        = loc;
            // Only the date part is kept, so any time of day passed in is dropped.
            _issueDate            = isdt.Date;
            _setNumber            = setNumber;
            _regionalInformation  = regionalInfo;
            _reserved             = reserved;
            _comments             = comments;
        }

        public MediaLocation MediaLocation => _mediaLocation;

        public DateTime IssueDate => _issueDate;

        public String SetNumber => _setNumber;

        public String RegionalInformation => _regionalInformation;

        public String Reserved => _reserved;

        public String Comments => _comments;

        public static MediaRecord Parse(ReadOnlySpan<Char> line)
        {
            var ml = MediaLocation.Parse(SpanParser.SplitUntil(line, ',', out line));
            // If the field yields no date, .Value throws InvalidOperationException.
            var isd = SpanParser.ParseNullableDate(SpanParser.SplitUntil(line, ',', out line), IssueDateFormat).Value;

            char quote = '\'';

            // For a remainder of 'S1','R1',res,text, this split discards the empty text before the
            // first quote, and the next split takes S1.
            SpanParser.SplitUntil(line, quote, out line);
            var sn = SpanParser.SplitUntil(line, quote, out line).ToString();

            // This split discards the "," left between the two quoted fields, and the next split
            // takes R1.
            SpanParser.SplitUntil(line, quote, out line);
            var ri = SpanParser.SplitUntil(line, quote, out line).ToString();

            // Skips what is left of the regional information field up to the next comma, then
            // takes the reserved field up to the comma after it.
            SpanParser.SplitUntil(line, ',', out line);
            var re = SpanParser.SplitUntil(line, ',', out line).ToString();

            // The comments field ends at the next comma, is trimmed, and anything after that comma
            // is ignored.
            var com = SpanParser.SplitUntil(line, ',', out var tail).Trim().ToString();
            return new MediaRecord(ml, isd, sn, ri, re, com);
        }

        /// <summary>
        /// Reserved and Comments are left out of this text.
        /// </summary>
        public override string ToString() => $"[{MediaLocation}, '{SetNumber}', '{RegionalInformation}', {IssueDate}]";
    }
}
