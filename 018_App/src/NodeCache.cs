/*
 * Reads nodes from a cursor once, at construction, and keeps them with the cursor's layout; later
 * calls wrap each cached node in a new PackageManifest.
 */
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
            layout = CursorLayout.Get(cursor);
            // Reading stops at the first null node, so an empty cursor leaves the cache empty.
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
        /// Creates one new manifest per cached node, in cache order, on each call.
        /// </summary>
        internal System.Collections.Generic.List<PackageManifest> CreateViews()
        {
            var views = ManifestListFactory.Create();
            foreach (var node in nodes)
            {
                ManifestListAdder.Add(views, new PackageManifest(node));
            }
            return views;
        }
        #endregion
    }
}
