namespace Lanbezo.Core.Services
{
    /// <summary>
    /// An enum type whose members describe the source of an electronic chart.
    /// </summary>
    public enum CellSource
    {
        /// <summary>
        /// The value is unknown (doesn't match a known cell source).
        /// </summary>
        Unknown,

        /// <summary>
        /// An official electronic chart, purchased from an Admiralty distributor.
        /// </summary>
        Avcs,

        /// <summary>
        /// A non-official electronic chart, from the UK Hydrographic Office.
        /// </summary>
        Ucs
    };
}
