// Stand-in for the Windows Phone SDK: Silverlight's controls, shapes, brushes, input scopes and
// timers, only the members that the app's code and XAML use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        /// <summary>
        /// Adding to this list leaves the child's Parent unchanged, unlike Silverlight, where a
        /// panel's Children sets the parent of each element it holds.
        /// </summary>
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class Canvas : Panel
    {
        public static void SetLeft(FrameworkElement element, double length)
        {
            element.Left = length;
        }

        public static void SetTop(FrameworkElement element, double length)
        {
            element.Top = length;
        }
    }

    public class ScrollViewer : ContentControl { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        public InputScope InputScope { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RadioButton : ContentControl
    {
        bool? isChecked = false;
        public string GroupName { get; set; }
        public event RoutedEventHandler Checked;

        // Being checked raises Checked and unchecks the others of its group in the same panel.
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                // Only buttons in the same panel are unchecked here, and there is no Unchecked
                // event, unlike Silverlight, where a shared GroupName spans the page's visual tree
                // and unchecking raises Unchecked.
                if (isChecked == value) return;
                isChecked = value;
                if (value != true) return;
                foreach (RadioButton other in (Parent as Panel)?.Children.OfType<RadioButton>() ?? Enumerable.Empty<RadioButton>())
                    if (other != this && other.GroupName == GroupName) other.IsChecked = false;
                Checked?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class ListBoxItem : ContentControl { }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : Control
    {
        IEnumerable itemsSource;
        int selectedIndex = -1;
        internal readonly List<ListBoxItem> Containers = new List<ListBoxItem>();
        public DataTemplate ItemTemplate { get; set; }
        public string DisplayMemberPath { get; set; }
        public ItemContainerGenerator ItemContainerGenerator { get; }
        public event SelectionChangedEventHandler SelectionChanged;

        public ListBox()
        {
            ItemContainerGenerator = new ItemContainerGenerator(Containers);
        }

        // A new source makes a container for each item and clears the selection.
        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                // A container is made for every item at once, unlike Silverlight's ListBox, which
                // makes containers during layout, so there ContainerFromItem can give null for an
                // item not yet laid out.
                Containers.Clear();
                foreach (object item in value ?? new object[0])
                    Containers.Add(new ListBoxItem { DataContext = item, Content = ItemTemplate?.Create(item) ?? new TextBlock { Text = Xaml.Path(item, DisplayMemberPath)?.ToString() } });
                SelectedIndex = -1;
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class ItemContainerGenerator
    {
        readonly List<ListBoxItem> containers;

        internal ItemContainerGenerator(List<ListBoxItem> containers)
        {
            this.containers = containers;
        }

        public FrameworkElement ContainerFromItem(object item)
        {
            return containers.FirstOrDefault(c => Equals(c.DataContext, item));
        }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }

    public class Rectangle : Shape { }

    public class Polyline : Shape
    {
        public List<Point> Points { get; } = new List<Point>();
    }
}

namespace System.Windows.Media
{
    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }

        public SolidColorBrush() { }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }
    }

    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            Color c = this;
            // A color equal to one of the three Colors here prints its name, unlike Silverlight,
            // where ToString always gives the #AARRGGBB form.
            return typeof(Colors).GetProperties().FirstOrDefault(p => c.Equals(p.GetValue(null)))?.Name ?? $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }

    public static class Colors
    {
        public static Color Blue { get; } = Color.FromArgb(255, 0, 0, 255);
        public static Color Red { get; } = Color.FromArgb(255, 255, 0, 0);
        public static Color Transparent { get; } = Color.FromArgb(0, 255, 255, 255);
    }
}

namespace System.Windows.Input
{
    public enum InputScopeNameValue { Digits }

    public class InputScopeName
    {
        public InputScopeNameValue NameValue { get; set; }
    }

    public class InputScope
    {
        public List<InputScopeName> Names { get; } = new List<InputScopeName>();
    }
}

namespace System.Windows.Threading
{
    // The phone ticks running timers between commands (WindowsPhone.Phone).
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            if (!Running.Contains(this)) Running.Add(this);
        }

        public void Stop()
        {
            Running.Remove(this);
        }

        internal void OnTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
