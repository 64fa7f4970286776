namespace FleetTracking.Web.APIData.PAYS
{
    /// <summary>
    /// Validation messages of <see cref="Adjustment.Validate"/>.
    /// </summary>
    internal static class Messages
    {
        internal const string AdjustmentInsertMissingFields = "An insert adjustment needs Lat, Lon and Time.";
        internal const string AdjustmentInsertExtraneousFields = "An insert adjustment takes no FromVesselPositionTime or ToVesselPositionTime.";
        internal const string AdjustmentDeleteMissingFields = "A delete adjustment needs FromVesselPositionTime and ToVesselPositionTime.";
        internal const string AdjustmentDeleteExtraneousFields = "A delete adjustment takes no Lat, Lon or Time.";
        internal const string AdjustmentCommentMissingFields = "A comment adjustment needs FromVesselPositionTime, ToVesselPositionTime and Comment.";
        internal const string AdjustmentCommentExtraneousFields = "A comment adjustment takes no Lat, Lon or Time.";
    }
}
