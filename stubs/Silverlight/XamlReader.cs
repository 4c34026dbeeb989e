// Stand-in of Silverlight's runtime, there so the game runs here: reads a view's XAML into its
// component. It makes the elements, sets the properties modelled here (others, such as layout
// and look, are passed over), hooks events to the component's methods, registers x:Name for
// FindName and wires {Binding Path} to the inherited DataContext.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal sealed class XamlReader
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private readonly object component;
        private readonly Assembly assembly;

        private XamlReader(object component, Assembly assembly)
        {
            this.component = component;
            this.assembly = assembly;
        }

        internal static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString.TrimStart('/');
            int split = path.IndexOf(";component/", StringComparison.Ordinal);
            Assembly assembly = Assembly.Load(path.Substring(0, split));
            string name = path.Substring(split + ";component/".Length);
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null) throw new IOException("No view " + resourceLocator + " in " + assembly.GetName().Name);
                FrameworkElement root = component as FrameworkElement;
                if (root != null) root.Names = new Dictionary<string, object>();
                new XamlReader(component, assembly).Fill(component, XDocument.Load(stream).Root, root);
            }
        }

        private void Fill(object target, XElement xml, FrameworkElement context)
        {
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == Xaml + "Name" || attribute.Name == "Name")
                {
                    ((FrameworkElement)component).Names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    Set(target, attribute.Name.LocalName, attribute.Value, context);
                }
            }
            foreach (XElement child in xml.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1)).SetValue(target, Create(child.Elements().First(), context));
                    continue;
                }
                object element = Create(child, context);
                if (target is Panel) ((Panel)target).Children.Add((UIElement)element);
                else if (target is UserControl) ((UserControl)target).Content = (UIElement)element;
                else if (target is ContentControl) ((ContentControl)target).Content = element;
            }
        }

        private object Create(XElement xml, FrameworkElement context)
        {
            object element = Activator.CreateInstance(Resolve(xml.Name));
            Fill(element, xml, element as FrameworkElement ?? context);
            return element;
        }

        private Type Resolve(XName name)
        {
            string ns = name.NamespaceName;
            if (ns.StartsWith(Presentation, StringComparison.Ordinal))
            {
                return typeof(UIElement).Assembly.GetTypes().First(t => t.IsPublic && t.Name == name.LocalName);
            }
            // clr-namespace:Name[;assembly=Assembly]
            string[] parts = ns.Substring("clr-namespace:".Length).Split(";assembly=");
            Assembly owner = parts.Length > 1 ? Assembly.Load(parts[1]) : assembly;
            return owner.GetType(parts[0] + "." + name.LocalName, true);
        }

        private void Set(object target, string name, string value, FrameworkElement context)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                Type owner = Resolve(XName.Get(name.Substring(0, dot), Presentation));
                DependencyProperty dp = (DependencyProperty)owner.GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                ((DependencyObject)target).SetValue(dp, Convert(value, dp.PropertyType));
                return;
            }
            EventInfo e = target.GetType().GetEvent(name);
            if (e != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (handler == null) throw new MissingMethodException(component.GetType().FullName, value);
                e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite) return;
            if (value.StartsWith("{Binding", StringComparison.Ordinal))
            {
                Binding binding = new Binding(target, property, value.Substring(8).Trim(' ', '}').Replace("Path=", ""), context);
                context.Bindings.Add(binding);
                binding.Refresh();
                return;
            }
            object converted = Convert(value, property.PropertyType);
            if (converted != null) property.SetValue(target, converted);
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(double) || type == typeof(int) || type == typeof(bool))
            {
                return System.Convert.ChangeType(value, type, Globalization.CultureInfo.InvariantCulture);
            }
            return null;
        }
    }

    /// <summary>
    /// Shows a property of the DataContext that its element inherits, as text, and follows it
    /// through INotifyPropertyChanged.
    /// </summary>
    internal sealed class Binding
    {
        private readonly object target;
        private readonly PropertyInfo property;
        private readonly string path;
        private readonly FrameworkElement context;
        private object source;

        internal Binding(object target, PropertyInfo property, string path, FrameworkElement context)
        {
            this.target = target;
            this.property = property;
            this.path = path;
            this.context = context;
        }

        internal void Refresh()
        {
            object next = context.DataContext;
            if (next != source)
            {
                if (source is INotifyPropertyChanged) ((INotifyPropertyChanged)source).PropertyChanged -= Changed;
                source = next;
                if (source is INotifyPropertyChanged) ((INotifyPropertyChanged)source).PropertyChanged += Changed;
            }
            if (source == null) return;
            object value = source.GetType().GetProperty(path).GetValue(source);
            property.SetValue(target, property.PropertyType == typeof(string) && value != null ? value.ToString() : value);
        }

        private void Changed(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == path) Refresh();
        }
    }
}
