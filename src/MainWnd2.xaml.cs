/*
 * WPF user control code-behind whose constructor only builds its XAML-declared content.
 */
using System.Windows.Controls;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWnd2.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd2 : UserControl
    {
        public MainWnd2()
        {
            // Without this call the XAML-declared elements are never created.
            InitializeComponent();
        }
    }
}
