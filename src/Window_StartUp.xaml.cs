/*
 * Notice dialog telling the user that no license key is registered and that it is entered from the
 * Options menu. The OK button closes it with DialogResult true.
 */
using System.Windows;

namespace 名札クリエーター
{
    public partial class Window_StartUp : Window
    {
        public bool b範囲内;
        public MainWindow mainWindw;

        public Window_StartUp()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            label1.Content = "ライセンスキーが登録されていません。\n" +
                "ライセンスキーはメニューの「オプション」で入力してください。";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
