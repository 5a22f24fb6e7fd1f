/*
 * Keeps a user's calorie entries in one XML file in the application's isolated storage and turns
 * them into record objects or per-day totals. Each Calorie_Record element carries ID, Date, Name,
 * Calorie, Unit and Total_Calorie attributes. saveCalorieAllRecords rewrites the whole file from a
 * list, so callers load everything, change the list and save it back. The load methods read the
 * file fully into an XDocument and then return deferred LINQ queries. Attribute parsing therefore
 * happens only when the caller enumerates, and it happens again on each enumeration. A second
 * source of history is an XML resource packaged with the application, which is read the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows;
using System.Windows.Resources;

namespace calorieMgt_G2
{
    public class CalorieRecords
    {
        /// <summary>
        /// Name of the single storage file that every method here shares; records saved under
        /// another name are not found by these methods.
        /// </summary>
        public string ISOFilename = "CalorieRecords.xml";

        public void resetCalorieRecords()
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // With no file there is nothing to delete, and App.calorieRecordListToday is left
                // unchanged.
                if (!fileStorage.FileExists(ISOFilename))
                {
                    return;
                }
                fileStorage.DeleteFile(ISOFilename);
                // Empties the shared today list so that it matches the deleted file.
                App.calorieRecordListToday.RemoveRange(0, App.calorieRecordListToday.Count);
            }
        }

        public IEnumerable<Cal_Record_Type> loadCalorieTodayData()
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!fileStorage.FileExists(ISOFilename))
                {
                    // Returns null rather than an empty sequence when nothing has been saved yet,
                    // so callers must check for null before enumerating.
                    return null;
                }
                DateTime dtToday = DateTime.Today;
                // Midnight at the start of today; dtEnd is the next midnight, so the window is
                // half-open: an entry at 23:59 today is included, and one at 00:00 tomorrow is
                // not.
                DateTime dtBeg = new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, 0, 0, 0);
                DateTime dtEnd = dtBeg.AddDays(1);
                using (IsolatedStorageFileStream reader = fileStorage.OpenFile(ISOFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // The whole document is read here, so the query below can still run after the
                    // stream and the store are disposed on return.
                    XDocument document = XDocument.Load(reader);
                    // Date is parsed separately for the filter, the sort and the result. A missing
                    // attribute or an unparseable value throws only when the result is enumerated,
                    // not when this method returns.
                    var XRecords = (from t in document.Root.Elements("Calorie_Record")
                                    where DateTime.Parse(t.Attribute("Date").Value) >= dtBeg && DateTime.Parse(t.Attribute("Date").Value) < dtEnd
                                    orderby DateTime.Parse(t.Attribute("Date").Value)
                                    select t).Select(t => new Cal_Record_Type
                                    {
                                        // Numbers are parsed with the invariant culture to match
                                        // how XAttribute writes doubles in saveCalorieAllRecords.
                                        R_ID = int.Parse(t.Attribute("ID").Value),
                                        R_Date = DateTime.Parse(t.Attribute("Date").Value),
                                        R_Name = t.Attribute("Name").Value,
                                        R_Calorie = Double.Parse(t.Attribute("Calorie").Value, CultureInfo.InvariantCulture),
                                        R_Unit = Double.Parse(t.Attribute("Unit").Value, CultureInfo.InvariantCulture),
                                        R_Total_Calorie = Double.Parse(t.Attribute("Total_Calorie").Value, CultureInfo.InvariantCulture),  
                                    });
                    return XRecords;
                }
            }
        }

        public IEnumerable<Cal_Record_Type> loadCalorieHistoryData()
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!fileStorage.FileExists(ISOFilename))
                {
                    // Null again means no saved file, not an empty history.
                    return null;
                }
                DateTime dtToday = DateTime.Today;
                DateTime dtBeg = new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, 0, 0, 0);
                using (IsolatedStorageFileStream reader = fileStorage.OpenFile(ISOFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    XDocument document = XDocument.Load(reader);
                    // Keeps only entries dated before today's midnight, oldest first; today's
                    // entries come from loadCalorieTodayData instead.
                    var XRecords = (from t in document.Root.Elements("Calorie_Record")
                                    where DateTime.Parse(t.Attribute("Date").Value) < dtBeg
                                    orderby DateTime.Parse(t.Attribute("Date").Value)
                                    select t).Select(t => new Cal_Record_Type
                                    {
                                        R_ID = int.Parse(t.Attribute("ID").Value),
                                        R_Date = DateTime.Parse(t.Attribute("Date").Value),
                                        R_Name = t.Attribute("Name").Value,
                                        R_Calorie = Double.Parse(t.Attribute("Calorie").Value, CultureInfo.InvariantCulture),
                                        R_Unit = Double.Parse(t.Attribute("Unit").Value, CultureInfo.InvariantCulture),
                                        R_Total_Calorie = Double.Parse(t.Attribute("Total_Calorie").Value, CultureInfo.InvariantCulture),
                                    });
                    return XRecords;
                }
            }
        }

        /// <summary>
        /// Produces the same kind of daily totals as loadCalorieHistoryDataSumByDate, but from
        /// historyRecord.xml in the application package instead of the user's file, so it does not
        /// depend on anything having been saved.
        /// </summary>
        public IEnumerable<drawHistoryType> loadEmbeddedHistoryDataSumByDate()
        {
            DateTime dtToday = DateTime.Today;
            DateTime dtBeg = new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, 0, 0, 0);
            
            StreamResourceInfo info = Application.GetResourceStream(new Uri("/calorieMgt_G2;component/historyRecord.xml", UriKind.Relative));
            XDocument document;
            using (Stream stream = info.Stream)
            {
                // The document is loaded fully before the stream is disposed, so the deferred
                // query below can run afterwards.
                document = XDocument.Load(stream);
            }

            // Groups past entries by calendar day, dropping the time, and sums Total_Calorie per
            // day: two entries on one day with 120.5 and 80 give one point with yCalorie 200.5.
            // Groups come out in the order their day first appears in the file, not sorted by
            // date.
            var XRecords = from t in document.Root.Elements("Calorie_Record")
                                where DateTime.Parse(t.Attribute("Date").Value) < dtBeg
                                group t by DateTime.Parse(t.Attribute("Date").Value).Date into g
                                select new drawHistoryType
                                {
                                    xDateTime = g.Key,
                                    yCalorie = g.Sum(t => Double.Parse(t.Attribute("Total_Calorie").Value, CultureInfo.InvariantCulture))
                                };
            return XRecords;
        }

        /// <summary>
        /// Reads the user's file and yields one point per past day with that day's summed
        /// Total_Calorie; it returns null when no file exists.
        /// </summary>
        public IEnumerable<drawHistoryType> loadCalorieHistoryDataSumByDate()
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!fileStorage.FileExists(ISOFilename))
                {
                    return null;
                }
                DateTime dtToday = DateTime.Today;
                DateTime dtBeg = new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, 0, 0, 0);
                using (IsolatedStorageFileStream reader = fileStorage.OpenFile(ISOFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    XDocument document = XDocument.Load(reader);
                    // Entries from today onward are excluded, so the totals cover only completed
                    // days.
                    var XRecords = from t in document.Root.Elements("Calorie_Record")
                                   where DateTime.Parse(t.Attribute("Date").Value) < dtBeg
                                   group t by DateTime.Parse(t.Attribute("Date").Value).Date into g
                                    select new drawHistoryType
                                    {
                                            xDateTime = g.Key,
                                            yCalorie = g.Sum(t => Double.Parse(t.Attribute("Total_Calorie").Value, CultureInfo.InvariantCulture))
                                    };
                                        
                    return XRecords;
                }
            }
        }

        /// <summary>
        /// Returns every stored entry, oldest first, regardless of day; SelfInput uses it to
        /// rebuild the full list before appending and saving.
        /// </summary>
        public IEnumerable<Cal_Record_Type> loadCalorieAllData()
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!fileStorage.FileExists(ISOFilename))
                {
                    return null;
                }
                using (IsolatedStorageFileStream reader = fileStorage.OpenFile(ISOFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    XDocument document = XDocument.Load(reader);
                    var XRecords = (from t in document.Root.Elements("Calorie_Record")
                                    orderby DateTime.Parse(t.Attribute("Date").Value)
                                    select t).Select(t => new Cal_Record_Type
                                    {
                                        R_ID = int.Parse(t.Attribute("ID").Value),
                                        R_Date = DateTime.Parse(t.Attribute("Date").Value),
                                        R_Name = t.Attribute("Name").Value,
                                        R_Calorie = Double.Parse(t.Attribute("Calorie").Value, CultureInfo.InvariantCulture),
                                        R_Unit = Double.Parse(t.Attribute("Unit").Value, CultureInfo.InvariantCulture),
                                        R_Total_Calorie = Double.Parse(t.Attribute("Total_Calorie").Value, CultureInfo.InvariantCulture),
                                    });
                    return XRecords;
                }
            }
        }

        /// <summary>
        /// Overwrites the file with exactly the entries in CalList, so any entry left out of the
        /// list is lost from storage.
        /// </summary>
        public void saveCalorieAllRecords(List<Cal_Record_Type> CalList)
        {
            using (IsolatedStorageFile fileStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create truncates an existing file before writing, or creates it if
                // absent.
                using (IsolatedStorageFileStream writer = fileStorage.OpenFile(ISOFilename, FileMode.Create, FileAccess.Write))
                {
                    try
                    {
                        // XAttribute writes DateTime in round-trip ISO form and doubles in
                        // invariant form, which the loaders read back with DateTime.Parse and
                        // invariant-culture parsing.
                        XDocument document = new XDocument(
                                                new XDeclaration("1.0", "utf-8", "yes"),
                                                new XElement("Calorie_Records",
                                                                from t in CalList
                                                                select new XElement("Calorie_Record",
                                                                                        new XAttribute("ID", t.R_ID),
                                                                                        new XAttribute("Date", t.R_Date),
                                                                                        new XAttribute("Name", t.R_Name),
                                                                                        new XAttribute("Calorie", t.R_Calorie),
                                                                                        new XAttribute("Unit", t.R_Unit),
                                                                                        new XAttribute("Total_Calorie", t.R_Total_Calorie))));
                        document.Save(writer);
                    }
                    catch (Exception Err)
                    {
                        // Failures are shown to the user here and not rethrown, so the caller
                        // carries on as if the save succeeded.
                        MessageBox.Show(Err.Message);
                    }
                }
            }
        }
    } //Class

    /// <summary>
    /// One chart point per day, as filled by the SumByDate loaders: xDateTime is the day at
    /// midnight and yCalorie is that day's summed total.
    /// </summary>
    public class drawHistoryType
    {
        public DateTime xDateTime;
        public double yCalorie;
        public double AclCalorie;

    }

    /// <summary>
    /// One stored entry. The capitalised fields are what the XML code reads and writes, and the
    /// lower-case properties read and write those same fields.
    /// </summary>
    public class Cal_Record_Type
    {
        public int R_ID;
        public DateTime R_Date;
        public string R_Name;
        public double R_Calorie;
        public double R_Unit;
        /// <summary>
        /// SelfInput sets this to R_Calorie times R_Unit; nothing here recomputes it when either of
        /// them changes.
        /// </summary>
        public double R_Total_Calorie;

        public int r_id { get { return R_ID; } set { R_ID = value; } }
        public DateTime r_date { get { return R_Date; } set { R_Date = value; } }
        /// <summary>
        /// Shows the hour in 24-hour form and the minutes, each padded to two digits, so 7:05
        /// becomes 07:05.
        /// </summary>
        public string r_time_string { get { return "" + R_Date.Hour.ToString("00") + ":" + R_Date.Minute.ToString("00"); } }
        /// <summary>
        /// Pads the year to four digits and the month and day to two, separated by slashes.
        /// </summary>
        public string r_date_string { get { return "" + R_Date.Year.ToString("0000") + "/" + R_Date.Month.ToString("00") + "/" + R_Date.Day.ToString("00"); } }
        public string r_name { get { return R_Name; } set { R_Name = value; } }
        public double r_calorie { get { return R_Calorie; } set { R_Calorie = value; } }
        /// <summary>
        /// Uses one decimal place in the current culture, so 80.46 shows as 80.5 and the decimal
        /// separator follows the device settings.
        /// </summary>
        public string r_calorie_string { get { return R_Calorie.ToString("f1"); } }
        public double r_unit { get { return R_Unit; } set { R_Unit = value; } }
        public double r_total_calorie { get { return R_Total_Calorie; } set { R_Total_Calorie = value; } }
        public string r_total_calorie_string { get { return R_Total_Calorie.ToString("f1"); } }


    } //Class
}
