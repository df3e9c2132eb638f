// Stand-in for Silverlight 2's System.Windows.Browser, the HTML bridge, with the web page that holds
// the plug-in: a body with a div holding the plug-in's object element. No script engine runs here.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Browser {
    public static class HtmlPage {
        static HtmlDocument document;
        static HtmlElement plugin;

        /// <summary>Follows the page's enableHtmlAccess setting.</summary>
        public static bool IsEnabled { get; private set; }

        public static HtmlDocument Document => Bridge(document);
        public static HtmlElement Plugin => Bridge(plugin);
        public static HtmlWindow Window => Bridge(new HtmlWindow());

        static T Bridge<T>(T member) => IsEnabled ? member : throw new InvalidOperationException("The HTML bridge is disabled");

        /// <summary>Lays the page out anew.</summary>
        internal static void Load(bool enableHtmlAccess) {
            IsEnabled = enableHtmlAccess;
            plugin = new HtmlElement("object") { Id = "silverlightControl" };
            plugin.SetProperty("type", "application/x-silverlight-2");
            plugin.SetProperty("width", "660");
            plugin.SetProperty("height", "510");
            var host = new HtmlElement("div") { Id = "silverlightControlHost" };
            host.AppendChild(plugin, null);
            var body = new HtmlElement("body");
            body.AppendChild(host, null);
            document = new HtmlDocument(new HtmlElement("html"));
            document.DocumentElement.AppendChild(body, null);
        }

        internal static string Markup => document.DocumentElement.ToString();
    }

    public class HtmlDocument {
        internal HtmlDocument(HtmlElement root) { DocumentElement = root; }

        internal HtmlElement DocumentElement { get; }

        public HtmlElement CreateElement(string tagName) => new HtmlElement(tagName);

        public HtmlElement GetElementById(string id) => DocumentElement.Descendants.FirstOrDefault(element => element.Id == id);
    }

    public class HtmlElement {
        readonly string tagName;
        readonly List<HtmlElement> children = new List<HtmlElement>();
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal HtmlElement(string tagName) { this.tagName = tagName; }

        public string Id { get; set; }
        public HtmlElement Parent { get; private set; }

        internal IEnumerable<HtmlElement> Descendants => children.SelectMany(child => child.Descendants.Prepend(child));

        public void SetProperty(string name, object value) => properties[name] = value;

        /// <summary>Inserts element before referenceElement, or at the end without one.</summary>
        public void AppendChild(HtmlElement element, HtmlElement referenceElement) {
            int index = children.IndexOf(referenceElement);
            children.Insert(index < 0 ? children.Count : index, element);
            element.Parent = this;
        }

        /// <summary>The element's markup: its attributes, its innerHTML, then its child elements.</summary>
        public override string ToString() {
            string attributes = string.Concat(properties.Where(p => p.Key != "innerHTML").Select(p => $" {p.Key}=\"{p.Value}\""));
            string id = string.IsNullOrEmpty(Id) ? "" : $" id=\"{Id}\"";
            properties.TryGetValue("innerHTML", out var inner);
            return $"<{tagName}{id}{attributes}>{inner}{string.Concat(children)}</{tagName}>";
        }
    }

    public class HtmlWindow {
        /// <summary>Writes the script to the page's console, standard error; nothing runs it.</summary>
        public object Eval(string code) {
            Console.Error.WriteLine("console: " + code);
            return null;
        }
    }
}
