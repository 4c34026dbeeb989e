// Stand-in of Silverlight's runtime, there so the game runs here: the plug-in's side, which starts
// the application, runs its UI thread and brings it a person's input.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Silverlight
{
    public static class Host
    {
        /// <summary>
        /// Starts the application as the plug-in does, on a fresh UI thread's queue: constructs it
        /// and raises Startup.
        /// </summary>
        public static T Start<T>() where T : Application, new()
        {
            Deployment.Current.Dispatcher.Clear();
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher.Context);
            T application = new T();
            application.RaiseStartup();
            return application;
        }

        /// <summary>
        /// Runs the UI thread until the condition holds or the time has passed; true when it held.
        /// </summary>
        public static bool Pump(Func<bool> until, TimeSpan timeout)
        {
            return Deployment.Current.Dispatcher.Pump(until, timeout);
        }

        public static void Pump(TimeSpan time)
        {
            Pump(null, time);
        }

        public static void Stop()
        {
            Application.Current.RaiseExit();
        }

        public static void MouseDown(UIElement element, Point point)
        {
            Deliver(() => element.RaiseMouseLeftButtonDown(new MouseButtonEventArgs(point)));
        }

        public static void MouseEnter(UIElement element)
        {
            Deliver(() => element.RaiseMouseEnter(true));
        }

        public static void MouseLeave(UIElement element)
        {
            Deliver(() => element.RaiseMouseEnter(false));
        }

        public static void Click(Button button)
        {
            Deliver(button.RaiseClick);
        }

        public static void Type(TextBox box, string text)
        {
            foreach (char c in text)
            {
                Deliver(() =>
                {
                    box.RaiseKeyDown();
                    box.Text += c;
                });
            }
        }

        /// <summary>
        /// Queues the input on the UI thread and runs the thread until it has been handled.
        /// </summary>
        private static void Deliver(Action input)
        {
            bool done = false;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                done = true;
                input();
            });
            Pump(() => done, Timeout.InfiniteTimeSpan);
        }
    }
}
