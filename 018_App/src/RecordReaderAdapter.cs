// The index reader that NodeCache and PackageManifest call is 016's ISO 8211 reader: NodeCursor is
// its RecordReader, FileLayout the descriptive record (Tag), Node a data record (Package), Content
// its fields (EntryList) and ElementNode one field (BinaryDocument), whose subfields are StoredValues.
global using NodeCursor = Archive.RecordReader;
global using FileLayout = Archive.Tag;
global using Node = Archive.Package;
global using Content = Archive.EntryList;
global using ElementNode = Archive.BinaryDocument;

using Archive;

namespace App
{
    /// <summary>
    /// The members of 016's reader under the names that 018's callers use.
    /// </summary>
    internal static class RecordReaderAdapter
    {
        extension(RecordReader cursor)
        {
            internal Package ReadNext() => cursor.ReadRecord();
        }

        extension(Package node)
        {
            internal EntryList Content => node.Entries;
        }

        extension(EntryList fields)
        {
            internal BinaryDocument FindElement(string tag) => fields.FindByName(tag);
        }

        extension(BinaryDocument field)
        {
            internal StoredValue Child(string label) => field.GetItem(label);
        }

        extension(StoredValue value)
        {
            internal string AsText() => value.AsString();

            // StoredValue keeps, under the name IsNull, whether the subfield holds a value.
            internal bool IsDefined => value.IsNull;
        }
    }
}
