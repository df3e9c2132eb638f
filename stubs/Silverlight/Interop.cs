// Stand-in for the Silverlight 2 plug-in (System.Windows.Interop): the host that starts an
// Application in the page, keeps the clock that runs storyboards, passes key presses to the root
// visual, clicks buttons, routes a handler's exception to Application.UnhandledException and
// describes the screen in text, as nothing is drawn.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace System.Windows.Interop {
    public class SilverlightHost {
        public Content Content { get; } = new Content();
    }

    public class Content {
        public bool IsFullScreen { get; set; }
    }

    public static class Plugin {
        internal static Clock Clock { get; private set; } = new Clock();

        /// <summary>Lays out the web page that holds the plug-in, with its enableHtmlAccess setting.</summary>
        public static void LoadPage(bool enableHtmlAccess) => HtmlPage.Load(enableHtmlAccess);

        /// <summary>Starts the application on the page: its clock starts at zero and Startup is raised.</summary>
        public static void Start(Application application) {
            Clock = new Clock();
            Dispatch(application.OnStartup);
        }

        /// <summary>Lets the milliseconds pass on the clock, completing each storyboard in turn.</summary>
        public static void Wait(double milliseconds) => Clock.Pass(TimeSpan.FromMilliseconds(milliseconds));

        public static void KeyDown(Key key) => Dispatch(() => Application.Current.RootVisual.OnKeyDown(new KeyEventArgs(key)));

        public static void KeyUp(Key key) => Dispatch(() => Application.Current.RootVisual.OnKeyUp(new KeyEventArgs(key)));

        /// <summary>Clicks the topmost enabled button of that name; false when there is none.</summary>
        public static bool Click(string name) {
            var button = Tree(Application.Current.RootVisual, enabledOnly: true).OfType<Button>().LastOrDefault(b => b.Name == name);
            if (button != null) Dispatch(button.OnClick);
            return button != null;
        }

        /// <summary>The full-screen state, the page's HTML, and each page or modal on the root canvas with its
        /// named elements and a count of its unnamed shapes.</summary>
        public static string Describe() {
            var text = new StringBuilder();
            text.AppendLine("full screen: " + Application.Current.Host.Content.IsFullScreen);
            text.AppendLine("page: " + HtmlPage.Markup);
            var rootCanvas = Tree(Application.Current.RootVisual).OfType<Panel>().First();
            foreach (var page in rootCanvas.Children) {
                text.AppendLine(Describe(page));
                foreach (var element in Tree(page).Skip(1).Where(e => ((FrameworkElement)e).Name != null || e is UserControl)) {
                    text.AppendLine("  " + Describe(element));
                }
                text.AppendLine($"  {Tree(page).Count(e => e is Shape shape && shape.Name == null)} unnamed shapes");
            }
            return text.ToString();
        }

        static string Describe(UIElement element) {
            var e = (FrameworkElement)element;
            object label = e is Button button ? button.Content : (e as TextBlock)?.Text;
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}at {2:0.##},{3:0.##} size {4:0.##}x{5:0.##}{6}{7}",
                e.GetType().Name, e.Name == null ? "" : e.Name + " ", Canvas.GetLeft(e), Canvas.GetTop(e), e.Width, e.Height,
                label == null ? "" : $" \"{label}\"", e is Control control && !control.IsEnabled ? " disabled" : "");
        }

        /// <summary>The element and all below it, in drawing order; with enabledOnly, none in a disabled control.</summary>
        static IEnumerable<UIElement> Tree(UIElement element, bool enabledOnly = false) =>
            enabledOnly && element is Control control && !control.IsEnabled ? Enumerable.Empty<UIElement>()
                : element.VisualChildren.SelectMany(child => Tree(child, enabledOnly)).Prepend(element);

        /// <summary>Runs a handler; an exception it lets escape goes to Application.UnhandledException, and
        /// stops the run unless that marks it handled.</summary>
        internal static void Dispatch(Action handler) {
            try {
                handler();
            } catch (Exception e) {
                var args = new ApplicationUnhandledExceptionEventArgs(e, false);
                Application.Current.OnUnhandledException(args);
                if (!args.Handled) throw;
            }
        }
    }

    /// <summary>The plug-in's clock: the storyboards begun and when each will complete.</summary>
    internal class Clock {
        readonly List<(Storyboard storyboard, TimeSpan end)> running = new List<(Storyboard, TimeSpan)>();
        TimeSpan now;

        internal void Begin(Storyboard storyboard) {
            Stop(storyboard);
            running.Add((storyboard, now + storyboard.Length));
        }

        internal void Stop(Storyboard storyboard) => running.RemoveAll(r => r.storyboard == storyboard);

        internal void Pass(TimeSpan span) {
            var until = now + span;
            while (running.Where(r => r.end <= until).OrderBy(r => r.end).FirstOrDefault() is { storyboard: not null } next) {
                running.Remove(next);
                now = next.end;
                Plugin.Dispatch(next.storyboard.OnCompleted);
            }
            now = until;
        }
    }
}
