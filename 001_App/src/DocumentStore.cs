/*
 * Holds document items in a list guarded by one lock and mirrors them to the file at
 * AppSettings.DocumentStoreFile, which grows by one XML element per added item. Add appends to
 * both the list and the file, Clear empties both, and Reload parses the file's elements back into
 * the list. Each of the three publishes an ItemsChangedEvent whose LogChange says what happened,
 * and does so only after leaving the lock.
 */
using log4net;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Xml;
using System.Xml.Linq;

namespace App
{
    /// <summary>
    /// Keeps item records in memory and in an XML file under AppSettings.DocumentStoreFile, and
    /// publishes an ItemsChangedEvent after each change.
    /// </summary>
    [Export(typeof(IDocumentStore))]
    public sealed class DocumentStore : IDocumentStore
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Guards both items and the file; every member that reads or changes either one takes it.
        /// </summary>
        private object syncRoot = new object();
        private List<DocumentItem> items;

        [ImportingConstructor]
        public DocumentStore(IEventAggregator aggregator) 
        {
            // A null aggregator is rejected at once, since every change later publishes through
            // it.
            if (aggregator == null) throw new ArgumentNullException(StringTable.ReadString(6074));
            eventAggregator = aggregator;
            items = new List<DocumentItem>();
        }

        public IEnumerable<DocumentItem> Items 
        {
            get
            {
                lock (syncRoot)
                {
                    // The list is copied inside the lock, so callers get a snapshot that later
                    // Add, Clear or Reload calls do not alter.
                    return ReadOnlyDocuments.Of(new List<DocumentItem>(items));
                }
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                DocumentListClear.Clear(items);
                // Deleting the file along with the list keeps a later Reload from bringing the
                // cleared items back.
                FileRemoval.Delete(AppSettings.DocumentStoreFile);
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Cleared = true });
            
        }

        public void Add(DocumentItem item, bool isNew)
        {
            lock (syncRoot)
            {
                ListAppend.Add(items, item);
                XName name = XmlNames.Get(StringTable.ReadString(3361));
                object[] attributes = new object[4];
                attributes[0] = ElementFactory.Create(XmlNames.Get(StringTable.ReadString(9126)), DocumentTimestamp.Get(item));
                attributes[1] = ElementFactory.Create(XmlNames.Get(StringTable.ReadString(9137)), DocumentMessage.Get(item));
                attributes[2] = ElementFactory.Create(XmlNames.Get(StringTable.ReadString(9152)), DocumentLogFile.Get(item));
            
                // Only the timestamp, message and log file are written as child elements; isNew is
                // not stored and reaches subscribers only through the event.
                XElement xe = ElementArrayFactory.Create(name, attributes);
                // Each element's text is appended with a trailing separator string, so the file
                // holds a run of top-level elements with no single root.
                FileAppend.AppendAllText(AppSettings.DocumentStoreFile, TextAndRegistry.Concat(ElementXmlText.Get(xe, SaveOptions.OmitDuplicateNamespaces), StringTable.ReadString(3108)));
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Item = item, IsNew = isNew });
        
        }

        public void Reload()
        {
            // With no file there is nothing to read, and no event is published.
            if (!FileCheck.Exists(AppSettings.DocumentStoreFile))
                return;

            lock (syncRoot)
            {
                var settings = ReaderSettingsFactory.Create();
                // Fragment conformance lets the reader accept the file's several top-level
                // elements, which a document-level reader would reject.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                using (var reader = XmlReaderFactory.Create(AppSettings.DocumentStoreFile, settings))
                {
                    var ss = new List<DocumentItem>();
                    while (ReaderStep.Read(reader))
                    {
                        if (ReaderNodeType.Get(reader) == XmlNodeType.Element)
                        {
                            if (TextEquality.Equal(ReaderNodeName.Get(reader), StringTable.ReadString(3361)))
                            {
                                var xe = XElementCaster.AsXElement(XNode.ReadFrom(reader));
                                if (xe != null)
                                {
                                    var x = new DocumentItem();
                                    var xp = ChildElement.Get(xe, XmlNames.Get(StringTable.ReadString(9126)));
                                    // A missing child element leaves that property at its
                                    // DocumentItem default instead of failing the record.
                                    if (xp != null) TimestampSetter.SetFromXml(x, ElementValue.Get(xp));
                
                                    var xn = ChildElement.Get(xe, XmlNames.Get(StringTable.ReadString(9137)));
                                    if (xn != null) MessageSetter.Set(x, ElementValue.Get(xn));
                
                                    var xd = ChildElement.Get(xe, XmlNames.Get(StringTable.ReadString(9152)));
                                    if (xd != null) LogFileSetter.Set(x, ElementValue.Get(xd));
                
                                    ListAppend.Add(ss, x);
                                }
                            }
                        }
                    }
                    // Parsed items are collected first and added in one step, so an exception
                    // thrown midway leaves items untouched; they go after any items already in
                    // memory.
                    ListExtend.AddRange(items, ss);
                }
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Reloaded = true });
        }
    }
}
