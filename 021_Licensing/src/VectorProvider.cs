using System;

namespace Licensing
{
    /// <summary>
    /// Supplies the key pair of each cell a licence can be issued for.
    /// </summary>
    public interface VectorProvider
    {
        /// <summary>
        /// Whether a key pair is held for the name and still valid.
        /// </summary>
        bool HasEntry(string name);

        /// <summary>
        /// The key pair for the name, or null when none is held.
        /// </summary>
        Tuple<ulong, ulong> GetVectorPair(string name);
    }

    /// <summary>
    /// Base of licence issuers: holds the provider of the cell keys the licences are issued from.
    /// </summary>
    public abstract class ILicenseIssuer
    {
        protected ILicenseIssuer(VectorProvider permit)
        {
            Permit = permit;
        }

        protected VectorProvider Permit { get; }
    }

    public interface ILicenseValidator
    {
        string DescribeKey(ValidationRequest request);
    }
}
