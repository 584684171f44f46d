using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace 名札クリエーター
{
    /// <summary>
    /// Shown at start while the installed fonts are read into iFont; closes itself when done.
    /// </summary>
    public partial class Window_FontLoader : Window
    {
        public MainWindow mainWindow;
        public FontInfoClass iFont;

        public Window_FontLoader()
        {
            InitializeComponent();
        }

        // フォント読み込み
        //================================================
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // The Japanese family name is used where the font has one, as the lists show it.
                XmlLanguage ja = XmlLanguage.GetLanguage("ja-jp");
                foreach (FontFamily family in Fonts.SystemFontFamilies)
                {
                    string name;
                    if (!family.FamilyNames.TryGetValue(ja, out name)) { name = family.Source; }
                    iFont.Add(name);
                }
                // The fonts the user marked in Window_Option10 are marked as symbol fonts again.
                iFont.LoadSymbolList(mainWindow.documentPath + "\\絵文字フォント.csv");
            }
            catch (Exception ex)
            {
                MessageBox.Show(" [FFA0] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Close();
        }
    }
}
