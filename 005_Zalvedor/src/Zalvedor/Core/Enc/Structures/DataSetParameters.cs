using Zalvedor.Core.Enc.Iso8211;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// The data set parameter field (DSPM): datums, compilation scale, units and the coordinate
    /// (COMF) and sounding (SOMF) multiplication factors.
    /// </summary>
    public readonly struct DataSetParameters
    {
        public DataSetParameters(ref RecordHandle record)
        {
            this = default;
            if (!record.TryGetField(Tag.DSPM, out var field))
                throw new Iso8211Exception("DSPM record without a DSPM field");
            var r = field.ReadContent();
            Name = r.Read<Name>();
            HDAT = r.Read<byte>();
            VDAT = r.Read<byte>();
            SDAT = r.Read<byte>();
            CSCL = r.Read<uint>();
            DUNI = r.Read<byte>();
            HUNI = r.Read<byte>();
            PUNI = r.Read<byte>();
            COUN = r.Read<byte>();
            COMF = r.Read<uint>();
            SOMF = r.Read<uint>();
            Comment = r.IsEmpty ? string.Empty : r.ReadBasicText();
        }

        public Name Name { get; }
        public byte HDAT { get; }
        public byte VDAT { get; }
        public byte SDAT { get; }
        public uint CSCL { get; }
        public byte DUNI { get; }
        public byte HUNI { get; }
        public byte PUNI { get; }
        public byte COUN { get; }
        public uint COMF { get; }
        public uint SOMF { get; }
        public string Comment { get; }
    }
}
