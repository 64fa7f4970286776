using System;
using System.Collections.Generic;
using FleetTracking.Web.APIData;
using FleetTracking.Web.APIData.PAYS;
using Xunit;

namespace Tests
{
    public class AdjustmentTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        private static List<Fix> Track()
        {
            return new List<Fix>
            {
                new Fix { Time = T0, Lat = 1, Lon = 1 },
                new Fix { Time = T0.AddMinutes(5), Lat = 2, Lon = 2 },
                new Fix { Time = T0.AddMinutes(10), Lat = 3, Lon = 3 },
            };
        }

        [Fact]
        public void Validate_ReportsFirstBrokenRuleAsError()
        {
            Assert.Equal(Status.Ok, new Adjustment { Type = AdjustmentType.Insert, Lat = 1, Lon = 2, Time = T0 }.Validate().Status);

            StatusResponse missing = new Adjustment { Type = AdjustmentType.Insert, Lat = 1, Time = T0 }.Validate();
            Assert.Equal(Status.Error, missing.Status);
            Assert.False(string.IsNullOrEmpty(missing.ErrorMessage));

            StatusResponse extraneous = new Adjustment { Type = AdjustmentType.Delete, FromVesselPositionTime = T0, ToVesselPositionTime = T0, Lat = 1 }.Validate();
            Assert.Equal(Status.Error, extraneous.Status);

            StatusResponse emptyComment = new Adjustment { Type = AdjustmentType.Comment, FromVesselPositionTime = T0, ToVesselPositionTime = T0, Comment = "" }.Validate();
            Assert.Equal(Status.Error, emptyComment.Status);

            StatusResponse unknown = new Adjustment { Type = (AdjustmentType)7 }.Validate();
            Assert.Equal(Status.Error, unknown.Status);
            Assert.Null(unknown.ErrorMessage);
        }

        [Fact]
        public void Apply_Insert_PlacesFixBeforeFirstLaterOne()
        {
            List<Fix> track = Track();
            List<Fix> result = new Adjustment { Type = AdjustmentType.Insert, Lat = 9, Lon = 8, Time = T0.AddMinutes(2) }.Apply(track);

            Assert.Equal(4, result.Count);
            Assert.Equal(3, track.Count);
            Assert.Equal(9, result[1].Lat);
            Assert.Equal(8, result[1].Lon);
            Assert.Equal(T0.AddMinutes(2), result[1].Time);
            Assert.Equal(PositionSource.Inserted, result[1].Source);
        }

        [Fact]
        public void Apply_Insert_AfterLastFixIsRefused()
        {
            Adjustment late = new Adjustment { Type = AdjustmentType.Insert, Lat = 9, Lon = 8, Time = T0.AddMinutes(10) };
            Assert.Throws<Exception>(() => late.Apply(Track()));
        }

        [Fact]
        public void Apply_Delete_KeepsFixesOnTheBounds()
        {
            List<Fix> result = new Adjustment { Type = AdjustmentType.Delete, FromVesselPositionTime = T0, ToVesselPositionTime = T0.AddMinutes(10) }.Apply(Track());

            Assert.Equal(2, result.Count);
            Assert.Equal(T0, result[0].Time);
            Assert.Equal(T0.AddMinutes(10), result[1].Time);
        }

        [Fact]
        public void GetAdditionalInfoItems_ValueHoldsOnlyTheValueChild()
        {
            var items = new List<AdditionalInfoItem>(Fix.GetAdditionalInfoItems(
                "<info xmlns='secom.org/2007/V1.0'><item><key>speed</key><value>12</value></item></info>"));

            Assert.Equal("speed", Assert.Single(items).Key);
            Assert.Equal("12", items[0].Value);
        }
    }
}
