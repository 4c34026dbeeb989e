using System;
using System.IO;
using System.Net;
using System.Windows;
using Silverlight;
using Sticks;
using Xunit;

// The game is one shared instance: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sticks.Tests
{
    /// <summary>
    /// Drives the game as the plug-in does, with the score service stand-in on this machine set as
    /// the HTTP proxy, as the README's start command sets it.
    /// </summary>
    internal static class Stage
    {
        internal static readonly string ScoreFile = Path.GetTempFileName();

        static Stage()
        {
            int port = ((IPEndPoint)ScoreService.ScoreService.Start(0, ScoreFile).LocalEndpoint).Port;
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        }

        internal static PageSwitcher Switcher
        {
            get { return (PageSwitcher)Application.Current.RootVisual; }
        }

        /// <summary>
        /// A fresh start of the plug-in, showing StartPage, with the game as a new process has it.
        /// </summary>
        internal static App Start()
        {
            App app = Host.Start<App>();
            Game.GetInstance().Stop();
            Game.GetInstance().Reset();
            return app;
        }

        /// <summary>
        /// Starts a game from StartPage, at a level as if the ones before it were cleared, and runs
        /// until its pieces are down and its timer runs.
        /// </summary>
        internal static MainPage Play(int level = 1)
        {
            Start();
            Game.GetInstance().Level = level;
            Host.Click(((StartPage)Switcher.Content).StartButton);
            MainPage page = (MainPage)Switcher.Content;
            Pump(() => Game.GetInstance().GetIsRunning(), 30);
            return page;
        }

        internal static void Pump(Func<bool> until, double seconds = 10)
        {
            Assert.True(Host.Pump(until, TimeSpan.FromSeconds(seconds)), "the awaited change did not come");
        }

        internal static T Find<T>(FrameworkElement page, string name)
        {
            return (T)page.FindName(name);
        }
    }
}
