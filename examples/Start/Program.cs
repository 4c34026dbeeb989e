using System;
using System.Threading;
using System.Windows;
using Silverlight;
using Sticks;

namespace Start
{
    /// <summary>
    /// Does the plug-in's part: starts the game and runs its UI thread until stopped (or for the
    /// seconds given), printing each page the PageSwitcher shows; the browser prints what it is
    /// told to open or run.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            TimeSpan time = args.Length > 0 ? TimeSpan.FromSeconds(double.Parse(args[0])) : Timeout.InfiniteTimeSpan;
            App app = Host.Start<App>();
            object shown = null;
            Host.Pump(() =>
            {
                object page = ((PageSwitcher)app.RootVisual).Content;
                if (page != shown) Console.WriteLine("page: " + page.GetType().Name);
                shown = page;
                return false;
            }, time);
            Host.Stop();
        }
    }
}
