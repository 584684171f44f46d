/*
 * Shows the parts of label labelNo as a column of expanders, with at most one open, and edits the
 * open part. CreateExpnder builds the closed list, and ExpanderSelect opens one part and builds
 * its editor rows from mainWindow.parts. Each editor writes through PartsEdit, which redraws that
 * part on mainWindow.panel. The interrupt flag is shared by all of these: code that changes
 * controls turns it off, so the events it raises write nothing back. Paste, delete, reorder and
 * load run through PartsChange, which rebuilds the list and canvas, then selects a part.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWnd3.xaml の相互作用ロジック
    /// 部品パネル: 表示中のラベルの部品ごとに Expander を一つ並べ、開いた部品の編集欄を持つ。
    /// </summary>
    public partial class MainWnd3 : UserControl
    {
        /// <summary>
        /// While false, events raised by code (filling the editors, opening and closing the
        /// expanders) are ignored so they don't write back into the layout.
        /// </summary>
        private bool interrupt = true;

        /// <summary>
        /// Supplies parts (the data), panel (the canvas), iFont and documentPath; it must be set
        /// before any other call.
        /// </summary>
        public MainWindow mainWindow;

        public int labelNo;                                    // ラベルNo
        public int selectParts = -1;                           // 開いている部品No (-1 = なし)

        /// <summary>
        /// Read by the location boxes' handlers; both limits stay 0 until SetLocatioMax runs, and
        /// with a limit of 0 GetUpDown clamps every location value to 0.
        /// </summary>
        private double xMax;                                   // X・幅の上限 (キャンバスの幅)
        private double yMax;                                   // Y・高さの上限 (キャンバスの高さ)

        /// <summary>
        /// The X, Y, W, H boxes of the open part; null when no part's editors are shown.
        /// </summary>
        private Xceed.Wpf.Toolkit.IntegerUpDown[] locBox;

        private const string partsFilter = "部品ファイル(*.dat)|*.dat|すべてのファイル(*.*)|*.*";
        private const string imageFilter = "イメージファイル(*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff)|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff|すべてのファイル(*.*)|*.*";

        // 初期化
        //================================================
        public MainWnd3()
        {
            InitializeComponent();
        }

        // 部品の一覧を作成 (すべて閉じた状態)
        //================================================
        public void CreateExpnder()
        {
            // The guard is off while the list is rebuilt, so no event raised meanwhile reaches the
            // handlers.
            interrupt = false;
            try
            {
                stackPanel1.Children.Clear();
                // The old editors go away with the old expanders, so the selection and locBox are
                // cleared too.
                selectParts = -1;
                locBox = null;
                int cnt = mainWindow.parts.GetPartsCount(labelNo);
                // Part numbers run from 1 to the count, and Tag holds the number as an int that
                // the handlers cast back; three parts give the headers "1 …", "2 …" and "3 …".
                for (int i = 1; i <= cnt; i++)
                {
                    var exp = new Expander
                    {
                        Header = i.ToString() + " " + mainWindow.parts.GetPartName(mainWindow.parts.GetPartsType(labelNo, i)),
                        Tag = i,
                        IsExpanded = false
                    };
                    exp.Expanded += Expander_Expanded;
                    exp.Collapsed += Expander_Collapsed;
                    stackPanel1.Children.Add(exp);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF50] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // This line is reached after an error as well, because the catch does not rethrow.
            interrupt = true;
        }

        // 部品を選択 (n を開いて他を閉じる、-1 はすべて閉じる)
        //================================================
        public void ExpanderSelect(int n)
        {
            interrupt = false;
            try
            {
                // Any n below 1 means no part; for example, n = 0 closes every expander and skips
                // SetThumb.
                selectParts = (n >= 1) ? n : -1;
                locBox = null;
                // 編集欄は開いた部品の分だけデータから作り直す
                foreach (Expander exp in stackPanel1.Children)
                {
                    // Only the expander whose Tag equals selectParts opens, and every other one
                    // closes and loses its editor, so controls exist for at most one part. The
                    // Expanded and Collapsed events raised here are stopped by the guard.
                    exp.IsExpanded = ((int)exp.Tag == selectParts);
                    exp.Content = exp.IsExpanded ? CreateEditor(selectParts) : null;
                }
                if (selectParts >= 1)
                {
                    // Puts the canvas handle on the selected part; Expander_Collapsed clears it
                    // with SetThumb(-1, 0).
                    mainWindow.panel.SetThumb(selectParts, 1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF51] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            interrupt = true;
        }

        // 手で開いた: その部品を選択
        //================================================
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Events from ExpanderSelect's own IsExpanded changes end here, so opening one
            // expander does not start another selection.
            if (interrupt == false) { return; }
            ExpanderSelect((int)((Expander)sender).Tag);
        }

        // 手で閉じた: 選択を解除
        //================================================
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapses caused by ExpanderSelect closing other expanders stop here, and only a
            // user's click goes on.
            if (interrupt == false) { return; }
            try
            {
                // 開いているのは選択中の部品だけなので、閉じたのはその部品
                selectParts = -1;
                locBox = null;
                mainWindow.panel.SetThumb(-1, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF52] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 位置の再表示 (サムネイルの移動後)
        //================================================
        public void ThumbChange()
        {
            // Nothing needs refreshing when no part is open or its editor has not been built.
            if (selectParts < 1 || locBox == null) { return; }

            // PartsPaint calls this in the middle of an edit, so the guard goes back to what it was.
            bool keep = interrupt;
            // The guard is off so that the ValueChanged events raised by LoadLocation do not write
            // the rounded values back into the data.
            interrupt = false;
            try
            {
                // For example, a part dragged to x = 12.6 shows 13 here while the data keeps 12.6.
                LoadLocation(selectParts, locBox);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF53] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            interrupt = keep;
        }

        // 位置の上限 (キャンバスの大きさ)
        //================================================
        public void SetLocatioMax()
        {
            // These are the upper bounds for X and 幅 (xMax) and for Y and 高さ (yMax); LocationRows
            // truncates them to int, so 300.7 allows at most 300.
            xMax = mainWindow.panel.canvas1.Width;
            yMax = mainWindow.panel.canvas1.Height;
        }

        //------------------------------------------------
        // 編集欄
        //------------------------------------------------

        // 部品の編集欄を作成
        //================================================
        private StackPanel CreateEditor(int n)
        {
            var sp = new StackPanel { Margin = new Thickness(16, 2, 4, 6) };
            // The type chooses the rows. Every part gets the location rows, and type 16 then gets
            // only the file row, without a color row. Types 31, 32, 33, 36 and 56 get text, font
            // and color rows, types 41 to 43 get data and color rows, and any other type, for
            // example 12, gets location and color rows only.
            int type = mainWindow.parts.GetPartsType(labelNo, n);

            LocationRows(sp, n);
            if (type == 16)
            {
                FileRow(sp, n);
                return sp;
            }
            if (type == 31 || type == 32 || type == 33 || type == 36 || type == 56)
            {
                TextRow(sp, n, "文字", true);
                // Type 36 offers only the symbol fonts, and the other types offer only the
                // non-symbol fonts.
                FontRows(sp, n, (type == 36) ? 1 : 0);
            }
            else if (type == 41 || type == 42 || type == 43)
            {
                TextRow(sp, n, "データ", false);
            }
            ColorRow(sp, n);
            return sp;
        }

        // 見出し付きの1行
        //================================================
        private void AddRow(StackPanel sp, string title, FrameworkElement ctrl)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // The fixed label width keeps the controls of all rows aligned, and the control fills
            // the rest because a DockPanel's last child fills by default.
            var label = new TextBlock { Text = title, Width = 56, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(label, Dock.Left);
            row.Children.Add(label);
            row.Children.Add(ctrl);
            sp.Children.Add(row);
        }

        // 位置と大きさ (X, Y, 幅, 高さ)
        //================================================
        private void LocationRows(StackPanel sp, int n)
        {
            string[] titles = { "X", "Y", "幅", "高さ" };
            var box = new Xceed.Wpf.Toolkit.IntegerUpDown[titles.Length];
            for (int i = 0; i < box.Length; i++)
            {
                box[i] = new Xceed.Wpf.Toolkit.IntegerUpDown { Height = 22 };
                AddRow(sp, titles[i], box[i]);
            }
            // The boxes are filled before the handlers are attached, so loading them writes
            // nothing back.
            LoadLocation(n, box);
            foreach (var b in box)
            {
                // A change in any of the four boxes writes all four, each clamped: X and 幅 to 0 to
                // xMax, Y and 高さ to 0 to yMax. On a 300-wide canvas, typing 350 in 幅 stores 300
                // and the box then shows 300.
                b.ValueChanged += (s, e) => PartsEdit(n, true, () => mainWindow.parts.SetPartsLocation(labelNo, n,
                    GetUpDown(box[0], 0, (int)xMax), GetUpDown(box[1], 0, (int)yMax),
                    GetUpDown(box[2], 0, (int)xMax), GetUpDown(box[3], 0, (int)yMax)));
            }
            // The boxes are kept so that ThumbChange can refresh them after the part is moved on
            // the canvas.
            locBox = box;
        }

        // 位置をデータから読み込む (整数に丸める)
        //================================================
        private void LoadLocation(int n, Xceed.Wpf.Toolkit.IntegerUpDown[] box)
        {
            double x, y, w, h;
            mainWindow.parts.GetPartsLocation(labelNo, n, out x, out y, out w, out h);
            // Math.Round rounds halves to the even neighbour: 2.5 shows as 2 and 3.5 as 4.
            box[0].Value = (int)Math.Round(x);
            box[1].Value = (int)Math.Round(y);
            box[2].Value = (int)Math.Round(w);
            box[3].Value = (int)Math.Round(h);
        }

        // 色 (ブラシの color1、他の項目は読んだまま)
        //================================================
        private void ColorRow(StackPanel sp, int n)
        {
            int type;
            string color1, color2;
            double x, y, t;
            mainWindow.parts.GetBrushData(labelNo, n, 3, out type, out color1, out color2, out x, out y, out t);

            var color = new UserColorComboBox();
            // The color is selected before SelectionChanged is attached, so the initial selection
            // writes nothing.
            color.SelectColor(color1);
            // type, color2, x, y and t are captured when the editor is built, so each color change
            // writes those values back unchanged.
            color.SelectionChanged += (s, e) => PartsEdit(n, false,
                () => mainWindow.parts.SetBrushData(labelNo, n, 3, type, color.GetSelectColorName(), color2, x, y, t));
            AddRow(sp, "色", color);
        }

        // 文字・データ
        //================================================
        private void TextRow(StackPanel sp, int n, string title, bool multiLine)
        {
            var text = new TextBox
            {
                Text = mainWindow.parts.GetBase64Data(labelNo, n, 2),
                AcceptsReturn = multiLine,
                MinLines = multiLine ? 3 : 1,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            // Each keystroke writes the whole text into item 2 and redraws the part.
            text.TextChanged += (s, e) => PartsEdit(n, false, () => mainWindow.parts.SetBase64Data(labelNo, n, 2, text.Text));
            AddRow(sp, title, text);
        }

        // フォント・サイズ・枠に合わせる (symbol 1 = 絵文字フォント)
        //================================================
        private void FontRows(StackPanel sp, int n, int symbol)
        {
            SortableCollection list = null;
            // With list set to null, Filter creates a new collection and returns it through ref.
            mainWindow.iFont.Filter(0, 0, 0, symbol, ref list);
            string name = mainWindow.parts.GetStringData(labelNo, n, 10);
            if (string.IsNullOrEmpty(name)) { name = "MS ゴシック"; }

            // 名前はそれぞれのフォント (conboFont) で表示
            var font = new ComboBox
            {
                ItemsSource = list,
                ItemTemplate = (DataTemplate)FindResource("fontTemplate"),
                ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)))
            };
            // When the stored name is not in the list, for example a font that is not installed,
            // FirstOrDefault gives null and no font shows as selected. The selection is set before
            // the handler is attached, so it writes nothing.
            font.SelectedItem = list.FirstOrDefault(f => f.Name == name);
            font.SelectionChanged += (s, e) => PartsEdit(n, false,
                () => mainWindow.parts.SetStringData(labelNo, n, 10, ((FontDataInfo)font.SelectedItem).Name));
            AddRow(sp, "フォント", font);

            // 0 (未設定) は 12
            double d = mainWindow.parts.GetDoubleData(labelNo, n, 11);
            // A stored 10.5 shows as 10, because halves round to even; negative values also show
            // 12.
            var size = new Xceed.Wpf.Toolkit.IntegerUpDown { Height = 22, Value = (d > 0) ? (int)Math.Round(d) : 12 };
            // The size is stored within 1 to 500; an empty box or 0 becomes 1.
            size.ValueChanged += (s, e) => PartsEdit(n, false, () => mainWindow.parts.SetDoubleData(labelNo, n, 11, GetUpDown(size, 1, 500)));
            AddRow(sp, "サイズ", size);

            // Only a stored 1 shows as checked; any other value shows unchecked.
            var fit = new CheckBox { Content = "枠に合わせる", IsChecked = mainWindow.parts.GetIntData(labelNo, n, 12) == 1 };
            // Click is raised only by the user, so setting IsChecked in code writes nothing.
            fit.Click += (s, e) => PartsEdit(n, false, () => mainWindow.parts.SetIntData(labelNo, n, 12, (fit.IsChecked == true) ? 1 : 0));
            AddRow(sp, "", fit);
        }

        // イメージファイル
        //================================================
        private void FileRow(StackPanel sp, int n)
        {
            // Only the file name is shown; item 2 keeps whatever path was stored.
            var name = new TextBlock { Text = Path.GetFileName(mainWindow.parts.GetBase64Data(labelNo, n, 2)), TextWrapping = TextWrapping.Wrap };
            var button = new Button { Content = "ファイル選択...", HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(6, 1, 6, 1) };
            button.Click += (s, e) =>
            {
                var dlg = new OpenFileDialog
                {
                    InitialDirectory = mainWindow.documentPath + @"\" + "イメージ",
                    Title = "イメージファイルを選択してください",
                    Filter = imageFilter
                };
                if (dlg.ShowDialog() != true) { return; }
                // The full path from the dialog is stored, so PartsUnit16 uses it as it is,
                // without adding the イメージ folder.
                PartsEdit(n, false, () =>
                {
                    mainWindow.parts.SetBase64Data(labelNo, n, 2, dlg.FileName);
                    name.Text = Path.GetFileName(dlg.FileName);
                });
            };
            AddRow(sp, "ファイル", button);
            AddRow(sp, "", name);
        }

        // 編集の書き込みと部品の再描画
        //================================================
        /// <summary>
        /// Writes one edit and redraws that part (a location edit moves its control first). The
        /// guard stays off during the edit, so a box that GetUpDown clamps does not write twice.
        /// </summary>
        private void PartsEdit(int n, bool location, Action write)
        {
            // A write that arrives while another write or a rebuild is under way is dropped. For
            // example, when GetUpDown sets a box from 350 to 300, the box raises ValueChanged
            // again and that event ends here.
            if (interrupt == false) { return; }
            interrupt = false;
            try
            {
                write();
                mainWindow.modifyFlag = true;
                if (location)
                {
                    mainWindow.panel.PartsLocation(n);
                }
                mainWindow.panel.PartsPaint(n);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF54] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The guard is restored after an error as well, because the catch does not rethrow.
            interrupt = true;
        }

        // 数値の範囲チェック
        //================================================
        private int GetUpDown(Xceed.Wpf.Toolkit.IntegerUpDown iUpDown, int iMin, int iMax)
        {
            // An empty box counts as 0 and is then clamped, so an empty size box with the range 1
            // to 500 becomes 1. Each assignment raises ValueChanged, so callers run it with the
            // guard off.
            if (iUpDown.Value == null) { iUpDown.Value = 0; }
            if (iUpDown.Value < iMin) { iUpDown.Value = iMin; }
            if (iUpDown.Value > iMax) { iUpDown.Value = iMax; }
            return (int)iUpDown.Value;
        }

        //------------------------------------------------
        // 部品の操作
        //------------------------------------------------

        // 部品の変更後の再描画と選択
        //================================================
        /// <summary>
        /// Runs a job on the label's parts; when it changed them (true), redraws the label and the
        /// list and selects part select (-1: none).
        /// </summary>
        private void PartsChange(string code, Func<bool> job, int select)
        {
            try
            {
                // A result of false means nothing changed, so the list, the canvas and the
                // selection are left as they were.
                if (job() == false) { return; }
                // A change shifts the part numbers, so the canvas and the expander list are both
                // rebuilt before any part is selected.
                mainWindow.panel.ObjectReset();
                CreateExpnder();
                mainWindow.panel.Painting();
                // Painting puts the handle back on the old number; clear it before selecting
                mainWindow.panel.SetThumb(-1, 0);
                // For example, PartsUp(3) selects 2, where the moved part now is.
                ExpanderSelect(select);
                mainWindow.modifyFlag = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [" + code + "] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 部品コピー
        //================================================
        public void PartsCopy(int n)
        {
            try
            {
                // Copying leaves the label unchanged, so nothing is redrawn.
                mainWindow.parts.CopyParts(labelNo, n);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF55] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 部品ペースト (先頭に入る)
        //================================================
        public void PartsPaste(int n)
        {
            PartsChange("FF56", () =>
            {
                // -1 means the label can take no more parts; the message is shown and nothing is
                // rebuilt.
                if (mainWindow.parts.GetPartsEmpty(labelNo) == -1)
                {
                    MessageBox.Show("これ以上追加できません。", "部品", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // Only a result of 1 counts as a change, and the pasted part is then selected as
                // part 1.
                return mainWindow.parts.PasteParts(labelNo, n) == 1;
            }, 1);
        }

        // 部品削除
        //================================================
        public void PartsDel(int n)
        {
            // A delete always counts as a change, and nothing is selected afterwards.
            PartsChange("FF57", () => { mainWindow.parts.DeleteParts(labelNo, n); return true; }, -1);
        }

        // 一つ上にする
        //================================================
        public void PartsUp(int n)
        {
            PartsChange("FF58", () => mainWindow.parts.PartsUp(labelNo, n), n - 1);
        }

        // 一つ下にする
        //================================================
        public void PartsDown(int n)
        {
            PartsChange("FF59", () => mainWindow.parts.PartsDown(labelNo, n), n + 1);
        }

        // 最前面にする (部品1)
        //================================================
        public void PartsTop(int n)
        {
            PartsChange("FF5A", () => mainWindow.parts.PartsTop(labelNo, n), 1);
        }

        // 最背面にする (最後の部品)
        //================================================
        public void PartsButtom(int n)
        {
            // The count is read before the job runs; moving a part does not change the count, so
            // this is still the number of the last part.
            PartsChange("FF5B", () => mainWindow.parts.PartsBottom(labelNo, n), mainWindow.parts.GetPartsCount(labelNo));
        }

        // 部品を読み込む (先頭に入る)
        //================================================
        public void PartsLoad()
        {
            var dlg = new OpenFileDialog
            {
                InitialDirectory = mainWindow.documentPath + @"\" + "部品",
                DefaultExt = "*.dat",
                Title = "部品ファイルを選択してください",
                Filter = partsFilter
            };
            if (dlg.ShowDialog() != true) { return; }
            // The 1 selects the part loaded at the top.
            PartsChange("FF5C", () => mainWindow.parts.PartsLoad(dlg.FileName, labelNo), 1);
        }

        // 部品を保存する
        //================================================
        public void PartsSave(int n)
        {
            var dlg = new SaveFileDialog
            {
                InitialDirectory = mainWindow.documentPath + @"\" + "部品",
                DefaultExt = ".dat",
                Title = "保存するファイル名を入力してください",
                Filter = partsFilter,
                AddExtension = true,
                OverwritePrompt = true
            };
            if (dlg.ShowDialog() != true) { return; }
            try
            {
                // Saving leaves the label unchanged, so nothing is rebuilt.
                mainWindow.parts.PartsSave(dlg.FileName, labelNo, n, 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FF5D] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
