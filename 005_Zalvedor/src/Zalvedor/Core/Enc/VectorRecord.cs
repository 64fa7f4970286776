using System;
using System.Collections.Generic;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A vector record (VRID): isolated node, connected node or edge, with attributes (ATTV),
    /// pointers to other vectors (VRPT) and coordinates (SG2D or SG3D).
    /// </summary>
    public readonly struct VectorRecord
    {
        private readonly Name name;
        private readonly ushort rver;
        private readonly AttributeField[] attributes;
        private readonly VectorPtr[] vectorPointers;
        private readonly ICoordinates coordinates;

        public VectorRecord(Name name, ushort recordVersion, AttributeField[] attributes, VectorPtr[] vectorPointers, ICoordinates coordinates)
        {
            this.name = name;
            rver = recordVersion;
            this.attributes = attributes ?? Array.Empty<AttributeField>();
            this.vectorPointers = vectorPointers ?? Array.Empty<VectorPtr>();
            this.coordinates = coordinates;
        }

        public VectorRecord(in VectorRecord other, AttributeField[] attributes)
            : this(other.name, other.rver, attributes, other.vectorPointers, other.coordinates) { }

        public VectorRecord(in VectorRecord other, VectorPtr[] vectorPointers)
            : this(other.name, other.rver, other.attributes, vectorPointers, other.coordinates) { }

        public VectorRecord(in VectorRecord other, ICoordinates coordinates)
            : this(other.name, other.rver, other.attributes, other.vectorPointers, coordinates) { }

        public VectorRecord(in VectorRecord other, ushort recordVersion)
            : this(other.name, recordVersion, other.attributes, other.vectorPointers, other.coordinates) { }

        public Name Name => name;
        public ushort RecordVersion => rver;
        public IReadOnlyList<AttributeField> Attributes => attributes ?? Array.Empty<AttributeField>();
        public IReadOnlyList<VectorPtr> VectorPointers => vectorPointers ?? Array.Empty<VectorPtr>();
        public ICoordinates Coordinates => coordinates;

        /// <summary>
        /// False for the default value, which stands for "no record".
        /// </summary>
        public bool Exists => name.RecordType != 0;

        public override string ToString() => $"{name} #{coordinates?.Count ?? 0}";
    }
}
