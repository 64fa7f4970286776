namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a metric together with its versions.
    /// </summary>
    public sealed class MetricGroup : IMetric, System.IEquatable<IMetric>
    {
        /// <summary>
        /// The metric.
        /// </summary>
        private readonly IMetric metric;

        /// <summary>
        /// The versions, ordered by revision.
        /// </summary>
        private readonly System.Collections.Generic.List<IPolicyVersion> children;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricGroup" /> class.
        /// </summary>
        /// <param name="metric">The metric.</param>
        /// <param name="children">The versions.</param>
        internal MetricGroup(IMetric metric, System.Collections.Generic.IEnumerable<IPolicyVersion> children)
        {
            this.metric = metric;
            // OrderBy is stable, so versions with an equal revision keep their input order. ToList
            // enumerates the sequence once and snapshots it, so later changes to the source do not
            // reorder or change Children. A null sequence throws before any field other than
            // metric is set.
            this.children = children.OrderBy(version => PolicyVersionNumber.Get(version)).ToList();
        }

        /// <summary>
        /// Gets the wrapped metric.
        /// </summary>
        /// <value>
        /// The metric.
        /// </value>
        public IMetric Metric => this.metric;

        /// <summary>
        /// Gets the provider.
        /// </summary>
        public IMetricProvider Provider => this.metric.Provider;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => this.metric.Name;

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title => this.metric.Title;

        /// <summary>
        /// Gets the scale.
        /// </summary>
        public long? Scale => this.metric.Scale;

        /// <summary>
        /// Gets the unit.
        /// </summary>
        public string Unit => this.metric.Unit;

        /// <summary>
        /// Gets the tags.
        /// </summary>
        public string Tags => this.metric.Tags;

        /// <summary>
        /// Gets a value indicating whether this <see cref="MetricGroup" /> is suppressed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if suppressed; otherwise, <c>false</c>.
        /// </value>
        public bool Suppressed => this.metric.Suppressed;

        /// <summary>
        /// Gets the extent.
        /// </summary>
        public MetricExtent Extent => this.metric.Extent;

        /// <summary>
        /// Gets the versions.
        /// </summary>
        /// <value>
        /// The versions.
        /// </value>
        public System.Collections.Generic.IReadOnlyList<IPolicyVersion> Children => this.children.AsReadOnly();

        public System.Collections.Generic.IReadOnlyList<IPolicyVersion> Samples => this.children.AsReadOnly();

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(IMetric other)
        {
            // Providers are compared by reference identity. Two distinct provider objects that
            // describe the same source never make the metrics equal. The other metric must not be
            // null, because its Provider is read first.
            if (ReferenceEquals(this.Provider, other.Provider))
            {
                // string.Equals here is ordinal and case-sensitive. Names differing only in case
                // are different metrics.
                return string.Equals(this.Name, other.Name);
            }

            // When providers differ, the result depends only on Constants.Get(528), not on the
            // names.
            return Constants.Get(528) != 0;
        }
    }
}
