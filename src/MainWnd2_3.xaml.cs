/*
 * Panel of buttons that each ask the owning main window to add a part, identified by a number. Its
 * mainWindow field must be assigned by the owner, or clicks do nothing. Hovering over a list item
 * makes its text flash green and then fade.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 名札クリエーター
{
    public partial class MainWnd2_3 : UserControl
    {
        public MainWindow mainWindow;

        public MainWnd2_3()
        {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if( mainWindow == null ) return;

            // Each button maps to the number in its own name; any other sender keeps -1 and is
            // ignored.
            int no = -1;
             if (sender == button11) no = 11;
            if (sender == button12) no = 12;
            if (sender == button13) no = 13;
            if (sender == button16) no = 16;

            if (sender == button31) no = 31;
            if (sender == button32) no = 32;
            if (sender == button33) no = 33;
            if (sender == button36) no = 36;

            if (sender == button41) no = 41;
            if (sender == button42) no = 42;
            if (sender == button43) no = 43;

            if (sender == button56) no = 56;

            if (no < 0) return;
            mainWindow.AddParts(no);
        }

        private void LvMouseEnter(object sender, MouseEventArgs e)
        {
            ListViewItem l = e.Source as ListViewItem;
            // A new brush for each hover means the animation only recolours the item under the
            // mouse.
            SolidColorBrush sb = new SolidColorBrush(Colors.LawnGreen);
            l.Foreground = sb;
            // Fades from LawnGreen to MidnightBlue over 0.8 seconds, and the brush keeps the final
            // colour afterwards.
            ColorAnimation ca = new ColorAnimation( Colors.LawnGreen, Colors.MidnightBlue, new Duration(TimeSpan.FromSeconds(0.8)));
            sb.BeginAnimation(SolidColorBrush.ColorProperty, ca);
        }
    }
}
