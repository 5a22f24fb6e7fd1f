/*
 * Puts the full XML text of App.foodDoc into a text block when the page is constructed.
 */
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    // 顯示目前的食物與運動資料庫
    public partial class MyDB : PhoneApplicationPage
    {
        public MyDB()
        {
            InitializeComponent();
            foodsText.Text = App.foodDoc.ToString();
        }
    }
}
