/*
 * Edits the sheet settings shown in one panel: sheet type and size, four sheet margins, and sheet
 * and guide-line colours, all read from and written back through mainWindow.parts. DataSet copies
 * the stored values into the controls. Each change handler then clamps the control values and
 * compares them with the cached fields; only if something differs does it write them to parts and
 * call mainWindow.LabelValueChanged. All handlers share the interrupt flag: code that fills
 * controls itself clears it so the resulting change events return at once. mainWindow must be
 * assigned before DataSet or any handler does anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWnd2_1.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd2_1 : UserControl
    {
        /// <summary>
        /// True lets the change handlers run; DataSet and the sheet-type handler set it false while
        /// they fill controls themselves, so those writes don't start another round of updates.
        /// </summary>
        private bool interrupt = true;

        public MainWindow mainWindow;
        /// <summary>
        /// Supplies the sheet-type list shown in comboBox1 and selects an entry by its ID.
        /// </summary>
        private SheetClass sheet;
        /// <summary>
        /// Cached copies of what was last read from or written to parts; handlers compare new
        /// control values against them to skip writes when nothing changed.
        /// </summary>
        private int sheetNo;
        private int sheetW;
        private int sheetH;
        private int marginTop;
        private int marginLeft;
        private int marginRight;
        private int marginBottom;

        /// <summary>
        /// Last known sheet colour and guide-line colour names, compared in color_SelectionChanged.
        /// </summary>
        private string colorName1;
        private string colorName2;

        public MainWnd2_1()
        {
            InitializeComponent();

            sheet = new SheetClass();
            sheet.SetComboBox(comboBox1);
        }

        public void DataSet()
        {
            if (mainWindow == null) { return; }

            interrupt = false;
            try
            {
                // Loads the stored sheet type and size; below, the size boxes are enabled only
                // when the selected type has ID 99.
                mainWindow.parts.GetSheetSize(out sheetNo, out sheetW, out sheetH);
                sheet.SelectComboBox(sheetNo, comboBox1);
                intUpDown1.Value = sheetW;
                intUpDown2.Value = sheetH;
                // The cast yields null when comboBox1 has no selection, which the check below
                // handles.
                SheetType a = (SheetType)comboBox1.SelectedItem;
                if (a != null)
                {
                    if (a.ID != 99)
                    {
                        intUpDown1.IsEnabled = false;
                        intUpDown2.IsEnabled = false;
                    }
                    else
                    {
                        intUpDown1.IsEnabled = true;
                        intUpDown2.IsEnabled = true;
                    }
                }
                mainWindow.parts.GetSheetMarginSize(out marginTop, out marginLeft, out marginRight, out marginBottom);
                intUpDown5.Value = marginTop;
                intUpDown6.Value = marginLeft;
                intUpDown7.Value = marginRight;
                intUpDown8.Value = marginBottom;

                string c = mainWindow.parts.GetSheetColor();
                color1.SelectColor(c);
                string c2 = mainWindow.parts.GetGuidLineColor();
                color2.SelectColor(c2);
                colorName1 = c;
                colorName2 = c2;

            }
            catch (Exception ex)
            {
                // A failure part way through leaves the later controls unfilled, but interrupt is
                // still restored below.
                MessageBox.Show(" [FF30] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            interrupt = true;
        }
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            SheetType a = (SheetType)comboBox1.SelectedItem;
            // Reselecting the current type changes nothing and also skips the zoom and label
            // refresh.
            if (sheetNo == a.ID) { return; }

            interrupt = false;
            try
            {
                if (a.ID != 99)
                {
                    // A type other than 99 imposes its own width and height; choosing an entry
                    // with Width 210 sets the width box to 210 and locks both boxes.
                    intUpDown1.Value = a.Width;
                    intUpDown2.Value = a.Hight;
                    intUpDown1.IsEnabled = false;
                    intUpDown2.IsEnabled = false;
                }
                else
                {
                    intUpDown1.IsEnabled = true;
                    intUpDown2.IsEnabled = true;
                }
                sheetNo = a.ID;
                // Clamping to 0–500 may write back into the boxes; interrupt is still false here,
                // so intUpDown_ValueChanged ignores those writes.
                sheetW = GetUpDown(intUpDown1, 0, 500);
                sheetH = GetUpDown(intUpDown2, 0, 500);
                mainWindow.parts.SetSheetSize(sheetNo, sheetW, sheetH);
                mainWindow.ZoomRefresh();

            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF32] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            interrupt = true;
            // Runs after interrupt is restored and even when an exception was caught above.
            mainWindow.LabelValueChanged();
        }

        private void intUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            try
            {
                // Reads both boxes whichever one raised the event; an empty box becomes 0 and a
                // value above 500 is cut to 500.
                int ww = GetUpDown(intUpDown1, 0, 500);
                int hh = GetUpDown(intUpDown2, 0, 500);

                // Returning here inside the try also skips LabelValueChanged, so an unchanged size
                // causes no refresh.
                if (sheetW == ww && sheetH == hh) { return; }
                sheetW = ww;
                sheetH = hh;

                mainWindow.parts.SetSheetSize(sheetNo, sheetW, sheetH);
                mainWindow.LabelValueChanged();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF34] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void intUpDown5_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            try
            {
                // Each margin is limited to 0–99; typing 150 in the top box stores 99.
                int top = GetUpDown(intUpDown5, 0, 99);
                int left = GetUpDown(intUpDown6, 0, 99);
                int right = GetUpDown(intUpDown7, 0, 99);
                int bottom = GetUpDown(intUpDown8, 0, 99);

                if (marginTop == top && marginLeft == left && marginRight == right && marginBottom == bottom) { return; }
                marginTop = top;
                marginLeft = left;
                marginRight = right;
                marginBottom = bottom;

                mainWindow.parts.SetSheetMargnSize(marginTop, marginLeft, marginRight, marginBottom);
                mainWindow.LabelValueChanged();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF33] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void color_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (mainWindow == null) { return; }
            if (interrupt == false) { return; }

            try
            {
                string cn1 = color1.GetSelectColorName();
                string cn2 = color2.GetSelectColorName();

                // Both colours are written together whenever either differs from its cached name.
                if (colorName1 == cn1 && colorName2 == cn2) { return; }
                colorName1 = cn1;
                colorName2 = cn2;
                mainWindow.parts.SetSheetColor(cn1);
                mainWindow.parts.SetGuidLineColor(cn2);
                mainWindow.LabelValueChanged();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF35] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Normalises an IntegerUpDown: null becomes 0, then the value is clamped to [iMin, iMax]
        /// and written back, so the box shows what is returned. With iMin 0 and iMax 99, -5 becomes
        /// 0 and 120 becomes 99. Writing Value can raise the box's change event again.
        /// </summary>
        private int GetUpDown(Xceed.Wpf.Toolkit.IntegerUpDown iUpDown, int iMin, int iMax)
        {
            if (iUpDown.Value == null) {iUpDown.Value= 0; }          
            if (iUpDown.Value < iMin) { iUpDown.Value = iMin; }
            if (iUpDown.Value > iMax) { iUpDown.Value = iMax; }
            return (int)iUpDown.Value;
        }

    }
}
