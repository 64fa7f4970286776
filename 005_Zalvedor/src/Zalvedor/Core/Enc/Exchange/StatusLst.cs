/*
 * Reads a status list file for an update exchange set: a fixed-width header line followed by one
 * comma-separated record per line. Read parses the header, stops at the first blank line or at end
 * of file, and builds a StatusLst. The constructor accepts only the UPDATE media type. GetRecord
 * then looks up a record by its base media location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
    public class StatusLst
    {
        readonly CellNameText dataServerId;
        readonly CellNameText week;
        readonly DateTime date;
        readonly IReadOnlyList<StatusLstRecord> records;

        public StatusLst(CellNameText dsId, CellNameText week, MediaType mediaType, DateTime issueDate, IReadOnlyList<StatusLstRecord> recs)
        {
            // Any media type other than UPDATE throws InvalidOperationException, so only update
            // lists can be built.
            if (mediaType != MediaType.UPDATE) throw new InvalidOperationException(@"Not implemented");
            dataServerId = dsId;
            this.week = week;
            // Time of day is dropped, so issue dates compare as whole days.
            date = issueDate.Date;
            records = recs;
        }

        public string DataServerId
        {
            get { return CellNameText.ToText(dataServerId); }
        }

        public DateTime IssueDate
        {
            get { return date; }
        }

        public string Week
        {
            get { return CellNameText.ToText(week); }
        }

        public IReadOnlyList<StatusLstRecord> Records
        {
	        get { return records; }
        }

        public StatusLstRecord GetRecord(MediaLocation ml)
        {
	        // When no record matches this returns default(StatusLstRecord), and when several match
	        // the first one in file order wins.
	        return records.FirstOrDefault(ce => ce.BaseMediaNumber == ml);
        }

        internal static StatusLst ReadFile(string path)
        {
            using (var fs = File.OpenRead(path))
            {
                return Read(fs);
            }
        }

        public static StatusLst Read(Stream fs)
        {
            string line;
            using (var sr = new StreamReader(fs, Encoding.ASCII))
            {
                var s = sr.ReadLine().AsSpan();
                // The header has fixed columns: 2 characters of data server id, 10 of week, 10 of
                // media type and 8 of date; TakeChars consumes them in that order from s.
                var dsId = CellNameText.From(SpanParser.TakeChars(ref s, 2).ToString());
                var week = CellNameText.From(SpanParser.TakeChars(ref s, 10).Trim().ToString());
                // The media type column, once trimmed, must read exactly "UPDATE 02", or the file
                // is rejected with InvalidDataException.
                if (!SpanParser.TakeChars(ref s, 10).Trim().SequenceEqual(@"UPDATE 02".AsSpan()))
                {
                    throw new InvalidDataException(@"Not UPDATEz 02");
                }
                // A blank or unreadable date becomes DateTime.MinValue instead of failing the
                // read.
                var issueDate = SpanParser.ParseNullableDate(SpanParser.TakeChars(ref s, 8), @"yyyyMMdd").GetValueOrDefault().Date;
                var recs = new List<StatusLstRecord>();
                // Records end at the first empty or whitespace-only line, or at end of file when
                // ReadLine returns null; any lines after a blank line are ignored.
                while (!string.IsNullOrWhiteSpace(line = sr.ReadLine()))
                {
                    recs.Add(StatusLstRecord.ParseRecord(line.AsSpan()));
                }

                return new StatusLst(dsId, week, MediaType.UPDATE, issueDate, recs.AsReadOnly());
            }
        }

        public struct StatusLstRecord
        {
            readonly MediaLocation baseMediaNumber;
            readonly CellNameText dataServerId;
            readonly CellNameText weekOfIssue;
            readonly string? userInfo;
            readonly DateTime issueDate;

            public StatusLstRecord(MediaLocation baseMediaNumber, CellNameText dsId, CellNameText week, string? userInfo, DateTime issueDate)
            {
                this.baseMediaNumber = baseMediaNumber;
                dataServerId = dsId;
                weekOfIssue = week;
                this.userInfo = userInfo;
                this.issueDate = issueDate.Date;
            }

            public bool HasValue => DataServerId != null;

            public MediaLocation BaseMediaNumber => baseMediaNumber;

            public string? DataServerId => CellNameText.ToText(dataServerId);

            public string? WeekOfIssue => CellNameText.ToText(weekOfIssue);

            public string? UserInfo => userInfo;

            public DateTime IssueDate => issueDate;

            /// <summary>
            /// Reads media location, data server id and week as plain comma fields, then the user
            /// info as text between single quotes, so a line such as loc,ds,week,'text, with
            /// commas',yyyyMMdd keeps the commas inside the quotes.
            /// </summary>
            internal static StatusLstRecord ParseRecord(ReadOnlySpan<char> s)
            {
                var baseMediaNumber = MediaLocation.Parse(SpanParser.SplitUntil(s, ',', out s));
                var ds = SpanParser.SplitUntil(s, ',', out s).ToString();
                var week = SpanParser.SplitUntil(s, ',', out s).ToString();
                // This discards everything up to the opening quote, and the call two lines below
                // discards the rest up to the comma after the closing quote.
                SpanParser.SplitUntil(s, '\'', out s);
                var userinfo = SpanParser.SplitUntil(s, '\'', out s).ToString();
                SpanParser.SplitUntil(s, ',', out s);
                // The date must be yyyyMMdd; a blank or unreadable date becomes DateTime.MinValue,
                // and anything after it on the line is ignored.
                var issueDate = SpanParser.ParseNullableDate(SpanParser.SplitUntil(s, ',', out _), @"yyyyMMdd").GetValueOrDefault().Date;
                return new StatusLstRecord(baseMediaNumber, CellNameText.From(ds), CellNameText.From(week), userinfo, issueDate);
            }
        }
    }
}
