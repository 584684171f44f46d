/*
 * Edits one label's size, its left, right, top and bottom inner margins, and two cut options,
 * identified by labelNo and stored through mainWindow.parts. Callers set mainWindow and labelNo
 * and then call DataSet, which fills the controls and the cached fields. The change handlers clamp
 * the boxes, skip unchanged values, and otherwise store them and call
 * mainWindow.LabelValueChanged. The button opens MainWnd2_2_1 with the cached values and applies
 * what it returns if accepted; the interrupt flag suppresses handlers while code fills controls
 * itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWnd2_2.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd2_2 : UserControl
    {
        private bool interrupt = true;

        public MainWindow mainWindow;
        public int labelNo;
        /// <summary>
        /// Cached values last loaded or stored; they also seed the detail dialog, so they must
        /// track what parts holds.
        /// </summary>
        private int ww;
        private int hh;
        private int xl;
        private int xr;
        private int yt;
        private int yb;
        private int c1;
        private int c2;

        public MainWnd2_2()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the first cut option when the panel appears.
            comboBox1.Focus();
        }
        /// <summary>
        /// Loads one label's settings into the controls and the cached fields, so a later edit or
        /// the detail dialog starts from this label's values.
        /// </summary>
        public void DataSet()
        {
            if (mainWindow == null) { return; }

            interrupt = false;
            // The out order is width, height, left, right, top, bottom; boxes 5/6 hold top and
            // bottom, 7/8 left and right.
            mainWindow.parts.GetLabelSize(labelNo, out ww, out hh, out xl, out xr, out yt, out yb);
            width1.Value = ww;
            height1.Value = hh;
            intUpDown5.Value = yt;
            intUpDown6.Value = yb;
            intUpDown7.Value = xl;
            intUpDown8.Value = xr;
            // Shows the inner width and height next to the boxes.
            viewSize(ww, hh, xl, xr, yt, yb);

            mainWindow.parts.GetLabeCutData(labelNo, out c1, out c2);
            // The stored cut values are used directly as list indexes.
            comboBox1.SelectedIndex = c1;
            comboBox2.SelectedIndex = c2;

            interrupt = true;
            // The zoom refresh runs only after interrupt is back to true.
            mainWindow.ZoomRefresh();
        }

        private void Integer1UpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            // All six boxes are read whichever one fired; size is clamped to 0–500 and each margin
            // to 0–99.
            int width = GetUpDown(width1, 0, 500);
            int height = GetUpDown(height1, 0, 500);
            int top = GetUpDown(intUpDown5, 0, 99);
            int bottom = GetUpDown(intUpDown6, 0, 99);
            int left = GetUpDown(intUpDown7, 0, 99);
            int right = GetUpDown(intUpDown8, 0, 99);

            // Nothing is stored or refreshed if every value matches the cache.
            if (ww == width && hh == height && yt == top && yb == bottom && xl == left && xr == right) { return; }
            ww = width;
            hh = height;
            xl = left;
            xr = right;
            yt = top;
            yb = bottom;
            mainWindow.parts.SetLabelSize(labelNo, ww, hh, xl, xr, yt, yb);
            viewSize(ww, hh, xl, xr, yt, yb);

            mainWindow.LabelValueChanged();
        }
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            int n1 = comboBox1.SelectedIndex;
            int n2 = comboBox2.SelectedIndex;

            // A change in either combo box stores both indexes together.
            if(c1 == n1 && c2 == n2)
            { return; }
            c1 = n1;
            c2 = n2;
            mainWindow.parts.SetLabeCutData(labelNo, c1, c2);
            mainWindow.LabelValueChanged();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (mainWindow == null) { return; }
            // Ignored while DataSet or an applied dialog result is filling controls.
            if (interrupt == false) { return; }

            var mw = new MainWnd2_2_1();
            mw.Owner = mainWindow;
            mw.ww = ww;
            mw.hh = hh;
            mw.xl = xl;
            mw.xr = xr;
            mw.yt = yt;
            mw.yb = yb;
            mw.c1 = c1;
            mw.c2 = c2;
            mw.mainWindow = mainWindow;
            // Only an accepted dialog changes anything; on cancel the cached values and controls
            // stay as they were.
            if (mw.ShowDialog() == true)
            {
                // Suppresses the box and combo handlers while the returned values are pushed into
                // the controls; parts is written directly below instead.
                interrupt = false;
                ww = mw.ww;
                hh = mw.hh;
                xl = mw.xl;
                xr = mw.xr;
                yt = mw.yt;
                yb = mw.yb;
                c1 = mw.c1;
                c2 = mw.c2;
                width1.Value = ww;
                height1.Value = hh;
                intUpDown5.Value = yt;
                intUpDown6.Value = yb;
                intUpDown7.Value = xl;
                intUpDown8.Value = xr;
                mainWindow.parts.SetLabelSize(labelNo, ww, hh, xl, xr, yt, yb);
                viewSize(ww, hh, xl, xr, yt, yb);
                comboBox1.SelectedIndex = c1;
                comboBox2.SelectedIndex = c2;
                mainWindow.parts.SetLabeCutData(labelNo, mw.c1, mw.c2);
                interrupt = true;
                mainWindow.LabelValueChanged();
            }
        }

        /// <summary>
        /// Shows the space left inside the margins in parentheses; ww 90 with xl 5 and xr 10 gives
        /// "(75)". Each label is blank when its two margins sum to 0.
        /// </summary>
        private void viewSize(int ww, int hh, int xl, int xr, int yt, int yb)
        {
            if (xl + xr != 0) { label1.Content = "(" + (ww - (xl + xr)).ToString() + ")"; }
            else { label1.Content = ""; }

            if (yt + yb != 0) { label2.Content = "(" + (hh - (yt + yb)).ToString() + ")"; }
            else { label2.Content = ""; }
        }

        /// <summary>
        /// Same normalisation as in the sheet panel: null becomes 0, then the value is clamped to
        /// [iMin, iMax] and written back into the box.
        /// </summary>
        private int GetUpDown(Xceed.Wpf.Toolkit.IntegerUpDown iUpDown, int iMin, int iMax)
        {
            if (iUpDown.Value == null) { iUpDown.Value = 0; }
            if (iUpDown.Value < iMin) { iUpDown.Value = iMin; }
            if (iUpDown.Value > iMax) { iUpDown.Value = iMax; }
            return (int)iUpDown.Value;
        }
    }
}
