/*
 * Dialog window for editing a named item's size, four margin values and two list choices. The
 * caller fills it with SetData, shows it, and reads the values back with GetData after the user
 * confirms. Every read goes through GetUpDown, which clamps each numeric control and writes the
 * corrected value back into it. Whenever a size changes, the window recomputes the inner width and
 * height shown beside the inputs.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace 名札クリエーター
{
    public partial class MainWnd2_2_2 : Window
    {
        public MainWnd2_2_2()
        {
            InitializeComponent();
        }

        public void SetData( String name , int ww , int hh , int xl , int xr ,int yt , int yb , int c1 , int c2 )
        {
            textBox.Text = name;
            width1.Value = ww;
            height1.Value = hh;
            intUpDown5.Value = xl;
            intUpDown6.Value = xr;
            intUpDown7.Value = yt;
            intUpDown8.Value = yb;
            comboBox1.SelectedIndex = c1;
            comboBox2.SelectedIndex = c2;

            // The arguments are passed through unclamped here, so the preview reflects exactly
            // what the caller supplied.
            viewSize(ww,hh,xl,xr,yt,yb);

            textBox.Focus();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if( textBox.Text == "")
            {
                System.Windows.MessageBox.Show("ラベル名を入力してください","登録", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Setting DialogResult closes a window opened with ShowDialog; an empty name returns
            // before this line, so the dialog stays open.
            DialogResult = true;
        }

        public void GetData(out String name, out int ww, out int hh, out int xl, out int xr, out int yt, out int yb, out int c1, out int c2)
        {
            name = textBox.Text;
            
            // Width and height are limited to 0–500 and the margins to 0–99; out-of-range entries
            // are corrected in the controls as a side effect.
            ww = GetUpDown(width1,0,500);
            hh = GetUpDown(height1, 0, 500);

            xl = GetUpDown(intUpDown5, 0, 99);
            xr = GetUpDown(intUpDown6, 0, 99);

            yt = GetUpDown(intUpDown7, 0, 99);
            yb = GetUpDown(intUpDown8, 0, 99);

            c1 = comboBox1.SelectedIndex;
            c2 = comboBox2.SelectedIndex;
        }

        private void width_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            int ww = GetUpDown(width1, 0, 500);
            int hh = GetUpDown(height1, 0, 500);

            int xl = GetUpDown(intUpDown5, 0, 99);
            int xr = GetUpDown(intUpDown6, 0, 99);

            int yt = GetUpDown(intUpDown7, 0, 99);
            int yb = GetUpDown(intUpDown8, 0, 99);

            viewSize(ww,hh,xl,xr,yt,yb);
        }
        /// <summary>
        /// A null value becomes 0, then the value is clamped to [iMin, iMax] and stored back, so a
        /// margin typed as 120 is shown and returned as 99.
        /// </summary>
        private int GetUpDown(IntegerUpDown iUpDown,int iMin,int iMax)
        {
            if (iUpDown.Value == null) iUpDown.Value = 0;
            if (iUpDown.Value < iMin) iUpDown.Value = iMin;
            if (iUpDown.Value > iMax) iUpDown.Value = iMax;
            return (int)iUpDown.Value;
        }
        private void viewSize( int ww , int hh , int xl , int xr , int yt , int yb )
        {
            // Shows the width left after both margins in parentheses: ww=300, xl=10, xr=20 gives
            // "(270)". The label is blank when both margins are zero; the height label follows the
            // same rule.
            if( xl + xr != 0 ) label1.Content = "(" + (ww - (xl + xr)).ToString() + ")";
            else label1.Content = "";
            if( yt + yb != 0 ) label2.Content = "(" + (hh - (yt + yb)).ToString() + ")";
            else label2.Content = "";
        }
    }
}
