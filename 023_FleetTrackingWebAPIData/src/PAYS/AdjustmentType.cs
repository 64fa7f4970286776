/*
 * Names three adjustment kinds, backed by the int values zero to two.
 */
namespace FleetTracking.Web.APIData.PAYS
{
    public enum AdjustmentType
    {
        Insert,
        Delete,
        Comment
    }
}
