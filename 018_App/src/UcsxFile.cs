namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using smv = System.Collections.Generic.IReadOnlyList<FileEntry>;

    /// <summary>
    /// Wraps one chart cell and exposes its edition, dates and files through IPolicyVersion.
    /// </summary>
    public sealed class CellUpdate : IPolicyVersion
    {
        private ChartCell _chartCell;
        private IMetric _cell;

        public CellUpdate(CellFactory cellFactory, ChartCell chartCell)
        {
            _chartCell = chartCell;
            // The cell is looked up by the chart cell's name once, at construction, so later reads
            // of Cell return this same object.
            _cell = cellFactory.FindItem(chartCell.CellName);
        }

        /// <summary>
        /// Gets the cell
        /// </summary>
        /// <value>
        /// The cell.
        /// </value>
        public IMetric Cell => _cell;

        /// <summary>
        /// Latest version number
        /// </summary>
        public Revision VersionNumber => _chartCell.Edition;
        
        /// <summary>
        /// True if the most relevant is a base version
        /// </summary>
        public bool IsBase => _chartCell.HasUpdateApplicationDate;
        
        /// <summary>
        /// True if the most relevant is withdrawn
        /// </summary>
        public bool IsWithdrawal => _chartCell.IsWithdrawal ?? false;
        
        /// <summary>
        /// The files of the update with their total size
        /// </summary>
        public smv Entries
        {
            get
            {
                var entries = new FileEntry[1];
                // All of the cell's files are reported as one entry whose size is the sum of their
                // lengths, so three files of 10, 20 and 30 bytes give one entry of 60 bytes.
                // FileInfo.Length throws if a listed file does not exist, and an empty file list
                // gives a size of 0.
                entries[0] = new FileEntry(StringTable.Get(1), _chartCell.FileNames.Select(x => new FileInfo(x)).Sum(x => x.Length));
                return entries.ToList().AsReadOnly();
            }
        }
        
        /// <summary>
        /// Issue date
        /// </summary>
        public DateTime? IssueDate => _chartCell.IssueDate;
        
        /// <summary>
        /// Application date
        /// </summary>
        public DateTime? ApplicationDate => _chartCell.UADT;
    }


    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
