using System;

namespace App
{
    /// <summary>
    /// The catalogue cache (018's FileCache) and its catalogues (CellFactory) under the member
    /// names the catalogue service reads.
    /// </summary>
    internal static class CatalogueStoreExtensions
    {
        extension(FileCache store)
        {
            public bool IsCatalogueAvailable(Guid catalogueId) => store.Exists(catalogueId);

            public CellFactory GetSource(Guid catalogueId) => store.Get(catalogueId);
        }

        extension(CellFactory catalogue)
        {
            /// <summary>The catalogue's issue date: the date of its last update.</summary>
            public DateTime IssueDate => catalogue.UpdateDate;

            public DateTime LastUpdated => catalogue.UpdateDate;
        }
    }

    /// <summary>
    /// Catalogue ids. Primary and Secondary are 018's first two format ids. The other ids the
    /// program names (Product, Catalogue, Charts, Cell, Overlay, LocalId) have no value in the tree:
    /// reading one fails. All is the empty id: it stands for every id.
    /// </summary>
    internal static class EntryKind
    {
        public static Guid Primary => KnownFormats.PrimaryId;

        public static Guid Secondary => KnownFormats.SecondaryId;

        /// <summary>Not an id of its own: names every catalogue (the permit store's reset of all ids).</summary>
        public static Guid All => Guid.Empty;

        public static Guid Product => NotInTree(nameof(Product));

        public static Guid Catalogue => NotInTree(nameof(Catalogue));

        public static Guid Overlay => NotInTree(nameof(Overlay));

        public static Guid LocalId => NotInTree(nameof(LocalId));

        public static Guid Cell => NotInTree(nameof(Cell));

        public static Guid Charts => NotInTree(nameof(Charts));

        /// <summary>
        /// A mariner's folder in the cache is named after its catalogue id (018's FileCache2 keeps
        /// one folder per id); any other folder is the local one.
        /// </summary>
        public static Guid GetDBIDForMariner(string directory)
        {
            Guid id;
            return Guid.TryParse(System.IO.Path.GetFileName(directory.TrimEnd('\\', '/')), out id) ? id : LocalId;
        }

        private static Guid NotInTree(string name)
        {
            throw new NotSupportedException(string.Concat("The catalogue id EntryKind.", name, " is not in the tree."));
        }
    }
}
