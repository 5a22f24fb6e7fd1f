/*
 * Runs the main page of a calorie tracker and the storage of the user's personal data. The
 * constructor loads personal records, food data and today's calorie records into App-wide state,
 * then draws a history chart once: a bar for each day's net calories and a line for the running
 * total. When the page loads, the today chart is rebuilt in 6-minute steps from midnight and drawn
 * one segment per tick of drawTimer. When drawing finishes, refreshTimer starts and redraws the
 * chart 14 seconds later. Every navigation or view switch stops both timers first. PersonalData
 * reads and writes personalDataType records as XML in isolated storage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Threading;
using System.IO;

namespace calorieMgt_G2
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Food data and calorie records are loaded through these helpers when the page is built.
        /// </summary>
        FoodsDataStorage FoodsDataObj = new FoodsDataStorage();
        CalorieRecords CalRecObj = new CalorieRecords();
        /// <summary>
        /// Fires once for each segment of the today curve; started by drawTodayCurveLine and
        /// stopped by drawTimer_Tick after the last point.
        /// </summary>
        DispatcherTimer drawTimer = new DispatcherTimer();
        /// <summary>
        /// Started only after the today curve is fully drawn, and stopped after one tick, so the
        /// curve is rebuilt about every 14 seconds while the view stays open.
        /// </summary>
        DispatcherTimer refreshTimer = new DispatcherTimer();
        /// <summary>
        /// The running calorie total at the end of each drawInterval step since midnight; index 0
        /// is midnight with value 0.
        /// </summary>
        List<drawTodayType> drawTodayList = new List<drawTodayType>();
        public class drawTodayType
        {
            public DateTime xDateTime;
            public double yCalorie;
        }
        SolidColorBrush LineStroke=new SolidColorBrush();
        /// <summary>
        /// Index of the next point to connect to its predecessor; starts at 1 because each segment
        /// needs a previous point.
        /// </summary>
        int DrawPoint = 1;
        /// <summary>
        /// Step length in minutes for the today curve; it scales both the BMR burn per step and the
        /// x spacing.
        /// </summary>
        int drawInterval = 6;
        /// <summary>
        /// One entry per day: net calories (intake minus that day's BMR) and, in AclCalorie, the
        /// running sum up to that day.
        /// </summary>
        List<drawHistoryType> HistoryCalRecsList = new List<drawHistoryType>();
        /// <summary>
        /// hisHigh and hisLow track the largest and smallest daily net values, starting from 0.
        /// midCal is the value drawn 40 px from the bar baseline.
        /// </summary>
        double hisHigh=0.0, hisLow=0.0, midCal=0.0;
        /// <summary>
        /// currentAcl is the running sum while the list is built; the other three do for the
        /// cumulative line what hisHigh, hisLow and midCal do for the bars.
        /// </summary>
        double currentAcl=0.0, hisAclHigh=0.0, hisAclLow=0.0,midAclCal=0.0;
        /// <summary>
        /// Personal records in the order loadAllPersonalData returns them; used to pick the BMR
        /// that applied on each history day.
        /// </summary>
        List<personalDataType> pDataList = new List<personalDataType>();
        // 建構函式
        public MainPage()
        {
            InitializeComponent();
            PersonalData pd=new PersonalData();
            var pdRecords = pd.loadAllPersonalData();
            if (pdRecords != null)
            {
                // The last record returned becomes the current profile that the today curve uses
                // for its BMR.
                App.pData = pdRecords.Last();
                pDataList = pdRecords.ToList();
            }

            FoodsDataObj.InitialFoodsData();
            App.foodDocVersion = FoodsDataObj.getFoodsXMLVersion();

            var records = CalRecObj.loadCalorieTodayData();
            if (records != null) {
                App.calorieRecordListToday = records.ToList();
            }

            // The TimeSpan(long) constructor counts ticks, so this is 100 ticks (10 microseconds),
            // and segments are added about as fast as the dispatcher can run ticks.
            drawTimer.Interval = new TimeSpan(100);
            drawTimer.Tick+=new EventHandler(drawTimer_Tick);
            refreshTimer.Interval = new TimeSpan(0, 0, 14);
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            
            // One brush shared by every segment of the today curve.
            LineStroke.Color = Colors.Blue;

            var crSumCalByDate= CalRecObj.loadCalorieHistoryDataSumByDate();
            if (crSumCalByDate != null) {
                HistoryCalRecsList = crSumCalByDate.ToList();
                // With no history days, the chart and its labels keep their defaults.
                if (HistoryCalRecsList.Count > 0)
                {
                    // Each day takes a 10 px slot. Past 45 days the canvas, guide lines and
                    // right-hand labels are stretched to the full width, so 60 days gives 600 px,
                    // with the labels at 550.
                    if (HistoryCalRecsList.Count > 45)
                    {
                        historyCurveContent.Width = HistoryCalRecsList.Count * 10;
                        divLine.X2=HistoryCalRecsList.Count * 10;
                        ZeroLine1.X2 = HistoryCalRecsList.Count * 10;
                        ZeroLine2.X2 = HistoryCalRecsList.Count * 10;
                        MidLine1.X2 = HistoryCalRecsList.Count * 10;
                        MidLine2.X2 = HistoryCalRecsList.Count * 10;
                        MidLine3.X2 = HistoryCalRecsList.Count * 10;
                        MidLine4.X2 = HistoryCalRecsList.Count * 10;
                        Canvas.SetLeft(MidLine1_1Label, HistoryCalRecsList.Count * 10-50);
                        Canvas.SetLeft(MidLine2_1Label, HistoryCalRecsList.Count * 10-50);
                        Canvas.SetLeft(MidLine3_1Label, HistoryCalRecsList.Count * 10-50);
                        Canvas.SetLeft(MidLine4_1Label, HistoryCalRecsList.Count * 10-50);
                    }
                    // First pass: turns each day's intake into a net value and builds the running
                    // total and the ranges used for scaling.
                    for (int i = 0; i < HistoryCalRecsList.Count; i++){
                        // 計算出基礎代謝的熱量
                        double bmrData = 0.0;
                        // Picks the BMR_min of the record dated that day, or else of the last
                        // record before the first later one. If every record is earlier, the last
                        // one is used; if the first is already later, the first is used. For
                        // example, with records on the 1st and 10th, day 5 takes the 1st's value.
                        // With no records, bmrData stays 0.
                        for (int j = 0; j < pDataList.Count; j++)
                        {
                            // BMR_min is a per-minute rate, so times 1440 minutes gives the daily
                            // burn.
                            bmrData = pDataList[j].BMR_min * 1440;
                            if (pDataList[j].inputDate.Date == HistoryCalRecsList[i].xDateTime.Date) break;
                            if (pDataList[j].inputDate.Date > HistoryCalRecsList[i].xDateTime.Date)
                            {
                                if (j > 0) bmrData = pDataList[j-1].BMR_min * 1440;
                                break;
                            }
                        }
                        HistoryCalRecsList[i].yCalorie -= bmrData;
                        if (HistoryCalRecsList[i].yCalorie > hisHigh) hisHigh = HistoryCalRecsList[i].yCalorie;
                        if (HistoryCalRecsList[i].yCalorie < hisLow) hisLow = HistoryCalRecsList[i].yCalorie;
                        currentAcl += HistoryCalRecsList[i].yCalorie;
                        HistoryCalRecsList[i].AclCalorie = currentAcl;
                        if (currentAcl > hisAclHigh) hisAclHigh = currentAcl;
                        if (currentAcl < hisAclLow) hisAclLow = currentAcl;
                    }
                    // The scale is symmetric: hisHigh becomes the largest absolute daily value, so
                    // bars above and below the baseline share one scale.
                    if (hisHigh < -hisLow) hisHigh = -hisLow;
                    // Rounds up to the next step of the value's size and halves it. For example,
                    // 1234 becomes ceil(1.234)=2, then 2000/2=1000, and 350 becomes 400/2=200. The
                    // largest bar then reaches at most 80 px, twice the 40 px mid line.
                    if (hisHigh > 1000)
                        midCal=Math.Ceiling(hisHigh/1000)*1000/2;
                    else if(hisHigh>100)
                        midCal = Math.Ceiling(hisHigh / 100) * 100/2;
                    else if (hisHigh > 10)
                        midCal = Math.Ceiling(hisHigh / 10) * 10 / 2;
                    else 
                        midCal = Math.Ceiling(hisHigh / 1) * 1 / 2;
                    // Same symmetric rounding for the cumulative line, using the largest absolute
                    // running total.
                    if (hisAclHigh < -hisAclLow) hisAclHigh = -hisAclLow;
                    if (hisAclHigh > 1000)
                        midAclCal = Math.Ceiling(hisAclHigh / 1000) * 1000 / 2;
                    else if (hisAclHigh > 100)
                        midAclCal = Math.Ceiling(hisAclHigh / 100) * 100 / 2;
                    else if (hisAclHigh > 10)
                        midAclCal = Math.Ceiling(hisAclHigh / 10) * 10 / 2;
                    else
                        midAclCal = Math.Ceiling(hisAclHigh / 1) * 1 / 2;
                    MidLine1Label.Text = "+" + midAclCal.ToString();
                    MidLine2Label.Text = "-" + midAclCal.ToString();
                    MidLine3Label.Text = "+" + midCal.ToString();
                    MidLine4Label.Text = "-" + midCal.ToString();
                    MidLine1_1Label.Text = "+" + midAclCal.ToString();
                    MidLine2_1Label.Text = "-" + midAclCal.ToString();
                    MidLine3_1Label.Text = "+" + midCal.ToString();
                    MidLine4_1Label.Text = "-" + midCal.ToString();
                    // Second pass: one 8 px bar per day, 1 px into its 10 px slot, scaled so that
                    // midCal equals 40 px from the baseline at y=240.
                    for (int l = 0; l < HistoryCalRecsList.Count; l++)
                    {
                        Rectangle rC = new Rectangle();
                        if (HistoryCalRecsList[l].yCalorie >= 0)
                        {
                            // Surplus days are red bars rising from 240. With midCal 1000, a value
                            // of 500 gives a 20 px bar whose top is at 220.
                            rC.Height = HistoryCalRecsList[l].yCalorie*40/midCal;
                            Canvas.SetTop(rC, 240 - rC.Height);
                            rC.Fill = new SolidColorBrush(Colors.Red);
                        }
                        else
                        {
                            // Deficit days are blue bars hanging down from 240, with the same
                            // scale as the surplus bars.
                            rC.Height = (-HistoryCalRecsList[l].yCalorie)*40 / midCal;
                            Canvas.SetTop(rC, 240);
                            rC.Fill = new SolidColorBrush(Colors.Blue);
                        }
                        rC.Width = 8;
                        Canvas.SetLeft(rC, l * 10+1);
                        this.historyCurveContent.Children.Add(rC);
                    }
                    // Cumulative line with its baseline at y=80 and 40 px per midAclCal, with each
                    // point centred in its day slot at m*10+5.
                    for (int m = 0; m < HistoryCalRecsList.Count; m++)
                    {
                        Point hisAclP = new Point();
                        hisAclP.X = m*10+5;
                        hisAclP.Y = 80- 40*HistoryCalRecsList[m].AclCalorie/midAclCal;
                        HisAclLine.Points.Add(hisAclP);
                    }
                    // Shows the final running total, to one decimal place.
                    AclMsg.Text = "累計:" + HistoryCalRecsList[HistoryCalRecsList.Count - 1].AclCalorie.ToString("f1");
                }
            }
        }

        void drawTimer_Tick(object sender, EventArgs e)
        {
            // Draws one segment from point DrawPoint-1 to DrawPoint. Integer division gives
            // 480/(1440/6)=2 px per 6-minute step, so a full day spans 480 px.
            Line newLine = new Line();
            newLine.StrokeThickness = 3;
            newLine.Stroke = LineStroke;
            newLine.X2 = 480 / (1440 / drawInterval) * DrawPoint;
            newLine.X1 = 480 / (1440 / drawInterval) * (DrawPoint - 1);
            // Y has its baseline at 160, with 10 calories per pixel and upward meaning a surplus.
            // A running total of -300 is drawn at y=190.
            newLine.Y2 = 160 - drawTodayList[DrawPoint].yCalorie / 10;
            newLine.Y1 = 160 - drawTodayList[DrawPoint - 1].yCalorie / 10;
            todayCurveContent.Children.Add(newLine);
            DrawPoint++;
            // After the last point, drawing stops and the 14-second refresh is armed.
            if (DrawPoint == drawTodayList.Count)
            {
                drawTimer.Stop();
                refreshTimer.Start();
            }
        }

        void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Rebuilds the curve, which restarts drawTimer. The refresh timer is then stopped so
            // it fires only once per drawing cycle.
            drawTodayCurveLine();
            refreshTimer.Stop();
        }

        private void linkPersonalData_Click(object sender, EventArgs e)
        {
            // Timers are stopped before leaving so their ticks do not touch this page's canvases
            // after navigation.
            StopAllTimer();
            NavigationService.Navigate(new System.Uri("/PersonalData_Analysis.xaml", System.UriKind.Relative));
        }
        // 連結到程式版本頁
        private void linkAboutUpdate_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            NavigationService.Navigate(new System.Uri("/AboutUpdate.xaml", System.UriKind.Relative));
        }
        // 連結到飲食選單
        private void Eatting_Click(object sender, RoutedEventArgs e)
        {
            StopAllTimer();
            NavigationService.Navigate(new System.Uri("/EattingCategory.xaml", System.UriKind.Relative));
        }
        // 連結到運動選單
        private void Execrise_Click(object sender, RoutedEventArgs e)
        {
            StopAllTimer();
            NavigationService.Navigate(new System.Uri("/SportCategory.xaml", System.UriKind.Relative));
        }
        // 今日線圖
        private void TodayCurveLine_Click(object sender, RoutedEventArgs e)
        {
            BeginToDrawTodayCurveLine();
        }
        // 開始畫今日線圖
        private void BeginToDrawTodayCurveLine()
        {
            // Stopping first keeps an earlier drawing cycle from adding segments to the canvas
            // that drawTodayCurveLine clears.
            StopAllTimer();
            // 切換到今日線圖，切換按鈕啟動狀態
            todayCurveContent.Visibility = System.Windows.Visibility.Visible;
            todayCurveBaseLine.Visibility = System.Windows.Visibility.Visible;
            historyCurveBase.Visibility=Visibility.Collapsed;
            todayCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            historyCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            ScreenTitle.Text = "今日線圖";
            // Without a positive per-minute BMR there is no burn to chart, so a prompt to enter
            // personal data is shown instead.
            if (App.pData.BMR_min > 0)
            {
                todayCurveContentMessage.Text = null;
                drawTodayCurveLine();
            }
            else
            {
                todayCurveContentMessage.Text = "請輸入個人資料";
            }
        }
        // 歷史線圖
        private void HistoryCurveLine_Click(object sender, RoutedEventArgs e)
        {
            StopAllTimer();
            // 切換到歷史線圖，切換按鈕啟動狀態
            todayCurveContent.Visibility = System.Windows.Visibility.Collapsed;
            todayCurveBaseLine.Visibility = System.Windows.Visibility.Collapsed;
            historyCurveBase.Visibility = Visibility.Visible;
            todayCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            historyCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            ScreenTitle.Text = "歷史線圖";
          
            // Any failure while loading records is swallowed, so the view still switches.
            try
            {
                CalorieRecords calMgrData = new CalorieRecords();
                var calRecords = calMgrData.loadCalorieAllData();
                var calRecList = calRecords.ToList();

            }catch(Exception) 
            {
            }
            
        }


        // 今日熱量表列
        private void TodayCalorieList_Click(object sender, RoutedEventArgs e)
        {
            StopAllTimer();
            // 切換顯示畫面
            todayCalorieContent.ItemsSource = null;
            todayCalorieContent.ItemsSource = App.calorieRecordListToday;
            todayCurveContent.Visibility = System.Windows.Visibility.Collapsed;
            todayCurveBaseLine.Visibility = System.Windows.Visibility.Collapsed;
            historyCurveBase.Visibility = Visibility.Collapsed;
            todayCalorieContent.Visibility = System.Windows.Visibility.Visible;
            historyCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            ScreenTitle.Text = "今日熱量";
        }

        // 歷史資料表列
        private void HistoryCalorieList_Click(object sender, RoutedEventArgs e)
        {
            StopAllTimer();
            // 切換顯示畫面
            try
            {
                CalorieRecords calMgrData = new CalorieRecords();
                // A loading failure leaves the list with its previous ItemsSource, while the view
                // still switches below.
                var calRecords = calMgrData.loadCalorieHistoryData();
                var calRecList = calRecords.ToList();
                historyCalorieContent.ItemsSource = null;
                historyCalorieContent.ItemsSource = calRecList;
            }
            catch (Exception)
            {
            }
            todayCurveContent.Visibility = System.Windows.Visibility.Collapsed;
            todayCurveBaseLine.Visibility = System.Windows.Visibility.Collapsed;
            historyCurveBase.Visibility = Visibility.Collapsed;
            todayCalorieContent.Visibility = System.Windows.Visibility.Collapsed;
            historyCalorieContent.Visibility = System.Windows.Visibility.Visible;
            ScreenTitle.Text = "歷史資料";
        }

        // 刪除記錄

        private void itemDeleteLink_Click(object sender, RoutedEventArgs e)
        {
            // The context menu item's DataContext is the bound record, which is used to find its
            // ListBoxItem. If no container exists for it, nothing is deleted.
            System.Windows.Controls.ListBoxItem selectedListBoxItem = todayCalorieContent.ItemContainerGenerator.ContainerFromItem((sender as Microsoft.Phone.Controls.MenuItem).DataContext) as ListBoxItem;
            if (selectedListBoxItem == null) return;

            // 取得選取項目的資料結構
            Cal_Record_Type selectedRecord = (Cal_Record_Type)selectedListBoxItem.DataContext;

            // Removes the first entry with the same r_id from the in-memory list and rebinds.
            // Setting i to Count ends the loop after that one removal.
            for (int i = 0; i < App.calorieRecordListToday.Count; i++)
            {
                if (App.calorieRecordListToday[i].r_id == selectedRecord.r_id)
                {
                    App.calorieRecordListToday.RemoveAt(i);
                    todayCalorieContent.ItemsSource = null;
                    todayCalorieContent.ItemsSource = App.calorieRecordListToday;
                    i = App.calorieRecordListToday.Count;
                }
            }



            // The same record is also removed from the complete stored set, and the file is
            // rewritten only when a match is found.
            CalorieRecords CalMgrData = new CalorieRecords();
            var AlldataRecords = CalMgrData.loadCalorieAllData();
            var AlldataList = AlldataRecords.ToList();
            for (int i = 0; i < AlldataList.Count; i++)
            {
                if (AlldataList[i].r_id == selectedRecord.r_id)
                {
                    AlldataList.RemoveAt(i);
                    CalMgrData.saveCalorieAllRecords(AlldataList);
                    i = AlldataList.Count;
                }
            }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load, including returning from another page, so the today curve
            // reflects records added elsewhere.
            BeginToDrawTodayCurveLine();
        }

        /// <summary>
        /// Builds drawTodayList as a running total from midnight in drawInterval steps up to the
        /// first step at or past now, then starts drawing from index 1.
        /// </summary>
        private void drawTodayCurveLine()
        {
            drawTodayList.Clear();
            todayCurveContent.Children.Clear();
            DrawPoint = 1;
            DateTime cDT = DateTime.Now;
            DateTime bDT=new DateTime(cDT.Year, cDT.Month, cDT.Day, 0, 0, 0);
            DateTime indexDT = bDT;
            drawTodayType iData = new drawTodayType();
            iData.xDateTime = indexDT;
            iData.yCalorie = 0;
            drawTodayList.Add(iData);
            // Each step burns BMR_min times its minutes. With BMR_min 1.0 and 6-minute steps, that
            // is -6 per step, or -1440 over a whole day.
            double bmrData = -App.pData.BMR_min * drawInterval;
            double eaData = 0.0;
            while (indexDT < cDT)
            {
                drawTodayType deData = new drawTodayType();
                // Intake is counted by step, so a meal logged at 12:03 lands in the 12:00–12:06
                // step and shows at the 12:06 point.
                eaData = getTodayCalorieByTime(indexDT, indexDT.AddMinutes(drawInterval));
                indexDT = indexDT.AddMinutes(drawInterval);
                deData.xDateTime = indexDT;
                deData.yCalorie = drawTodayList[drawTodayList.Count - 1].yCalorie + bmrData + eaData;
                drawTodayList.Add(deData);
            }
            drawTimer.Start();
        }

        /// <summary>
        /// Sums r_total_calorie of today's records whose r_date lies in the half-open range [bDT,
        /// eDT). Adjacent steps therefore never count a record twice, and an empty list gives 0.
        /// </summary>
        double getTodayCalorieByTime(DateTime bDT, DateTime eDT)
        {
            double teData=0.0;

            for (int i = 0; i < App.calorieRecordListToday.Count; i++)
            {
                if (App.calorieRecordListToday[i].r_date >= bDT && App.calorieRecordListToday[i].r_date < eDT)
                {
                    teData += App.calorieRecordListToday[i].r_total_calorie;
                }
            }

            return teData;
        }

        private void StopAllTimer()
        {
            drawTimer.Stop();
            refreshTimer.Stop();
        }
    }
    // personalData container
    public class PersonalData
    {

        /// <summary>
        /// The same file name is used for loading, saving and deleting.
        /// </summary>
        public string Filename = "PersonalData.xml";
        /// <summary>
        /// Returns null when the file does not exist. Otherwise the query is evaluated when
        /// enumerated, over the document already read into memory, so each enumeration builds fresh
        /// objects.
        /// </summary>
        public IEnumerable<personalDataType> loadAllPersonalData()
        {
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!isoFile.FileExists(Filename)) return null;
                using (var isoStream = isoFile.OpenFile(Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    System.Xml.Linq.XDocument loadedData = System.Xml.Linq.XDocument.Load(isoStream);
                    // The element name PersoanlData matches the one savePersonalData writes.
                    // Sorting is by the attribute's text, not by a parsed date.
                    var Records = from t in loadedData.Root.Elements("PersoanlData")
                                  orderby t.Attribute("DateTime").Value
                                  select new personalDataType
                                  {
                                      // Dates use DateTime.Parse in the current culture, while
                                      // numbers are parsed culture-invariantly, matching how
                                      // XAttribute writes doubles.
                                      inputDate = DateTime.Parse(t.Attribute("DateTime").Value),
                                      Gender = t.Attribute("Gender").Value,
                                      Height = double.Parse(t.Attribute("Height").Value, CultureInfo.InvariantCulture),
                                      Weight = double.Parse(t.Attribute("Weight").Value, CultureInfo.InvariantCulture),
                                      Std_Weight = double.Parse(t.Attribute("Std_Weight").Value, CultureInfo.InvariantCulture),
                                      Up_Weight = double.Parse(t.Attribute("Up_Weight").Value, CultureInfo.InvariantCulture),
                                      Down_Weight= double.Parse(t.Attribute("Down_Weight").Value, CultureInfo.InvariantCulture),
                                      Age = int.Parse(t.Attribute("Age").Value),
                                      BMR_min = double.Parse(t.Attribute("BMR_min").Value, CultureInfo.InvariantCulture)
                                  };
                    return Records;
                }
            }
        }
        public void savePersonalData(List<personalDataType> myDataList)
        {
            using (IsolatedStorageFile myIsoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create replaces any existing file, so the saved list must hold every
                // record to keep, not just new ones.
                using (IsolatedStorageFileStream stream = myIsoFile.OpenFile(Filename, System.IO.FileMode.Create, FileAccess.Write))
                {
                    try
                    {
                        // One PersoanlData element per record under a PersonalData root, with each
                        // field as an attribute that loadAllPersonalData reads back by the same
                        // name.
                        var docTree = new System.Xml.Linq.XDocument(
                                            new System.Xml.Linq.XDeclaration("1.0", "utf-8", "yes"),
                                            new System.Xml.Linq.XElement("PersonalData",
                                                                             from t in myDataList
                                                                             select new System.Xml.Linq.XElement("PersoanlData",
                                                                             new System.Xml.Linq.XAttribute("DateTime", t.inputDate),
                                                                             new System.Xml.Linq.XAttribute("Gender", t.Gender),
                                                                             new System.Xml.Linq.XAttribute("Height", t.Height),
                                                                             new System.Xml.Linq.XAttribute("Weight", t.Weight),
                                                                             new System.Xml.Linq.XAttribute("Std_Weight", t.Std_Weight),
                                                                             new System.Xml.Linq.XAttribute("Up_Weight", t.Up_Weight),
                                                                             new System.Xml.Linq.XAttribute("Down_Weight", t.Down_Weight),
                                                                             new System.Xml.Linq.XAttribute("Age", t.Age),
                                                                             new System.Xml.Linq.XAttribute("BMR_min", t.BMR_min)
                                                                             )
                                                                             )
                                    );
                        docTree.Save(stream);
                    }
                    catch (Exception err)
                    {
                        // Errors from building or writing the XML are shown to the user rather
                        // than thrown to the caller.
                        MessageBox.Show(err.Message);
                    }
                }
            }
        }
        // 刪除個人資料與熱量記錄
        public bool resetPersonalData()
        {
            try
            {
                using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (isoFile.FileExists(Filename)) isoFile.DeleteFile(Filename);
                }
                new CalorieRecords().resetCalorieRecords();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    
    // personalData的資料結構
    public class personalDataType {
        public DateTime inputDate;
        public string Gender;
        public double Height;
        public double Weight;
        public double Std_Weight;
        public double Up_Weight;
        public double Down_Weight;
        public int Age;
        /// <summary>
        /// Basal burn per minute: callers multiply it by 1440 for a day and by drawInterval for a
        /// chart step.
        /// </summary>
        public double BMR_min;

        /// <summary>
        /// Date as yyyy/MM/dd with zero padding. For example, 5 March 2024 gives 2024/03/05.
        /// </summary>
        public string indate { get { return inputDate.Year.ToString("0000") + "/" + inputDate.Month.ToString("00") + "/" + inputDate.Day.ToString("00"); } }
        public string age { get { return Age.ToString(); } }
        /// <summary>
        /// The string properties give fixed text for binding, with one decimal place for height and
        /// weight.
        /// </summary>
        public string height { get { return Height.ToString("f1"); } }
        public string weight { get { return Weight.ToString("f1"); } }
        
    }
}
