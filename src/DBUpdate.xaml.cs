/*
 * In its constructor, passes FoodsDataStorage's embedded foods to its save method, runs
 * InitialFoodsData, then copies the version it reports into App.foodDocVersion and shows it.
 */
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    // 以程式內附的資料庫取代儲存的資料庫
    public partial class DBUpdate : PhoneApplicationPage
    {
        public DBUpdate()
        {
            InitializeComponent();
            FoodsDataStorage foodsData = new FoodsDataStorage();
            foodsData.saveISOFoods(foodsData.loadEmbeddedFoods());
            foodsData.InitialFoodsData();
            App.foodDocVersion = foodsData.getFoodsXMLVersion();
            foodsVersion.Text = "更新完成，資料庫版本 : " + App.foodDocVersion;
        }
    }
}
