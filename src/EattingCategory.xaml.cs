/*
 * Walks the user through a three-step flow on one page: pick a food category, pick a food in it,
 * then enter a quantity and time and save a calorie record. Each step is a canvas. The handlers
 * show one canvas, show or hide the later step buttons, give the active step button the green
 * brush, and record the step in the static currentCanvas, which Loaded reads. Category and food
 * lists come from FoodsDataStorage and are indexed by each list's SelectedIndex. Saving reads
 * every stored record from CalorieRecords, appends the new one, writes the whole list back, then
 * adds the record to App.calorieRecordListToday.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace calorieMgt_G2
{
    public partial class EattingCategory : PhoneApplicationPage
    {

        /// <summary>
        /// Supplies the category list, read once in the constructor, and the food list for each
        /// picked category.
        /// </summary>
        FoodsDataStorage foodDataObj = new FoodsDataStorage();
        /// <summary>
        /// This list is bound as ListFoodCategory's ItemsSource, so that list's SelectedIndex
        /// indexes it directly.
        /// </summary>
        List<FoodsCategoryType> foodCategoryList = new List<FoodsCategoryType>();
        /// <summary>
        /// This list is replaced on every category pick and bound to ListFood.
        /// ListFood_SelectionChanged indexes it with ListFood's SelectedIndex, so it must stay the
        /// object that ListFood shows.
        /// </summary>
        List<FoodsType> foodList = new List<FoodsType>();
        /// <summary>
        /// Holds the current step, 1 to 3. It is static, so every instance of the page shares it.
        /// The constructor resets it to 1, and Loaded uses it to choose the canvas.
        /// </summary>
        public static int currentCanvas;

        public EattingCategory()
        {
            InitializeComponent();
            foodCategoryList = foodDataObj.loadFoodsCategory().ToList();
            // Gives Quantity a digits input scope so the keyboard offers numbers. The text is
            // still parsed with double.Parse on save, so a bad value can still reach that call.
            InputScope iScope = new InputScope();
            InputScopeName iName = new InputScopeName();
            iName.NameValue = InputScopeNameValue.Digits;
            iScope.Names.Add(iName);
            Quantity.InputScope = iScope;
            currentCanvas = 1;
        }

        /// <summary>
        /// Only steps 1 and 3 are handled here. Step 1 binds the category list and shows the first
        /// canvas. Step 3 reopens the data-input canvas with both later step buttons visible.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (EattingCategory.currentCanvas == 1)
            {
                this.ListFoodCategory.ItemsSource = foodCategoryList;
                this.CanvasFoodCategory.Visibility = Visibility.Visible;
                this.CanvasFood.Visibility = Visibility.Collapsed;
                this.CanvasDataInput.Visibility = Visibility.Collapsed;
                this.buttonStep2.Visibility = Visibility.Collapsed;
                this.buttonStep3.Visibility = Visibility.Collapsed;
                this.buttonStep1.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            }
            if (EattingCategory.currentCanvas == 3)
            {
                this.CanvasFoodCategory.Visibility = Visibility.Collapsed;
                this.CanvasFood.Visibility = Visibility.Collapsed;
                this.CanvasDataInput.Visibility = Visibility.Visible;
                this.buttonStep2.Visibility = Visibility.Visible;
                this.buttonStep3.Visibility = Visibility.Visible;
                this.buttonStep1.Background = new SolidColorBrush(Colors.Transparent);
                this.buttonStep2.Background = new SolidColorBrush(Colors.Transparent);
                this.buttonStep3.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            }
        }

        private void ListFoodCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with index -1, which is
            // ignored here.
            if (this.ListFoodCategory.SelectedIndex < 0)
                return;

            foodList.Clear();
            // The tapped row's category id picks the foods to load. For example, tapping index 2
            // loads the members of foodCategoryList[2].id.
            foodList = foodDataObj.loadFoodsMember(foodCategoryList[this.ListFoodCategory.SelectedIndex].id).ToList();
            this.ListFood.ItemsSource = foodList;
            
            this.CanvasFoodCategory.Visibility = Visibility.Collapsed;
            this.CanvasDataInput.Visibility = Visibility.Collapsed;
            this.CanvasFood.Visibility = Visibility.Visible;

            this.buttonStep2.Visibility = Visibility.Visible;
            this.buttonStep3.Visibility = Visibility.Collapsed;

            this.buttonStep1.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep2.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            // The step is recorded before the selection reset below. The handler call that the
            // reset triggers returns early, so the step stays 2.
            EattingCategory.currentCanvas = 2;
            // The selection is cleared so that tapping the same category again after returning
            // to step 1 raises SelectionChanged.
            this.ListFoodCategory.SelectedIndex = -1;
        }

        private void ListFood_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex at the end of this handler calls it again with -1. That call
            // returns here, before foodList is indexed.
            if(this.ListFood.SelectedIndex < 0)
                return;

            this.Food_Name.Text = foodList[this.ListFood.SelectedIndex].name;
            // The calorie value is shown with one decimal, and saveButton_Click parses this text
            // back, so the stored value is rounded. For example, 52.37 is shown as 52.4 and saved
            // as 52.4.
            this.Calorie_Volume.Text = foodList[this.ListFood.SelectedIndex].calorie.ToString("f1");

            this.CanvasFoodCategory.Visibility = Visibility.Collapsed;
            this.CanvasDataInput.Visibility = Visibility.Visible;
            this.CanvasFood.Visibility = Visibility.Collapsed;

            this.buttonStep3.Visibility = Visibility.Visible;

            this.buttonStep1.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep2.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep3.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            EattingCategory.currentCanvas = 3;
            // The selection is cleared so that tapping the same item again after step 2 or a save
            // raises SelectionChanged.
            this.ListFood.SelectedIndex = -1;

        }

        /// <summary>
        /// Returns to step 1 and hides both later step buttons. foodList and the input fields keep
        /// their contents until the next pick.
        /// </summary>
        private void buttonStep1_Click(object sender, RoutedEventArgs e)
        {
            this.CanvasFoodCategory.Visibility = Visibility.Visible;
            this.CanvasFood.Visibility = Visibility.Collapsed;
            this.CanvasDataInput.Visibility = Visibility.Collapsed;

            this.buttonStep2.Visibility = Visibility.Collapsed;
            this.buttonStep3.Visibility = Visibility.Collapsed;

            this.buttonStep1.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            this.buttonStep2.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep3.Background = new SolidColorBrush(Colors.Transparent);
            EattingCategory.currentCanvas = 1;
        }

        /// <summary>
        /// Goes back to the food list of the last picked category without reloading it. The step 3
        /// button stays hidden until a food is picked again.
        /// </summary>
        private void buttonStep2_Click(object sender, RoutedEventArgs e)
        {
            this.CanvasFoodCategory.Visibility = Visibility.Collapsed;
            this.CanvasFood.Visibility = Visibility.Visible;
            this.CanvasDataInput.Visibility = Visibility.Collapsed;

            this.buttonStep3.Visibility = Visibility.Collapsed;

            this.buttonStep1.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep2.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            EattingCategory.currentCanvas = 2;
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            // 需要用到的資料有 食物名稱, 食物熱量, 日期資訊
            try
            {
                CalorieRecords saveDataObj = new CalorieRecords();
                List<Cal_Record_Type> calRecordAll = new List<Cal_Record_Type>();
                // The full history is read so that the new record can be appended. A null result
                // counts as no records and leaves calRecordAll empty.
                IEnumerable<Cal_Record_Type> calRecord = saveDataObj.loadCalorieAllData();
                
                if(calRecord != null)
                    calRecordAll = calRecord.ToList();
                Cal_Record_Type calRecordObj = new Cal_Record_Type();

                // All fields are parsed before anything is written. An empty or non-numeric
                // Calorie_Volume or Quantity throws into the catch, and the stored history is left
                // as it was.
                calRecordObj.r_calorie = double.Parse(this.Calorie_Volume.Text);
                // The picker's value is turned into a string and parsed back to a DateTime. If
                // that string does not parse, the catch shows the failure message.
                calRecordObj.r_date = DateTime.Parse(this.CalorieTime.Value.ToString());
                // The id is the number of records already stored. With 5 stored records the new
                // one gets id 5, and with none it gets 0.
                calRecordObj.r_id = calRecordAll.Count();
                calRecordObj.r_name = this.Food_Name.Text;
                // The total is the per-unit calorie times the quantity. For example, 120.5 with a
                // quantity of 2 gives 241.
                calRecordObj.r_total_calorie = double.Parse(this.Calorie_Volume.Text) * double.Parse(this.Quantity.Text);
                calRecordObj.r_unit = double.Parse(this.Quantity.Text);

                calRecordAll.Add(calRecordObj);

                // The whole list, old records plus the new one, is passed to be written, not just
                // the new record.
                saveDataObj.saveCalorieAllRecords(calRecordAll);

                // Today's list is updated after the history is written, so if saving throws the
                // record stays out of today's list.
                App.calorieRecordListToday.Add(calRecordObj);
                
                MessageBox.Show("儲存完成");
            }
            catch (Exception)
            {
                MessageBox.Show("儲存失敗");
            }

            // This runs after both success and failure. It returns to the food list of the same
            // category so that another food can be logged, and the input fields are not cleared.
            this.CanvasFoodCategory.Visibility = Visibility.Collapsed;
            this.CanvasFood.Visibility = Visibility.Visible;
            this.CanvasDataInput.Visibility = Visibility.Collapsed;

            this.buttonStep3.Visibility = Visibility.Collapsed;

            this.buttonStep1.Background = new SolidColorBrush(Colors.Transparent);
            this.buttonStep2.Background = new SolidColorBrush(Color.FromArgb(255, 32, 133, 32));
            EattingCategory.currentCanvas = 2;
        }

        /// <summary>
        /// Opens the SelfInput page. currentCanvas keeps the step that was reached on this page.
        /// </summary>
        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/SelfInput.xaml", UriKind.Relative));
        }


    }
}
