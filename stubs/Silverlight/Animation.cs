// Stand-in of Silverlight's runtime, there so the game runs here: storyboards keep their timing
// on the dispatcher and raise Completed; the animated values are not computed.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        public TimeSpan? Duration { get; set; }
        public event EventHandler Completed;

        /// <summary>
        /// How long the timeline runs: its Duration, else what its kind gives.
        /// </summary>
        internal virtual TimeSpan Length
        {
            get { return Duration ?? TimeSpan.FromSeconds(1); }
        }

        internal void RaiseCompleted()
        {
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        private readonly List<LinearDoubleKeyFrame> keyFrames = new List<LinearDoubleKeyFrame>();

        public List<LinearDoubleKeyFrame> KeyFrames { get { return keyFrames; } }

        internal override TimeSpan Length
        {
            get { return Duration ?? (keyFrames.Count == 0 ? TimeSpan.Zero : keyFrames.Max(k => k.KeyTime)); }
        }
    }

    public sealed class LinearDoubleKeyFrame : DependencyObject
    {
        public TimeSpan KeyTime { get; set; }
        public double Value { get; set; }
    }

    public sealed class Storyboard : Timeline
    {
        private readonly List<Timeline> children = new List<Timeline>();
        private int version;

        public List<Timeline> Children { get { return children; } }

        internal override TimeSpan Length
        {
            get { return Duration ?? (children.Count == 0 ? TimeSpan.Zero : children.Max(c => c.Length)); }
        }

        /// <summary>
        /// Starts again from the beginning: Completed comes after its length, on the next frame
        /// at the earliest.
        /// </summary>
        public void Begin()
        {
            int v = ++version;
            Deployment.Current.Dispatcher.Post(() =>
            {
                if (v == version) RaiseCompleted();
            }, Length > Dispatcher.Frame ? Length : Dispatcher.Frame);
        }

        public void Stop()
        {
            version++;
        }

        public static void SetTarget(Timeline element, DependencyObject value)
        {
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
        }
    }
}
