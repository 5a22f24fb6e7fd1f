/*
 * Shared base for the app's tests. The constructor wipes isolated storage, and static helpers
 * start the app through Phone, send it command strings, and read or write storage files. The
 * phone, App's static fields, storage and the culture are shared by every test, so the assembly
 * attribute runs the tests one at a time.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using WindowsPhone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace calorieMgt_G2.Tests
{
    // Each test starts on an empty isolated storage and drives the app through the phone's commands.
    public abstract class PhoneTest
    {
        protected static readonly string Today = DateTime.Today.ToString("yyyy/MM/dd");

        protected PhoneTest()
        {
            // xUnit builds a new instance for each test, so this clearing runs before every test.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames()) store.DeleteFile(file);
        }

        protected static string Start()
        {
            return Phone.Start(new App());
        }

        protected static string Do(params string[] commands)
        {
            // Commands run in order, and the text each one returns is joined into one string.
            return string.Concat(commands.Select(Phone.Do));
        }

        protected static string Day(int daysAgo)
        {
            // This uses the same yyyy/MM/dd form the app's lists are expected to show.
            return DateTime.Today.AddDays(-daysAgo).ToString("yyyy/MM/dd");
        }

        protected static bool Exists(string file)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.FileExists(file);
        }

        protected static string Read(string file)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var reader = new StreamReader(store.OpenFile(file, FileMode.Open, FileAccess.Read)))
                return reader.ReadToEnd();
        }

        protected static void Write(string file, string text)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(file, FileMode.Create, FileAccess.Write)))
                writer.Write(text);
        }

        // Stores calorie records through the app's own store: days before today, time, name, total.
        protected static void Records(params (int daysAgo, string time, string name, double total)[] records)
        {
            // IDs are the argument positions. The unit is 1, so the per-item and total calories
            // match. TimeSpan.Parse turns a time such as "23:59" into the time of day added to the
            // date.
            new CalorieRecords().saveCalorieAllRecords(records.Select((r, i) => new Cal_Record_Type
            {
                R_ID = i,
                R_Date = DateTime.Today.AddDays(-r.daysAgo) + TimeSpan.Parse(r.time),
                R_Name = r.name,
                R_Calorie = r.total,
                R_Unit = 1,
                R_Total_Calorie = r.total
            }).ToList());
        }

        // A man of 30, 170 cm and 65 kg, entered on the personal data page: BMR 1.0335 kcal a minute.
        protected static string EnterPersonalData()
        {
            return Do("tap 個人資料", "tap 男", "type myAge 30", "type myHeight 170", "type myWeight 65", "tap 儲存");
        }
    }
}
