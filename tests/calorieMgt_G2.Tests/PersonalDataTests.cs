/*
 * Tests of the personal data form and its analysis. A save on the same day overwrites that day's
 * record, and a save on a new day adds a record. A woman gets her own standard weight and rate,
 * and an empty age is refused without writing a file. The rate table is also checked directly
 * through BMRRate.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class PersonalDataTests : PhoneTest
    {
        [Fact]
        public void Saving_keeps_one_record_a_day_lists_it_and_refills_the_form()
        {
            Start();

            string saved = EnterPersonalData();
            Assert.Contains("[MessageBox] 新增完成", saved);
            Assert.Contains("0: " + Today + " 30 170.0 65.0", saved);
            // A man of 170 cm gets a standard weight of 63, with bounds 10% on either side: 69.3
            // and 56.7. BMR per minute is the weight times the 15.9-per-thousand rate for a man of
            // 30.
            Assert.Equal(63, App.pData.Std_Weight, 6);
            Assert.Equal(69.3, App.pData.Up_Weight, 6);
            Assert.Equal(56.7, App.pData.Down_Weight, 6);
            Assert.Equal(65 * 15.9 / 1000, App.pData.BMR_min, 9);

            // A second save on the same day replaces the record, so no row 1 appears.
            string again = Do("tap 儲存");
            Assert.Contains("[MessageBox] 更新完成 (覆蓋同一天資料)", again);
            Assert.DoesNotContain("1: ", again);

            // Reopening the form refills it from the saved record.
            string refilled = Do("back", "tap 個人資料");
            Assert.Contains("(•) 男", refilled);
            Assert.Contains("myAge: 30", refilled);
            Assert.Contains("myWeight: 65", refilled);
        }

        [Fact]
        public void A_save_on_a_new_day_adds_a_record()
        {
            new PersonalData().savePersonalData(new List<personalDataType>
            {
                new personalDataType { inputDate = DateTime.Today.AddDays(-1), Gender = "男", Height = 170, Weight = 70, Age = 30, BMR_min = 1.1 }
            });
            Start();

            string saved = EnterPersonalData();

            Assert.Contains("[MessageBox] 新增完成", saved);
            Assert.Contains("0: " + Day(1) + " 30 170.0 70.0", saved);
            Assert.Contains("1: " + Today + " 30 170.0 65.0", saved);
        }

        [Fact]
        public void A_woman_gets_her_own_standard_weight_and_a_BMR_per_minute()
        {
            Start();

            Do("tap 個人資料", "tap 女", "type myAge 30", "type myHeight 160", "type myWeight 55", "tap 儲存");

            Assert.Equal("女", App.pData.Gender);
            // A woman of 160 cm gets 54, and her rate is 15.3 per thousand of the weight.
            Assert.Equal(54, App.pData.Std_Weight, 6);
            Assert.Equal(55 * 15.3 / 1000, App.pData.BMR_min, 9);
        }

        [Fact]
        public void An_empty_age_is_a_data_error_and_nothing_is_saved()
        {
            Start();

            string screen = Do("tap 個人資料", "tap 男", "type myHeight 170", "type myWeight 65", "tap 儲存");

            Assert.Contains("[MessageBox] 資料錯誤", screen);
            Assert.False(Exists("PersonalData.xml"));
        }

        /// <summary>
        /// Each row gives sex, age and the expected rate per thousand. The last row shows a man of
        /// 5 getting a rate of exactly 1.
        /// </summary>
        [Theory]
        [InlineData(true, 30, 15.9)]
        [InlineData(true, 70, 14.5)]
        [InlineData(false, 8, 27.9)]
        [InlineData(false, 60, 14.4)]
        [InlineData(true, 5, 1000)]
        public void BMR_rate_follows_the_band_of_sex_and_age(bool male, int age, double perThousand)
        {
            Assert.Equal(perThousand / 1000, new PersonalData_Analysis().BMRRate(male, age), 12);
        }
    }
}
