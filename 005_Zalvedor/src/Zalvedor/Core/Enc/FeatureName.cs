using System;
using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// The record name of a feature, kept apart from vector names.
    /// </summary>
    public readonly struct FeatureName : IEquatable<FeatureName>
    {
        private readonly Name name;

        public FeatureName(Name name) => this.name = name;

        public Name Name => name;

        public bool IsEmpty => name.RecordType == 0;

        public bool Equals(FeatureName other) => name.Equals(other.name);

        public override bool Equals(object obj) => obj is FeatureName other && Equals(other);

        public override int GetHashCode() => name.GetHashCode();

        public static bool operator ==(FeatureName a, FeatureName b) => a.Equals(b);

        public static bool operator !=(FeatureName a, FeatureName b) => !a.Equals(b);

        public override string ToString() => name.ToString();
    }
}
