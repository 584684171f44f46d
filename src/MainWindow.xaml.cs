/*
 * Runs the main label editing window, which keeps one parts document of several labels, shows each
 * label as a tab, and keeps the canvas panel, the mainWnd2 property views and the mainWnd3 parts
 * list in step with the current label index. Startup runs in a fixed order: the constructor
 * creates the working folders and loads settings, SourceInitialized restores the window placement,
 * and Loaded invokes the setup button, which checks the license key, shows the font loader and
 * reloads temp.data. Opening, creating and switching labels share one refresh sequence of
 * SetInitial, DataSet, ObjectReset, CreateExpnder and Painting. On close the placement, zoom and
 * settings are stored and the document is written back to temp.data for the next start.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        //-----------------------------------------------------
        /// <summary>
        /// ラベルのタブを右クリックしたときのメニューを作成する
        /// </summary>
        ContextMenu tabMenu;

        //-----------------------------------------------------
        public PartsFileClass parts = new PartsFileClass();

        //-----------------------------------------------------
        /// <summary>
        /// PartsClassの情報を記憶しておくディレクトリを取得
        /// </summary>
        public string documentPath;

        /// <summary>
        /// Font information shared with the font loader dialog, which receives this same instance
        /// during startup setup.
        /// </summary>
        public FontInfoClass iFont = new FontInfoClass();

        //-----------------------------------------------------
        /// <summary>
        /// 現在編集中のラベルの番号
        /// </summary>
        int CurrentLabelNo = 0;

        //-----------------------------------------------------
        /// <summary>
        /// 現在編集中のファイル名
        /// </summary>
        public string currentFileName;

        /// <summary>
        /// 部品を変更したか
        /// </summary>
        public bool modifyFlag = false;

        /// <summary>
        /// Settings store for the window placement, the zoom and the license key; it is given
        /// documentPath and loaded in the constructor.
        /// </summary>
        public SettingClass setting = new SettingClass();

        public string HDD_Serial;
        public string MAC_Adress;
        /// <summary>
        /// Set to true only when the stored license key passes the startup check; while it is
        /// false, the startup dialog is shown before the font loader.
        /// </summary>
        public bool IsLicense = false;

        /// <summary>
        /// One converter kept for the whole window and reused by GetBrush for every color lookup.
        /// </summary>
        public BrushConverter brushConverter = new BrushConverter();

        /// <summary>
        /// Builds the UI, prepares the working folder tree in the user's Documents folder, and
        /// links the child views back to this window, all before any document is loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            CurrentLabelNo = 0;
            currentFileName = "";

            try
            {
                // SpecialFolder.Personal resolves to the user's Documents folder; the main folder
                // and its 部品 and イメージ subfolders are created only when missing, so later starts
                // leave existing folders alone.
                documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\" + "名札クリエーター";
                if (Directory.Exists(documentPath) == false)
                {
                    Directory.CreateDirectory(documentPath);
                }
                string docFolder = documentPath + @"\" + "部品";
                if (Directory.Exists(docFolder) == false)
                {
                    Directory.CreateDirectory(docFolder);
                }
                docFolder = documentPath + @"\" + "イメージ";
                if (Directory.Exists(docFolder) == false)
                {
                    Directory.CreateDirectory(docFolder);
                }
                // The three property views under mainWnd2 get this window before any of their
                // DataSet calls, which come later during startup and on open.
                mainWnd2.mainWnd2_1.mainWindow = this;
                mainWnd2.mainWnd2_2.mainWindow = this;
                mainWnd2.mainWnd2_3.mainWindow = this;
                // The tab context menu must exist before CreateTab runs, because TabHeader
                // attaches tabMenu to every tab it builds.
                TabMenuCreate();

                // documentPath is handed to the settings object before Load is called, so the load
                // sees the folder prepared above.
                setting.documentPath = this.documentPath;
                setting.Load("");
            }
            catch (Exception Ex)
            {
                // The exception's message is shown, with a code in brackets. Each catch in this
                // class uses its own code so the failing step can be found.
                MessageBox.Show(" [FFF1] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        void MenuItem_Prn_Click(object sender, RoutedEventArgs e)
        {
            // Any failure while building or showing the print dialog is swallowed without a
            // message, unlike the other handlers here.
            try
            {
                //プロパティ画面作成
                Window_Print ShowWindow = new Window_Print();
                ShowWindow.mainWindow = this;
                ShowWindow.Owner = this;
                ShowWindow.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
        //-----------------------------------------------------
        void MenuItem_Option_Click(object sender, RoutedEventArgs e)
        {
            //プロパティ画面作成
            Window_Option ShowWindow = new Window_Option();
            // The option dialog, like the print dialog, gets this window as both mainWindow and
            // Owner, and ShowDialog blocks until it closes.
            ShowWindow.mainWindow = this;
            ShowWindow.Owner = this;
            ShowWindow.ShowDialog();
        }
        //-----------------------------------------------------
        private void FileNewExecute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The document is initialized first, because CreateTab and DataSet read label and
                // part data from parts.
                parts.Initial();

                //タブ作成
                CreateTab();
                //プロパティの部品の一覧
                mainWnd2.mainWnd2_1.DataSet();
                //注意：parts.Load()実行後に実施
                CurrentLabelNo = 0;
                // CurrentLabelNo is already 0, so selecting tab 0 is not treated as a label change
                // by tab_SelectionChanged; LabelValueChanged then resizes the canvas and repaints.
                tab.SelectedIndex = 0;
                LabelValueChanged();
                mainWnd2.tab.SelectedIndex = 0;
                // An empty file name marks the document as untitled, so a later Save goes through
                // Save As.
                currentFileName = "";
                this.Title = "名札";
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF80] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private void FileOpenExecute(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The dialog opens in the working folder; a cancel leaves the document, file name and
            // title as they were.
            dlg.InitialDirectory = documentPath;
            dlg.DefaultExt = "*.dat";
            dlg.Title = "ファイルを選択してください";
            dlg.Filter = "データファイル(*.dat)|*.dat|すべてのファイル(*.*)|*.*";
            if ((bool)dlg.ShowDialog())
            {
                try
                {
                    // The file name and the title are set before Load, so they already name the
                    // chosen file even when Load throws and the error box is shown.
                    currentFileName = dlg.FileName;
                    this.Title = "名札 - " + System.IO.Path.GetFileNameWithoutExtension(currentFileName);
                    parts.Load(currentFileName);
                    // After loading, the views are refreshed in the same order used at startup:
                    // panel state for the label, part list and property values, the parts list
                    // expanders, then painting. CurrentLabelNo is not reset here, so this refresh
                    // uses whichever label was current before.
                    panel.SetInitial(this, CurrentLabelNo, -1);
                    //プロパティの部品の一覧
                    mainWnd2.mainWnd2_1.DataSet();
                    //プロパティウィンドウの値設定
                    mainWnd2.mainWnd2_2.labelNo = CurrentLabelNo;
                    mainWnd2.mainWnd2_2.DataSet();
                    mainWnd3.mainWindow = this;
                    mainWnd3.labelNo = CurrentLabelNo;
                    panel.ObjectReset();
                    mainWnd3.CreateExpnder();
                    panel.Painting();
                    LabelValueChanged();

                    //タブ作成
                    CreateTab();
                    //タブを開いた直後は何も反応しないので、第1タブを明示的に表示
                    tab.SelectedIndex = 0;
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(" [FF81] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //-----------------------------------------------------
        private void FileSaveExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // An untitled document has an empty currentFileName and is routed to Save As;
            // otherwise it is written straight back to the same file with no dialog.
            if (currentFileName == "")
            {
                FileSaveAsExecute(sender, e);
                return;
            }
            parts.Save(currentFileName);
            return;
        }
        //-----------------------------------------------------
        private void FileSaveAsExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The suggested name stays empty unless a part of type 31 to 33 is found, in which
            // case it is built from that part's data.
            string defaultString = "";
            SaveFileDialog dlg = new SaveFileDialog();
            //２ＤのＱＲと１ＤのＱＲを見つけたら、細かくＴＹＰＥを見て文字列を作成
            try
            {
                //全ラベルの部品タイプを調べて、QRコードだけ後で処理するため、保存しておく（一つ出たら終了）
                Int32 j;
                int k;
                string s;
                // Scans every label in order, and within a label the parts 1 to GetPartsCount; a
                // type of 0 ends that label's scan. The inner break stops at the first matching
                // part in a label, but the outer loop goes on, so a match in a later label
                // replaces the name found earlier.
                for (int i = 0; i < parts.GetLabelLength(); i++)
                {
                    //このラベルに部品があるのかないのかを調べる
                    //なければ、次のラベルへ。
                    for (j = 1; j <= parts.GetPartsCount(i); j++)
                    {
                        k = parts.GetPartsType(i, j);
                        if (k == 0)
                        {
                            break;
                        }
                        //部品ごとに処理を分ける
                        if (k >= 31 && k <= 33)
                        {
                            // Only the text before the first carriage return of GetBase64Data(i,
                            // j, 2) is kept. For example, "A123\r\nB" gives "A123" and the
                            // suggestion "A123.dat"; if the text starts with '\r', pos is 0 and
                            // the whole string is kept.
                            s = parts.GetBase64Data(i, j, 2);
                            int pos = s.IndexOf('\r');
                            if (pos > 0)
                            {
                                s = s.Substring(0, pos);
                            }
                            defaultString = s + ".dat";
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF82] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            if (defaultString == "")
            {
                // Without a matching part, the current file's name is offered; for an untitled
                // document, GetFileName of the empty string gives an empty suggestion.
                defaultString = System.IO.Path.GetFileName(currentFileName);
            }
            dlg.FileName = defaultString;
            dlg.InitialDirectory = documentPath;			//初期表示するディレクトリ
            dlg.Filter = "データファイル(*.dat)|*.dat|すべてのファイル(*.*)|*.*";
            dlg.FilterIndex = 0;						//初期表示するフィルタは左から1番目
            dlg.Title = "保存するファイル名を入力してください";
            dlg.AddExtension = true;					//拡張子の自動付加を有効とする
            dlg.RestoreDirectory = true;				//カレントディレクトリを元に戻す
            dlg.OverwritePrompt = true;					//上書き前に警告する
            dlg.CheckPathExists = true;					//存在しないパスを入力前に警告する

            //ダイアログを表示して[保存]ボタンが押されたか調べる
            if ((bool)dlg.ShowDialog())
            {
                //保存が押されたのならば、入力されたファイルへデータを書き込む
                parts.Save(dlg.FileName);
                // currentFileName and the title change only after Save has returned, so later
                // plain saves go to this file; a cancelled dialog changes nothing.
                currentFileName = dlg.FileName;
                this.Title = "名札 - " + System.IO.Path.GetFileNameWithoutExtension(currentFileName);
            }
        }
        //-----------------------------------------------------
        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Close raises Window_Closing and Window_Closed, which store the placement, the zoom
            // and the settings, and write temp.data.
            Close();
        }
        //-----------------------------------------------------
        private void TabMenuCreate()
        {
            try
            {
                // Builds the one context menu shared by every label tab. Its Opened handler
                // selects the right-clicked tab, and its three items add a cleared label, add a
                // copy, or delete.
                tabMenu = new ContextMenu();
                // Opened fires before an item can be chosen, so the tab under the menu is already
                // selected and shown when the item's handler runs.
                tabMenu.Opened += LabelTabMenu0_Click;
                MenuItem mi1 = new MenuItem() { Header = "新規追加" };
                mi1.Click += LabelTabMenu1_Click;
                MenuItem mi2 = new MenuItem() { Header = "コピー追加" };
                mi2.Click += LabelTabMenu2_Click;
                MenuItem mi3 = new MenuItem() { Header = "削除" };
                mi3.Click += LabelTabMenu3_Click;
                tabMenu.Items.Add(mi1);
                tabMenu.Items.Add(mi2);
                tabMenu.Items.Add(mi3);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF10] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //-----------------------------------------------------
        /// <summary>
        /// ラベルの個数に合わせて、タブを作成する
        /// </summary>
        private void CreateTab()
        {
            try
            {
                //全タブを消す（要素数も初期化）
                tab.Items.Clear();       
                //タブ作成
                int nCnt = 0;
                // Tabs are built from label 0 upward, and the count stops at the first label for
                // which LabelExistCheck is false, so labels after a gap get no tab. For example,
                // if labels 0, 1 and 3 exist, two tabs are built.
                for (int i = 0; i < parts.GetLabelLength(); i++)
                {
                    if (parts.LabelExistCheck(i) == false)
                    {
                        break;
                    }
                    nCnt++;
                    TabItem TabNew = TabHeader(nCnt);
                    tab.Items.Add(TabNew);
                }
                // When not even label 0 exists, one tab is still added, so the tab control is
                // never left empty by this method.
                if (nCnt == 0)
                {
                    TabItem TabNew = TabHeader(1);
                    tab.Items.Add(TabNew);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF11] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private TabItem TabHeader(int cnt)
        {
            // This first TabItem is what gets returned if building the header throws before the
            // replacement below; it has no name and no menu.
            TabItem nTab = new TabItem();

            try
            {
                string strLabel;
                // Headers for 1 to 9 carry a space between ラベル and the number, while 10 and above
                // have none, e.g. "ラベル 3" and "ラベル12".
                if (cnt < 10)
                {
                    strLabel = "ラベル " + cnt.ToString();
                }
                else
                {
                    strLabel = "ラベル" + cnt.ToString();
                }
                Viewbox Vbox = new Viewbox();
                Label label2 = new Label();
                label2.Content = strLabel;
                label2.FontSize = 12;
                label2.Padding = new System.Windows.Thickness(0, 0, 0, 0);
                Vbox.Child = label2;
                //
                nTab = new TabItem();
                // The name "nTab" plus the 1-based count is how LabelTabMenu0_Click and
                // GetOwnerControlFromMenuItem find a tab's position. It must stay in step with the
                // tab order that CreateTab and TabAdd produce.
                nTab.Name = "nTab" + cnt.ToString();
                nTab.Height = 18;
                nTab.Width = 54;
                nTab.Header = Vbox;
                //ラベルのタブをクリックしたときのメニュー
                nTab.ContextMenu = tabMenu;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF12] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return nTab;
        }
        //-----------------------------------------------------
        private void MenuItem_Label_Click1(object sender, RoutedEventArgs e)
        {
            // The main menu label commands act on the current label: add a cleared label, append a
            // copy of the current label, or delete it.
            TabAdd(-1);
        }
        private void MenuItem_Label_Click2(object sender, RoutedEventArgs e)
        {
            TabAdd(CurrentLabelNo);
        }
        private void MenuItem_Label_Click3(object sender, RoutedEventArgs e)
        {
            TabDel(CurrentLabelNo);
        }
        //-----------------------------------------------------
        private void tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //新しいタブを選択したら、描画する
                int nT = tab.SelectedIndex;
                //タブの描画のエラー処理
                if (nT < 0)
                {
                    nT = 0;
                }
                else
                {
                    if (CurrentLabelNo == nT)
                    {
                        return;
                    }
                }
                CurrentLabelNo = nT;
                // Same refresh order as opening a file, followed by SetThumb(-1, 0).
                panel.SetInitial(this, CurrentLabelNo, -1);
                mainWnd2.mainWnd2_2.labelNo = CurrentLabelNo;
                mainWnd2.mainWnd2_2.DataSet();
                panel.ObjectReset();
                mainWnd3.mainWindow = this;
                mainWnd3.labelNo = CurrentLabelNo;
                mainWnd3.CreateExpnder();
                panel.Painting();
                panel.SetThumb(-1, 0);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF13] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        /// <summary>
        /// TabSelectionクリックしたときに、
        /// コンテキストメニューを必ず表示するため、先にタブを選択する
        /// </summary>
        private void LabelTabMenu0_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Finds the tab that opened the menu by matching its name against "nTab1", "nTab2"
                // and so on, then selects that tab. If the placement target is not a TabItem, the
                // cast throws into the catch.
                ContextMenu mn = (ContextMenu)sender;
                FrameworkElement ctl = (FrameworkElement)mn.PlacementTarget;
                for (int i = 0; i < tab.Items.Count; i++)
                {
                    string name = "nTab" + (i + 1).ToString();
                    if (((TabItem)ctl).Name == name)
                    {
                        tab.SelectedIndex = i;
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF14] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void LabelTabMenu1_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's tab is turned into a 1-based index, and anything below 1 means it
            // was not found. The clicked tab is selected first, but TabAdd(-1) takes the new
            // label's size and cut marks from the last label, not from the clicked one.
            int index = GetOwnerControlFromMenuItem((MenuItem)sender, typeof(TabItem));
            if (index < 1)
            {
                return;
            }
            tab.SelectedIndex = index - 1;
            TabAdd(-1);
        }
        private void LabelTabMenu2_Click(object sender, RoutedEventArgs e)
        {
            // Selects the clicked tab and appends a copy of that label, whose 0-based index is
            // index - 1, as the new last label.
            int index = GetOwnerControlFromMenuItem((MenuItem)sender, typeof(TabItem));
            if(index < 1)
            {
                return;
            }
            tab.SelectedIndex = index - 1;
            TabAdd(index - 1);
        }
        private void LabelTabMenu3_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the clicked tab's label; TabDel asks for confirmation and refuses when only
            // one tab remains.
            int index = GetOwnerControlFromMenuItem((MenuItem)sender, typeof(TabItem));
            if (index < 1)
            {
                return;
            }
            TabDel(index - 1);
        }
        //-----------------------------------------------------
        private void TabAdd(int n)
        {
            try
            {
                // New labels are always appended, so the new label's index equals the current tab
                // count; at 12 tabs the add is refused.
                int TabNext = tab.Items.Count;
                if (TabNext == 12)
                {
                    MessageBox.Show("これ以上追加できません。", "ラベル追加", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The tab is added before the label data, so TabNext, the new label's index,
                // matches the new tab's position.
                TabItem TabNew = TabHeader(TabNext + 1);
                tab.Items.Add(TabNew);
                if (n == -1)
                {
                    // A cleared label takes its size and its cut-mark settings from the label
                    // before it, TabNext - 1. When n is not -1, label n is copied into the new
                    // slot instead.
                    parts.LabelClear(TabNext);
                    int x, y, x2, y2, m, p;
                    parts.GetLabelSize(TabNext - 1, out x, out y, out x2, out y2, out m, out p);
                    parts.SetLabelSize(TabNext, x, y, x2, y2, m, p);
                    //カットマーク設定
                    int nV, nH;
                    parts.GetLabeCutData(TabNext - 1, out nV, out nH);
                    parts.SetLabeCutData(TabNext, nV, nH);
                }
                else
                {
                    parts.LabelCopy(n, TabNext);
                }
                // Selecting the new tab loads it through tab_SelectionChanged, and the property
                // views switch to their second tab.
                tab.SelectedIndex = TabNext;
                //プロパティウィンドウ切り替え
                mainWnd2.tab.SelectedIndex = 1;
                int nWide, nHight, nTop, nLeft, nRight, nBottom, nLabelW, nLabelH;
                int nCutV, nCutH;
                //カットマークの向きにより、ラベルがシートに収まるかを判断する
                parts.GetLabeCutData(TabNext, out nCutV, out nCutH);
                if (nCutH == 0)
                {
                    //ラベルの最大値
                    parts.GetSheetSize(out _, out nWide, out _);
                    parts.GetSheetMarginSize(out nTop, out nLeft, out nRight, out nBottom);
                    nWide = nWide - (nLeft + nRight);
                    //ラベルの個数分引く
                    parts.GetLabelSize(0, out nLabelW, out nLabelH);
                    nWide = nWide - nLabelW * tab.Items.Count;
                    if (nWide < 0)
                    {
                        MessageBox.Show("ラベルがシートからはみ出します。", "ラベル追加", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                else
                {
                    //ラベルの最大値
                    parts.GetSheetSize(out _, out _, out nHight);
                    parts.GetSheetMarginSize(out nTop, out nLeft, out nRight, out nBottom);
                    nHight = nHight - (nTop + nBottom);
                    //ラベルの個数分引く
                    parts.GetLabelSize(0, out nLabelW, out nLabelH);
                    nHight = nHight - nLabelH * tab.Items.Count;
                    if (nHight < 0)
                    {
                        MessageBox.Show("ラベルがシートからはみ出します。", "ラベル追加", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF15] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private void TabDel(int nSel)
        {
            try
            {
                // At least two tabs must exist, so that one label remains after the delete. A
                // confirmed delete rebuilds the tab headers from the labels that LabelExistCheck
                // still reports.
                int nTabCount = tab.Items.Count;
                if (nTabCount <= 1)
                {
                    MessageBox.Show("削除できません。", "ラベル削除", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (MessageBox.Show("ラベル" + (nSel + 1).ToString() + "を削除しますか ?", "ラベル削除", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    parts.LabelDelete(nSel);
                    CreateTab();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF16] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private int GetOwnerControlFromMenuItem(MenuItem menuItem, Type controlType)
        {
            try
            {
                // Walks up the logical tree from the item to its ContextMenu, then takes the
                // menu's PlacementTarget, the tab that was right-clicked. Returns that tab's
                // 1-based position, or -1 when no tab name matches or the walk throws.
                DependencyObject currentControl = menuItem;
                while (!(currentControl is ContextMenu))
                {
                    currentControl = LogicalTreeHelper.GetParent(currentControl);
                }

                FrameworkElement trigger = (FrameworkElement)((ContextMenu)currentControl).PlacementTarget;
                for (int i = 0; i < tab.Items.Count; i++)
                {
                    string name = "nTab" + (i + 1).ToString();
                    if (((TabItem)trigger).Name == name)
                    {
                        return i +1;
                    }
                }
                return -1;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FF17] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return -1;
        }
        //-----------------------------------------------------
        private void MenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            //ユーザーの選択状態により、部品メニューの有効・無効を変更する
            if(GetPartsNo() > 0)
            {
                // A selected part number above 0 enables the part commands that need a selection;
                // with nothing selected they are all disabled.
                menuParts1.IsEnabled = true;                                 //部品コピー
                menuParts3.IsEnabled = true;
                menuParts6.IsEnabled = true;
                menuParts7.IsEnabled = true;
                menuParts8.IsEnabled = true;
                menuParts9.IsEnabled = true;
                menuParts12.IsEnabled = true;
            }
            else
            {
                menuParts1.IsEnabled = false;                                 //部品コピー
                menuParts3.IsEnabled = false;                                 //部品削除
                menuParts6.IsEnabled = false;
                menuParts7.IsEnabled = false;
                menuParts8.IsEnabled = false;
                menuParts9.IsEnabled = false;
                menuParts12.IsEnabled = false;
            }
            // Whether paste is enabled comes from parts.IsPartsTemp alone, whatever the current
            // selection.
            menuParts2.IsEnabled = parts.IsPartsTemp();                    //部品ペースト
        }
        //-----------------------------------------------------
        private void MenuItem_Parts_Click_1(object sender, RoutedEventArgs e)
        {
            //部品コピー
            Int32 n = GetPartsNo();
            // A part number of 0 or less means nothing is selected, so nothing is copied.
            if (n > 0)
            {
                mainWnd3.PartsCopy(n);
            }
        }
        //-----------------------------------------------------
        private void MenuItem_Parts_Click_2(object sender, RoutedEventArgs e)
        {
            //部品ペースト
            mainWnd3.PartsPaste(0);
        }
        //-----------------------------------------------------
        private void MenuItem_Parts_Click_3(object sender, RoutedEventArgs e)
        {
            //部品削除
            Int32 n = GetPartsNo();
            if (n > 0)
            {
                // Deletion is handed to mainWnd3 with the selected part number, and only when that
                // number is above 0.
                mainWnd3.PartsDel(n);
            }
        }
        private void MenuItem_Parts_Click_6(object sender, RoutedEventArgs e)
        {
            //部品上にする
            if (parts.GetPartsCount(CurrentLabelNo) < 2)
            {
                return;
            }
            mainWnd3.PartsUp(GetPartsNo());
        }
        private void MenuItem_Parts_Click_5(object sender, RoutedEventArgs e)
        {
            //部品下にする
            if (parts.GetPartsCount(CurrentLabelNo) < 2)
            {
                return;
            }
            mainWnd3.PartsDown(GetPartsNo());
        }
        private void MenuItem_Parts_Click_7(object sender, RoutedEventArgs e)
        {
            //部品最前面
            if (parts.GetPartsCount(CurrentLabelNo) < 2)
            {
                return;
            }
            mainWnd3.PartsTop(GetPartsNo());
        }
        private void MenuItem_Parts_Click_8(object sender, RoutedEventArgs e)
        {
            //部品最背面
            if (parts.GetPartsCount(CurrentLabelNo) < 2)
            {
                return;
            }
            mainWnd3.PartsButtom(GetPartsNo());
        }

        private void MenuItem_Parts_Click_11(object sender, RoutedEventArgs e)
        {
            //部品を読み込む
            mainWnd3.PartsLoad();
        }

        private void MenuItem_Parts_Click_12(object sender, RoutedEventArgs e)
        {
            //部品を保存する
            if (parts.GetPartsCount(CurrentLabelNo) < 1)
            {
                // Saving a part needs at least one part in the current label and a selected part
                // number that is not negative.
                return;
            }
            Int32 n = GetPartsNo();
            if (n < 0)
            {
                return;
            }
            mainWnd3.PartsSave(n);
        }
        //-----------------------------------------------------
        private Int32 GetPartsNo()
        {
            // The selected part number is read from mainWnd3.selectParts; callers treat a value
            // above 0 as a selection.
            return mainWnd3.selectParts;
        }

        //-----------------------------------------------------
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Runs on SourceInitialized, before the window is first shown, so the stored placement
            // is applied before the first display. Any failure is ignored and the window keeps its
            // default place.
            try
            {
                //ウィンドウの位置サイズ状態を復元する
                string placeStr = setting.GetValue("ウィンドウ位置", "");
                // On the first run nothing is stored, so the default placement is kept.
                if (placeStr == "")
                {
                    return;
                }
                Win32API.SetWindowPlacement(this, placeStr);
            }
            catch
            {
            }
        }
        //-----------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Startup setup is started by calling the button's automation Invoke pattern, which
            // raises IntialSetButton_Click as a real click would.
            PerformClick(intialSetButton);
        }
        //-----------------------------------------------------
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //ウィンドウ位置の保存
            string placeStr = Win32API.SaveWindowPlacement(this);
            // Closing runs before Closed, so the placement is already in the settings when
            // Window_Closed saves them.
            setting.SetValue("ウィンドウ位置", placeStr);
        }
        //-----------------------------------------------------
        private void IntialSetButton_Click(object sender, RoutedEventArgs e)
        {
            string licenseKey = setting.GetValue("LicenseKey");
            // A missing key is stored as empty. A non-empty key is checked by
            // Window_Option.CheckLicenseKey: results 1, 3 and 4 set IsLicense, and any other
            // result erases the stored key, so it is not checked again on the next start.
            if (licenseKey == null)
            {
                licenseKey = "";
                setting.SetValue("LicenseKey", "");
            }
            if (licenseKey != "")
            {
                int lc = Window_Option.CheckLicenseKey(licenseKey);
                if (lc == 1 || lc == 3 || lc == 4)
                {
                    IsLicense = true;
                }
                else
                {
                    setting.SetValue("LicenseKey", "");
                }
            }
            if (IsLicense == false)
            {
                // Without a license, the startup dialog is shown modally, with b範囲内 set to true,
                // before anything else loads.
                Window_StartUp ShowWindow = new Window_StartUp();
                ShowWindow.Owner = this;
                ShowWindow.mainWindw = this;
                ShowWindow.b範囲内 = true;
                ShowWindow.ShowDialog();
            }

            try
            {
                // The font loader runs modally with the shared iFont, and only then is the
                // previous session's document read back from temp.data, the file Window_Closed
                // writes.
                Window_FontLoader clientWin = new Window_FontLoader();
                clientWin.Owner = this;
                clientWin.mainWindow = this;
                clientWin.iFont = iFont;
                clientWin.ShowDialog();

                parts.Load(documentPath + @"\" + "temp.data");
                // The refresh runs in the same order as opening a file, so every view shows the
                // current label of the restored document.
                panel.SetInitial(this, CurrentLabelNo, -1);

                //プロパティの部品の一覧
                mainWnd2.mainWnd2_1.DataSet();
                //プロパティの部品の設定
                mainWnd2.mainWnd2_2.labelNo = CurrentLabelNo;
                mainWnd2.mainWnd2_2.DataSet();
                mainWnd3.mainWindow = this;
                mainWnd3.labelNo = CurrentLabelNo;
                panel.ObjectReset();
                mainWnd3.CreateExpnder();
                panel.Painting();
                LabelValueChanged();
                //タブ作成
                CreateTab();
                //タブを開いた直後は何も反応しないので、第1タブを明示的に表示
                tab.SelectedIndex = 0;

                //ズーム値の復元
                zoomSlider1.Value = setting.GetDoubleValue("zoom", "100");
                // The zoom is restored from the setting, with "100" as the default. modifyFlag is
                // cleared last, so the restored document starts out unmodified.
                modifyFlag = false;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FFF4] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private void Window_Closed(object sender, EventArgs e)
        {
            //ズーム値の保存
            setting.SetValue("zoom", zoomSlider1.Value);
            //セッティング保存
            setting.Save("");
            //前回の作業を保存する
            parts.Save(documentPath + @"\" + "temp.data");
        }

        //-----------------------------------------------------
        public void LabelValueChanged()
        {
            try
            {
                // Resizes the canvas to the current label's size converted by
                // SheetClass.MillitoDot, then reapplies the zoom, because the view size is derived
                // from the canvas height.
                Int32 wide, height, margin;
                parts.GetSheetSize(out wide, out height, out margin);
                Int32 nX, nY, nXm, nYm, nCount, nMargin;
                parts.GetLabelSize(CurrentLabelNo, out nX, out nY, out nXm, out nYm, out nCount, out nMargin);
                panel.canvas1.Width = SheetClass.MillitoDot(nX);
                panel.canvas1.Height = SheetClass.MillitoDot(nY);
                ZoomRefresh();

                string color = parts.GetSheetColor();
                // The sheet color string goes through GetBrush, so an unreadable color paints the
                // background black instead of throwing.
                Brush myBrush = GetBrush(color);
                panel.canvas1.Background = myBrush;
                panel.Painting();
                // SetLocatioMax is called only after the canvas has its new size.
                mainWnd3.SetLocatioMax();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FFF5] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //-----------------------------------------------------
        private void ComboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //ガイド線を選択
                int i = comboBox1.SelectedIndex;
                // An index of -1 means no guide line item is selected and is ignored; choosing the
                // guide line already in use skips the repaint.
                if (i == -1)
                {
                    return;
                }
                if (panel.guidLine == i)
                {
                    return;
                }
                panel.guidLine = i;
                panel.Painting();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FFF6] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        private void ZoomSlider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // The view stays square, with both sides equal to the canvas height times zoom /
                // 100. Example: a canvas 400 high at a zoom of 150 gives a 600 by 600 view. A
                // height of 0 gives a fixed 570 by 570 view.
                double xx = panel.canvas1.Height;
                if (xx == 0)
                {
                    view.Height = 570;
                    view.Width = 570;
                    return;
                }
                view.Height = xx * (e.NewValue / 100);
                view.Width = xx * (e.NewValue / 100);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FFF7] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        public void AddParts(int type)
        {
            // GetPartsEmpty returning -1 means the current label has no room for another part, so
            // nothing is added and modifyFlag stays as it was.
            try
            {
                //ラベルの部品の残数をカウントする
                if (parts.GetPartsEmpty(CurrentLabelNo) == -1)
                {
                    MessageBox.Show("これ以上追加できません。", "部品", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                modifyFlag = true;

                //選択用部品の確保
                parts.InsertPartsType(CurrentLabelNo, type);
                // After the insert, the panel objects and the parts list expanders are rebuilt and
                // the label repainted. Types 31 to 33 also get PartsPaint(1) and ThumbChange, and
                // entry 1 is selected in the list afterwards.
                panel.ObjectReset();
                //部品の数を取得
                mainWnd3.CreateExpnder();
                //ラベルの描画
                panel.Painting();
                //optioの戻し型は部品を作成
                if (type >= 31 && type <= 33)
                {
                    panel.PartsPaint(1);
                    mainWnd3.ThumbChange();
                }
                mainWnd3.ExpanderSelect(1);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" [FFF9] " + Ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------------
        public void ZoomRefresh()
        {
            // Writing the slider's own value back raises no ValueChanged, so the view is sized from
            // the canvas height at the current zoom by the slider's handler itself.
            double _v = zoomSlider1.Value;
            ZoomSlider1_ValueChanged(zoomSlider1, new RoutedPropertyChangedEventArgs<double>(_v, _v));
        }
        //-----------------------------------------------------
        public static void PerformClick(UIElement element)
        {
            // If the element's automation peer offers no Invoke pattern, the call does nothing.
            if (UIElementAutomationPeer.CreatePeerForElement(element).GetPattern(PatternInterface.Invoke) is IInvokeProvider peer) { peer.Invoke(); }
        }
        //-----------------------------------------------------
        public Brush GetBrush(string colorName)
        {
            try
            {
                // Named colors and hex strings such as "Red" or "#FF0000" become brushes, and any
                // string the converter rejects falls back to black. A result that is not a
                // SolidColorBrush comes back as null through the as cast.
                return this.brushConverter.ConvertFromString(colorName) as SolidColorBrush;
            }
            catch
            {
                return System.Windows.Media.Brushes.Black;
            }
        }
        //-----------------------------------------------------
    }
}
