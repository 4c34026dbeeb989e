namespace Sticks
{
    public partial class StartPage : global::System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Button StartButton;

        bool initialized = false;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void InitializeComponent()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/Sticks;component/StartPage.xaml", global::System.UriKind.Relative));
            this.StartButton = ((global::System.Windows.Controls.Button)(this.FindName("StartButton")));
        }
    }
}
