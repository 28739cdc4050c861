/*
 * Tests two shared helpers: the Monday that starts a month's calendar view, and RGB-to-HSV
 * conversion checked against known colours.
 */
using System;
using VELDATIX.Shared.DomainModel;
using VELDATIX.Shared.Utils;
using Xunit;

namespace VELDATIX.Tests
{
    public class SharedUtilsTests
    {
        [Fact]
        public void MonthViewStartsOnTheMondayOnOrBeforeTheFirst()
        {
            // 1 January 2026 is a Thursday; 1 June 2026 is a Monday.
            Assert.Equal(new DateTime(2025, 12, 29), DateTimeUtils.GetFirstDayInMonthView(new DateTime(2026, 1, 20)));
            // When the first is itself a Monday, the view starts on it; only the month of the date
            // passed in matters.
            Assert.Equal(new DateTime(2026, 6, 1), DateTimeUtils.GetFirstDayInMonthView(new DateTime(2026, 6, 30)));
            // 1 March 2026 is a Sunday, the last day of a Monday week.
            Assert.Equal(new DateTime(2026, 2, 23), DateTimeUtils.GetFirstDayInMonthView(new DateTime(2026, 3, 1)));
        }

        /// <summary>
        /// Under the standard formula, (255, 0, 128) has max 255, min 0, delta 255, so hue = 60 ×
        /// (0 − 128) / 255 = −30.12, plus 360 = 329.88. Grey has delta 0, so hue and saturation are
        /// 0.
        /// </summary>
        [Theory]
        [InlineData(255, 0, 0, 0, 1, 1)]
        [InlineData(0, 255, 0, 120, 1, 1)]
        [InlineData(0, 0, 255, 240, 1, 1)]
        [InlineData(128, 128, 128, 0, 0, 128 / 255.0)]
        [InlineData(255, 0, 128, 329.88, 1, 1)]
        public void RgbConvertsToHsv(byte r, byte g, byte b, double hue, double saturation, double value)
        {
            HsvColor hsv = ColorUtility.ConvertRgbToHsv(r, g, b);

            // Hue is compared to two decimal places because 329.88 is rounded.
            Assert.Equal(hue, hsv.Hue, 2);
            Assert.Equal(saturation, hsv.Saturation, 6);
            Assert.Equal(value, hsv.Value, 6);
        }
    }
}
