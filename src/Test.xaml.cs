/*
 * Lists each of the embedded history's daily sums as its date, then a colon and the total to one
 * decimal; each slash in yyyy/MM/dd becomes the culture's date separator.
 */
using System.Linq;
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    // 範例歷史資料的每日熱量總和
    public partial class Test : PhoneApplicationPage
    {
        public Test()
        {
            InitializeComponent();
            CalorieRecords calMgrData = new CalorieRecords();
            historySumList.ItemsSource = calMgrData.loadEmbeddedHistoryDataSumByDate()
                .Select(t => t.xDateTime.ToString("yyyy/MM/dd") + " : " + t.yCalorie.ToString("f1")).ToList();
        }
    }
}
