using System.Linq;

namespace App
{
    /// <summary>Finds the held edition of a cell (AppInfo.EditionSource).</summary>
    public interface IEditionLookup
    {
        HeldEdition Lookup(string cellName);
    }

    /// <summary>The edition of a held cell; null when the cell is not held.</summary>
    public sealed class HeldEdition
    {
        public HeldEdition(EditionNumber edition)
        {
            Edition = edition;
        }

        public EditionNumber Edition { get; private set; }
    }

    internal static class EditionNumberExtensions
    {
        extension(EditionNumber edition)
        {
            public bool HasValue => edition != null;
        }
    }
}
