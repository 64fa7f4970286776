namespace Zalvedor.Core.Enc.Structures
{
    /// <summary>
    /// Spatial pointer of a feature record (FSPT).
    /// </summary>
    [Support.InteropMarker]
    public readonly struct SpatialPtr : ISpatialPointer
    {
        private readonly FSPTField fspt;

        public SpatialPtr(FSPTField field) => fspt = field;

        public Name TargetName => fspt.Name;
        public Orientation Orientation => fspt.ORNT;
        public Usage Usage => fspt.USAG;
        public Mask Mask => fspt.MASK;

        public override string ToString() => $"{TargetName} {Orientation} {Usage} {Mask}";
    }

    /// <summary>
    /// Pointer of a vector record to another vector (VRPT), with its topology indicator.
    /// </summary>
    [Support.InteropMarker]
    public readonly struct VectorPtr : ISpatialPointer
    {
        private readonly VRPTField vrpt;

        public VectorPtr(VRPTField field) => vrpt = field;

        public Name TargetName => vrpt.Name;
        public Orientation Orientation => vrpt.ORNT;
        public Usage Usage => vrpt.USAG;
        public Topology Topology => vrpt.TOPI;
        public Mask Mask => vrpt.MASK;

        public override string ToString() => $"{TargetName} {Topology}";
    }

    /// <summary>
    /// Feature to feature pointer (FFPT): the long name of the target, the relationship and a
    /// comment.
    /// </summary>
    public readonly struct FeaturePtr
    {
        private readonly LongName name;
        private readonly Relationship relationship;
        private readonly string comment;

        public FeaturePtr(LongName name, Relationship relationship, string comment)
        {
            this.name = name;
            this.relationship = relationship;
            this.comment = comment;
        }

        public LongName LongName => name;
        public Relationship RelationshipIndicator => relationship;
        public string Comment => comment;

        public override string ToString() => $"{name} {relationship} {comment}";
    }
}
