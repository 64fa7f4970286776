namespace App
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents the MetricAggregator.
    /// </summary>
    public abstract class MetricAggregator
    {
        /// <summary>
        /// Aggregates the specified metrics into one.
        /// </summary>
        /// <param name="metrics">The metrics.</param>
        public abstract IMetric Aggregate(System.Collections.Generic.IEnumerable<IMetric> metrics);
    }



}
