using System;
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Record name: the record type (RCNM, one byte) and the record id (RCID, four bytes), five
    /// bytes packed as they stand in the binary fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 5)]
    [Support.InteropMarker]
    public readonly struct Name : IEquatable<Name>, IComparable<Name>
    {
        private readonly RecordType rcnm;
        private readonly uint rcid;

        public Name(RecordType recordType, uint id)
        {
            rcnm = recordType;
            rcid = id;
        }

        public RecordType RecordType => rcnm;

        public uint Id => rcid;

        public bool Equals(Name other) => rcnm == other.rcnm && rcid == other.rcid;

        public override bool Equals(object obj) => obj is Name other && Equals(other);

        public override int GetHashCode() => ((int)rcnm << 24) ^ (int)rcid;

        public int CompareTo(Name other)
        {
            var c = rcnm.CompareTo(other.rcnm);
            return c != 0 ? c : rcid.CompareTo(other.rcid);
        }

        public static bool operator ==(Name a, Name b) => a.Equals(b);

        public static bool operator !=(Name a, Name b) => !a.Equals(b);

        public override string ToString() => $"{rcnm}-{rcid}";
    }
}
