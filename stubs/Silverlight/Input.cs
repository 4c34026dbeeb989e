// Stand-in of Silverlight's runtime, there so the game runs here: mouse and key input, the page
// of the browser around the plug-in, and the namespaces the game only imports.
using System.Collections.Generic;

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        internal MouseEventArgs(Point position)
        {
            this.position = position;
        }

        /// <summary>
        /// Where the mouse is; every surface of the game lies at the page's origin.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return position;
        }
    }

    public sealed class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position) : base(position)
        {
        }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class KeyEventArgs : RoutedEventArgs
    {
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window { get { return window; } }
    }

    /// <summary>
    /// The browser: it keeps and prints each address it is told to open and each script it is
    /// told to run.
    /// </summary>
    public sealed class HtmlWindow
    {
        public readonly List<Uri> Addresses = new List<Uri>();
        public readonly List<string> Scripts = new List<string>();

        public void Navigate(Uri navigateToUri)
        {
            Addresses.Add(navigateToUri);
            Console.WriteLine("browser: open " + navigateToUri);
        }

        public object Eval(string code)
        {
            Scripts.Add(code);
            Console.WriteLine("browser: run " + code);
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    /// <summary>
    /// The game only imports this namespace.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
