namespace App
{
    public sealed class NodeCache
    {
        #region private members
        private readonly FileLayout layout;
        private readonly System.Collections.Generic.List<Node> nodes = new System.Collections.Generic.List<Node>();
        #endregion

        #region public members
        public NodeCache(NodeCursor cursor)
        {
            // The layout header is read first, before any record, so the loop below starts reading
            // at the first record in the cursor.
            layout = FeeHolder.ReadLayout(cursor);
            // Reads until ReadNext returns null; all records are loaded in the constructor.
            for (Node node = cursor.ReadNext(); node != null; node = cursor.ReadNext())
            {
                ListAdder.Add(nodes, node);
            }
        }

        public FileLayout Store
        {
            get
            {
                return layout;
            }
        }

        /// <summary>
        /// Builds one new PackageManifest per cached record, in stored order, on every call.
        /// </summary>
        internal System.Collections.Generic.List<PackageManifest> CreateViews()
        {
            var views = HotkeyBindingHolder.Create();
            foreach (var node in nodes)
            {
                StaticHolder71.Add(views, new PackageManifest(node));
            }
            return views;
        }
        #endregion
    }
}
