/*
 * Tests creating, saving and opening a layout with PartsFileClass, using files made by TempFile.
 * The checks cover the reset to one default label, a save and load round trip with Japanese text,
 * refusal of a file whose first line is not the layout header, the line layout of a saved file
 * read as Shift-JIS, and a first run with no temp data.
 */
using System.IO;
using Xunit;
using 名札クリエーター;

namespace 名札クリエーター.Tests
{
    /// <summary>New, Open and Save of a layout (.dat).</summary>
    public class LayoutFileTests : ModelTest
    {
        [Fact]
        public void NewLayout_ClearsToOneDefaultLabelOnSheet3()
        {
            var p = NewLayout();
            TabAdd(p, -1);
            p.InsertPartsType(1, 11);

            // Initial clears both labels back to one 100×50 label with 5 mm margins and no parts,
            // on sheet 3 at 210×297; SheetInfo[1] holds that sheet as "3,210,297".
            p.Initial();

            Assert.Equal(1, LabelCount(p));
            Assert.Equal("100,50,5,5,5,5", p.PartsData[0, 0, 0]);
            Assert.Equal(0, p.GetPartsCount(0));
            p.GetSheetSize(out int no, out int w, out int h);
            Assert.Equal((3, 210, 297), (no, w, h));
            Assert.Equal("3,210,297", p.SheetInfo[1]);
        }

        [Fact]
        public void SaveAndOpen_KeepsLabelsPartsAndJapaneseText()
        {
            // The line break and the full-width space test that item 2 keeps text that would break
            // the one-line-per-cell file.
            const string name = "山田 太郎\r\n営業部　第二課";
            var p = NewLayout();
            p.SetSheetColor("Ivory");
            TabAdd(p, -1);
            p.InsertPartsType(1, 11);
            p.InsertPartsType(1, 32);
            p.SetBase64Data(1, 1, 2, name);
            p.SetStringData(1, 1, 3, "MS ゴシック");
            p.SetPartsLocation(1, 1, 10, 20, 30, 8);
            string file = TempFile("名札.dat");
            p.Save(file);

            var q = new PartsFileClass();
            Assert.True(q.Load(file));

            Assert.Equal(2, LabelCount(q));
            Assert.Equal("Ivory", q.GetSheetColor());
            Assert.Equal("32,11", Types(q, 1));
            // The cell holds item 2 in encoded form, without any newline, and GetBase64Data
            // decodes it back to the original text.
            Assert.DoesNotContain("\n", q.PartsData[1, 1, 2]);
            Assert.Equal(name, q.GetBase64Data(1, 1, 2));
            Assert.Equal("MS ゴシック", q.GetStringData(1, 1, 3));
            q.GetPartsLocation(1, 1, out double x, out double y, out double w, out double h);
            Assert.Equal((10.0, 20.0, 30.0, 8.0), (x, y, w, h));
            Assert.Empty(Messages);
        }

        [Fact]
        public void Open_RefusesFileWithAnotherFirstLine()
        {
            var p = NewLayout();
            p.InsertPartsType(0, 12);
            string file = TempFile("部品.dat");
            // A part file begins with a different first line, so Load refuses it with a message
            // and keeps the layout already in memory (the Red sheet and the type 12 part).
            p.PartsSave(file, 0, 1, 1);        // a part file, not a layout
            p.SetSheetColor("Red");

            Assert.False(p.Load(file));

            Assert.Equal(new[] { "このファイルは読み込みません" }, Messages);
            Assert.Equal("Red", p.GetSheetColor());
            Assert.Equal("12", Types(p, 0));
        }

        [Fact]
        public void Save_WritesVersionThenSheetThenEveryCellOneALine()
        {
            var p = NewLayout();
            TabAdd(p, -1);
            p.InsertPartsType(1, 13);
            p.InsertPartsType(1, 11);
            p.SetStringData(1, 2, 3, "Blue");
            string file = TempFile("a.dat");
            p.Save(file);

            string[] lines = File.ReadAllLines(file, Sjis);

            // The file has 10 header lines and then every cell: 15 labels, 21 part rows per label
            // and 25 items per row.
            Assert.Equal(10 + 15 * 21 * 25, lines.Length);
            Assert.Equal("NameLabe ver1.0", lines[0]);
            Assert.Equal("3,210,297", lines[1]);
            Assert.Equal("100,50,5,5,5,5", lines[10]);
            Assert.Equal("Blue", lines[10 + (1 * 21 + 2) * 25 + 3]);
        }

        [Fact]
        public void StartWithoutTempData_FirstLabelSizeReadWritesTheDefaults()
        {
            // IntialSetButton_Click loads temp.data; on the first run it is missing.
            var p = new PartsFileClass();
            // A missing file loads as success with no labels.
            Assert.True(p.Load(TempFile("temp.data")));
            Assert.False(p.LabelExistCheck(0));

            // LabelValueChanged / MainWnd2_2.DataSet read the size of the current label.
            Assert.True(p.GetLabelSize(0, out int w, out int h, out int xl, out int xr, out int yt, out int yb));

            // Reading the size of label 0 while it is absent writes the default size into it,
            // which creates the label.
            Assert.Equal((100, 50, 5, 5, 5, 5), (w, h, xl, xr, yt, yb));
            Assert.Equal("100,50,5,5,5,5", p.PartsData[0, 0, 0]);
            Assert.Equal(1, LabelCount(p));
        }
    }
}
