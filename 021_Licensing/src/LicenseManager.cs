using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Licensing
{
    /// <summary>
    /// Issues and validates licenses for cells whose keys are provided by a <see cref="VectorProvider" />.
    /// </summary>
    public sealed class LicenseManager : ILicenseIssuer, ILicenseValidator
    {
        /// <summary>
        /// Cells whose key decryption failed in IssueLicense; DescribeKey refuses them from then
        /// on. The set only grows.
        /// </summary>
        private HashSet<string> _cellLicenseKeyErrors = new HashSet<string>();

        /// <summary>
        /// Creates a new instance of a <see cref="LicenseManager" /> from the specified <see cref="VectorProvider" />.
        /// </summary>
        /// <param name="vectorProvider">The provider of the cell keys.</param>
        public LicenseManager(VectorProvider vectorProvider)
            : base(vectorProvider)
        {
        }

        /// <summary>
        /// Gets or sets the vector provider that provides vectors to be used in the encryption/decryption of datasets.
        /// </summary>
        public VectorProvider EncryptionVectorProvider { get; set; }

        /// <summary>
        /// Issues a license for the cell of the specified request and hardware ID.
        /// </summary>
        /// <param name="request">The license request.</param>
        /// <param name="hardwareId">The hardware ID the license is issued for.</param>
        /// <returns>Returns the issued <see cref="License" />.</returns>
        /// <exception cref="LicenseException">If no keys exist for the cell or its key could not be decrypted.</exception>
        public License IssueLicense(LicenseRequest request, string hardwareId)
        {
            // A null pair means the permit has no entry for this cell name.
            Tuple<ulong, ulong> decryptionKeys = Permit.GetVectorPair(request.Cell.Name);
            if (decryptionKeys is null)
            {
                throw new LicenseException(EncryptedStrings.Get(197));
            }

            try
            {
                // Processing the hardware ID is the check itself. Its result is discarded, and
                // only a CryptographicException stops the licence from being issued.
                new CipherStreamFactory(
                    decryptionKeys.Item1,
                    decryptionKeys.Item2,
                    KeyDecoder.Decode(request.Payload, EmbeddedData.ReadInt32(640) != 0)
                ).Process(hardwareId);
            }
            catch (CryptographicException)
            {
                // Recorded before throwing, so later DescribeKey calls for a dataset with this
                // name return the refusal text.
                _cellLicenseKeyErrors.Add(request.Cell.Name);
                throw new LicenseException(EncryptedStrings.Get(292));
            }

            // Reaching this line means the keys decrypted without a CryptographicException.
            return new License(request.Cell.Id, hardwareId);
        }

        public string DescribeKey(ValidationRequest request)
        {
            IReadOnlyList<KeyEntry> keys = request.Keys;

            // Compares case-sensitively and by ordinal, with no culture rules.
            Func<KeyEntry, bool> predicate = delegate(KeyEntry entry)
            {
                return string.Equals(entry.Name, EncryptedStrings.Get(402));
            };

            // Null when no entry matches or the key list is empty.
            KeyEntry keyEntry = keys.FirstOrDefault(predicate);

            // A missing permit, a missing key entry or an earlier decryption failure all give the
            // same refusal text.
            if (Permit == null || keyEntry is null || _cellLicenseKeyErrors.Contains(request.Dataset.Name))
            {
                return EncryptedStrings.Get(387);
            }
            else if (!Permit.HasEntry(request.Dataset.Name))
            {
                return EncryptedStrings.Get(387);
            }

            // Only reached when the permit has an entry for the dataset name, or the packed flag
            // at offset 644 is nonzero.
            return keyEntry.Name;
        }
    }
}
