namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Matches metrics against the names listed in a document.
    /// </summary>
    internal sealed class SourceIndex : IEntryFilter
    {

        /// <summary>
        /// The listed names.
        /// </summary>
        private System.Collections.Generic.SortedSet<string> names = new System.Collections.Generic.SortedSet<string>();

        /// <summary>
        /// The source identifier; when empty, metrics of any source are matched.
        /// </summary>
        private System.Guid sourceId = System.Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceIndex"/> class.
        /// </summary>
        /// <param name="sourceId">The source identifier.</param>
        /// <param name="text">The document text.</param>
        public SourceIndex(System.Guid sourceId, string text)
        {
            this.sourceId = sourceId;
            DocumentPath container = DocumentPath.Parse(text);
            // The parsed names replace the empty set from the field initializer. Duplicates
            // collapse when the set is built, and later changes to the document do not reach the
            // filter.
            this.names = new System.Collections.Generic.SortedSet<string>(container.Items.Select(item => Holder48.Invoke(ref item).Name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceIndex"/> class.
        /// </summary>
        /// <param name="sourceId">The source identifier.</param>
        /// <param name="stream">The document stream.</param>
        public SourceIndex(System.Guid sourceId, System.IO.Stream stream)
        {
            this.sourceId = sourceId;
            DocumentPath container = DocumentPath.Load(stream);
            // This reads the stream during construction. The names are captured here, so the
            // stream is not needed after the constructor returns.
            this.names = new System.Collections.Generic.SortedSet<string>(container.Items.Select(item => Holder48.Invoke(ref item).Name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceIndex" /> class.
        /// </summary>
        /// <param name="sourceId">The source identifier.</param>
        /// <param name="document">The document.</param>
        public SourceIndex(System.Guid sourceId, DocumentPath document)
        {
            this.sourceId = sourceId;
            this.names = new System.Collections.Generic.SortedSet<string>(document.Items.Select(item => Holder48.Invoke(ref item).Name));
        }

        /// <summary>
        /// Determines whether the specified metric is listed.
        /// </summary>
        /// <param name="metric">The metric.</param>
        /// <returns>
        ///   <c>true</c> if the specified metric is listed; otherwise, <c>false</c>.
        /// </returns>
        bool IEntryFilter.Matches(IMetric metric)
        {
            // An empty source identifier turns off the source check, so entries from any provider
            // are tested against the names. Otherwise the provider must map to this exact
            // identifier.
            if (System.Guid.Empty == this.sourceId || StaticHolder68.Get(metric.Provider) == this.sourceId)
            {
                // The set uses the default string comparer, so matching is case- and
                // culture-sensitive. A name listed more than once counts only once.
                return this.names.Contains(Holder69.Get(metric.Name));
            }

            // Entries from another source never reach the name lookup. Their result comes only
            // from Constants.Get(524).
            return Constants.Get(524) != 0;
        }

    }
}
