/*
 * Code-behind for the game-over view. It loads its XAML and, when the more-games control is
 * clicked, navigates the hosting browser window away from the application to an external games
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Windows.Threading;
using System.Windows.Browser;
using System.ServiceModel.Syndication;
using System.IO.IsolatedStorage;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Sticks
{
    public partial class GameOver : UserControl
    {
        public GameOver()
        {
            InitializeComponent();
        }

        private void MoreGamesClick(object sender, RoutedEventArgs e)
        {
            HtmlPage.Window.Navigate(new Uri("http://moregames.example", UriKind.Absolute));
        }
    }
}
