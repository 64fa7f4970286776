#region Using Directives

using Zalvedor.Core.Enc.Iso8211;
using Zalvedor.Core.Enc.ProductSpecifications;
using Zalvedor.Core.Enc.Structures;
using Microsoft.Extensions.FileProviders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion Using Directives

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A Cell is the main container class for ENC data.
    /// </summary>
    public class Cell : CellBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="Cell"/> using <see cref="ProductSpecificationLocator.Default"/>
        /// and the given <see cref="S57Store"/>.
        /// </summary>
        /// <param name="store"></param>
        public Cell(S57Store store)
            : this(ProductSpecificationLocator.Default, store)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="Cell"/> using the given <see cref="IProductSpecificationLocator"/>
        /// and the given <see cref="S57Store"/>.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="store"></param>
        public Cell(IProductSpecificationLocator locator, S57Store store)
            : this(locator.GetProductSpecification(store.Identification), store)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="Cell"/> using the given <see cref="IS57ProductSpecification"/>
        /// and the given <see cref="S57Store"/>.
        /// </summary>
        /// <param name="prsp"></param>
        /// <param name="store"></param>
        public Cell(IS57ProductSpecification prsp, S57Store store)
            : base(prsp, store)
        {
        }

        /// <summary>
        /// Gets a collection of features from the dataset.
        /// </summary>
        /// <returns>Depending on the size of the dataset, this may not be lazily loaded</returns>
        public IEnumerable<CellFeature> GetFeatures()
        {
            // Select is deferred, so each enumeration builds new CellFeature wrappers over the
            // dataset's features. Each one is tied to this cell.
            return DataSet.GetFeatures().Select(x => new CellFeature(this, in x));
        }

        /// <summary>
        /// Gets a CellFeature from the dataset based on the supplied Name. This name must be unique.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public CellFeature GetFeature(Name name)
        {
            // The dataset looks up the feature by name, and the result is wrapped so it refers
            // back to this cell.
            return new CellFeature(this, in DataSet.GetFeature(name));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Identity.ToString();
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of updates using
        /// <see cref="ProductSpecificationLocator.Default"/>.
        /// </summary>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(CellUpdateSet updates)
        {
            return Load(ProductSpecificationLocator.Default, updates);
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of updates using
        /// the given <see cref="IProductSpecificationLocator"/>.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, CellUpdateSet updates)
        {
            // Entries are applied in the order the CellUpdateSet lists them, each read from a new
            // stream created from its file.
            return Load(locator, updates.Updates, x => Iso8211File.OpenRead(x.File.CreateReadStream()));
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of files using
        /// <see cref="ProductSpecificationLocator.Default"/>. The convention for the ENC update naming
        /// is that the first file in the list is the primary file and all subsequence files (max 999) are
        /// update files.
        /// </summary>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(params string[] updates)
        {
            return Load(ProductSpecificationLocator.Default, updates);
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of files using
        /// the given <see cref="IProductSpecificationLocator"/>. The convention for the ENC update naming
        /// is that the first file in the list is the primary file and all subsequence files (max 999) are
        /// update files.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, params string[] updates)
        {
            return Load(locator, updates, Iso8211File.OpenRead);
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of files using
        /// <see cref="ProductSpecificationLocator.Default"/>. The convention for the ENC update naming
        /// is that the first file in the list is the primary file and all subsequence files (max 999) are
        /// update files.
        /// </summary>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(params IFileInfo[] updates)
        {
            return Load(ProductSpecificationLocator.Default, updates);
        }

        /// <summary>
        /// Creates a new of instance of <see cref="Cell"/> loaded with the given list of files using
        /// the given <see cref="IProductSpecificationLocator"/>. The convention for the ENC update naming
        /// is that the first file in the list is the primary file and all subsequence files (max 999) are
        /// update files.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, params IFileInfo[] updates)
        {
            // A new read stream is created from each file and wrapped as an ISO 8211 file, in
            // array order.
            return Load(locator, updates, x => Iso8211File.OpenRead(x.CreateReadStream()));
        }

        /// <summary>
        /// Loads a base file (S-57) and all of its updates up through the given
        /// "nLastUpdate" parameter considering that the base file naming convention
        /// is ENC_ROOT which has 8 text characters followed by the extension pattern
        /// of XXXA or XXXZZ. You MUST point this to the ENC_ROOT folder otherwise the
        /// parsing will fail.
        /// </summary>
        /// <param name="s63"></param>
        /// <param name="baseFile"></param>
        /// <param name="nLastUpdate"></param>
        /// <returns></returns>
        public static Cell LoadSequence(ICellLicenseSource s63, string baseFile, Int32 nLastUpdate = 999)
        {
            return LoadSequence(ProductSpecificationLocator.Default, s63, baseFile, nLastUpdate);
        }

        /// <summary>
        /// Loads a base file (S-57) using the given <see cref="IProductSpecificationLocator"/> and all of its updates up through the given
        /// "nLastUpdate" parameter considering that the base file naming convention
        /// is ENC_ROOT which has 8 text characters followed by the extension pattern
        /// of XXXA or XXXZZ. You MUST point this to the ENC_ROOT folder otherwise the
        /// parsing will fail.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="s63"></param>
        /// <param name="baseFile"></param>
        /// <param name="nLastUpdate"></param>
        /// <returns></returns>
        public static Cell LoadSequence(IProductSpecificationLocator locator, ICellLicenseSource s63, string baseFile, Int32 nLastUpdate = 999)
        {
            var files = ConstructSequenceList(baseFile, nLastUpdate);

            // The paths found on disk are read through the license source rather than opened
            // directly.
            return Load(locator, s63, files.ToArray());
        }

        /// <summary>
        /// Loads a base file (S-57) using <see cref="ProductSpecificationLocator.Default"/> and all of its updates up through the given
        /// "nLastUpdate" parameter considering that the base file naming convention
        /// is ENC_ROOT which has 8 text characters followed by the extension pattern
        /// of XXXA or XXXZZ. You MUST point this to the ENC_ROOT folder otherwise the
        /// parsing will fail.
        /// </summary>
        /// <param name="baseFile"></param>
        /// <param name="nLastUpdate"></param>
        /// <returns></returns>
        public static Cell LoadSequence(string baseFile, Int32 nLastUpdate = 999)
        {
            return LoadSequence(ProductSpecificationLocator.Default, baseFile, nLastUpdate);
        }

        /// <summary>
        /// Loads a base file (S-57) using the given <see cref="IProductSpecificationLocator"/> and all of its updates up through the given
        /// "nLastUpdate" parameter considering that the base file naming convention
        /// is ENC_ROOT which has 8 text characters followed by the extension pattern
        /// of XXXA or XXXZZ. You MUST point this to the ENC_ROOT folder otherwise the
        /// parsing will fail.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="baseFile"></param>
        /// <param name="nLastUpdate"></param>
        /// <returns></returns>
        public static Cell LoadSequence(IProductSpecificationLocator locator, string baseFile, Int32 nLastUpdate = 999)
        {
            var files = ConstructSequenceList(baseFile, nLastUpdate);

            // The paths found on disk are opened directly as ISO 8211 files, base first.
            return Load(locator, files.ToArray());
        }

        /// <summary>
        /// Builds the list of file paths for a base cell and its numbered updates, with the base
        /// file always first. A missing update file ends the list, so any later updates after a gap
        /// are never loaded.
        /// </summary>
        private static List<string> ConstructSequenceList(string baseFile, Int32 nLastUpdate)
        {
            // The base extension must be a dot followed by a number. A non-numeric extension makes
            // int.Parse throw FormatException. For example, "CELL.000" gives version 0.
            int version = int.Parse(Path.GetExtension(baseFile).Substring(1));

            var files = new List<string>();
            files.Add(baseFile);

            // Updates are tried from the one after the base up to nLastUpdate, inclusive. If
            // nLastUpdate is not above the base version, the list holds only the base file.
            for (var i = version + 1; i <= nLastUpdate; i++)
            {
                // The number is zero-padded to three digits, so 1 becomes ".001" and 12 becomes
                // ".012". Numbers above 999 are printed in full, so 1000 becomes ".1000".
                var file = Path.ChangeExtension(baseFile, $"{i:000}");
                // Loading stops at the first number with no file on disk. For example, if .001 and
                // .002 exist but .003 does not, the list is base, .001, .002, even when .004
                // exists.
                if (!File.Exists(file))
                {
                    break;
                }

                files.Add(file);
            }

            return files;
        }

        /// <summary>
        /// All loading overloads end here. Each input is turned into a record reader and applied to
        /// the store in the order given, so the base file must come first and updates must follow
        /// in ascending order.
        /// </summary>
        private static Cell Load<TUpdate>(IProductSpecificationLocator locator, IEnumerable<TUpdate> updates, Func<TUpdate, Iso8211.IRecordReader> getReader)
        {
            var store = new S57Store();
            foreach (var update in updates)
            {
                var reader = getReader(update);
                // Update returns the store that the next update builds on, so the result is
                // assigned back to store. Reordering or skipping this assignment would lose or
                // misapply updates.
                store = store.Update(reader, null);
            }

            // The product specification is chosen only after every update is applied, using the
            // final store's Identification. With no inputs at all, it is chosen from a new,
            // never-updated S57Store.
            return new Cell(locator, store);
        }

        /// <summary>
        /// Loads a base file and updates files along with the S63 encryption keys.
        /// </summary>
        /// <param name="s63"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(ICellLicenseSource s63, params string[] updates)
        {
            return Load(ProductSpecificationLocator.Default, s63, updates);
        }

        /// <summary>
        /// Loads a base file and updates files along with the S63 encryption keys using the given <see cref="IProductSpecificationLocator"/>.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="s63"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, ICellLicenseSource s63, params string[] updates)
        {
            // Each path is passed to the license source, which supplies the reader for that file,
            // in list order.
            return Load(locator, updates, x => s63.Read(x));
        }

        /// <summary>
        /// Loads a base file and updates files along with the S63 encryption keys.
        /// </summary>
        /// <param name="s63"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(ICellLicenseSource s63, CellUpdateSet updates)
        {
            return Load(ProductSpecificationLocator.Default, s63, updates);
        }

        /// <summary>
        /// Loads a base file and updates files along with the S63 encryption keys using the given <see cref="IProductSpecificationLocator"/>.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="s63"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, ICellLicenseSource s63, CellUpdateSet updates)
        {
            // The signature file is optional. When an entry has no SignatureFile, null is passed
            // to the license source instead of a stream.
            return Load(locator, updates.Updates, x => s63.Read(x.CellName, x.File.CreateReadStream(), x.SignatureFile?.CreateReadStream()));
        }

        /// <summary>
        /// Loads a base file along with the update files from the given streams.
        /// </summary>
        /// <param name="baseFile"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(Stream baseFile, params Stream[] updates)
        {
            return Load(ProductSpecificationLocator.Default, baseFile, updates);
        }

        /// <summary>
        /// Loads a base file along with the update files from the given streams using the given <see cref="IProductSpecificationLocator"/>.
        /// </summary>
        /// <param name="locator"></param>
        /// <param name="baseFile"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public static Cell Load(IProductSpecificationLocator locator, Stream baseFile, params Stream[] updates)
        {
            // The base stream is placed first, ahead of the updates. A null updates array is
            // treated as no updates, so only the base stream is read.
            return Load(locator, Enumerable.Repeat(baseFile, 1).Concat(updates ?? Enumerable.Empty<Stream>()), Iso8211File.OpenRead);
        }
    }
}
