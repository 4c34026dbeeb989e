/*
 * Starts the application. The constructor posts a form-encoded action=get request to the scores
 * endpoint. If reading the reply throws, it sends the browser window to the site root. It then
 * wires the startup, exit and unhandled-exception handlers before loading the XAML. On startup a
 * PageSwitcher becomes the root visual and is told to show StartPage. Outside a debugger, an
 * unhandled exception is marked handled and later rethrown in the hosting page as a JavaScript
 * Error that carries the message and stack trace.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Sticks;
using System.Windows.Markup;

namespace Sticks
{
    public partial class App : Application
    {
        public App()
        {
            string data = @"data=[{""score"":""0"",""place"":""18914"",""name"":""alpha"",""time"":""1324683042""},{""score"":""0"",""place"":""18915"",""name"":""alpha"",""time"":""1325099308""},{""score"":""0"",""place"":""18916"",""name"":""bravo"",""time"":""1324919680""},{""score"":""0"",""place"":""18917"",""name"":""bravo"",""time"":""1325099341""},{""score"":""0"",""place"":""18918"",""name"":""charlie"",""time"":""1325003829""},{""score"":""0"",""place"":""18919"",""name"":""delta"",""time"":""1324506378""},{""score"":""0"",""place"":""18920"",""name"":""delta"",""time"":""1325079135""},{""score"":""0"",""place"":""18921"",""name"":""echo"",""time"":""1324937612""},{""score"":""0"",""place"":""18922"",""name"":""echo"",""time"":""1324937638""},{""score"":""0"",""place"":""18923"",""name"":""echo"",""time"":""1325028550""},{""score"":""0"",""place"":""18924"",""name"":""foxtrot"",""time"":""1324498320""},{""score"":""0"",""place"":""18925"",""name"":""foxtrot"",""time"":""1324506386""},{""score"":""0"",""place"":""18926"",""name"":""foxtrot"",""time"":""1324508763""},{""score"":""0"",""place"":""18927"",""name"":""echo"",""time"":""1324937644""},{""score"":""0"",""place"":""18928"",""name"":""echo"",""time"":""1324937646""},{""score"":""0"",""place"":""18929"",""name"":""echo"",""time"":""1324937651""},{""score"":""0"",""place"":""18930"",""name"":""echo"",""time"":""1324937660""},{""score"":""0"",""place"":""18931"",""name"":""echo"",""time"":""1324937666""},{""score"":""0"",""place"":""18932"",""name"":""echo"",""time"":""1324937676""},{""score"":""0"",""place"":""18933"",""name"":""echo"",""time"":""1324937684""},{""score"":""0"",""place"":""18934"",""name"":""echo"",""time"":""1324937686""},{""score"":""0"",""place"":""18935"",""name"":""echo"",""time"":""1324937690""},{""score"":""0"",""place"":""18936"",""name"":""echo"",""time"":""1324937700""},{""score"":""0"",""place"":""18937"",""name"":""echo"",""time"":""1324937702""}]"; 
            WebClient client = new WebClient();
            // The form-encoded content type makes the server read the body as a posted form field.
            client.Headers["Content-type"] = "application/x-www-form-urlencoded";
            string action = "action=get";
            Uri uri = new Uri(@"http://scores.example/getscores.php", UriKind.Absolute);

            client.UploadStringAsync(uri, action);
            // Reading ea.Result throws when the request failed or was cancelled, so the catch is
            // the failure path, and it leaves the application by navigating the whole page.
            client.UploadStringCompleted += (s, ea) =>
            {
                try
                {
                    data = ea.Result;
                }
                catch (Exception)
                {
                    HtmlPage.Window.Navigate(new Uri(@"http://scores.example/", UriKind.Absolute));
                }
            };
            
            // Startup is raised after this constructor returns, so subscribing here is early
            // enough for Application_Startup to run.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // RootVisual can be assigned only once, so a PageSwitcher is installed for good and
            // later page changes go through its Navigate.
            this.RootVisual = new PageSwitcher();
            ((PageSwitcher)RootVisual).Navigate(new StartPage());
        }

        private void Application_Exit(object sender, EventArgs e)
        {
            
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached the exception is left unhandled so the debugger can break
            // on it.
            if (Debugger.IsAttached) return;

            e.Handled = true;
            // The report is queued on the UI dispatcher and runs after this handler returns.
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                ReportErrorToDOM(e);
            });
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Quotes and line breaks are rewritten so the text fits inside the double-quoted
                // script literal below; for example Bad "x" followed by CRLF and at Foo becomes
                // Bad 'x'\nat Foo.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Any failure while building or evaluating this script is swallowed by the empty
                // catch below.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }            
        }
    }
}
