namespace FleetTracking.Web.APIData.Properties
{
    internal static class Resources
    {
        internal const string AssessmentLastFixNotFound = "No fix of the track is later than the inserted one.";
    }
}
