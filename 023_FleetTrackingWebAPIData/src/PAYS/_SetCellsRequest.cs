/*
 * Data contracts for track assessment. A shared base request names a vessel and a time window, and
 * SetCellsRequest adds the cells assessed for that window. AssessedTrackInfo summarises a
 * processed track together with its adjustments. AssessedCell and Setting are plain property
 * holders without data contract attributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData.PAYS {
    [DataContract]
    public abstract class AssessedTrackRequest {
        protected AssessedTrackRequest() {
        }

        [DataMember]
        public int VesselID { get; set; }

        [DataMember]
        public DateTime FromVesselPositionTime { get; set; }

        [DataMember]
        public DateTime ToVesselPositionTime { get; set; }
    }
    public class AssessedCell {
        public AssessedCell() {
        }

        public string CellName { get; set; }

        public DateTime FromDate { get; set; }

        public double FromLat { get; set; }

        public double FromLon { get; set; }

        public DateTime ToDate { get; set; }

        public double ToLat { get; set; }

        public double ToLon { get; set; }
    }
    [DataContract]
    public class AssessedTrackInfo {
        public AssessedTrackInfo() {
        }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public DateTime ProcessedDate { get; set; }

        [DataMember]
        public string ProcessedUser { get; set; }

        /// <summary>
        /// Left out of the output when null, unlike HasAssessedCells, which is always written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<Adjustment> Adjustments { get; set; }

        [DataMember]
        public bool HasAssessedCells { get; set; }
    }
    [DataContract]
    public class SetCellsRequest : AssessedTrackRequest {
        public SetCellsRequest() {
            // Gives new requests an empty collection; the data contract serializer does not run
            // constructors when deserializing, so a received request holds only what the payload
            // supplies.
            this.AssessedCells = new List<AssessedCell>();
        }

        [DataMember]
        public ICollection<AssessedCell> AssessedCells { get; set; }
    }
    public class Setting {
        public Setting() {
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }
    }
}
