/*
 * Lets the user pick a registered label size from ラベル.csv or register the current one.
 * Window_Loaded reads each line with at least nine comma-separated fields into entries.
 * ListRefresh mirrors entries into listBox1 in the same order, so a list index is an entries
 * index. Button_Entry_Click adds an entry through MainWnd2_2_2 and rewrites the file, and
 * Button_OK_Click copies the selected entry's numbers into the public fields. mainWindow must be
 * set before the window loads, because FileName builds the path from its documentPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace 名札クリエーター
{
    /// <summary>
    /// The registered label sizes, kept in ラベル.csv in the data folder as
    /// "name,ww,hh,xl,xr,yt,yb,c1,c2" a line. The caller sets the fields to the current label's
    /// values and, after OK, reads the chosen entry's values back from them.
    /// </summary>
    public partial class MainWnd2_2_1 : Window
    {
        public MainWindow mainWindow;
        public int ww;
        public int hh;
        public int xl;
        public int xr;
        public int yt;
        public int yb;
        public int c1;
        public int c2;

        /// <summary>
        /// Each entry is one file line split on commas: [0] is the name and [1] to [8] are the
        /// numbers in field order ww, hh, xl, xr, yt, yb, c1, c2. Any extra fields are kept and
        /// written back.
        /// </summary>
        List<string[]> entries = new List<string[]>();

        public MainWnd2_2_1()
        {
            InitializeComponent();
        }

        private string FileName()
        {
            return mainWindow.documentPath + "\\ラベル.csv";
        }

        // 一覧の読み込み
        //================================================
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists(FileName()))
                {
                    foreach (string line in File.ReadAllLines(FileName(), Encoding.UTF8))
                    {
                        string[] AA = line.Split(',');
                        // Shorter lines are dropped so that later code can index AA[0] to AA[8]
                        // without a check; for example, "x,90,55" has three fields and is skipped.
                        if (AA.Length >= 9) { entries.Add(AA); }
                    }
                }
                ListRefresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FFA1] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ListRefresh()
        {
            listBox1.Items.Clear();
            foreach (string[] AA in entries)
            {
                listBox1.Items.Add(String.Format("{0}  ({1}×{2})", AA[0], AA[1], AA[2]));
            }
        }

        // 登録
        //================================================
        private void Button_Entry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var mw = new MainWnd2_2_2();
                mw.Owner = this;
                // The dialog opens with an empty name and the current label's values.
                mw.SetData("", ww, hh, xl, xr, yt, yb, c1, c2);
                if (mw.ShowDialog() != true) { return; }

                mw.GetData(out string name, out int w1, out int w2, out int w3, out int w4, out int w5, out int w6, out int n1, out int n2);
                entries.Add(new string[] { name, w1.ToString(), w2.ToString(), w3.ToString(), w4.ToString(),
                    w5.ToString(), w6.ToString(), n1.ToString(), n2.ToString() });
                var lines = new List<string>();
                foreach (string[] AA in entries) { lines.Add(String.Join(",", AA)); }
                // The file is rewritten in full from entries, so lines dropped on load for having
                // fewer than nine fields are gone from it after a registration.
                File.WriteAllLines(FileName(), lines, Encoding.UTF8);

                ListRefresh();
                // The new entry is the last one, so it becomes the selection.
                listBox1.SelectedIndex = entries.Count - 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FFA2] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 選択したサイズで閉じる
        //================================================
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            int n = listBox1.SelectedIndex;
            if (n < 0)
            {
                MessageBox.Show("ラベルを選択してください", "ラベルサイズ", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string[] AA = entries[n];
            // TryParse leaves 0 in the field when the text is not a whole number; for example,
            // "90.5" gives ww = 0.
            int.TryParse(AA[1], out ww);
            int.TryParse(AA[2], out hh);
            int.TryParse(AA[3], out xl);
            int.TryParse(AA[4], out xr);
            int.TryParse(AA[5], out yt);
            int.TryParse(AA[6], out yb);
            int.TryParse(AA[7], out c1);
            int.TryParse(AA[8], out c2);
            // Setting DialogResult closes the dialog, and the caller then reads the fields.
            DialogResult = true;
        }
    }
}
