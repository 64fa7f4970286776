namespace AutoUpdater
{
    /// <summary>
    /// Holds the currently selected feature and cells.
    /// </summary>
    public interface ISelectionContext
    {
        /// <summary>
        /// Both selections are settable and held independently of each other.
        /// </summary>
        Feature SelectedFeature { get; set; }

        CellSelection SelectedCells { get; set; }
    }
}
