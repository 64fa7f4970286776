using System;
using System.Collections.Generic;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A feature record (FRID) with its object identifier (FOID), attributes (ATTF and NATF),
    /// feature pointers (FFPT) and spatial pointers (FSPT).
    /// </summary>
    public readonly struct FeatureRecord
    {
        private readonly Name name;
        private readonly ushort rver;
        private readonly Primitive primitive;
        private readonly Group group;
        private readonly ushort objectCode;
        private readonly LongName longName;
        private readonly AttributeField[] attributes;
        private readonly FeaturePtr[] featurePointers;
        private readonly SpatialPtr[] spatialPointers;

        public FeatureRecord(Name name, ushort recordVersion, Primitive primitive, Group group, ushort objectCode, LongName longName,
            AttributeField[] attributes, FeaturePtr[] featurePointers, SpatialPtr[] spatialPointers)
        {
            this.name = name;
            rver = recordVersion;
            this.primitive = primitive;
            this.group = group;
            this.objectCode = objectCode;
            this.longName = longName;
            this.attributes = attributes ?? Array.Empty<AttributeField>();
            this.featurePointers = featurePointers ?? Array.Empty<FeaturePtr>();
            this.spatialPointers = spatialPointers ?? Array.Empty<SpatialPtr>();
        }

        public FeatureRecord(in FeatureRecord other, AttributeField[] attributes)
            : this(other.name, other.rver, other.primitive, other.group, other.objectCode, other.longName, attributes, other.featurePointers, other.spatialPointers) { }

        public FeatureRecord(in FeatureRecord other, FeaturePtr[] featurePointers)
            : this(other.name, other.rver, other.primitive, other.group, other.objectCode, other.longName, other.attributes, featurePointers, other.spatialPointers) { }

        public FeatureRecord(in FeatureRecord other, SpatialPtr[] spatialPointers)
            : this(other.name, other.rver, other.primitive, other.group, other.objectCode, other.longName, other.attributes, other.featurePointers, spatialPointers) { }

        public FeatureRecord(in FeatureRecord other, ushort recordVersion)
            : this(other.name, recordVersion, other.primitive, other.group, other.objectCode, other.longName, other.attributes, other.featurePointers, other.spatialPointers) { }

        public Name Name => name;
        public ushort RecordVersion => rver;
        public Primitive Primitive => primitive;
        public Group Group => group;
        public ushort ObjectCode => objectCode;
        public LongName LongName => longName;
        public IReadOnlyList<AttributeField> Attributes => attributes ?? Array.Empty<AttributeField>();
        public IReadOnlyList<FeaturePtr> FeaturePointers => featurePointers ?? Array.Empty<FeaturePtr>();
        public IReadOnlyList<SpatialPtr> SpatialPointers => spatialPointers ?? Array.Empty<SpatialPtr>();

        /// <summary>
        /// False for the default value, which stands for "no record".
        /// </summary>
        public bool Exists => name.RecordType != 0;

        public bool IsMeta => Enc.ObjectClass.IsMetaObjectClass(objectCode);

        /// <summary>
        /// The first attribute with the code, or the default attribute (Exists false).
        /// </summary>
        public AttributeField GetAttribute(ushort code)
        {
            foreach (var a in Attributes)
                if (a.Code == code) return a;
            return default;
        }

        public override string ToString() => $"{name} OBJL={objectCode} {primitive}";
    }
}
