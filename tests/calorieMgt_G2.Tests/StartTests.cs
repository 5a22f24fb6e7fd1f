/*
 * Tests of start-up: the main page with its buttons and the personal data prompt, copying the
 * bundled food catalogue (version 1.1) into storage, and replacing a stored catalogue that cannot
 * be parsed.
 */
using System.Xml.Linq;
using WindowsPhone;
using Xunit;

namespace calorieMgt_G2.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void Start_shows_the_main_page_and_copies_the_bundled_catalogue()
        {
            string screen = Start();

            Assert.StartsWith("== MainPage ==", screen);
            foreach (string shown in new[] { "[今日線圖]", "[歷史線圖]", "[飲食]", "[今日熱量]", "[歷史資料]", "[運動]", "≡ 個人資料", "≡ 關於與更新", "請輸入個人資料" })
                Assert.Contains(shown, screen);
            Assert.Equal("1.1", XDocument.Parse(Read("ISOFoods.xml")).Root.Attribute("Version").Value);
            // Carriage returns are removed so the check does not depend on line endings.
            Assert.Contains("今日熱量\n", Do("tap 今日熱量").Replace("\r", ""));
            Do("quit");
            Assert.True(Phone.Ended);
        }

        [Fact]
        public void An_unreadable_stored_catalogue_is_replaced_by_the_bundled_one()
        {
            // The XML is cut off, so it cannot be parsed.
            Write("ISOFoods.xml", "<Foods_Category Version=");

            Start();

            Assert.Equal(1.1, App.foodDocVersion);
            Assert.Equal("1.1", XDocument.Parse(Read("ISOFoods.xml")).Root.Attribute("Version").Value);
        }
    }
}
