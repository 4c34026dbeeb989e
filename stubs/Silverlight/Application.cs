// Stand-in of Silverlight's runtime, there so the game runs here: the application object, its
// resources and views, and its one dispatcher on the real clock.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        private UIElement rootVisual;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                rootVisual = value;
                FrameworkElement.Load(value);
            }
        }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Reads a view, "/Assembly;component/Name.xaml", from that assembly's resources into the
        /// component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlReader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Finds a file packaged with the application by its relative name; null when none is.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            // Here the resource is looked up only among the manifest resources of the
            // application's own assembly, with the address's leading slashes cut off to form the
            // resource name; Silverlight reads it from the application package instead.
            Stream stream = Current.GetType().Assembly.GetManifestResourceStream(uriResource.OriginalString.TrimStart('/'));
            return stream == null ? null : new StreamResourceInfo(stream);
        }

        internal void RaiseStartup()
        {
            if (Startup != null) Startup(this, new StartupEventArgs());
        }

        internal void RaiseExit()
        {
            if (Exit != null) Exit(this, EventArgs.Empty);
        }

        internal bool RaiseUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(exception);
            if (UnhandledException != null) UnhandledException(this, e);
            return e.Handled;
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current { get { return current; } }
        public Dispatcher Dispatcher { get { return dispatcher; } }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        internal StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread's queue: work runs in order of its due time on the thread that pumps it.
    /// Work that throws is offered to Application.UnhandledException; unhandled, it ends the pump.
    /// </summary>
    public class Dispatcher
    {
        internal static readonly TimeSpan Frame = TimeSpan.FromMilliseconds(1000.0 / 60);

        private readonly object gate = new object();
        private readonly PriorityQueue<Action, (DateTime, long)> queue = new PriorityQueue<Action, (DateTime, long)>();
        private long sequence;

        internal readonly SynchronizationContext Context;

        internal Dispatcher()
        {
            Context = new DispatcherSynchronizationContext(this);
        }

        /// <summary>
        /// Queued work runs only while some thread is inside Pump, and it runs on that thread;
        /// Silverlight's dispatcher runs it on its UI thread without being prompted.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Post(a, TimeSpan.Zero);
        }

        internal void Post(Action a, TimeSpan delay)
        {
            lock (gate)
            {
                queue.Enqueue(a, (DateTime.UtcNow + delay, sequence++));
                Monitor.PulseAll(gate);
            }
        }

        internal void Clear()
        {
            lock (gate)
            {
                queue.Clear();
            }
        }

        /// <summary>
        /// Runs the work that falls due, until the condition holds (checked before each piece of
        /// work) or the time has passed; true when the condition held.
        /// </summary>
        internal bool Pump(Func<bool> until, TimeSpan timeout)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            DateTime start = DateTime.UtcNow;
            DateTime end = timeout < TimeSpan.Zero || timeout >= DateTime.MaxValue - start ? DateTime.MaxValue : start + timeout;
            while (true)
            {
                if (until != null && until()) return true;
                Action next = null;
                lock (gate)
                {
                    DateTime now = DateTime.UtcNow;
                    if (now >= end) return false;
                    Action a;
                    (DateTime, long) due;
                    TimeSpan wait = end - now;
                    if (queue.TryPeek(out a, out due))
                    {
                        if (due.Item1 <= now) next = queue.Dequeue();
                        else if (due.Item1 - now < wait) wait = due.Item1 - now;
                    }
                    if (next == null)
                    {
                        Monitor.Wait(gate, wait > TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : wait);
                        continue;
                    }
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    if (Application.Current == null || !Application.Current.RaiseUnhandledException(e)) throw;
                }
            }
        }
    }

    internal sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher dispatcher;

        internal DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            dispatcher.BeginInvoke(() => d(state));
        }
    }

    public class DispatcherTimer
    {
        private int version;
        private bool running;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            running = true;
            Schedule(++version);
        }

        public void Stop()
        {
            running = false;
            version++;
        }

        private void Schedule(int v)
        {
            Deployment.Current.Dispatcher.Post(() =>
            {
                if (!running || v != version) return;
                Schedule(v);
                if (Tick != null) Tick(this, EventArgs.Empty);
            }, Interval);
        }
    }
}
