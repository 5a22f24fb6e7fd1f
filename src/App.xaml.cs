/*
 * Holds the state the pages share as static fields. Each new App replaces today's record list and
 * the personal data with fresh empty ones, so earlier records do not carry over; foodDoc and
 * foodDocVersion are not set here.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    public partial class App : Application
    {
        // 今日的熱量記錄
        public static List<Cal_Record_Type> calorieRecordListToday;
        // 食物與運動資料庫
        public static XDocument foodDoc;
        public static double foodDocVersion;
        // 目前的個人資料 (BMR_min 為 0 表示尚未輸入)
        public static personalDataType pData;

        public PhoneApplicationFrame RootFrame { get; private set; }

        // 建構函式
        public App()
        {
            calorieRecordListToday = new List<Cal_Record_Type>();
            pData = new personalDataType();
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
