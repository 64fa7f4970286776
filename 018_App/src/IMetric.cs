using System;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// A chart cell listed in a catalogue, with its issued versions.
    /// </summary>
    public interface IMetric
    {
        IMetricProvider Provider { get; }

        string Name { get; }

        string Title { get; }

        long? Scale { get; }

        string Unit { get; }

        bool Suppressed { get; }

        string Tags { get; }

        IReadOnlyList<IPolicyVersion> Samples { get; }

        MetricExtent Extent { get; }
    }

    /// <summary>
    /// The data provider a catalogue entry comes from.
    /// </summary>
    public interface IMetricProvider
    {
        Guid Id { get; }
    }

    /// <summary>
    /// The provider of a catalogue the file cache loads: its id is the catalogue's kind id (see
    /// KnownFormats). Providers with the same id are equal.
    /// </summary>
    internal sealed record CatalogueProvider(Guid Id) : IMetricProvider;
}
