using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace App
{
    /// <summary>
    /// The local permit store: one XML file holding, per catalogue (or entry kind) id, its permit
    /// document (018's <see cref="PermitDocument"/>) and the permit file of each of its permits
    /// (S-63 PERMIT.TXT text, 018's <see cref="DocumentPath"/>). 018's FileSyncService fills it
    /// through <see cref="IFileStore"/>.
    /// </summary>
    public sealed class PermitStore : IFileStore
    {
        private const string RootName = "permits";
        private const string CatalogueName = "catalogue";
        private const string PermitName = "permit";
        private const string IdName = "id";
        private const string NameName = "name";

        private readonly object sync = new object();

        public PermitStore(string path, bool fullRefresh)
        {
            Location = path;
            FullRefresh = fullRefresh;
        }

        /// <summary>The store's file.</summary>
        public string Location { get; private set; }

        public string RootDirectory
        {
            get { return Path.GetDirectoryName(Location); }
        }

        public bool FullRefresh { get; private set; }

        public PermitDocument GetDocument(Guid id)
        {
            lock (sync)
            {
                XElement catalogue = FindCatalogue(Load(), id);
                XElement document = catalogue == null ? null : catalogue.Elements().FirstOrDefault(element => element.Name != PermitName);
                return document == null ? null : PermitDocument.Load(document);
            }
        }

        /// <summary>Adds or replaces the permit of the record and its permit file.</summary>
        public PermitDocument ImportDocument(Guid id, Permit record, DocumentPath path)
        {
            lock (sync)
            {
                PermitDocument document = GetDocument(id) ?? new PermitDocument();
                document.Permits.RemoveAll(permit => permit.NiceName == record.NiceName);
                document.Permits.Add(record);
                if (record.UpdateDate > document.LastUpdate)
                    document.LastUpdate = record.UpdateDate;

                XElement root = Load();
                XElement catalogue = GetOrAddCatalogue(root, id);
                catalogue.Elements(PermitName).Where(element => (string)element.Attribute(NameName) == record.NiceName).Remove();
                catalogue.Add(new XElement(PermitName, new XAttribute(NameName, record.NiceName), path.Serialize()));
                ReplaceDocument(catalogue, document);
                Save(root);
                return document;
            }
        }

        public Task RemoveAsync(Guid id, string name)
        {
            lock (sync)
            {
                XElement root = Load();
                XElement catalogue = FindCatalogue(root, id);
                if (catalogue != null)
                {
                    catalogue.Elements(PermitName).Where(element => (string)element.Attribute(NameName) == name).Remove();
                    PermitDocument document = GetDocument(id);
                    if (document != null)
                    {
                        document.Permits.RemoveAll(permit => permit.NiceName == name);
                        ReplaceDocument(catalogue, document);
                    }
                    Save(root);
                }
            }

            return Task.CompletedTask;
        }

        public void SaveDocument(Guid id, PermitDocument document)
        {
            lock (sync)
            {
                XElement root = Load();
                ReplaceDocument(GetOrAddCatalogue(root, id), document);
                Save(root);
            }
        }

        /// <summary>The permits of a catalogue, or null when the store holds none for it.</summary>
        public EntryCollection GetEntries(Guid id)
        {
            PermitDocument document = GetDocument(id);
            if (document == null)
                return null;

            return new EntryCollection(document.Permits.Select(permit => ToEntry(FindQuery(id, permit.NiceName))).Where(entry => entry != null));
        }

        /// <summary>The permit of the named product in a catalogue, or null.</summary>
        public ResourceQuery FindQuery(Guid id, string name)
        {
            lock (sync)
            {
                PermitDocument document = GetDocument(id);
                Permit record = document == null ? null : document.Permits.FirstOrDefault(permit => permit.NiceName == name);
                if (record == null)
                    return null;

                XElement file = FindCatalogue(Load(), id).Elements(PermitName).FirstOrDefault(element => (string)element.Attribute(NameName) == name);
                return new ResourceQuery(name, record, file == null ? null : DocumentPath.Parse(file.Value));
            }
        }

        public ResourceQuery FindEntry(Guid id, string name)
        {
            return FindQuery(id, name);
        }

        public EntryCollection Find(Guid id)
        {
            return GetEntries(id);
        }

        public ResourceQuery FindMatch(Guid id, string name)
        {
            return FindQuery(id, name);
        }

        public EntryCollection OfKind(Guid id)
        {
            return GetEntries(id) ?? new EntryCollection(Enumerable.Empty<EntryItem>());
        }

        /// <summary>The stored permit file of the named entry as a stream, or null.</summary>
        public ResourceQuery Open(Guid id, string name)
        {
            lock (sync)
            {
                XElement catalogue = FindCatalogue(Load(), id);
                XElement file = catalogue == null ? null : catalogue.Elements(PermitName).FirstOrDefault(element => (string)element.Attribute(NameName) == name);
                return file == null ? null : ResourceQuery.FromStream(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(file.Value)));
            }
        }

        /// <summary>Removes the permits of one id, or of every id when given <see cref="EntryKind.All"/>.</summary>
        public void Reset(Guid id)
        {
            lock (sync)
            {
                XElement root = Load();
                if (id == EntryKind.All)
                    root.RemoveNodes();
                else
                    root.Elements(CatalogueName).Where(element => (Guid)element.Attribute(IdName) == id).Remove();
                Save(root);
            }
        }

        private static EntryItem ToEntry(ResourceQuery query)
        {
            if (query == null)
                return null;

            var entry = new EntryItem();
            entry.Id = query.Name;
            entry.Name = query.Name;
            entry.Item = query.Name;
            entry.Title = query.Name;
            entry.Description = query.Record.UserPermit;
            entry.ActivationDate = query.Record.UpdateDate;
            entry.ExpiryDate = query.ExpiryDate;
            return entry;
        }

        private XElement Load()
        {
            if (!File.Exists(Location))
                return new XElement(RootName);

            return XElement.Load(Location);
        }

        private void Save(XElement root)
        {
            Directory.CreateDirectory(RootDirectory);
            root.Save(Location);
        }

        private static XElement FindCatalogue(XElement root, Guid id)
        {
            return root.Elements(CatalogueName).FirstOrDefault(element => (Guid)element.Attribute(IdName) == id);
        }

        private static XElement GetOrAddCatalogue(XElement root, Guid id)
        {
            XElement catalogue = FindCatalogue(root, id);
            if (catalogue == null)
            {
                catalogue = new XElement(CatalogueName, new XAttribute(IdName, id));
                root.Add(catalogue);
            }

            return catalogue;
        }

        private static void ReplaceDocument(XElement catalogue, PermitDocument document)
        {
            catalogue.Elements().Where(element => element.Name != PermitName).Remove();
            catalogue.AddFirst(document.ToXElement());
        }
    }

    /// <summary>The permits of one catalogue as entries.</summary>
    public sealed class EntryCollection
    {
        public EntryCollection(IEnumerable<EntryItem> items)
        {
            Instances = items.ToList();
        }

        public List<EntryItem> Instances { get; private set; }

        public IEnumerable<EntryItem> Items
        {
            get { return Instances; }
        }
    }

    /// <summary>
    /// One permit of the store: its record, its permit file, and the cells the file permits; or a
    /// plain stream of stored content.
    /// </summary>
    public sealed class ResourceQuery : IEntryFilter
    {
        private readonly Stream stream;

        public ResourceQuery(string name, Permit record, DocumentPath document)
        {
            Name = name;
            Record = record;
            Document = document;
        }

        private ResourceQuery(Stream stream)
        {
            this.stream = stream;
        }

        public static ResourceQuery FromStream(Stream stream)
        {
            return new ResourceQuery(stream);
        }

        public string Name { get; private set; }

        public Permit Record { get; private set; }

        public DocumentPath Document { get; private set; }

        public Stream Stream
        {
            get { return stream; }
        }

        /// <summary>The permits of this query, as the filter of licensed cells.</summary>
        public IEntryFilter Registry
        {
            get { return this; }
        }

        /// <summary>The latest expiry of the permitted cells; MaxValue when no cell carries one.</summary>
        public DateTime ExpiryDate
        {
            get
            {
                if (Document == null)
                    return DateTime.MaxValue;

                return Document.Items.Select(item => item.Cell == null ? null : item.Cell.ExpiryDate).Where(date => date.HasValue).Select(date => date.Value).DefaultIfEmpty(DateTime.MaxValue).Max();
            }
        }

        /// <summary>The permit's version: the date of its last update.</summary>
        public string GetVersion()
        {
            return Record == null ? string.Empty : Record.UpdateDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A cell is licensed when the permit file holds an unexpired permit for it.</summary>
        public bool Matches(IMetric metric)
        {
            if (Document == null || metric == null)
                return false;

            return Document.Items.Any(item => item.Cell != null && item.Cell.Name == metric.Name && item.Cell.ExpiryDate.HasValue && item.Cell.ExpiryDate.Value >= DateTime.Today);
        }
    }
}
