/*
 * Describes one manual change to a vessel's track of position fixes and applies it. Validate
 * checks that the fields the chosen Type needs are set and the ones it forbids are absent. Apply
 * runs Validate first and throws if the result is not Ok. It then returns a new list built from
 * the given fixes: with one fix inserted, a time range removed, or unchanged for a comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData.PAYS {
    [DataContract]
    public class Adjustment {
        public Adjustment() {
        }

        [DataMember]
        public AdjustmentType Type { get; set; }

        /// <summary>
        /// Nullable optional fields are left out of the serialized output when null, so only the
        /// fields that Type uses appear; Type itself is always emitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? Time { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? FromVesselPositionTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ToVesselPositionTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Comment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? Lat { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? Lon { get; set; }

        /// <summary>
        /// Stops at the first rule broken, so the response holds at most one message; an unknown
        /// Type yields Error with no message.
        /// </summary>
        public StatusResponse Validate() {
            StatusResponse d = new StatusResponse { Status = Status.Ok };
            switch (this.Type) {
                case AdjustmentType.Insert:
                    if ((this.Lat == null) || (this.Lon == null) || (this.Time == null)) {
                        d.Add(Messages.AdjustmentInsertMissingFields);
                        return d;
                    }
                    if ((this.FromVesselPositionTime != null) || (this.ToVesselPositionTime != null)) {
                        d.Add(Messages.AdjustmentInsertExtraneousFields);
                        return d;
                    }
                    break;
                case AdjustmentType.Delete:
                    if ((this.FromVesselPositionTime == null) || (this.ToVesselPositionTime == null)) {
                        d.Add(Messages.AdjustmentDeleteMissingFields);
                        return d;
                    }
                    if ((this.Lat != null) || (this.Lon != null) || (this.Time != null)) {
                        d.Add(Messages.AdjustmentDeleteExtraneousFields);
                        return d;
                    }
                    break;
                case AdjustmentType.Comment:
                    // For a comment, an empty string counts as missing, the same as null.
                    if ((this.FromVesselPositionTime == null) || (this.ToVesselPositionTime == null) || (string.IsNullOrEmpty(this.Comment))) {
                        d.Add(Messages.AdjustmentCommentMissingFields);
                        return d;
                    }
                    if ((this.Lat != null) || (this.Lon != null) || (this.Time != null)) {
                        d.Add(Messages.AdjustmentCommentExtraneousFields);
                        return d;
                    }
                    break;
                default:
                    d.Status = Status.Error;
                    return d;
            }
            return d;
        }

        /// <summary>
        /// The caller's sequence is not modified: ToList copies it into a new list, and that copy
        /// is what gets returned, unchanged for Comment.
        /// </summary>
        public List<Fix> Apply(IEnumerable<Fix> fixes) {
            StatusResponse d = this.Validate();
            if (d.Status != Status.Ok) {
                throw new Exception(d.ErrorMessage);
            }
            List<Fix> f = fixes.ToList();
            switch (this.Type) {
                case AdjustmentType.Insert:
                    // Picks the first fix in the given order whose Time is later than the new one,
                    // so time order is kept only if the input is sorted. Example: with fixes at
                    // 10:00, 10:05 and 10:10 and a Time of 10:07, the 10:10 fix is selected.
                    Fix i = f.FirstOrDefault(p => (this.Time == null) ? true : (p.Time > this.Time.Value));
                    // No later fix means the new time is at or after the last fix, and appending
                    // at the end is refused with an exception.
                    if (i == null) {
                        throw new Exception(Properties.Resources.AssessmentLastFixNotFound);
                    }
                    // Inserting at the found index puts the new fix just before it, giving 10:00,
                    // 10:05, 10:07, 10:10 in the example.
                    int j = f.IndexOf(i);
                    // Inserted fixes are marked by Source and store Time as their Time.
                    f.Insert(j, new Fix { Lat = (double) this.Lat, Lon = (double) this.Lon, Time = this.Time.GetValueOrDefault(), Source = PositionSource.Inserted });
                    break;
                case AdjustmentType.Delete:
                    // Both bounds are exclusive: with From 10:00 and To 10:10 the 10:05 fix is
                    // dropped, while the 10:00 and 10:10 fixes stay.
                    f = f.Where(p => !(p.Time > this.FromVesselPositionTime && p.Time < this.ToVesselPositionTime)).ToList();
                    break;
                case AdjustmentType.Comment:
                    break;
            }
            return f;
        }
    }
}
