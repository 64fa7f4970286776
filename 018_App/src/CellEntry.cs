/*
 * Adapts a ChartCell to IPolicyVersion. The constructor resolves the matching IMetric once through
 * the factory, by the cell's name. Every other property reads the wrapped ChartCell again on each
 * access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App
{
    public sealed class CellEntry : IPolicyVersion
    {
        private ChartCell chartCell;

        private IMetric cell;

        public CellEntry(CellFactory factory, ChartCell chartCell)
        {
            this.chartCell = chartCell;
            // The lookup runs only here, so Cell keeps whatever the factory returned at
            // construction.
            this.cell = factory.FindItem(ChartCellName.Get(chartCell));
        }

        public IMetric Cell
        {
            get
            {
                return this.cell;
            }
        }

        public Revision VersionNumber
        {
            get
            {
                return this.chartCell.Edition;
            }
        }

        public bool IsBase
        {
            get
            {
                return this.chartCell.HasUpdateApplicationDate;
            }
        }

        /// <summary>
        /// A major edition number of zero marks a withdrawal, whatever the minor part is.
        /// </summary>
        public bool IsWithdrawal
        {
            get
            {
                return this.chartCell.Edition.Major == 0;
            }
        }

        public IReadOnlyList<FileEntry> Entries
        {
            get
            {
                FileEntry[] entries = new FileEntry[1];
                // Each call builds one FileEntry whose size is the summed byte length of all files
                // in FileNames, so the file system is read every time. An empty list gives a size
                // of 0, and FileInfo.Length throws if a listed file is missing.
                entries[0] = new FileEntry(global::StringTable.c810e86b880f25c0d5190962e6690176b(1), this.chartCell.FileNames.Select(path => new FileInfo(path)).Sum(file => file.Length));
                return Array.AsReadOnly(entries);
            }
        }

        public DateTime? IssueDate
        {
            get
            {
                // Unlike ApplicationDate, this always returns a value.
                return new DateTime?(ChartCellIssueDate.Get(this.chartCell));
            }
        }

        public DateTime? ApplicationDate
        {
            get
            {
                return ChartCellUpdateDate.Get(this.chartCell);
            }
        }
    }
}
