/*
 * Lets the user move font entries between two list boxes, each filled from mainWindow.iFont.Filter
 * with calls that differ only in the last argument. Each move changes the Symbol flag and
 * conboFont of the selected entry, then rebuilds and refreshes both lists. Saving writes the
 * symbol list to a CSV file in mainWindow.documentPath and closes the dialog. mainWindow must be
 * assigned before the window loads, because every handler reads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace 名札クリエーター
{
    public partial class Window_Option10 : Window
    {
        public MainWindow mainWindow;
        /// <summary>
        /// Passed by ref to Filter, so each call may replace the collection bound to the list box.
        /// </summary>
        SortableCollection fontList1;
        SortableCollection fontList2;

        public Window_Option10()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fill ListBox with font families
            mainWindow.iFont.Filter(0, 0, 0, 0, ref fontList1);
            listBox1.ItemsSource = fontList1;
            mainWindow.iFont.Filter(0, 0, 0, 1, ref fontList2);
            listBox2.ItemsSource = fontList2;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FontDataInfo fontData = (FontDataInfo)listBox1.SelectedItem;
            if (fontData == null) { return; }

            // A symbol entry gets the fixed "MS ゴシック" font as its conboFont.
            fontData.Symbol = true;
            fontData.conboFont = "MS ゴシック";
            mainWindow.iFont.Filter(0, 0, 0, 0, ref fontList1);
            listBox1.ItemsSource = fontList1;
            // If Filter refills the same collection, assigning it to ItemsSource again does not
            // redraw the list, so Refresh forces it.
            listBox1.Items.Refresh();
            mainWindow.iFont.Filter(0, 0, 0, 1, ref fontList2);
            listBox2.ItemsSource = fontList2;
            listBox2.Items.Refresh();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FontDataInfo fontData = (FontDataInfo)listBox2.SelectedItem;
            if (fontData == null) { return; }
            fontData.Symbol = false;
            // Moving an entry back resets conboFont to the entry's own Name.
            fontData.conboFont = fontData.Name;

            mainWindow.iFont.Filter(0, 0, 0, 0, ref fontList1);
            listBox1.ItemsSource = fontList1;
            listBox1.Items.Refresh();
            mainWindow.iFont.Filter(0, 0, 0, 1, ref fontList2);
            listBox2.ItemsSource = fontList2;
            listBox2.Items.Refresh();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            string sPath;
            sPath = mainWindow.documentPath + "\\絵文字フォント.csv";
            mainWindow.iFont.SaveSymbolList(sPath);
            // Setting DialogResult closes the dialog and returns true to the ShowDialog caller.
            DialogResult = true;
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FontDataInfo fontData = (FontDataInfo)listBox1.SelectedItem;
            // The selection can become empty after the lists are rebuilt, so the label is cleared.
            if (fontData == null) { label1.Content = ""; return; }
            label1.Content = fontData.Name;
        }
    }
}
