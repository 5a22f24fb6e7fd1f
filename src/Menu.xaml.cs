/*
 * Lets the user move to the database, test and update pages from a menu, restore personal data
 * from Dropbox, or reset it. A restore downloads the PersonalData file from Dropbox and overwrites
 * the local copy in isolated storage. It then sets the shared App.pData to the last stored record.
 * A reset asks PersonalData to reset its data and closes the app if that succeeds.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Dropbox;
using Microsoft.Phone.Controls;

namespace calorieMgt_G2
{
    public partial class Menu : PhoneApplicationPage
    {
        public Menu()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void mDBButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MyDB.xaml", UriKind.Relative));
        }

        private void test_Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Test.xaml", UriKind.Relative));
        }

        private void upButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/DBUpdate.xaml", UriKind.Relative));
        }

        private void savevalueButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void dropBoxButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadPersonalDataFromDropBox();
                // personalData.Text is filled inside LoadPersonalDataFromDropBox, so the message
                // shows the restored record's date, height and weight.
                MessageBox.Show("回復完成 : "+personalData.Text);
            }
            catch (Exception ex)
            {
                // Errors from the download, the XML parse, the local write or picking the last
                // record all end here. A failure after the save leaves the local file already
                // overwritten.
                MessageBox.Show("回復失敗  : "+ex.Message);
            }
        }

        // 從 Dropbox 取回個人資料檔，存入手機並設為目前的個人資料
        private void LoadPersonalDataFromDropBox()
        {
            // One Filename names both the Dropbox path, with "/" in front, and the local file, so
            // both copies keep the same name.
            PersonalData pTmp = new PersonalData();
            XDocument document;
            using (Stream stream = new DropboxClient().GetFile("/" + pTmp.Filename))
            {
                // The whole document is parsed into memory before the local file is opened, so a
                // failed download or malformed XML leaves the local file untouched.
                document = XDocument.Load(stream);
            }
            // FileMode.Create truncates any existing file, so the downloaded document replaces the
            // local one rather than being appended.
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = isoFile.OpenFile(pTmp.Filename, FileMode.Create, FileAccess.Write))
            {
                document.Save(stream);
            }
            // The restored file is read back from local storage, and its final record becomes the
            // current data. If no records come back, this throws.
            App.pData = pTmp.loadAllPersonalData().Last();
            personalData.Text = App.pData.indate + " 身高 " + App.pData.height + " 體重 " + App.pData.weight;
        }

        private void Reset_Button_Click(object sender, RoutedEventArgs e)
        {
            PersonalData pTmp = new PersonalData();
            if (pTmp.resetPersonalData())
            {
                MessageBox.Show("初始化結束");
                // The app closes right after a successful reset, so no page keeps running with the
                // App.pData loaded before it.
                Application.Current.Terminate();
            }
            else
            {
                MessageBox.Show("初始化失敗，請自行備份檔案");
            }
        }
    }
}
