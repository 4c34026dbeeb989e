/*
 * Shows remaining lives as icons. Changing the Lives dependency property runs a callback that
 * restyles every Path in LivesPanel: icons whose index is below the new value get a dark gray fill
 * with a black outline, and the rest become transparent with a light gray outline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using System.Windows.Threading;
using System.Windows.Browser;
using System.ServiceModel.Syndication;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Sticks
{
    public partial class LivesControl : StackPanel
    {
        public LivesControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty LivesProperty =
            DependencyProperty.Register("Lives", typeof(int), typeof(LivesControl), new PropertyMetadata(
               delegate(DependencyObject obj, DependencyPropertyChangedEventArgs args)
               {
                   var livesControl = (LivesControl)obj;
                   // Every child of LivesPanel must be a Path, or the cast in this loop throws.
                   foreach (System.Windows.Shapes.Path icon in livesControl.LivesPanel.Children)
                   {
                       // For example, with 4 icons and Lives set to 2, icons 0 and 1 are filled
                       // and icons 2 and 3 are hollow.
                       icon.Fill = (livesControl.LivesPanel.Children.IndexOf(icon) >= (int)args.NewValue) ? new SolidColorBrush(Colors.Transparent) : new SolidColorBrush(Colors.DarkGray);
                       icon.Stroke = (livesControl.LivesPanel.Children.IndexOf(icon) >= (int)args.NewValue) ? new SolidColorBrush(Colors.LightGray) : new SolidColorBrush(Colors.Black);
                   }
               }));

        public int Lives
        {
            get { return (int)GetValue(LivesProperty); }
            set { SetValue(LivesProperty, value); }
        }
    }
}
