// Stand-in for Silverlight 2's System.Windows.Media, .Shapes, .Ink and .Documents: the members that
// MelmeVex and its views use. Brushes and geometry are kept as data; nothing is drawn.
using System.Collections.ObjectModel;

namespace System.Windows.Media {
    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush {
        public Color Color { get; set; }
    }

    public class LinearGradientBrush : Brush {
        public Collection<GradientStop> GradientStops { get; } = new Collection<GradientStop>();

        internal override void AddContent(object content) => GradientStops.Add((GradientStop)content);
    }

    public class GradientStop : DependencyObject {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public struct Color {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    public static class Colors {
        public static Color Black => new Color { A = 255 };
    }

    public class Geometry : DependencyObject { }

    public class RectangleGeometry : Geometry {
        public Rect Rect { get; set; }
    }
}

namespace System.Windows.Shapes {
    public class Shape : FrameworkElement {
        public Media.Brush Fill { get; set; }
        public Media.Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class Rectangle : Shape { }

    public class Ellipse : Shape { }
}

// MelmeVex imports these two namespaces and uses nothing in them.
namespace System.Windows.Ink {
    public class Stroke { }
}

namespace System.Windows.Documents {
    public class Run { }
}
