using System.Windows.Controls;

namespace Sticks
{
    /// <summary>
    /// The application's single root visual; each page is shown by becoming its content.
    /// </summary>
    public class PageSwitcher : UserControl
    {
        public void Navigate(UserControl nextPage)
        {
            this.Content = nextPage;
        }
    }
}
