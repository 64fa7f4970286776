namespace App.CellSources
{
    public sealed partial class CacheDirectory
    {
        /// <summary>
        /// Code of the cell whose editions this directory holds, e.g. "GB100001".
        /// </summary>
        public string CellCode { get; internal set; }

        /// <summary>
        /// Code of the producing country, e.g. "GB".
        /// </summary>
        public string CountryCode { get; internal set; }
    }
}
