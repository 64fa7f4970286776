using System.Collections.Generic;
using System.Linq;

namespace AutoUpdater
{
    /// <summary>
    /// Represents an event source that had a focus but is not underneath the mouse cursor.
    /// </summary>
    public sealed class CellSelection
    {
        /// <summary>
        /// Backing-field of the <see cref="SelectedCells"/> property.
        /// </summary>
        private readonly IEnumerable<string> selectedCells;

        /// <summary>
        /// Backing-field of the <see cref="IgnoredCells"/> property.
        /// </summary>
        private readonly IEnumerable<string> ignoredCells;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellSelection"/> class.
        /// </summary>
        public CellSelection()
            : this(new List<string>(), new List<string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellSelection"/> with the specified column codes.
        /// </summary>
        /// <param name="selectedCells">The codes of the targeted columns.</param>
        /// <param name="ignoredCells">The codes of the columns to ignore.</param>
        public CellSelection(IEnumerable<string> selectedCells, IEnumerable<string> ignoredCells)
        {
            // Codes present in both collections are kept only as selected.
            IEnumerable<string> intersectCodes = selectedCells.Intersect(ignoredCells);
            // Codes found in both lists are dropped from the ignored side only. For selected {A,B}
            // and ignored {B,C}, ignored becomes {C} while selected stays {A,B}.
            ignoredCells = ignoredCells.Except(intersectCodes);
            // Storing the codes
            this.selectedCells = selectedCells;
            // Both collections are kept as given, not copied: ignoredCells is a deferred LINQ
            // query over the caller's lists, so later changes to those lists show up on each
            // enumeration. Null arguments throw ArgumentNullException from Intersect.
            this.ignoredCells = ignoredCells;
        }

        /// <summary>
        /// Provides access to the column identifiers of the columns that were targeted by the event.
        /// </summary>
        public IEnumerable<string> SelectedCells
        {
            get
            {
                return selectedCells;
            }
        }

        /// <summary>
        /// If the event source gave up hittestability and geographical location, the columns underneath its coordinates will be stored in this collection.
        /// </summary>
        public IEnumerable<string> IgnoredCells
        {
            get
            {
                return ignoredCells;
            }
        }
    }
}
