// Stand-in for Silverlight 2's System.Windows.Controls: the members that MelmeVex and its views use.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Controls {
    public class Control : FrameworkElement {
        bool isEnabled = true;

        public bool IsEnabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                IsEnabledChanged?.Invoke(this, new DependencyPropertyChangedEventArgs());
            }
        }

        public event DependencyPropertyChangedEventHandler IsEnabledChanged;

        /// <summary>
        /// This stub always returns true, unlike Silverlight, where Focus returns false for a
        /// control that cannot take focus, such as a disabled one.
        /// </summary>
        public bool Focus() => true;
    }

    public class UserControl : Control {
        public UIElement Content { get; set; }

        internal override void AddContent(object content) => Content = (UIElement)content;

        internal override IEnumerable<UIElement> VisualChildren {
            get { if (Content != null) yield return Content; }
        }
    }

    public class Button : Control {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock : FrameworkElement {
        public string Text { get; set; }
    }

    public class UIElementCollection : Collection<UIElement> { }

    public class Panel : FrameworkElement {
        public UIElementCollection Children { get; } = new UIElementCollection();
        public Media.Brush Background { get; set; }

        internal override void AddContent(object content) => Children.Add((UIElement)content);

        internal override IEnumerable<UIElement> VisualChildren => Children;
    }

    public class Canvas : Panel {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double), 0.0);

        public static double GetLeft(UIElement element) => (double)element.GetValue(LeftProperty);
        public static double GetTop(UIElement element) => (double)element.GetValue(TopProperty);
    }
}
