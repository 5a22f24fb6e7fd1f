/*
 * Loads a food and sport catalogue kept as XML. It prefers the copy in the app's isolated storage
 * and falls back to an embedded resource, which it then writes to isolated storage so later starts
 * read that copy. The loaded document is kept in the shared App.foodDoc field, and every query
 * method reads that field, so InitialFoodsData must run before any of them. Queries turn Category
 * elements into FoodsCategoryType and their Food children into FoodsType, sorted by numeric ID.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Resources;

namespace calorieMgt_G2
{
    public class FoodsDataStorage
    {
        public string EmbeddedFilename = "/EmbeddedFoods.xml";
        public string ISOFilename = "ISOFoods.xml";

        /// <summary>
        /// A null from loadISOFoods, meaning the file is missing or unreadable, triggers the
        /// embedded load and replaces the stored file with that content.
        /// </summary>
        public void InitialFoodsData()
        {
            XDocument document = loadISOFoods();
            if (document == null)
            {
                document = loadEmbeddedFoods();
                saveISOFoods(document);
            }
            App.foodDoc = document;
        }

        public void saveISOFoods(XDocument xmlDoc)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create replaces any existing file. A save error is only shown in a
                // message box and is not rethrown to the caller.
                using (IsolatedStorageFileStream stream = store.OpenFile(ISOFilename, FileMode.Create, FileAccess.Write))
                {
                    try
                    {
                        XDocument savexml = new XDocument(xmlDoc);
                        savexml.Save(stream);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        public XDocument loadEmbeddedFoods ()
        {
            // Pack URI naming the resource inside the calorieMgt_G2 assembly, which resolves here
            // to "/calorieMgt_G2;component/EmbeddedFoods.xml".
            StreamResourceInfo rsInfo = Application.GetResourceStream(new Uri("/calorieMgt_G2;component" + EmbeddedFilename, UriKind.Relative));
            using (Stream stream = rsInfo.Stream)
            {
                return XDocument.Load(stream);
            }
        }

        public XDocument loadISOFoods()
        {
            XDocument document;
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file returns null rather than throwing.
                if(!store.FileExists(ISOFilename))
                {
                    return null;
                }
                // Any open or parse failure also returns null, which InitialFoodsData treats the
                // same as a missing file.
                try
                {
                    using (IsolatedStorageFileStream stream = store.OpenFile(ISOFilename, FileMode.Open, FileAccess.Read))
                    {
                        document = XDocument.Load(stream);
                    }
                }
                catch (Exception)
                {
                    return null;
                }

            }
            return document;
        }

        public IEnumerable<FoodsCategoryType> loadFoodsCategory()
        {
            // The query is deferred, so it reads App.foodDoc only when enumerated. A Category
            // lacking a Type, ID or Name attribute raises NullReferenceException, and a
            // non-numeric ID raises FormatException. The Type match is exact and case-sensitive.
            return from t in App.foodDoc.Root.Elements("Category")
                   where t.Attribute("Type").Value == "food"
                   orderby int.Parse(t.Attribute("ID").Value)
                   select new FoodsCategoryType{ID = int.Parse(t.Attribute("ID").Value), Name = t.Attribute("Name").Value};
        }

        public IEnumerable<FoodsCategoryType> loadSportsCategory()
        {
            return from t in App.foodDoc.Root.Elements("Category")
                   where t.Attribute("Type").Value == "sport"
                   orderby int.Parse(t.Attribute("ID").Value)
                   select new FoodsCategoryType { ID = int.Parse(t.Attribute("ID").Value), Name = t.Attribute("Name").Value };
        }

        public IEnumerable<FoodsType> loadFoodsMember(int Key)
        {
            // Flattens the Food children of every category and keeps those whose parent's ID
            // equals Key. For example, Key 3 keeps only foods under Category ID="3".
            return from s in App.foodDoc.Root.Elements("Category").Elements("Food")
                   where int.Parse(s.Parent.Attribute("ID").Value) == Key
                   orderby int.Parse(s.Attribute("ID").Value)
                   select new FoodsType
                   {
                       ID = int.Parse(s.Attribute("ID").Value),
                       Name = s.Attribute("Name").Value,
                       Calorie = double.Parse(s.Attribute("Calorie").Value, CultureInfo.InvariantCulture),
                       Desc = s.Attribute("Desc").Value
                   };
        }

        public double getFoodsXMLVersion()
        {
            // Elements on the document can only match the root. If the root is not named
            // Foods_Category, First throws, and a missing Version attribute also throws.
            var version = from s in App.foodDoc.Elements("Foods_Category")
                          select s.Attribute("Version");
            return double.Parse(version.First().Value, CultureInfo.InvariantCulture);
        }

    }

    public class FoodsCategoryType
    {
        public int ID;
        public string Name;
        /// <summary>
        /// The lowercase properties read and write the same public fields, so setting id changes ID
        /// and the reverse.
        /// </summary>
        public int id
        {
            get
            {
                return ID; 
            }
            set
            {
                ID = value;
            }
        }
        public string name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
    }

    public class FoodsType
    {
        public int ID;
        public string Name;
        public double Calorie;
        public string Desc;
        public int id
        {
            get
            {
                return ID;
            }
            set
            {
                ID = value;
            }
        }
        public string name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        public double calorie
        {
            get
            {
                return Calorie;
            }
            set
            {
                Calorie = value;
            }
        }
        public string stringcalorie
        {
            get
            {
                // "f1" rounds to one decimal using the current culture, so 52.36 becomes "52.4".
                return Calorie.ToString("f1");
            }
        }
        public string desc
        {
            get
            {
                return Desc;
            }
            set
            {
                Desc = value;
            }
        }
    }



}
