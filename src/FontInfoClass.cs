using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace 名札クリエーター
{
    /// <summary>
    /// One installed font. conboFont is the font that draws the name in a list: the font itself,
    /// or "MS ゴシック" for a symbol font, whose own glyphs would not spell its name.
    /// </summary>
    public class FontDataInfo
    {
        public string Name { get; set; }
        public bool Symbol { get; set; }
        public string conboFont { get; set; }
    }

    /// <summary>
    /// A font list that a ListBox or ComboBox shows, kept sorted by name.
    /// </summary>
    public class SortableCollection : ObservableCollection<FontDataInfo>
    {
        public void SortByName()
        {
            List<FontDataInfo> sorted = this.OrderBy(f => f.Name, StringComparer.Ordinal).ToList();
            Clear();
            foreach (FontDataInfo font in sorted) { Add(font); }
        }
    }

    /// <summary>
    /// Every installed font, each marked as a symbol font or not. The marks are kept in
    /// 絵文字フォント.csv, one name a line. Free of WPF so the tests can compile it; Window_FontLoader
    /// fills it from the system's fonts.
    /// </summary>
    public class FontInfoClass
    {
        public List<FontDataInfo> fonts = new List<FontDataInfo>();

        //================================================
        public void Add(string name)
        {
            fonts.Add(new FontDataInfo { Name = name, Symbol = false, conboFont = name });
        }

        //================================================
        /// <summary>
        /// Fills list, sorted by name, with the symbol fonts (symbol 1) or the others (symbol 0).
        /// </summary>
        public void Filter(int a, int b, int c, int symbol, ref SortableCollection list)
        {
            if (list == null) { list = new SortableCollection(); }
            list.Clear();
            foreach (FontDataInfo font in fonts)
            {
                if (font.Symbol == (symbol == 1)) { list.Add(font); }
            }
            list.SortByName();
        }

        //================================================
        public void SaveSymbolList(string fileName)
        {
            File.WriteAllLines(fileName, fonts.Where(f => f.Symbol).Select(f => f.Name), Encoding.UTF8);
        }

        /// <summary>
        /// Marks the fonts named in the file as symbol fonts. A missing file marks none.
        /// </summary>
        public void LoadSymbolList(string fileName)
        {
            if (!File.Exists(fileName)) { return; }
            var names = new HashSet<string>(File.ReadAllLines(fileName, Encoding.UTF8));
            foreach (FontDataInfo font in fonts)
            {
                font.Symbol = names.Contains(font.Name);
                font.conboFont = font.Symbol ? "MS ゴシック" : font.Name;
            }
        }
    }
}
