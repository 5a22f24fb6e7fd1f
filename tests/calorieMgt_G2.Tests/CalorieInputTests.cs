/*
 * Drives the app through the console phone with text commands, one scenario per test, and checks
 * the printed screen, the Calorie_Record elements in CalorieRecords.xml and
 * App.calorieRecordListToday. Food is stored with a positive total and exercise with a negative
 * one, both calories times quantity, and a failed parse saves nothing. Each test starts the app
 * first, some after seeding stored files.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class CalorieInputTests : PhoneTest
    {
        /// <summary>
        /// Parses the text Read gives for CalorieRecords.xml on every call and picks the
        /// Calorie_Record at that zero-based position.
        /// </summary>
        static XElement Stored(int index)
        {
            return XDocument.Parse(Read("CalorieRecords.xml")).Root.Elements("Calorie_Record").ElementAt(index);
        }

        [Fact]
        public void Eating_saves_the_foods_calories_times_the_quantity()
        {
            Start();
            EnterPersonalData();

            // The saved total is calories times quantity, so the asserted 700 for quantity 2 means
            // the second item carries 350.
            string saved = Do("back", "tap 飲食", "select ListFoodCategory 0", "select ListFood 1", "time CalorieTime 00:00", "type Quantity 2", "tap 儲存");

            Assert.Contains("[MessageBox] 儲存完成", saved);
            Assert.Equal("陽春麵", Stored(0).Attribute("Name").Value);
            Assert.Equal("700", Stored(0).Attribute("Total_Calorie").Value);
            Assert.Contains("0: 主食", Do("tap 1"));
            // The chart is checked through the Line text the console prints, with coordinates
            // given to at most two decimals.
            Assert.Contains("Line 0,160 -> 2,90.62", Do("back"));
            Assert.Contains("0: 00:00 陽春麵 700.0", Do("tap 今日熱量"));
        }

        [Fact]
        public void Exercise_saves_a_negative_total()
        {
            Start();

            // Thirty units of the first sport are stored as -255, that is 30 × 8.5 with the sign
            // flipped for exercise.
            string saved = Do("tap 運動", "select ListSportCategory 0", "select ListSport 0", "type Quantity 30", "tap 儲存");

            Assert.Contains("[MessageBox] 儲存完成", saved);
            Assert.Equal("慢跑", Stored(0).Attribute("Name").Value);
            Assert.Equal("-255", Stored(0).Attribute("Total_Calorie").Value);
        }

        [Fact]
        public void The_same_category_or_item_tapped_again_opens_its_next_step()
        {
            Start();

            Do("tap 飲食", "select ListFoodCategory 0", "tap 1");
            Assert.Contains("1: 陽春麵", Do("select ListFoodCategory 0"));
            Do("back", "tap 運動", "select ListSportCategory 0", "select ListSport 0", "type Quantity 30", "tap 儲存");
            Assert.Contains("[儲存]", Do("select ListSport 0"));
        }

        [Fact]
        public void Self_input_saves_calories_times_quantity_and_goes_back()
        {
            Start();

            // 150 calories times quantity 2 gives the stored 300, and the typed name becomes the
            // only record in today's list.
            string saved = Do("tap 運動", "tap 自行輸入", "time CalorieTime 00:00", "type Eating_Sport_Name 蛋糕", "type Calorie_Volume 150", "type Quantity 2", "tap 儲存");

            Assert.Contains("[MessageBox] 儲存完成", saved);
            Assert.Contains("== SportCategory ==", saved);
            Assert.Equal("300", Stored(0).Attribute("Total_Calorie").Value);
            Assert.Equal("蛋糕", App.calorieRecordListToday.Single().R_Name);
        }

        [Fact]
        public void A_failed_parse_adds_to_neither_list()
        {
            Start();

            // The first save types no quantity, and the second types a non-number as the calorie
            // value; both must be refused.
            string food = Do("tap 飲食", "select ListFoodCategory 0", "select ListFood 0", "tap 儲存");
            string self = Do("tap 自行輸入", "type Calorie_Volume abc", "type Quantity 2", "tap 儲存");

            Assert.Contains("[MessageBox] 儲存失敗", food);
            Assert.Contains("[MessageBox] 儲存失敗", self);
            // The screen after the failed self-input is EattingCategory again, so that page goes
            // back even when saving fails.
            Assert.Contains("== EattingCategory ==", self);
            Assert.Empty(App.calorieRecordListToday);
            Assert.False(Exists("CalorieRecords.xml"));
        }

        [Fact]
        public void Record_ids_run_on_from_the_stored_count_and_calories_keep_one_decimal()
        {
            Write("ISOFoods.xml", "<Foods_Category Version=\"1.1\"><Category Type=\"food\" ID=\"1\" Name=\"點心\"><Food ID=\"1\" Name=\"蛋塔\" Calorie=\"123.456\" Desc=\"1個\"/></Category></Foods_Category>");
            // Three records are stored before start, so the new record is the fourth element, and
            // its ID equals that count, 3.
            Records((1, "08:00", "白飯", 280), (1, "12:00", "白飯", 280), (1, "18:00", "白飯", 280));
            Start();

            Do("tap 飲食", "select ListFoodCategory 0", "select ListFood 0", "type Quantity 2", "tap 儲存");

            Assert.Equal("3", Stored(3).Attribute("ID").Value);
            // 123.456 is stored as 123.5; the total 247 fits twice either value, 246.912 or 247,
            // rounded to a whole number.
            Assert.Equal("123.5", Stored(3).Attribute("Calorie").Value);
            Assert.Equal("247", Stored(3).Attribute("Total_Calorie").Value);
        }
    }
}
