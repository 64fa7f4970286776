/*
 * Plain string key and value pair for a fix's additional info.
 */
namespace FleetTracking.Web.APIData
{
    public class AdditionalInfoItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
