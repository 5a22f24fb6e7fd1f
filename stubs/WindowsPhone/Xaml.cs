// Stand-in for the Windows Phone SDK's XAML reader: builds an element tree from markup at run time.
// Attributes are set where the property is a string, number, bool or enum; other markup in {…} is
// skipped but {Binding} and {Binding path} in templates; unknown properties are left out.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The type an element names: clr-namespace prefixes by that namespace, the default one by
        // System.Windows, .Controls and .Shapes.
        static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            string[] spaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : new[] { "System.Windows.Controls", "System.Windows.Shapes", "System.Windows" };
            return spaces.Select(s => typeof(Xaml).Assembly.GetType(s + "." + name.LocalName)).FirstOrDefault(t => t != null);
        }

        internal static object Path(object item, string path)
        {
            return string.IsNullOrEmpty(path) ? item : item?.GetType().GetProperty(path).GetValue(item);
        }

        // component: the page or App whose markup this is (its names and handlers);
        // item: the data item where the markup is a template's, else null.
        internal static object Create(XElement e, object component, object item)
        {
            Type type = TypeOf(e.Name) ?? throw new NotSupportedException("XAML element " + e.Name.LocalName);
            if (type == typeof(DataTemplate)) return new DataTemplate { Markup = e.Elements().First(), Component = component };
            object o = Activator.CreateInstance(type);
            Fill(o, e, component, item);
            return o;
        }

        internal static void Fill(object o, XElement e, object component, object item)
        {
            if (item != null && o is FrameworkElement fe) fe.DataContext = item;
            foreach (XAttribute a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (a.Name == X + "Name" && item == null)
                {
                    ((FrameworkElement)component).Names[a.Value] = o;
                    if (o is FrameworkElement named) named.Name = a.Value;
                }
                if (a.Name.Namespace == X) continue;
                EventInfo ev = o.GetType().GetEvent(a.Name.LocalName);
                if (ev != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                    continue;
                }
                XNamespace ns = a.Name.Namespace == XNamespace.None ? e.GetDefaultNamespace() : a.Name.Namespace;
                Assign(o, ns, a.Name.LocalName, t => Value(a.Value, t, item));
            }
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    Assign(o, child.Name.Namespace, child.Name.LocalName, t => child.Elements().Select(c => Create(c, component, item)).ToList());
                    continue;
                }
                object content = Create(child, component, item);
                if (content is FrameworkElement element) element.Parent = o as FrameworkElement;
                if (o is Panel panel) panel.Children.Add((FrameworkElement)content);
                else if (o is ContentControl control) control.Content = content;
                else if (o is ContextMenu menu) menu.Items.Add((MenuItem)content);
            }
        }

        // Sets "Property", "Owner.Property" on the element itself, or the attached "Owner.Property"
        // through Owner.SetProperty. A property element's value is the list of its children.
        static void Assign(object o, XNamespace ns, string name, Func<Type, object> value)
        {
            string[] parts = name.Split('.');
            Type owner = parts.Length == 1 ? o.GetType() : TypeOf(ns + parts[0]);
            if (owner == null) return;
            if (!owner.IsInstanceOfType(o))
            {
                MethodInfo set = owner.GetMethod("Set" + parts[1]);
                object attached = set == null ? null : Single(value(set.GetParameters()[1].ParameterType));
                if (attached != null) set.Invoke(null, new[] { o, attached });
                return;
            }
            PropertyInfo p = o.GetType().GetProperty(parts[parts.Length - 1]);
            if (p == null) return;
            object v = value(p.PropertyType);
            if (v is IList children && p.GetValue(o) is IList list)
                foreach (object c in children) list.Add(c);
            else if ((v = Single(v)) != null)
                p.SetValue(o, v);
        }

        static object Single(object v)
        {
            return v is IList list ? list.Cast<object>().FirstOrDefault() : v;
        }

        static object Value(string s, Type t, object item)
        {
            if (s.StartsWith("{"))
            {
                if (item == null || !s.StartsWith("{Binding")) return null;
                s = Path(item, s.Substring(8).TrimEnd('}').Trim())?.ToString();
                if (s == null) return null;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            return null;
        }
    }
}
