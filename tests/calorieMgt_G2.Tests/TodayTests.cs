/*
 * Tests of today's page and its curve. The first segment of the line is checked against a worked
 * BMR drop. The wait command is checked to redraw from the list held in memory. Holding a row of
 * today's list deletes that record from storage.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class TodayTests : PhoneTest
    {
        [Fact]
        public void Today_curve_adds_intake_and_falls_by_the_BMR_every_6_minutes()
        {
            Records((0, "00:00", "白飯", 560));
            Start();

            string screen = Do("tap 個人資料", "tap 男", "type myAge 30", "type myHeight 170", "type myWeight 65", "tap 儲存", "back");

            Assert.DoesNotContain("請輸入個人資料", screen);
            // 560 kcal less 6 minutes of a 1.0335 kcal/min BMR, at 10 kcal a pixel above y=160.
            Assert.Contains("Line 0,160 -> 2,104.62", screen);
        }

        [Fact]
        public void Today_curve_is_redrawn_after_14_seconds()
        {
            Start();
            EnterPersonalData();
            // With no intake, 0 - 6.201 puts the point 0.62 px below 160.
            Assert.Contains("Line 0,160 -> 2,160.62", Do("back"));
            // The record is added straight to the list in memory, not to storage, so only a redraw
            // can pick it up. 1006.201 - 6.201 = 1000, which is 100 px above 160, giving y=60.
            App.calorieRecordListToday.Add(new Cal_Record_Type { R_Date = DateTime.Today, R_Total_Calorie = 1006.201 });

            Assert.Contains("Line 0,160 -> 2,60", Do("wait"));
        }

        [Fact]
        public void Todays_list_shows_todays_records_and_holding_one_deletes_it()
        {
            Records((1, "23:59", "饅頭", 280), (0, "00:00", "白飯", 560), (0, "00:01", "豆漿", 120));
            Start();

            string list = Do("tap 今日熱量");
            Assert.Contains("0: 00:00 白飯 560.0", list);
            Assert.Contains("1: 00:01 豆漿 120.0", list);
            Assert.DoesNotContain("饅頭", list);

            string after = Do("hold todayCalorieContent 0 刪除");
            Assert.Contains("0: 00:01 豆漿 120.0", after);
            Assert.DoesNotContain("白飯", after);
            Assert.DoesNotContain("白飯", Read("CalorieRecords.xml"));
            // Yesterday's record stays in the file next to the remaining one, so the file holds
            // two.
            Assert.Equal(2, XDocument.Parse(Read("CalorieRecords.xml")).Root.Elements().Count());
        }
    }
}
