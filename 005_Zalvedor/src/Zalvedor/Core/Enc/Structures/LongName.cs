using System;
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Feature object identifier (FOID, or LNAM of a feature pointer): producing agency (two
    /// bytes), identification number (four bytes) and subdivision (two bytes), eight bytes packed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
    [Support.InteropMarker]
    public readonly struct LongName : IEquatable<LongName>
    {
        private readonly Agency agen;
        private readonly uint fidn;
        private readonly ushort fids;

        public LongName(Agency agency, uint featureIdentificationNumber, ushort featureIdentificationSubdivision)
        {
            agen = agency;
            fidn = featureIdentificationNumber;
            fids = featureIdentificationSubdivision;
        }

        public Agency ProducingAgency => agen;

        public uint FeatureIdentificationNumber => fidn;

        public ushort FeatureIdentificationSubdivision => fids;

        public bool Equals(LongName other) => agen.Code == other.agen.Code && fidn == other.fidn && fids == other.fids;

        public override bool Equals(object obj) => obj is LongName other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(agen.Code, fidn, fids);

        public static bool operator ==(LongName a, LongName b) => a.Equals(b);

        public static bool operator !=(LongName a, LongName b) => !a.Equals(b);

        public override string ToString() => $"{agen.Code},{fidn},{fids}";
    }
}
