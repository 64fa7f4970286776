/*
 * Builds metric definitions from XML. Read consumes one element from an XmlReader, copies its
 * child values into properties, parses the extent, and turns each child of the editions element
 * into a RecordEntry sample linked back to the metric. Equality and hashing look only at Name and
 * Provider, so two metrics read from different elements compare equal when those match. An
 * extension method reports whether a metric's most recent sample is a withdrawal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace App
{
    internal sealed class MetricDefinition : IMetric, IEquatable<IMetric>
    {
        /// <summary>
        /// Replaced as a whole by AddSamples rather than appended to.
        /// </summary>
        private List<RecordEntry> _samples = new List<RecordEntry>();

        public IMetricProvider Provider { get; internal set; }

        public string Name { get; internal set; }

        public string Title { get; private set; }

        public long? Scale { get; private set; }

        public string Unit { get; private set; }

        public bool Suppressed { get; private set; }

        public string Tags { get; private set; }

        public IReadOnlyList<IPolicyVersion> Samples => _samples;

        public MetricExtent Extent { get; set; }

        internal static MetricDefinition Read(IMetricProvider provider, XmlReader reader)
        {
            var result = new MetricDefinition();

            result.Provider = provider;

            // XNode.ReadFrom materialises the current element and advances the reader past it, so
            // the caller's reader ends up on the following node.
            var element = (XElement)XNode.ReadFrom(reader);
            result.Name = CommonExtensions.GetElementValue(element, "name");
            result.Title = CommonExtensions.GetElementValue(element, "title");
            result.Scale = CommonExtensions.GetNullableElementValue<long>(element, "scale", long.Parse);
            result.Unit = CommonExtensions.GetElementValue(element, "unitOfMeasure");
            result.Suppressed = CommonExtensions.GetElementBoolean(element, "suppressed");
            result.Tags = CommonExtensions.GetElementValue(element, "tags");
            result.Extent = MetricExtent.FromXml(element.Element("extent"));

            result.AddSamples(element);

            return result;
        }

        private void AddSamples(XElement element)
        {
            var samples = new List<RecordEntry>();

            foreach (var sampleElement in element.Element("editions").Elements())
            {
                var sample = RecordEntry.FromXml(this, sampleElement);
                samples.Add(sample);
            }

            // Samples are collected in a local list first, so if RecordEntry.FromXml throws
            // partway, the previous sample list stays in place.
            _samples = samples;
        }

        public bool Equals(IMetric other)
        {
            // A null other yields a null name, so the comparison is false whenever this metric has
            // a name.
            return Name == other?.Name && Provider == other.Provider;
        }

        /// <summary>
        /// Reference check first handles both-null and identical instances; otherwise defers to the
        /// value-based Equals.
        /// </summary>
        public static bool operator ==(MetricDefinition x, MetricDefinition y) => ReferenceEquals(x, y) || !ReferenceEquals(x, null) && x.Equals(y);

        public static bool operator !=(MetricDefinition x, MetricDefinition y) => ((x == y) == false);

        public override bool Equals(object obj)
        {
            return obj is IMetric && Equals((IMetric)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, keeping equal metrics in the same hash bucket.
            return Name.GetHashCode() * 17 ^ Provider.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class MetricExtensions
    {
        public static bool LastSampleSuppressed(this IMetric metric)
        {
            // Requires at least one sample, because Last throws InvalidOperationException on an
            // empty list.
            return metric.Samples.Last().IsWithdrawal;
        }
    }
}
