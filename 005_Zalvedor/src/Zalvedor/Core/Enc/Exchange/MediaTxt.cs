/*
 * Reads a media description text file in three stages. The first line is a fixed-width header, and
 * the second is a comma and quote delimited line giving this medium's location, name and regional
 * information. Each later line becomes a MediaRecord until a blank line or the end of the stream.
 * The parsed values are held in a MediaTxt and exposed through read-only properties.
 */
using Support;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Zalvedor.Core.Enc.Exchange
{
    public class MediaTxt
    {
        private readonly CellNameText _pubServerId;
        private readonly String _weekOfIssue;
        private readonly DateTime _issueDate;
        private readonly MediaType _mediaType;
        private VolumeId _mediaLabel;
        private MediaLocation _mediaId;
        private readonly String _nameOfEcfMediaFile;
        private readonly String _regionalInformation;
        private readonly IReadOnlyList<MediaRecord> _records;

        public MediaTxt(String dataServerId, String weekOfIssue, DateTime issueDate, MediaType mediaType, VolumeId mediaLabelId, MediaLocation mediaId, String machineReadableMediaName, String regionalInformation, IReadOnlyList<MediaRecord> mediaRecords)
        {
            // The id is kept as a CellNameText and converted back to text each time DataServerId
            // is read.
            _pubServerId          = CellNameText.From(dataServerId);
            _weekOfIssue          = weekOfIssue;
            _issueDate            = issueDate;
            _mediaType            = mediaType;
            _mediaLabel           = mediaLabelId;
            _mediaId              = mediaId;
            _nameOfEcfMediaFile   = machineReadableMediaName;
            _regionalInformation  = regionalInformation;
            _records              = mediaRecords;
        }

        public String DataServerId => CellNameText.ToText(_pubServerId);

        public String WeekOfIssue => _weekOfIssue;

        public DateTime IssueDate => _issueDate;

        public MediaType MediaType => _mediaType;

        public VolumeId MediaLabelId => _mediaLabel;

        public MediaLocation MediaId => _mediaId;

        public String MachineReadableMediaName => _nameOfEcfMediaFile;

        public String RegionalInformation => _regionalInformation;

        public IReadOnlyList<MediaRecord> Records => _records;

        public override string ToString() => $"ENC media information file; pub: '{DataServerId}', typ: '{MediaType}', wk: '{WeekOfIssue}', label: '{MediaLabelId}', id: '{MachineReadableMediaName}', info: '{RegionalInformation}'";

        public static MediaTxt Read(String path)
        {
            // The file stream is disposed when Read returns.
            using var fs = File.OpenRead(path);

            return Read(fs);
        }

        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public static MediaTxt Read(Stream s)
        {
            // Disposing the StreamReader also closes the stream that was passed in, so callers
            // can't reuse it afterwards.
            using var rdr = new StreamReader(s, Encoding.ASCII);

            // Header columns are read left to right: 2 characters of id, 10 of week (trimmed), 8
            // of date, 10 of type and 6 of label, at offsets 0, 2, 12, 20 and 30.
            var head = rdr.ReadLine().AsSpan();
            var id = SpanParser.TakeChars(ref head, 2).ToString();
            var wk = SpanParser.TakeChars(ref head, 10).Trim().ToString();
            // A date field that yields no value makes .Value throw.
            var isd = SpanParser.ParseNullableDate(SpanParser.TakeChars(ref head, 8), MediaRecord.IssueDateFormat).Value;
            // Only the first character of the type field is checked: 'B' gives BASE and anything
            // else gives UPDATE.
            var typ = SpanParser.TakeChars(ref head, 10)[0] == 'B' ? MediaType.BASE : MediaType.UPDATE;
            var lid = VolumeId.Parse(SpanParser.TakeChars(ref head, 6));

            // For loc,'NAME','INFO' the steps below take loc, then NAME. They then discard "'" up
            // to the comma and the empty text before the next quote, and finally take INFO.
            var look = rdr.ReadLine().AsSpan();
            var loc = MediaLocation.Parse(SpanParser.SplitUntil(look, ',', out look));
            SpanParser.SplitUntil(look, '\'', out look);
            var dir = SpanParser.SplitUntil(look, '\'', out look).ToString();
            SpanParser.SplitUntil(look, ',', out look);
            SpanParser.SplitUntil(look, '\'', out look);
            var info = SpanParser.SplitUntil(look, '\'', out var tail).ToString();
            var mfl = new List<MediaRecord>();

            String line;

            // ReadLine returns null at the end of the stream, which also ends the loop; any lines
            // after the first blank one are ignored.
            while (!String.IsNullOrWhiteSpace(line = rdr.ReadLine()))
            {
                mfl.Add(MediaRecord.Parse(line.AsSpan()));
            }

            return new MediaTxt(id, wk, isd, typ, lid, loc, dir, info, mfl);
        }
    }
}
