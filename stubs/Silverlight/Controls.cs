// Stand-in of Silverlight's runtime, there so the game runs here: the controls and panels the
// game's views hold; no layout, and media that plays nothing.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Documents;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
    }

    public class UserControl : Control
    {
        private UIElement content;

        /// <summary>
        /// This is public here, while Silverlight's UserControl keeps Content protected.
        /// </summary>
        public UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null) content.Parent = null;
                content = value;
                Attach(value);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { if (content != null) yield return content; }
        }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                // Unlike UserControl.Content here, the content being replaced keeps its Parent;
                // Silverlight detaches it.
                content = value;
                Attach(value as UIElement);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { if (content is UIElement) yield return (UIElement)content; }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public FontSource FontSource { get; set; }
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public Panel()
        {
            children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get { return children; } }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return children; }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(double), typeof(Canvas), null);
    }

    public sealed class UIElementCollection : IEnumerable<UIElement>
    {
        private readonly UIElement owner;
        private readonly List<UIElement> items = new List<UIElement>();

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        public int Count { get { return items.Count; } }
        public UIElement this[int index] { get { return items[index]; } }

        public void Add(UIElement value)
        {
            items.Add(value);
            owner.Attach(value);
        }

        public bool Remove(UIElement value)
        {
            if (!items.Remove(value)) return false;
            value.Parent = null;
            return true;
        }

        public void Clear()
        {
            items.ForEach(e => e.Parent = null);
            items.Clear();
        }

        public int IndexOf(UIElement value)
        {
            return items.IndexOf(value);
        }

        public IEnumerator<UIElement> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DataGrid : Control
    {
        public IEnumerable ItemsSource { get; set; }
        public event EventHandler<DataGridRowEventArgs> LoadingRow;

        /// <summary>
        /// Makes a row for each item, raising LoadingRow for it.
        /// </summary>
        public override void UpdateLayout()
        {
            // Rows appear only when this is called, and each call makes new rows for every item;
            // Silverlight's DataGrid makes and reuses rows during its own layout, for the items in
            // view.
            if (ItemsSource == null) return;
            int index = 0;
            foreach (object item in ItemsSource)
            {
                if (LoadingRow != null) LoadingRow(this, new DataGridRowEventArgs(new DataGridRow(index)));
                index++;
            }
        }

        /// <summary>
        /// This does nothing here; Silverlight's DataGrid scrolls the item's row into view.
        /// </summary>
        public void ScrollIntoView(object item, object column)
        {
        }
    }

    public class DataGridRow : Control
    {
        private readonly int index;

        internal DataGridRow(int index)
        {
            this.index = index;
        }

        public int GetIndex()
        {
            return index;
        }
    }

    public class DataGridRowEventArgs : EventArgs
    {
        internal DataGridRowEventArgs(DataGridRow row)
        {
            Row = row;
        }

        public DataGridRow Row { get; private set; }
    }

    /// <summary>
    /// Plays nothing: it keeps what it is given and never raises its events.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        /// <summary>
        /// Volume starts at 0 and AutoPlay at false here; Silverlight's MediaElement starts them at
        /// 0.5 and true.
        /// </summary>
        public double Volume { get; set; }
        public TimeSpan Position { get; set; }
        public Uri Source { get; set; }
        public bool AutoPlay { get; set; }

        public event RoutedEventHandler MediaEnded;
        public event RoutedEventHandler MediaOpened;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        public void SetSource(Stream stream)
        {
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// The game only imports this namespace.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
