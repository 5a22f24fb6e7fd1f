// Stand-in for the Windows Phone SDK: Silverlight's System.Windows core (application, elements,
// message box, resources, navigation), only the members that the app's code and XAML use.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Resources;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }

        public Application()
        {
            Current = this;
        }

        public void Terminate()
        {
            Phone.Ended = true;
        }

        // "/Assembly;component/path" names an embedded resource of that assembly.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            Stream stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            return stream == null ? null : new StreamResourceInfo { Stream = stream };
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Fill(component, XDocument.Load(GetResourceStream(resourceLocator).Stream).Root, component, null);
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class FrameworkElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal double Left, Top;
        public FrameworkElement Parent { get; internal set; }
        public string Name { get; set; }
        public object DataContext { get; set; }
        public Visibility Visibility { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object found) ? found : null;
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    // Kept as markup; a fresh element tree is made from it for each item, with the item as DataContext.
    public class DataTemplate
    {
        internal XElement Markup;
        internal object Component;

        internal FrameworkElement Create(object item)
        {
            return (FrameworkElement)Xaml.Create(Markup, Component, item);
        }
    }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Phone.Print("[MessageBox] " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        internal readonly Stack<PhoneApplicationPage> Pages = new Stack<PhoneApplicationPage>();

        // Creates the page whose XAML the address names (its x:Class) and shows it.
        public bool Navigate(Uri source)
        {
            Assembly app = Application.Current.GetType().Assembly;
            XElement root = XDocument.Load(app.GetManifestResourceStream(source.OriginalString.TrimStart('/'))).Root;
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(root.Attribute(Xaml.X + "Class").Value));
            page.NavigationService = this;
            Pages.Push(page);
            page.RaiseLoaded();
            return true;
        }

        // Returns to the same page instance below, which is loaded again.
        public void GoBack()
        {
            Pages.Pop();
            Pages.Peek().RaiseLoaded();
        }
    }
}
