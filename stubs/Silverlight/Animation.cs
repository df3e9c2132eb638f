// Stand-in for Silverlight 2's System.Windows.Media.Animation. Animations are kept as data and not
// interpolated; a storyboard keeps its time on the plug-in's clock, and Completed comes when its
// Duration has passed.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Interop;

namespace System.Windows.Media.Animation {
    public class Timeline : DependencyObject {
        public Duration Duration { get; set; }
    }

    public class DoubleAnimation : Timeline {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public sealed class Storyboard : Timeline {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty(typeof(string), null);
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(typeof(string), null);

        public Collection<Timeline> Children { get; } = new Collection<Timeline>();

        public event EventHandler Completed;

        /// <summary>Its own Duration, or else the longest of its children's.</summary>
        internal TimeSpan Length => Duration.HasTimeSpan ? Duration.TimeSpan
            : Children.Select(child => child.Duration.TimeSpan).DefaultIfEmpty().Max();

        public void Begin() => Plugin.Clock.Begin(this);

        public void Stop() => Plugin.Clock.Stop(this);

        internal override void AddContent(object content) => Children.Add((Timeline)content);

        internal void OnCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }
}
