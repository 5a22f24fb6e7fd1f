// Stand-in for the Windows Phone SDK's Microsoft.Phone (pages, frame, app bar) and the Phone
// Toolkit (TimePicker, ContextMenu), and for the phone itself: a console that starts the app, shows
// the current page as text and takes the user's taps and typing as commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        public NavigationService NavigationService { get; } = new NavigationService();
    }

    public class TimePicker : Control
    {
        public DateTime? Value { get; set; } = DateTime.Now;
    }

    public class MenuItem : FrameworkElement
    {
        public object Header { get; set; }
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ContextMenu : FrameworkElement
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();
    }

    public static class ContextMenuService
    {
        static readonly ConditionalWeakTable<FrameworkElement, ContextMenu> menus = new ConditionalWeakTable<FrameworkElement, ContextMenu>();

        public static void SetContextMenu(FrameworkElement element, ContextMenu value)
        {
            menus.AddOrUpdate(element, value);
        }

        public static ContextMenu GetContextMenu(FrameworkElement element)
        {
            return menus.TryGetValue(element, out ContextMenu menu) ? menu : null;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace WindowsPhone
{
    public static class Phone
    {
        static StringWriter output = new StringWriter();
        public static bool Ended;

        static NavigationService Navigation => ((PhoneApplicationFrame)Application.Current.RootVisual).NavigationService;
        static PhoneApplicationPage Page => Navigation.Pages.Peek();

        public static void Run(Application app)
        {
            Console.Write(Start(app));
            string line;
            while (!Ended && (line = Console.ReadLine()) != null)
                Console.Write(Do(line));
        }

        // Opens the DefaultTask page of the app's WMAppManifest.xml.
        public static string Start(Application app)
        {
            Ended = false;
            DispatcherTimer.Running.Clear();
            return Capture(false, () =>
            {
                XElement task = XDocument.Load(app.GetType().Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml")).Descendants().First(d => d.Name.LocalName == "DefaultTask");
                Navigation.Navigate(new Uri("/" + task.Attribute("NavigationPage").Value, UriKind.Relative));
            });
        }

        // Runs one console command; returns what was shown: message boxes, then the page.
        public static string Do(string command)
        {
            string[] w = command.Trim().Split(' ', command.Trim().StartsWith("hold") ? 4 : 3);
            return Capture(w[0] == "wait", () =>
            {
                switch (w[0])
                {
                    case "tap": Tap(w[1]); break;
                    case "type": ((TextBox)Find(w[1])).Text = w.Length > 2 ? w[2] : ""; break;
                    case "time": ((TimePicker)Find(w[1])).Value = DateTime.Today + TimeSpan.Parse(w[2]); break;
                    case "select": ((ListBox)Find(w[1])).SelectedIndex = int.Parse(w[2]); break;
                    case "hold":
                        ListBoxItem item = ((ListBox)Find(w[1])).Containers[int.Parse(w[2])];
                        ContextMenu menu = Visible(item).Select(ContextMenuService.GetContextMenu).First(m => m != null);
                        menu.Items.First(m => Equals(m.Header, w[3])).OnClick();
                        break;
                    case "back":
                        if (Navigation.Pages.Count > 1) Navigation.GoBack();
                        else Ended = true;
                        break;
                    case "wait": break;
                    case "quit": Ended = true; break;
                    default: throw new ArgumentException("unknown command: " + w[0]);
                }
            });
        }

        internal static void Print(string line)
        {
            output.WriteLine(line);
        }

        static string Capture(bool wait, Action action)
        {
            output = new StringWriter();
            try
            {
                action();
                // wait: every running timer's interval passes once; then timers under a second run
                // on until they stop.
                if (wait)
                    foreach (DispatcherTimer timer in DispatcherTimer.Running.ToList()) timer.OnTick();
                // Without a clock, these ticks follow one another at once, up to 100000 of them,
                // and a timer of a second or more ticks only on wait; on a phone, each tick waits
                // for its Interval.
                for (int n = 0; n < 100000; n++)
                {
                    DispatcherTimer timer = DispatcherTimer.Running.FirstOrDefault(t => t.Interval < TimeSpan.FromSeconds(1));
                    if (timer == null) break;
                    timer.OnTick();
                }
            }
            catch (Exception ex)
            {
                // An exception from a handler is printed and the run goes on, whereas on a phone
                // an unhandled exception ends the app.
                Print("[Exception] " + ex.GetBaseException().Message);
            }
            if (!Ended) Screen();
            return output.ToString();
        }

        static void Tap(string x)
        {
            object target = Visible(Page).Cast<object>().Concat(Page.ApplicationBar?.MenuItems ?? new List<ApplicationBarMenuItem>())
                .FirstOrDefault(o => o == Page.FindName(x) || (o is ContentControl c && Equals(c.Content, x)) || (o is ApplicationBarMenuItem m && m.Text == x));
            if (target is Button button) button.OnClick();
            else if (target is RadioButton radio) radio.IsChecked = true;
            else if (target is ApplicationBarMenuItem item) item.OnClick();
            else throw new ArgumentException(x + " is not on the screen");
        }

        static FrameworkElement Find(string name)
        {
            return Visible(Page).FirstOrDefault(e => e.Name == name) ?? throw new ArgumentException(name + " is not on the screen");
        }

        // The visible elements in tree order; a ListBox's items are not walked into.
        static IEnumerable<FrameworkElement> Visible(FrameworkElement e)
        {
            if (e == null || e.Visibility == Visibility.Collapsed) yield break;
            yield return e;
            IEnumerable<FrameworkElement> children = e is Panel p ? p.Children : e is ContentControl c ? new[] { c.Content as FrameworkElement } : new FrameworkElement[0];
            foreach (FrameworkElement child in children)
                foreach (FrameworkElement d in Visible(child)) yield return d;
        }

        static void Screen()
        {
            Print("== " + Page.GetType().Name + " ==");
            foreach (FrameworkElement e in Visible(Page))
            {
                if (e is TextBlock t && !string.IsNullOrEmpty(t.Text)) Print(t.Text);
                else if (e is TextBox box) Print(box.Name + ": " + box.Text);
                else if (e is Button b) Print("[" + b.Content + "]");
                else if (e is RadioButton r) Print((r.IsChecked == true ? "(•) " : "( ) ") + r.Content);
                else if (e is TimePicker picker) Print(picker.Name + ": " + picker.Value?.ToString("HH:mm"));
                else if (e is ListBox list)
                    for (int i = 0; i < list.Containers.Count; i++)
                        Print(i + ": " + string.Join(" ", Visible(list.Containers[i]).OfType<TextBlock>().Select(tb => tb.Text)));
                else if (e is Canvas canvas) Shapes(canvas);
            }
            foreach (ApplicationBarMenuItem item in Page.ApplicationBar?.MenuItems ?? new List<ApplicationBarMenuItem>())
                Print("≡ " + item.Text);
        }

        // Past 10 shapes: their count, the first three and the last three.
        static void Shapes(Canvas canvas)
        {
            List<string> shapes = canvas.Children.OfType<Shape>().Where(s => s.Visibility == Visibility.Visible && !(s is Polyline p && p.Points.Count == 0)).Select(Shape).ToList();
            if (shapes.Count > 10)
            {
                Print((canvas.Name ?? "Canvas") + ": " + shapes.Count + " shapes");
                shapes = shapes.Take(3).Append("...").Concat(shapes.Skip(shapes.Count - 3)).ToList();
            }
            shapes.ForEach(Print);
        }

        static string Shape(Shape s)
        {
            string N(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);
            if (s is Line l) return $"Line {N(l.X1)},{N(l.Y1)} -> {N(l.X2)},{N(l.Y2)}";
            if (s is Polyline p) return "Polyline " + string.Join(" ", p.Points.Select(q => N(q.X) + "," + N(q.Y)));
            return $"Rectangle {N(s.Left)},{N(s.Top)},{N(s.Width)},{N(s.Height)},{(s.Fill as System.Windows.Media.SolidColorBrush)?.Color}";
        }
    }
}
