namespace Sticks
{
    public partial class LivesControl : global::System.Windows.Controls.StackPanel
    {
        internal global::System.Windows.Controls.StackPanel LivesPanel;

        bool initialized = false;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void InitializeComponent()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/Sticks;component/LivesControl.xaml", global::System.UriKind.Relative));
            this.LivesPanel = ((global::System.Windows.Controls.StackPanel)(this.FindName("LivesPanel")));
        }
    }
}
