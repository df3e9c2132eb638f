// Stand-in for Silverlight 2's XAML parser, behind Application.LoadComponent: builds a component's
// elements from its XAML. It takes element names from the Silverlight namespaces or a clr-namespace,
// attributes as properties, attached properties (Canvas.Left) or events wired to the component's
// methods, content and property elements, and x:Name.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows {
    internal static class XamlLoader {
        const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] presentationNamespaces = {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media", "System.Windows.Media.Animation",
        };

        internal static void Load(object component, Stream xaml) {
            var names = new Dictionary<string, object>();
            Apply(component, XElement.Load(xaml), component, names);
            if (component is FrameworkElement element) element.nameScope = names;
        }

        static void Apply(object target, XElement xaml, object component, Dictionary<string, object> names) {
            foreach (var attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration)) {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name.NamespaceName == XamlNamespace) {
                    if (name != "Name") continue;
                    names[value] = target;
                    if (target is FrameworkElement element) element.Name = value;
                } else if (name.Contains('.')) {
                    var owner = ResolveType(xaml.GetDefaultNamespace() + name.Split('.')[0]);
                    var property = (DependencyProperty)owner.GetField(name.Split('.')[1] + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Convert(value, property.PropertyType));
                } else if (target.GetType().GetEvent(name) is EventInfo handler) {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, value));
                } else {
                    var property = target.GetType().GetProperty(name) ?? throw new InvalidDataException($"{target.GetType().Name} has no {name}");
                    property.SetValue(target, Convert(value, property.PropertyType));
                }
            }
            foreach (var child in xaml.Elements()) {
                if (child.Name.LocalName.Contains('.')) {
                    var property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                    foreach (var item in child.Elements()) {
                        object value = Create(item, component, names);
                        if (property.GetValue(target) is IDictionary dictionary) dictionary[Key(item)] = value;
                        else property.SetValue(target, value);
                    }
                } else {
                    ((DependencyObject)target).AddContent(Create(child, component, names));
                }
            }
        }

        static object Key(XElement xaml) => (xaml.Attribute(XName.Get("Key", XamlNamespace)) ?? xaml.Attribute(XName.Get("Name", XamlNamespace))).Value;

        static object Create(XElement xaml, object component, Dictionary<string, object> names) {
            object created = Activator.CreateInstance(ResolveType(xaml.Name));
            Apply(created, xaml, component, names);
            return created;
        }

        static Type ResolveType(XName name) {
            // The ;assembly= part is ignored and every loaded assembly is searched, whereas
            // Silverlight looks only in the named assembly, or in the application's own when none
            // is named.
            string clrNamespace = name.NamespaceName.StartsWith("clr-namespace:") ? name.NamespaceName.Substring(14).Split(';')[0] : null;
            var found = clrNamespace == null
                ? presentationNamespaces.Select(ns => typeof(UIElement).Assembly.GetType(ns + "." + name.LocalName)).FirstOrDefault(t => t != null)
                : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clrNamespace + "." + name.LocalName)).FirstOrDefault(t => t != null);
            return found ?? throw new InvalidDataException("Unknown element " + name);
        }

        /// <summary>
        /// Only text, double, Duration and hex colors such as #RRGGBB or #AARRGGBB convert in this
        /// stub; Silverlight's parser also converts bool, int, enums, named colors such as Black,
        /// and durations such as Forever, all of which throw InvalidDataException here.
        /// </summary>
        static object Convert(string value, Type type) {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(Duration)) return new Duration(TimeSpan.Parse(value, CultureInfo.InvariantCulture));
            if (type != typeof(Color) && type != typeof(Brush)) throw new InvalidDataException($"No conversion of \"{value}\" to {type.Name}");
            var color = new Color {
                A = byte.Parse(value.Length == 9 ? value.Substring(1, 2) : "FF", NumberStyles.HexNumber),
                R = byte.Parse(value.Substring(value.Length - 6, 2), NumberStyles.HexNumber),
                G = byte.Parse(value.Substring(value.Length - 4, 2), NumberStyles.HexNumber),
                B = byte.Parse(value.Substring(value.Length - 2, 2), NumberStyles.HexNumber),
            };
            return type == typeof(Color) ? color : new SolidColorBrush { Color = color };
        }
    }
}
