using System;
using System.Globalization;

namespace AutoUpdater
{
    /// <summary>
    /// Edition (major) and update (minor) number of a chart cell, ordered edition first.
    /// </summary>
    public sealed class EditionNumber : IComparable<EditionNumber>, IEquatable<EditionNumber>
    {
        public EditionNumber(int majorVersion, int minorVersion)
        {
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
        }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        /// <summary>
        /// A null number sorts first.
        /// </summary>
        public int CompareTo(EditionNumber other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = this.MajorVersion.CompareTo(other.MajorVersion);
            return result != 0 ? result : this.MinorVersion.CompareTo(other.MinorVersion);
        }

        public bool Equals(EditionNumber other)
        {
            return other != null && this.MajorVersion == other.MajorVersion && this.MinorVersion == other.MinorVersion;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as EditionNumber);
        }

        public override int GetHashCode()
        {
            return (this.MajorVersion * 397) ^ this.MinorVersion;
        }

        public override string ToString()
        {
            return this.MajorVersion.ToString(CultureInfo.InvariantCulture) + "." + this.MinorVersion.ToString(CultureInfo.InvariantCulture);
        }
    }
}
