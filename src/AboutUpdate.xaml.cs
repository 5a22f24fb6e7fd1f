/*
 * When the page loads, it shows the running assembly's version and the database version held in
 * App.foodDocVersion; its button opens the maintenance menu page.
 */
using System;
using System.Reflection;
using System.Windows;
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    // 程式版本頁
    public partial class AboutUpdate : PhoneApplicationPage
    {
        public AboutUpdate()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The assembly version prints as four dot-separated numbers.
            programVersion.Text = "程式版本 : " + Assembly.GetExecutingAssembly().GetName().Version;
            foodsVersion.Text = "資料庫版本 : " + App.foodDocVersion;
        }

        // 連結到維護選單
        private void menuButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Menu.xaml", UriKind.Relative));
        }
    }
}
