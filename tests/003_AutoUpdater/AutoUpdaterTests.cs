using System;
using System.Linq;
using AutoUpdater;
using Lanbezo.Core.Exceptions;
using Xunit;

namespace Tests
{
    public class AutoUpdaterTests
    {
        [Fact]
        public void CellSelection_DropsSelectedCodesFromIgnored()
        {
            var selection = new CellSelection(new[] { "A", "B" }, new[] { "B", "C" });

            Assert.Equal(new[] { "A", "B" }, selection.SelectedCells);
            Assert.Equal(new[] { "C" }, selection.IgnoredCells);
        }

        [Fact]
        public void ExceptionFormatter_ShowsFirstInnerChainOfAggregate()
        {
            var error = new AggregateException(new Exception("outer", new Exception("inner")), new Exception("second"));

            Assert.Equal("outerinner", ExceptionFormatter.FormatDisplayMessage(error));
            Assert.Equal("plain", ExceptionFormatter.FormatDisplayMessage(new Exception("plain", new Exception("hidden"))));
            string log = ExceptionFormatter.FormatLogMessage(new Exception("top", new Exception("cause")), "sync", "id=4");
            Assert.StartsWith("Activity: syncException: top", log);
            Assert.Contains("cause", log);
            Assert.EndsWith("DATA: id=4\n", log);
        }
    }
}
