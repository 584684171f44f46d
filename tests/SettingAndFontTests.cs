/*
 * Checks that SettingClass keeps values in 設定.txt under documentPath across a save and a fresh
 * load, and falls back to defaults for a missing file, a missing key or an unparsable number. It
 * also checks that FontInfoClass splits fonts into symbol and other lists and writes and reads the
 * symbol list as a CSV file.
 */
using System.IO;
using System.Linq;
using Xunit;
using 名札クリエーター;

namespace 名札クリエーター.Tests
{
    /// <summary>設定.txt (SettingClass) and the symbol-font list (FontInfoClass).</summary>
    public class SettingAndFontTests : ModelTest
    {
        [Fact]
        public void Settings_AreKeptAcrossSaveAndLoad()
        {
            var s = new SettingClass { documentPath = dir };
            s.Load("");
            s.SetValue("LicenseKey", "");
            s.SetValue("ウィンドウ位置", "0,1,-1,-1,-1,-1,22,33,1044,801");
            s.SetValue("zoom", 137.5);
            s.Save("");
            Assert.True(File.Exists(Path.Combine(dir, "設定.txt")));

            var t = new SettingClass { documentPath = dir };
            Assert.True(t.Load(""));

            // An empty string comes back empty after reload, unlike a key never set, which gives
            // null.
            Assert.Equal("", t.GetValue("LicenseKey"));
            Assert.Equal("0,1,-1,-1,-1,-1,22,33,1044,801", t.GetValue("ウィンドウ位置", ""));
            Assert.Equal(137.5, t.GetDoubleValue("zoom", "100"));
        }

        [Fact]
        public void Settings_MissingFileOrKeyGivesTheDefault()
        {
            var s = new SettingClass { documentPath = dir };
            Assert.True(s.Load(""));

            Assert.Null(s.GetValue("LicenseKey"));
            Assert.Equal("", s.GetValue("ウィンドウ位置", ""));
            // GetDoubleValue parses the default string both when the key is missing and when the
            // stored value, like "abc", does not parse.
            Assert.Equal(100, s.GetDoubleValue("zoom", "100"));
            s.SetValue("zoom", "abc");
            Assert.Equal(100, s.GetDoubleValue("zoom", "100"));
        }

        static FontInfoClass Fonts(params string[] symbolFonts)
        {
            var f = new FontInfoClass();
            foreach (string name in new[] { "Wingdings", "MS ゴシック", "Arial", "Webdings", "Meiryo" }) f.Add(name);
            // Marks the named fonts as symbols and points their conboFont at "MS ゴシック".
            foreach (var font in f.fonts.Where(x => symbolFonts.Contains(x.Name)))
            {
                font.Symbol = true;                 // as Window_Option10 moves a font across
                font.conboFont = "MS ゴシック";
            }
            return f;
        }

        [Fact]
        public void Filter_SplitsSymbolAndOtherFontsSortedByName()
        {
            var f = Fonts("Wingdings", "Webdings");
            SortableCollection others = null, symbols = null;

            f.Filter(0, 0, 0, 0, ref others);
            f.Filter(0, 0, 0, 1, ref symbols);

            // The expected order puts "MS ゴシック" before "Meiryo", as a character-code comparison
            // does, since 'S' comes before 'e'.
            Assert.Equal(new[] { "Arial", "MS ゴシック", "Meiryo" }, others.Select(x => x.Name));
            Assert.Equal(new[] { "Webdings", "Wingdings" }, symbols.Select(x => x.Name));
        }

        [Fact]
        public void SymbolList_SavedAndReadBack_MarksTheSameFonts()
        {
            string csv = Path.Combine(dir, "絵文字フォント.csv");
            Fonts("Webdings", "MS ゴシック").SaveSymbolList(csv);

            var loaded = Fonts();
            loaded.LoadSymbolList(csv);

            Assert.Equal(new[] { "MS ゴシック", "Webdings" },
                loaded.fonts.Where(x => x.Symbol).Select(x => x.Name).OrderBy(n => n));
            // Symbol fonts show "MS ゴシック" again, and every other font's conboFont equals its own
            // name.
            Assert.All(loaded.fonts, x => Assert.Equal(x.Symbol ? "MS ゴシック" : x.Name, x.conboFont));
        }
    }
}
