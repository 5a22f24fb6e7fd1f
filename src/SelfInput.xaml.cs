/*
 * Lets the user enter one entry and appends it to the saved records. The constructor limits the
 * two numeric text boxes to digit input. The save handler loads all stored entries, adds the new
 * one, writes the whole list back, adds the entry to App.calorieRecordListToday and then navigates
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    public partial class SelfInput : PhoneApplicationPage
    {
        public SelfInput()
        {
            InitializeComponent();

            InputScope inputScopeDEC = new InputScope();
            InputScopeName inputScopeNameDEC = new InputScopeName();
            inputScopeNameDEC.NameValue = InputScopeNameValue.Digits;
            inputScopeDEC.Names.Add(inputScopeNameDEC);

            // The Digits input scope brings up the numeric keyboard for the quantity box.
            Quantity.InputScope = inputScopeDEC;

            InputScope inputScopeCAL = new InputScope();
            InputScopeName inputScopeNameCAL = new InputScopeName();
            inputScopeNameCAL.NameValue = InputScopeNameValue.Digits;
            inputScopeCAL.Names.Add(inputScopeNameCAL);

            Calorie_Volume.InputScope = inputScopeCAL;
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CalorieRecords crsMgr = new CalorieRecords();
                List<Cal_Record_Type> crsList = new List<Cal_Record_Type>();
                IEnumerable<Cal_Record_Type> crsEnum = crsMgr.loadCalorieAllData();
                // Null means no file exists yet, in which case the list stays empty.
                if (crsEnum != null)
                {
                    crsList = crsEnum.ToList();
                }

                Cal_Record_Type crsCurr = new Cal_Record_Type();
                // Empty or non-numeric text throws here, before anything is written, and leads to
                // the failure message.
                crsCurr.r_calorie = Double.Parse(Calorie_Volume.Text);
                crsCurr.r_date = DateTime.Parse(CalorieTime.Value.ToString());
                // The ID equals the count of existing entries, so with five stored entries the new
                // one gets ID 5.
                crsCurr.r_id = crsList.Count();
                crsCurr.r_name = Eating_Sport_Name.Text;
                // Calorie is per unit: 150 with a quantity of 2 stores a total of 300.
                crsCurr.r_total_calorie = Double.Parse(Calorie_Volume.Text) * Double.Parse(Quantity.Text);
                crsCurr.r_unit = Double.Parse(Quantity.Text);

                crsList.Add(crsCurr);

                crsMgr.saveCalorieAllRecords(crsList);
                // The in-memory list for today is updated after the file is written.
                App.calorieRecordListToday.Add(crsCurr);

                MessageBox.Show("儲存完成");
            }
            catch (Exception Err)
            {
                MessageBox.Show("儲存失敗");
            }

            // Runs after either message, so the page closes whether or not the save succeeded.
            NavigationService.GoBack();
        }
    }
}
