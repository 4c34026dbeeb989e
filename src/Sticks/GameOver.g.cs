namespace Sticks
{
    public partial class GameOver : global::System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Button MoreGamesButton;

        bool initialized = false;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void InitializeComponent()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/Sticks;component/GameOver.xaml", global::System.UriKind.Relative));
            this.MoreGamesButton = ((global::System.Windows.Controls.Button)(this.FindName("MoreGamesButton")));
        }
    }
}
