/*
 * Names where a position came from; Manual is zero, so it is the default.
 */
namespace FleetTracking.Web.APIData
{
    public enum PositionSource
    {
        Manual,
        Skywave,
        FENLEVELDailyReport,
        ECDIS,
        Inserted
    }
}
