/*
 * Tests of the maintenance menu, which is reached through the about page. They cover the version
 * display, restoring personal data from a backup folder, resetting all data, the sample history
 * list and the catalogue update. The backup folder comes from the CALORIEMGT_DROPBOX environment
 * variable. That variable stays set for the rest of the process, so each restore test points it at
 * a fresh temp folder.
 */
using System;
using System.IO;
using WindowsPhone;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class MaintenanceTests : PhoneTest
    {
        /// <summary>
        /// Both taps start from the main page, and the returned text ends on the menu.
        /// </summary>
        static string OpenMenu()
        {
            return Do("tap 關於與更新", "tap 維護");
        }

        [Fact]
        public void Version_page_shows_both_versions_and_opens_the_menu()
        {
            Start();

            string about = Do("tap 關於與更新");

            Assert.Contains("程式版本 : 1.0.0.0", about);
            Assert.Contains("資料庫版本 : 1.1", about);
            Assert.Contains("== Menu ==", Do("tap 維護"));
        }

        [Fact]
        public void Restore_copies_the_Dropbox_backup_into_personal_data()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The restore must take BMR_min from the file as it stands; the assert on App.pData
            // checks this exact value.
            File.WriteAllText(Path.Combine(folder, "PersonalData.xml"), "<PersonalData><PersoanlData DateTime=\"2026-01-02T08:00:00\" Gender=\"女\" Height=\"160\" Weight=\"55\" Std_Weight=\"54\" Up_Weight=\"59.4\" Down_Weight=\"48.6\" Age=\"30\" BMR_min=\"0.8415\" /></PersonalData>");
            Environment.SetEnvironmentVariable("CALORIEMGT_DROPBOX", folder);
            Start();

            string restored = OpenMenu() + Do("tap 從Dropbox回復個人資料");

            Assert.Contains("[MessageBox] 回復完成 : 2026/01/02 身高 160.0 體重 55.0", restored);
            Assert.Equal(0.8415, App.pData.BMR_min);
            // The two backs leave the menu and then the about page before the form is opened; the
            // form must show the restored record.
            string form = Do("back", "back", "tap 個人資料");
            Assert.Contains("(•) 女", form);
            Assert.Contains("0: 2026/01/02 30 160.0 55.0", form);
        }

        [Fact]
        public void Restore_without_a_backup_fails_and_keeps_the_data()
        {
            Environment.SetEnvironmentVariable("CALORIEMGT_DROPBOX", Directory.CreateTempSubdirectory().FullName);
            Start();

            string restored = OpenMenu() + Do("tap 從Dropbox回復個人資料");

            Assert.Contains("[MessageBox] 回復失敗  : ", restored);
            // A failed restore must not create the file, and the BMR in memory stays at 0.
            Assert.False(Exists("PersonalData.xml"));
            Assert.Equal(0, App.pData.BMR_min);
        }

        [Fact]
        public void Reset_deletes_personal_data_and_records_and_ends_the_run()
        {
            Records((0, "00:00", "白飯", 280));
            Start();
            EnterPersonalData();

            // EnterPersonalData leaves the app on the personal data page, so the first back
            // returns to the main page before the menu opens.
            string reset = Do("back") + OpenMenu() + Do("tap 初始化");

            Assert.Contains("[MessageBox] 初始化結束", reset);
            Assert.True(Phone.Ended);
            // After the reset, a new Start asks for personal data again, and today's list no
            // longer has the seeded record.
            Assert.Contains("請輸入個人資料", Start());
            Assert.DoesNotContain("白飯", Do("tap 今日熱量"));
            Assert.False(Exists("CalorieRecords.xml"));
        }

        [Fact]
        public void Test_lists_the_sample_historys_sum_a_day()
        {
            Start();

            string test = OpenMenu() + Do("tap Test");

            // The base constructor emptied storage and this test seeds nothing, so these daily
            // sums come from sample data inside the app.
            Assert.Contains("0: 2012/03/01 : 585.0", test);
            Assert.Contains("1: 2012/03/02 : 470.0", test);
            Assert.Contains("2: 2012/03/03 : 500.0", test);
        }

        [Fact]
        public void DBUpdate_replaces_an_older_stored_catalogue_with_the_bundled_one_that_MyDB_shows()
        {
            Write("ISOFoods.xml", "<Foods_Category Version=\"1.0\"><Category Type=\"food\" ID=\"1\" Name=\"點心\"><Food ID=\"1\" Name=\"蛋塔\" Calorie=\"200\" Desc=\"1個\"/></Category></Foods_Category>");
            Start();
            // The version is shown as a number, so the stored 1.0 prints as 1.
            Assert.Contains("資料庫版本 : 1", Do("tap 關於與更新"));
            Assert.Contains("蛋塔", Do("tap 維護", "tap MyDB"));

            // Back returns from MyDB to the menu, where DBUpdate is tapped.
            string update = Do("back", "tap DBUpdate");

            Assert.Contains("更新完成，資料庫版本 : 1.1", update);
            Assert.Contains("資料庫版本 : 1.1", Do("back", "back"));
            string db = Do("tap 維護", "tap MyDB");
            Assert.Contains("陽春麵", db);
            Assert.DoesNotContain("蛋塔", db);
        }
    }
}
