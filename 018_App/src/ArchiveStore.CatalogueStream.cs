using System;
using System.IO;
using System.Xml;

namespace App;
public sealed partial class ArchiveStore
{
    /// <summary>
    /// Reads the catalogue id from the root element of the catalogue stream, then rewinds the
    /// stream so it can be stored from its start.
    /// </summary>
    private static Guid ReadGuidFromStream(Stream stream)
    {
        Guid guid;
        using (XmlReader rdr = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false }))
        {
            rdr.MoveToContent();
            guid = new Guid(rdr.GetAttribute(StringTable.Get(9845)));
        }
        stream.Seek(0L, SeekOrigin.Begin);
        return guid;
    }

    /// <summary>
    /// Checks that the catalogue in the stream carries the expected id and stores it in the cache
    /// under that id; timestamp is the stamp of the entry it replaces.
    /// </summary>
    private static void WriteEntry(FileCache index, Guid guid, Stream stream, DateTime? timestamp)
    {
        using (XmlReader rdr = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false }))
        {
            rdr.MoveToContent();
            ReadAssert(guid, rdr);
        }
        stream.Seek(0L, SeekOrigin.Begin);
        index.Save(guid, stream);
    }
}
