using System.Windows;
using System.Windows.Controls;

namespace Sticks
{
    /// <summary>
    /// The first page: it starts a game.
    /// </summary>
    public partial class StartPage : UserControl
    {
        public StartPage()
        {
            InitializeComponent();
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            ((PageSwitcher)Application.Current.RootVisual).Navigate(new MainPage());
        }
    }
}
