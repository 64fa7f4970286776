using System;
using System.Collections.Generic;

namespace Licensing
{
    /// <summary>
    /// A cell or dataset named in a licence request.
    /// </summary>
    public sealed class DatasetInfo
    {
        public DatasetInfo(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }

    public sealed class LicenseRequest
    {
        public LicenseRequest(DatasetInfo cell, string payload)
        {
            Cell = cell;
            Payload = payload;
        }

        public DatasetInfo Cell { get; }

        /// <summary>
        /// The encrypted request text, decoded by KeyDecoder.
        /// </summary>
        public string Payload { get; }
    }

    public sealed class License
    {
        public License(string cellId, string hardwareId)
        {
            CellId = cellId;
            HardwareId = hardwareId;
        }

        public string CellId { get; }

        public string HardwareId { get; }
    }

    public sealed class KeyEntry
    {
        public KeyEntry(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public sealed class ValidationRequest
    {
        public ValidationRequest(DatasetInfo dataset, IReadOnlyList<KeyEntry> keys)
        {
            Dataset = dataset;
            Keys = keys;
        }

        public DatasetInfo Dataset { get; }

        public IReadOnlyList<KeyEntry> Keys { get; }
    }

    public class LicenseException : Exception
    {
        public LicenseException(string message)
            : base(message)
        {
        }
    }
}
