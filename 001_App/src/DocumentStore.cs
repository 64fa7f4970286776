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
    /// Keeps item records in memory and in an XML file under AppSettings.TemplateFolder, and
    /// publishes an ItemsChangedEvent after each change.
    /// </summary>
    [Export(typeof(IDocumentStore))]
    public sealed class DocumentStore : IDocumentStore
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Guards the list and the file together. Events are published after the lock is released,
        /// so subscriber code never runs while it is held.
        /// </summary>
        private object syncRoot = new object();
        private List<DocumentItem> items;

        [ImportingConstructor]
        public DocumentStore(IEventAggregator aggregator) 
        {
            // A missing aggregator fails here rather than at the first publish.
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
                    return StaticHolder138.Invoke(new List<DocumentItem>(items));
                }
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                HelpIndex.Invoke(items);
                SingletonHolder020.Invoke(AppSettings.TemplateFolder);
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Cleared = true });
            
        }

        /// <summary>
        /// isNew only travels with the event; it does not change what is written.
        /// </summary>
        public void Add(DocumentItem item, bool isNew)
        {
            lock (syncRoot)
            {
                StateHolder043.Invoke(items, item);
                XName name = InstanceHolder126.Invoke(StringTable.ReadString(3361));
                object[] attributes = new object[4];
                // These attribute names come from the same string entries Reload reads back, so
                // changing one side alone loses that field on reload.
                attributes[0] = SharedHolder091.Invoke(InstanceHolder126.Invoke(StringTable.ReadString(9126)), StaticInstanceHolder59.Invoke(item));
                attributes[1] = SharedHolder091.Invoke(InstanceHolder126.Invoke(StringTable.ReadString(9137)), SingletonHolder0852.Invoke(item));
                attributes[2] = SharedHolder091.Invoke(InstanceHolder126.Invoke(StringTable.ReadString(9152)), StateHolder129.Invoke(item));
            
                XElement xe = LicenseValidator.Invoke(name, attributes);
                // Each add writes one more element to the file, leaving sibling elements with no
                // single root, which is why Reload reads it as a fragment.
                InstanceHolder137.Invoke(AppSettings.TemplateFolder, SingletonHolder050.Invoke(StaticHolder143.Invoke(xe, SaveOptions.OmitDuplicateNamespaces), StringTable.ReadString(3108)));
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Item = item, IsNew = isNew });
        
        }

        /// <summary>
        /// When the check on the template folder fails, the list stays as it is and no event is
        /// published.
        /// </summary>
        public void Reload()
        {
            if (!StaticHolder128.Invoke(AppSettings.TemplateFolder))
                return;

            lock (syncRoot)
            {
                var settings = SingletonHolder097.Invoke();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                using (var reader = SingletonHolder106.Invoke(AppSettings.TemplateFolder, settings))
                {
                    var ss = new List<DocumentItem>();
                    while (StateHolder089.Invoke(reader))
                    {
                        if (SingletonHolder001.Invoke(reader) == XmlNodeType.Element)
                        {
                            // Elements with any other name are skipped.
                            if (SingletonHolder0552.Invoke(InstanceHolder060.Invoke(reader), StringTable.ReadString(3361)))
                            {
                                // XNode.ReadFrom consumes the whole element and moves the reader
                                // past its end tag.
                                var xe = XElementCaster.AsXElement(XNode.ReadFrom(reader));
                                if (xe != null)
                                {
                                    var x = new DocumentItem();
                                    // A missing attribute leaves that field at its default instead
                                    // of dropping the item.
                                    var xp = StaticHolder107.Invoke(xe, InstanceHolder126.Invoke(StringTable.ReadString(9126)));
                                    if (xp != null) ThrottleController.Invoke(x, StaticHolder084.Invoke(xp));
                
                                    var xn = StaticHolder107.Invoke(xe, InstanceHolder126.Invoke(StringTable.ReadString(9137)));
                                    if (xn != null) SingletonHolder0982.Invoke(x, StaticHolder084.Invoke(xn));
                
                                    var xd = StaticHolder107.Invoke(xe, InstanceHolder126.Invoke(StringTable.ReadString(9152)));
                                    if (xd != null) SingletonHolder119.Invoke(x, StaticHolder084.Invoke(xd));
                
                                    StateHolder043.Invoke(ss, x);
                                }
                            }
                        }
                    }
                    // items is untouched until the whole file has been read, so an exception while
                    // reading keeps the current list and publishes no event.
                    StaticHolder005.Invoke(items, ss);
                }
            }
            eventAggregator.GetEvent<ItemsChangedEvent>().Publish(new LogChange() { Reloaded = true });
        }
    }
}
