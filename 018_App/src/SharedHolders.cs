/*
 * Each holder exposes one static field, so a file store, an XML document and a metric definition
 * are shared process-wide.
 */
using System.Xml;

namespace App
{
    internal sealed class SourceHolder
    {
        internal static IFileStore Source;
    }

    internal sealed class XmlHolder
    {
        internal static XmlDocument Document;
    }

    internal sealed class DocumentHolder
    {
        internal static MetricDefinition Loader;
    }
}
