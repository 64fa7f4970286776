using Zalvedor.Core.Enc.Exchange;
using Microsoft.Extensions.FileProviders;
using Support;
using System;
using System.IO;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A units code.
    /// </summary>
    public readonly struct Units
    {
        /// <summary>
        /// Returns the unit number.
        /// </summary>
        public uint Code => code;

        /// <summary>
        /// Only code 1 counts as valid; every other value is kept as given but reports the other
        /// name.
        /// </summary>
        private readonly uint code;

        /// <summary>
        /// Returns whether it is a valid code.
        /// </summary>
        public bool IsValid => code == 1u;

        /// <summary>
        /// Constuctor.
        /// </summary>
        public Units(uint code)
        {
            this.code = code;
        }

        /// <summary>
        /// Returns the name of the units.
        /// </summary>
        public string Name => code == 1u ? StringTable.GetString(13921) :
            StringTable.GetString(762);

    }

    /// <summary>
    /// An update file of a catalog.
    /// </summary>
    public readonly struct UpdateFile
    {
        /// <summary>
        /// Returns the cell name.
        /// </summary>
        public string CellName => cellName;

        internal int Ext => ext;

        private readonly string cellName;
        private readonly int ext;
        private readonly IFileProvider provider;
        private readonly string subPath;

        private IFileProvider Provider => provider;
        private string SubPath => subPath;
        private readonly FileVersion version;

        public UpdateFile(IFileProvider provider, string subPath, FileVersion version)
        {
            this.provider = provider;
            this.subPath = subPath;
            this.version = version;
            var fileName = Path.GetFileName(subPath);
            cellName = Path.GetFileNameWithoutExtension(fileName);
            // The extension must hold at least one character after the dot, else Substring(1)
            // throws; a name with no extension throws here, and a non-numeric one such as ".abc"
            // makes int.Parse throw FormatException.
            var es = Path.GetExtension(fileName).Substring(1);
            // For a file name like "CELL0001.003" this gives cellName "CELL0001" and ext 3.
            ext = int.Parse(es);
        }

        /// <summary>
        /// Returns a new file info from the given sibling file name.
        /// </summary>
        public IFileInfo GetSibling(string fileName) => Provider.GetFileInfo(
            Path.GetDirectoryName(SubPath) + StringTable.GetString(266) + fileName);

        /// <summary>
        /// Returns the file information of the file.
        /// </summary>
        public IFileInfo File => Provider.GetFileInfo(subPath);

        /// <summary>
        /// Returns the file information of the signature file.
        /// </summary>
        public IFileInfo SignatureFile => Provider.GetFileInfo(
            CellsOnDisk.GetSignatureFileName(subPath));

        /// <summary>
        /// Returns the version of this file.
        /// </summary>
        public FileVersion Version => version;


        /// <summary>
        /// Returns a string representation of this struct.
        /// </summary>
        public override string ToString() => string.Format(
            StringTable.GetString(595), File.PhysicalPath ?? File.Name, Version);

        internal static UpdateFile FromCatalogEntry(
            IFileProvider provider, string subPath, CatalogEntry c)
        {
            // Without DSID information the version stays default rather than failing.
            FileVersion version = default;
            var ds = c.GetDsidInformation();
            if (ds.HasInformation)
            {
                version = new FileVersion(
                    ds.Profile, new CellVersion(ds.Edtn, ds.Updn));
            }

            // prefix the catalog file with the sub path, if any
            // CATALOG.031 writes its paths with backslashes; file providers take forward slashes.
            var file = c.File.Replace('\\', '/');
            var newSubPath = string.IsNullOrEmpty(subPath) ? file :
                subPath + StringTable.GetString(266) + file;


            // An empty or null sub path leaves the catalog file name as the whole path.
            return new UpdateFile(provider, newSubPath, version);
        }
    }

    /// <summary>
    /// Reports update progress.
    /// </summary>
    public struct UpdateProgress
    {
        /// <summary>
        /// Kept as a field rather than an auto-property so that it can be passed by reference to
        /// Interlocked.Increment.
        /// </summary>
        private int cellsInstalled;

        /// <summary>
        /// Returns whether progression is indeterminate.
        /// </summary>
        public bool Indeterminate => !Determinate;

        /// <summary>
        /// Returns whether progess is determinate.
        /// </summary>
        public bool Determinate { get; private set; }

        /// <summary>
        /// Returns the total number of cells to install.
        /// </summary>
        public int TotalCellsToInstall { get; private set; }

        /// <summary>
        /// Returns the number of cells installed.
        /// </summary>
        public int CellsInstalled => cellsInstalled;

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="total">Total cells to install</param>
        public UpdateProgress(int total)
        {
            // A default-constructed value is indeterminate with a total of zero; only this
            // constructor makes progress determinate.
            Determinate = true;
            TotalCellsToInstall = total;
            cellsInstalled = 0;
        }

        /// <summary>
        /// Reports the current progress and increments the number of installed cells.
        /// </summary>
        /// <param name="progress">The progress receiver, may be null.</param>
        public void ReportAndIncrement(IProgress<UpdateProgress> progress)
        {
            progress?.Report(this);
            // The report is sent before the increment, so the first report shows zero cells
            // installed; the increment is atomic, but a copy of this struct keeps its own count.
            System.Threading.Interlocked.Increment(ref cellsInstalled);
        }
    }
}
