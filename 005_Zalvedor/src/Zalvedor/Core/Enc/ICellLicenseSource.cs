/*
 * Reports a cell's license state by name and opens a cell as an IRecordReader, either from a path
 * or from a cell stream together with its signature stream.
 */
using Zalvedor.Core.Enc.Iso8211;
using System.IO;

namespace Zalvedor.Core.Enc
{
    public interface ICellLicenseSource
    {
        LicenseState LicenseForCell(string cellName);
        IRecordReader Read(string cellPath);
        IRecordReader Read(string cellName, Stream cellStream, Stream signatureStream);
    }
    public enum LicenseState
    {
        NotLicensed, Expired, Licensed,
        /// <summary>
        /// These aliases share values with NotLicensed and Licensed, so comparisons cannot tell
        /// them apart; the default value 0 is NotLicensed.
        /// </summary>
        InvalidOrMissing = NotLicensed,
        Valid = Licensed
    }
}
