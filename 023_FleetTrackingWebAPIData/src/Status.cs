/*
 * Gives a two-state result flag; an unset Status defaults to Ok, which is zero.
 */
namespace FleetTracking.Web.APIData
{
    public enum Status
    {
        Ok,
        Error
    }
}
