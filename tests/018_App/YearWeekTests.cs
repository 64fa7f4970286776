using System;
using App;
using Xunit;

namespace Tests
{
    public class YearWeekTests
    {
        [Fact]
        public void Parse_ReadsYearThenWeekAndWritesItBack()
        {
            YearWeek week = YearWeek.Parse("2014/22");

            Assert.Equal((2014, 22), (week.Year, week.Week));
            Assert.Equal("2014/22", week.ToString());
            Assert.Equal("2014-22", week.FormatWith('-'));
            Assert.Equal("22/14", week.ToLabel());
        }

        [Fact]
        public void Parse_TwoDigitYearAndOtherSeparator()
        {
            YearWeek week = YearWeek.Parse("19-5", '-');

            Assert.Equal((2019, 5), (week.Year, week.Week));
            Assert.Equal("05/19", week.ToLabel());
        }

        [Fact]
        public void ToFirstDay_GivesTheMondayOfWeekOneAfterAFridayNewYear()
        {
            // 1 January 2021 is a Friday, so ISO week 1 starts on Monday 4 January.
            Assert.Equal(new DateTime(2021, 1, 4), new YearWeek(1, 2021).ToFirstDay());
        }

        [Fact]
        public void TryParse_BadTextGivesFalseAndNull()
        {
            Assert.False(YearWeek.TryParse("2014", out YearWeek result));
            Assert.Null(result);
            Assert.True(YearWeek.TryParse("2014/1", out result));
            Assert.Equal(1, result.Week);
        }

        [Fact]
        public void IsBefore_ComparesYearFirst()
        {
            Assert.True(new YearWeek(52, 2013).IsBefore(new YearWeek(1, 2014)));
            Assert.False(new YearWeek(1, 2014).IsBefore(new YearWeek(52, 2013)));
            Assert.True(new YearWeek(3, 2014).IsBefore(new YearWeek(4, 2014)));
            Assert.False(new YearWeek(4, 2014).IsBefore(new YearWeek(4, 2014)));
        }

        [Fact]
        public void FromDate_UsesTheFirstFourDayWeek()
        {
            var week = new YearWeek(new DateTime(2020, 1, 8));

            Assert.Equal((2020, 2), (week.Year, week.Week));
        }
    }
}
