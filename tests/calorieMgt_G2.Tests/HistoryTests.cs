/*
 * Tests of the history pages. Each test seeds calorie records or personal data into storage before
 * Start, taps a main-page button and checks the text the page draws. The list test checks which
 * days appear. The chart tests check each day's balance against the BMR record in force and the
 * scale label. A culture test checks that decimals saved under a comma culture read back and show
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class HistoryTests : PhoneTest
    {
        [Fact]
        public void History_list_shows_the_records_before_midnight()
        {
            // IDs follow argument order, so today's record gets ID 0. The list is expected oldest
            // first, and it must leave out today's record even at 00:00.
            Records((0, "00:00", "白飯", 560), (1, "23:59", "饅頭", 280), (2, "12:00", "陽春麵", 350));
            Start();

            string list = Do("tap 歷史資料");

            Assert.Contains("0: " + Day(2) + " 12:00 陽春麵 350.0", list);
            Assert.Contains("1: " + Day(1) + " 23:59 饅頭 280.0", list);
            Assert.DoesNotContain("白飯", list);
        }

        [Fact]
        public void History_chart_draws_each_days_sum_less_the_BMR_in_force_that_day()
        {
            new PersonalData().savePersonalData(new List<personalDataType>
            {
                new personalDataType { inputDate = DateTime.Today.AddDays(-3), Gender = "男", BMR_min = 1.0 },
                new personalDataType { inputDate = DateTime.Today.AddDays(-1), Gender = "男", BMR_min = 0.5 }
            });
            // Less 1440 a day, then 720 from the day before yesterday's record on: +1000, -500, +300.
            Records((3, "08:00", "白飯", 2000), (3, "12:00", "陽春麵", 440), (2, "12:00", "饅頭", 940), (1, "12:00", "豆漿", 1020));
            Start();

            string chart = Do("tap 歷史線圖");

            // Bars are 8 wide, start at x=1 and step by 10, and stand on y=240 at 12.5 kcal a
            // pixel. So +1000 is 80 px tall with its top at 160, -500 hangs 40 px down from 240,
            // and +300 has its top at 216.
            Assert.Contains("Rectangle 1,160,8,80,Red", chart);
            Assert.Contains("Rectangle 11,240,8,40,Blue", chart);
            Assert.Contains("Rectangle 21,216,8,24,Red", chart);
            // The line joins the bar centres at the running total. Totals of 1000, 500 and 800
            // give y = 80 - total/12.5 = 0, 40 and 16, and 800 is also the 累計 figure.
            Assert.Contains("Polyline 5,0 15,40 25,16", chart);
            Assert.Contains("+500", chart);
            Assert.Contains("-500", chart);
            Assert.Contains("累計:800.0", chart);
        }

        [Fact]
        public void Stored_decimals_read_the_same_where_the_phone_writes_a_decimal_comma()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture is set before anything is saved, so the files are written and read under
            // the comma culture. The finally puts it back, because later tests run in the same
            // process.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                new PersonalData().savePersonalData(new List<personalDataType>
                {
                    new personalDataType { inputDate = DateTime.Today.AddDays(-1), Gender = "男", Height = 170, Weight = 65.5, Age = 30, BMR_min = 1 }
                });
                Records((1, "12:00", "慢跑", -8.5));
                Start();

                Assert.Contains(" 12:00 慢跑 -8,5", Do("tap 歷史資料"));
                Assert.Contains(" 30 170,0 65,5", Do("tap 個人資料"));
                Assert.Contains("-8,5", Do("back", "tap 運動", "select ListSportCategory 0", "select ListSport 0"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// 2300 rounds up to 3000, and half of that is 1500. 250 rounds to 300, giving 150. 50 and
        /// 5 are already round and halve to 25 and 2.5.
        /// </summary>
        [Theory]
        [InlineData(2300, "+1500")]
        [InlineData(250, "+150")]
        [InlineData(50, "+25")]
        [InlineData(5, "+2.5")]
        public void History_chart_scale_rounds_the_peak_up_and_halves_it(double peak, string label)
        {
            Records((1, "12:00", "白飯", peak));
            Start();

            Assert.Contains(label + "\n", Do("tap 歷史線圖").Replace("\r", ""));
        }
    }
}
