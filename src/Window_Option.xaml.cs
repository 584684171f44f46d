using System.Windows;

namespace 名札クリエーター
{
    /// <summary>
    /// The options: the licence key, and the symbol fonts (Window_Option10). CheckLicenseKey is
    /// in the other part of this class.
    /// </summary>
    public partial class Window_Option : Window
    {
        public MainWindow mainWindow;

        public Window_Option()
        {
            InitializeComponent();
        }

        // ライセンスキー登録
        //================================================
        private void Button_License_Click(object sender, RoutedEventArgs e)
        {
            string licenseKey = textBox1.Text.Trim();
            int lc = CheckLicenseKey(licenseKey);
            // The same results count as licensed as at start: 1, 3 and 4.
            if (lc == 1 || lc == 3 || lc == 4)
            {
                mainWindow.setting.SetValue("LicenseKey", licenseKey);
                mainWindow.IsLicense = true;
                MessageBox.Show("ライセンスキーを登録しました。", "オプション", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("ライセンスキーが正しくありません。", "オプション", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 絵文字フォント
        //================================================
        private void Button_Font_Click(object sender, RoutedEventArgs e)
        {
            Window_Option10 ShowWindow = new Window_Option10();
            ShowWindow.mainWindow = mainWindow;
            ShowWindow.Owner = this;
            ShowWindow.ShowDialog();
        }
    }
}
