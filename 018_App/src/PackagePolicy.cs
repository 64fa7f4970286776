using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Per-edition rules of a package: which editions share an instance with another.
    /// </summary>
    public sealed class PackagePolicy
    {
        public List<PolicyEdition> Versions { get; } = new List<PolicyEdition>();
    }

    public sealed class PolicyEdition
    {
        public Revision Edition { get; set; }

        public bool SharedInstance { get; set; }
    }
}
