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
        }
    }

    /// <summary>
    /// Catalogue ids. Primary and Secondary are 018's first two format ids; the other ids the
    /// program names (Product, Catalogue, All, Overlay, LocalId) have no value in the tree.
    /// </summary>
    internal static class EntryKind
    {
        public static Guid Primary => KnownFormats.PrimaryId;

        public static Guid Secondary => KnownFormats.SecondaryId;
    }
}
