/*
 * Builds the FeedStore behind both the feed reader and writer, reading a catalogue entry from a
 * PermitStore and falling back to an empty store over Stream.Null when the entry is absent or
 * cannot be loaded. The constructor runs Load once, and Reader and Writer return the same
 * instance.
 */
using Lanbezo.Core.Exceptions;
using log4net;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace App
{
    [Export(typeof(IFeedSource))]
    internal sealed partial class FeedSource : IFeedSource
    {
        private FeedStore feedStore;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FeedSource()
        {
            // A failing Load is logged rather than rethrown, so the export is still created, with
            // feedStore left as Load last set it.
            try
            {
                Load();
            }
            catch (Exception ex)
            {
                ErrorLog.Write(LogManager.GetLogger(TypeFromHandle.Get(AppTypeHandle.Get())), ExceptionFormatter.Format(ex, StringTable.ReadString(9077), ""));
            }
        }

        public void Load()
        {
            var purecatResourceStream = new PermitStore(PluginHost.Invoke(AppSettings.ExportFolder, StringTable.ReadString(8430)), EmbeddedDataReader.ReadInt32(2828) != 0).Open(EntryKind.Catalogue, AppState.CatalogueName);

            if (purecatResourceStream != null)
            {
                try
                {
                    var catalogue = ResolveCatalogue(AppState.CatalogueName);
                    feedStore = new FeedStore(new PackedFeedStorage(purecatResourceStream, catalogue, (ulong)EmbeddedDataReader.ReadInt64(2832)));
                }
                catch (Exception ex)
                {
                    AppInfo.Log(ex, StringTable.ReadString(8803), "");
                    // Any failure resolving the catalogue or building the storage lands here, so a
                    // Load that returns normally leaves feedStore set.
                    feedStore = new FeedStore(new PackedFeedStorage(ResourceQuery.FromStream(Stream.Null), StringTable.ReadString(8862), (ulong)EmbeddedDataReader.ReadInt64(2840)));
                }
            }
            else
            {
                feedStore = new FeedStore(new PackedFeedStorage(ResourceQuery.FromStream(Stream.Null), StringTable.ReadString(8862), (ulong)EmbeddedDataReader.ReadInt64(2840)));
            }
        }

        public IFeedReader Reader => feedStore;

        public IFeedWriter Writer => feedStore;
    }
}
