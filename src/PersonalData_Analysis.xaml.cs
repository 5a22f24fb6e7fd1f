/*
 * Collects age, height, weight and gender and derives a standard weight with a ±10% range and a
 * per-minute BMR. It stores all of these on the shared App.pData and saves them as one entry in
 * the history kept by PersonalData. The gender radio buttons write App.pData.Gender as soon as
 * they are checked, and the save reads it afterwards. A save on a day that already ends the
 * history replaces that day's entry instead of adding one. On load, the form is filled from
 * App.pData if a BMR was computed before, and the history list is bound.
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
    public partial class PersonalData_Analysis : PhoneApplicationPage
    {
        public PersonalData_Analysis()
        {
            InitializeComponent();

            // Each TextBox gets its own InputScope set to Digits, so the phone shows a number
            // keyboard for age, height and weight.
            InputScope numScope1 = new InputScope();
            InputScope numScope2 = new InputScope();
            InputScope numScope3 = new InputScope();

            InputScopeName numName1 = new InputScopeName();
            InputScopeName numName2 = new InputScopeName();
            InputScopeName numName3 = new InputScopeName();
            
            numName1.NameValue = InputScopeNameValue.Digits;
            numName2.NameValue = InputScopeNameValue.Digits;
            numName3.NameValue = InputScopeNameValue.Digits;


            numScope1.Names.Add(numName1);
            numScope2.Names.Add(numName2);
            numScope3.Names.Add(numName3);

            this.myAge.InputScope = numScope1;
            this.myHeight.InputScope = numScope2;
            this.myWeight.InputScope = numScope3;
        }

        private void maleRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Gender goes straight to the shared App.pData, not at save time, so it stays changed
            // in memory even if the save then fails.
            App.pData.Gender = "男";           
        }

        private void femaleRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            App.pData.Gender = "女";
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // All three fields are parsed before any of them is written to App.pData, so a
                // failed parse leaves App.pData as it was. Only the error message is shown, and
                // nothing is saved.
                double h = Double.Parse(this.myHeight.Text);
                int age = int.Parse(this.myAge.Text);
                double weight = Double.Parse(this.myWeight.Text);

                // Any Gender other than "男" uses the second formula, including null when neither
                // button was checked. For example, a man of 170 cm gets (170-80)*0.7 = 63, and a
                // woman of 160 cm gets (160-70)*0.6 = 54.
                if (App.pData.Gender == "男")
                {
                    App.pData.Std_Weight = (h - 80) * 70 / 100;
                }
                else
                {
                    App.pData.Std_Weight = (h - 70) * 60 / 100;
                }
                App.pData.Age = age;
                App.pData.Height = h;
                App.pData.Weight = weight;
                // The healthy range is ±10% of the standard weight, so a standard weight of 63
                // gives an upper limit of 69.3 and a lower limit of 56.7.
                App.pData.Up_Weight = App.pData.Std_Weight * 1.1;
                App.pData.Down_Weight = App.pData.Std_Weight * 0.9;
            }
            catch (Exception ex)
            {
                MessageBox.Show("資料錯誤");
                return;
            }

            try
            {
                if (App.pData.Gender == "男")
                {
                    // For example, a man aged 30 weighing 70 kg gets 70 × 15.9/1000 = 1.113 kcal a
                    // minute.
                    App.pData.BMR_min = App.pData.Weight * BMRRate(true, App.pData.Age);
                }
                else
                {
                    App.pData.BMR_min = App.pData.Weight * BMRRate(false, App.pData.Age);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("資料錯誤");
                return;
            }

            // Declared outside the try, so the list can be bound to the history view once the save
            // succeeds.
            List<personalDataType> personalDataList = new List<personalDataType>();

            try
            {
                bool updateFlag = true;
                PersonalData pTmp = new PersonalData();
                IEnumerable<personalDataType> personData = pTmp.loadAllPersonalData();

                // Null means nothing is stored yet, so the list stays empty and this record
                // becomes the first entry.
                if (personData != null)
                {
                    personalDataList = personData.ToList();

                    // If a non-null but empty sequence comes back, indexing Count - 1 throws and
                    // the catch below reports it as a save failure.
                    var LastDate = personalDataList[personalDataList.Count - 1].inputDate.Date;

                    // Only calendar dates are compared, and only against the final entry, so a
                    // second save on the same day replaces that entry.
                    if (LastDate.CompareTo(DateTime.Now.Date) == 0)
                    {
                        personalDataList.Remove(personalDataList[personalDataList.Count - 1]);
                        updateFlag = false;
                    }
                }

                // The timestamp is set just before adding, so it is the date a later save compares
                // against.
                App.pData.inputDate = DateTime.Now;
                personalDataList.Add(App.pData);
                // The whole list is written, holding either the earlier entries plus the new one
                // or the earlier entries with today's entry replaced.
                pTmp.savePersonalData(personalDataList);
                
                if (updateFlag)
                    MessageBox.Show("新增完成");
                else
                    MessageBox.Show("更新完成 (覆蓋同一天資料)");
            }
            catch (Exception ex)
            {
                MessageBox.Show("無法儲存: "+ex.Message);
                return;
            }

            this.historyPersonalData.ItemsSource = null;
            // Rebinds the history view to the list just saved, which now ends with this entry.
            this.historyPersonalData.ItemsSource = personalDataList;
        }

        /// <summary>
        /// Factors are kcal per kg a minute, each written as a value divided by 1000.
        /// Ranges are checked in order. Ages below 7 fall through for both genders and return 1.
        /// Men 70 and over and women 55 and over share the last band.
        /// </summary>
        public Double BMRRate(Boolean M, int age)
        {
            if (M)//男性
            {
                if (age >= 7 && age <= 9)
                {
                    return 29.5 / 1000;
                }
                else if (age >= 10 && age <= 12)
                {
                    return 24.4 / 1000;
                }
                else if (age >= 13 && age <= 15)
                {
                    return 20.5 / 1000;
                }
                else if (age >= 16 && age <= 19)
                {
                    return 18.3 / 1000;
                }
                else if (age >= 20 && age <= 24)
                {
                    return 16.7 / 1000;
                }
                else if (age >= 25 && age <= 34)
                {
                    return 15.9 / 1000;
                }
                else if (age >= 35 && age <= 54)
                {
                    return 15.4 / 1000;
                }
                else if (age >= 55 && age <= 69)
                {
                    return 15.1 / 1000;
                }
                else if (age >= 70)
                {
                    return 14.5 / 1000;
                }
            }
            else
            {
                if (age >= 7 && age <= 9)//女性
                {
                    return 27.9 / 1000;
                }
                else if (age >= 10 && age <= 12)
                {
                    return 23.1 / 1000;
                }
                else if (age >= 13 && age <= 15)
                {
                    return 19.4 / 1000;
                }
                else if (age >= 16 && age <= 19)
                {
                    return 16.8 / 1000;
                }
                else if (age >= 20 && age <= 24)
                {
                    return 16.2 / 1000;
                }
                else if (age >= 25 && age <= 34)
                {
                    return 15.3 / 1000;
                }
                else if (age >= 35 && age <= 54)
                {
                    return 14.7 / 1000;
                }
                else if (age >= 55)
                {
                    return 14.4 / 1000;
                }
            }

            // A factor of 1 makes BMR_min equal to the weight itself.
            return 1;
        }

        private void homeButton_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the page before this one in the back stack. homeButton2 does the same.
            NavigationService.GoBack();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // BMR_min is above zero only after a save has run through the BMR step with a positive
            // weight. Until then the form is left empty.
            if (App.pData.BMR_min > 0)
            {
                if (App.pData.Gender == "男")
                {
                    this.maleRadioButton.IsChecked = true;
                }

                // If Gender holds neither value, no radio button is checked.
                if (App.pData.Gender == "女")
                {
                    this.femaleRadioButton.IsChecked = true;
                }

                this.myWeight.Text = App.pData.Weight.ToString();
                this.myAge.Text = App.pData.Age.ToString();
                this.myHeight.Text = App.pData.Height.ToString();                
            }

            try
            {
                PersonalData pTmp = new PersonalData();
                IEnumerable<personalDataType> personData = pTmp.loadAllPersonalData();

                if (personData != null)
                {
                    this.historyPersonalData.ItemsSource = personData.ToList();
                }
            }
            catch (Exception ex)
            {
                // Load errors are ignored, and the history view keeps whatever it held before.
                return;
            }
        }

        private void homeButton2_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }
    }
}
