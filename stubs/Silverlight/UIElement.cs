// Stand-in of Silverlight's runtime, there so the game runs here: the element tree, with its
// names, inherited DataContext, bindings and Loaded; no layout and no drawing to a screen.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        internal UIElement Parent;

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public Effect Effect { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event KeyEventHandler KeyDown;

        public virtual void UpdateLayout()
        {
        }

        internal virtual IEnumerable<UIElement> VisualChildren
        {
            get { yield break; }
        }

        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, e);
        }

        internal void RaiseMouseEnter(bool enter)
        {
            MouseEventHandler handler = enter ? MouseEnter : MouseLeave;
            if (handler != null) handler(this, new MouseEventArgs(new Point()));
        }

        internal void RaiseKeyDown()
        {
            if (KeyDown != null) KeyDown(this, new KeyEventArgs());
        }

        /// <summary>
        /// Hangs a child under this element: it inherits the DataContext, and once the tree is
        /// under the application's RootVisual each element in it gets its Loaded.
        /// </summary>
        internal void Attach(UIElement child)
        {
            if (child == null) return;
            child.Parent = this;
            FrameworkElement.Refresh(child);
            UIElement top = this;
            while (top.Parent != null) top = top.Parent;
            if (Application.Current != null && top == Application.Current.RootVisual) FrameworkElement.Load(child);
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> Names;
        internal readonly List<Binding> Bindings = new List<Binding>();
        private object dataContext;
        private bool hasDataContext;
        private bool loaded;

        public event RoutedEventHandler Loaded;

        public object Tag { get; set; }
        public double ActualWidth { get { return 0; } }
        public double ActualHeight { get { return 0; } }

        public object DataContext
        {
            get
            {
                if (hasDataContext) return dataContext;
                FrameworkElement parent = Parent as FrameworkElement;
                return parent == null ? null : parent.DataContext;
            }
            set
            {
                dataContext = value;
                hasDataContext = true;
                Refresh(this);
            }
        }

        /// <summary>
        /// Finds a named element of the XAML that this element belongs to.
        /// </summary>
        public object FindName(string name)
        {
            for (UIElement element = this; element != null; element = element.Parent)
            {
                FrameworkElement scope = element as FrameworkElement;
                if (scope != null && scope.Names != null)
                {
                    object found;
                    return scope.Names.TryGetValue(name, out found) ? found : null;
                }
            }
            return null;
        }

        internal static void Refresh(UIElement element)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null) fe.Bindings.ForEach(b => b.Refresh());
            foreach (UIElement child in element.VisualChildren) Refresh(child);
        }

        internal static void Load(UIElement element)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null && !fe.loaded)
            {
                fe.loaded = true;
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (fe.Loaded != null) fe.Loaded(fe, new RoutedEventArgs());
                });
            }
            foreach (UIElement child in element.VisualChildren) Load(child);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this()
        {
            Left = x;
            Top = y;
            Width = width;
            Height = height;
        }

        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public struct FontWeight
    {
        internal int Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight { Weight = 400 }; } }
        public static FontWeight Bold { get { return new FontWeight { Weight = 700 }; } }
    }
}
