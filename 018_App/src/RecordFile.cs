/*
 * Collects package manifests in memory and writes them all as one archive to a stream. Add only
 * appends, so Save emits entries in insertion order. Each manifest becomes one archive entry with
 * a fixed key/value pair, a running offset, and the manifest's fields. Nothing reaches the stream
 * until WriteTo runs after every entry is built.
 */
using System.IO;
using System.Collections.Generic;

namespace App
{
    internal sealed class RecordFile
    {
        static readonly global::Archive.Tag DefaultLayout;
        static readonly global::Archive.Tag AlternateLayout;
        /// <summary>
        /// Duplicates are kept; an empty list still reaches WriteTo with no entries.
        /// </summary>
        List<PackageManifest> manifests = new List<PackageManifest>();

        public void Add(PackageManifest manifest)
        {
            manifests.Add(manifest);
        }

        public void Save(Stream stream)
        {
            using (BinaryWriter writer = BinaryWriterFactory.Create(stream, TextEncodingUtf8.Read(), Constants.Get(2076) != 0))
            {
                global::Archive.ArchiveWriter serializer = new global::Archive.ArchiveWriter(DefaultLayout);
                // Entry n (counting from zero) gets this start plus n times the step added below,
                // wrapping if uint overflows unchecked.
                uint offset = (uint)Constants.Get(2080);
                foreach (PackageManifest manifest in manifests)
                {
                    global::Archive.ArchiveBuilder record = serializer.AddEntry().Named(StringTable.Get(3045));
                    record = record.SetValue(StringTable.Get(7095), StringTable.Get(7104));
                    string offsetKey = StringTable.Get(7109);
                    // Written before the increment, so the first entry gets the unmodified start.
                    global::Archive.ArchiveBuilder withOffset = record.SetValue(offsetKey, offset);
                    offset += (uint)Constants.Get(2084);
                    record = withOffset.SetValue(StringTable.Get(3054), manifest.Identifier).SetValue(StringTable.Get(3063), manifest.Title).SetValue(StringTable.Get(3072), manifest.Summary).SetValue(StringTable.Get(3081), manifest.Publisher).SetValue(StringTable.Get(3117), manifest.MinimumValue).SetValue(StringTable.Get(3126), manifest.MaximumValue).SetValue(StringTable.Get(3108), manifest.StepValue).SetValue(StringTable.Get(3135), manifest.OffsetValue).SetValue(StringTable.Get(3090), manifest.Category).SetValue(StringTable.Get(3099), manifest.Keywords);
                }
                // Runs inside the using block so output goes through the writer before it is
                // disposed.
                serializer.WriteTo(writer);
            }
        }
    }
}
