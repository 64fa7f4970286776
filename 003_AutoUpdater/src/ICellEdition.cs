using System;

namespace AutoUpdater
{
    /// <summary>
    /// Describes one edition or update of a chart cell.
    /// </summary>
    public interface ICellEdition
    {
        /// <summary>
        /// IsBase tells a base edition apart from its updates; Parent links the edition to its
        /// cell.
        /// </summary>
        EditionNumber VersionNumber { get; set; }

        DateTime? IssueDate { get; set; }

        bool IsBase { get; set; }

        ICellAcquisitionInfo Provenance { get; set; }

        ChartCell Parent { get; set; }

        string Title { get; }

        string Description { get; }
    }
}
