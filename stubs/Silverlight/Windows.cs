// Stand-in for Silverlight 2's System.Windows: the members that MelmeVex and its views use.
// Nothing is drawn; elements keep their properties, events and children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interop;

namespace System.Windows {
    public class Application {
        public static Application Current { get; private set; }

        public Application() { Current = this; }

        public event EventHandler<StartupEventArgs> Startup;
        /// <summary>The page is never closed here, so Exit is never raised.</summary>
        public event EventHandler Exit { add { } remove { } }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>Builds the component's elements from its XAML, embedded in the component's assembly.</summary>
        public static void LoadComponent(object component, Uri resourceLocator) {
            string path = resourceLocator.OriginalString.Split(";component/")[1];
            var assembly = component.GetType().Assembly;
            using var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + path.Replace('/', '.'));
            XamlLoader.Load(component, stream);
        }

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class DependencyProperty {
        internal DependencyProperty(Type propertyType, object defaultValue) {
            PropertyType = propertyType;
            DefaultValue = defaultValue;
        }

        internal Type PropertyType { get; }
        internal object DefaultValue { get; }
    }

    public class DependencyObject {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;

        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;

        /// <summary>Takes an element written as XAML content of this one.</summary>
        internal virtual void AddContent(object content) => throw new InvalidOperationException(GetType().Name + " takes no content");
    }

    public class UIElement : DependencyObject {
        public Media.Brush OpacityMask { get; set; }
        public Media.Geometry Clip { get; set; }

        public event Input.KeyEventHandler KeyDown;
        public event Input.KeyEventHandler KeyUp;

        internal void OnKeyDown(Input.KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void OnKeyUp(Input.KeyEventArgs e) => KeyUp?.Invoke(this, e);

        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();
    }

    public class FrameworkElement : UIElement {
        internal Dictionary<string, object> nameScope;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        /// <summary>
        /// This stub finds only names from the XAML this element itself loaded and gives null on
        /// any other element, even one inside that tree, whereas Silverlight searches the name
        /// scope the element belongs to.
        /// </summary>
        public object FindName(string name) => nameScope != null && nameScope.TryGetValue(name, out var found) ? found : null;
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class DependencyPropertyChangedEventArgs : EventArgs { }

    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

    public struct Point {
        public Point(double x, double y) {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public struct Rect {
        /// <summary>
        /// This stub's constructor accepts a negative width or height, which Empty relies on,
        /// unlike Silverlight, which throws for them.
        /// </summary>
        public Rect(double x, double y, double width, double height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public static Rect Empty => new Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        /// <summary>Becomes the area shared with rect (edges touching count), or Empty when there is none.</summary>
        public void Intersect(Rect rect) {
            double left = Math.Max(X, rect.X), top = Math.Max(Y, rect.Y);
            double right = Math.Min(X + Width, rect.X + rect.Width), bottom = Math.Min(Y + Height, rect.Y + rect.Height);
            this = right < left || bottom < top ? Empty : new Rect(left, top, right - left, bottom - top);
        }

        public static bool operator ==(Rect a, Rect b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && r == this;
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
    }

    public struct Duration {
        public Duration(TimeSpan timeSpan) {
            HasTimeSpan = true;
            TimeSpan = timeSpan;
        }

        public bool HasTimeSpan { get; }
        public TimeSpan TimeSpan { get; }

        public static implicit operator Duration(TimeSpan timeSpan) => new Duration(timeSpan);
    }
}
