namespace Sticks
{
    public partial class App : global::System.Windows.Application
    {
        bool initialized = false;

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void InitializeComponent()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/Sticks;component/App.xaml", global::System.UriKind.Relative));
        }
    }
}
