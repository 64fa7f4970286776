/*
 * Holds one catalogue entry as immutable values: file names, volume, implementation, CRC, comment
 * and an optional bounding box. The coordinate constructor turns four degree values into a
 * CylRect, or into no box when any is NaN, then forwards to the main constructor. The comment can
 * be read as DSID information through DsidInformation.
 */
using Zalvedor.Core.Geo;
using Support;

namespace Zalvedor.Core.Enc.Exchange
{
    public struct CatalogEntry
    {
        public CatalogEntry(string file, string longFileName, string volume, string implementation, double slat, double wlon, double nlat, double elon, string crc, string comment) :
            this(file, longFileName, volume, implementation,
                GetBoundingBox(slat, wlon, nlat, elon),
                crc, comment)
        {
        }

        public CatalogEntry(string file, string longFileName, string volume, string implementation, CylRect? boundingBox, string crc, string comment)
        {
            File = file;
            LongFileName = longFileName;
            Volume = volume;
            Implementation = implementation;
            BoundingBox = boundingBox;
            Crc = crc;
            Comment = comment;
        }

        /// <summary>
        /// Any NaN coordinate, such as an absent SLAT, gives null rather than a partial box;
        /// otherwise the corners go to CylRect in the order nlat, slat, elon, wlon, in degrees.
        /// </summary>
        private static CylRect? GetBoundingBox(double slat, double wlon, double nlat, double elon) => 
            double.IsNaN(slat) || double.IsNaN(wlon) || 
            double.IsNaN(nlat) || double.IsNaN(elon) 
            ? null :
            new CylRect(nlat, slat, elon, wlon, AngleUnits.Degree);

        public string File { get; }

        public string LongFileName { get; }

        public string Volume { get; }

        public string Implementation { get; }

        public CylRect? BoundingBox { get; }

        public string Crc { get; }

        public string Comment { get; }

        /// <summary>
        /// Parses Comment again on each call, so the result is not cached.
        /// </summary>
        public DsidInformation GetDsidInformation() => new DsidInformation(Comment);

        public override string ToString() => 
            $"{File}, " +
            $"{LongFileName}, " +
            $"{Volume}, " +
            $"{Implementation}, " +
            $"{BoundingBox}, " +
            $"{Crc}, " +
            $"{Comment}" +
            StringTable.GetString(4840);
    }
}
