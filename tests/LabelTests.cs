/*
 * Tests PartsFileClass label handling through the ModelTest helpers, on a fresh layout in each
 * test. Cell [label,0,0] holds the label size as "w,h,xl,xr,yt,yb" and cell [label,0,1] holds the
 * cut data, so the tests check both the getters and the raw cells.
 */
using Xunit;
using 名札クリエーター;

namespace 名札クリエーター.Tests
{
    /// <summary>Label tabs (TabAdd, TabDel) and the sheet and label property panes.</summary>
    public class LabelTests : ModelTest
    {
        [Fact]
        public void AddBlankLabel_TakesSizeAndCutDataFromTheLabelBefore()
        {
            var p = NewLayout();
            p.SetLabelSize(0, 90, 55, 4, 4, 3, 3);
            p.SetLabeCutData(0, 1, 2);
            p.InsertPartsType(0, 11);

            // A blank label takes label 0's size and cut data but none of its parts; the part
            // count of 0 shows that the type 11 part stayed on label 0.
            TabAdd(p, -1);

            Assert.Equal(2, LabelCount(p));
            Assert.Equal("90,55,4,4,3,3", p.PartsData[1, 0, 0]);
            Assert.Equal("1,2", p.PartsData[1, 0, 1]);
            Assert.Equal(0, p.GetPartsCount(1));
        }

        [Fact]
        public void AddCopyLabel_CopiesItsPartsAndSize()
        {
            var p = NewLayout();
            p.InsertPartsType(0, 16);
            p.InsertPartsType(0, 31);
            // Part 1 is the type 31 part, because the newest part is inserted first
            // (LayoutFileTests sees types "32,11").
            p.SetBase64Data(0, 1, 2, "佐藤");

            TabAdd(p, 0);

            Assert.Equal(2, LabelCount(p));
            // Row 0 holds the label settings and rows 1 and 2 the two parts, so comparing the rows
            // shows the copy matches label 0 cell for cell.
            for (int part = 0; part <= 2; part++)
                Assert.Equal(Row(p, 0, part), Row(p, 1, part));
            Assert.Equal("佐藤", p.GetBase64Data(1, 1, 2));
        }

        [Fact]
        public void DeleteLabel_LaterLabelsMoveUp()
        {
            var p = NewLayout();
            TabAdd(p, -1);
            TabAdd(p, -1);
            // Labels 0, 1 and 2 get types 11, 12 and 13, so each later label's move can be seen by
            // its type.
            for (int label = 0; label < 3; label++) p.InsertPartsType(label, 11 + label);

            p.LabelDelete(0);
            Assert.Equal(2, LabelCount(p));
            Assert.Equal("12", Types(p, 0));
            Assert.Equal("13", Types(p, 1));

            // Deleting the last label moves nothing and leaves label 0 alone.
            p.LabelDelete(1);
            Assert.Equal(1, LabelCount(p));
            Assert.Equal("12", Types(p, 0));
            Assert.Empty(Messages);
        }

        [Fact]
        public void DeleteLabel_WithEverySlotInUse_TheLastLabelMovesUpToo()
        {
            var p = NewLayout();
            int last = p.GetLabelLength() - 1;
            while (LabelCount(p) <= last) TabAdd(p, -1);
            p.InsertPartsType(last, 43);

            // With every slot full, the label in the final slot still moves up to last - 1, and
            // the final slot is left empty.
            p.LabelDelete(0);
            Assert.Equal(last, LabelCount(p));
            Assert.Equal("43", Types(p, last - 1));
            Assert.False(p.LabelExistCheck(last));
        }

        [Fact]
        public void SheetSettings_AreKept()
        {
            var p = NewLayout();
            p.GetSheetMarginSize(out int t, out int l, out int r, out int b);
            // A new layout starts with 7 mm margins on each side, a White sheet and Green guide
            // lines.
            Assert.Equal((7, 7, 7, 7), (t, l, r, b));
            Assert.Equal(("White", "Green"), (p.GetSheetColor(), p.GetGuidLineColor()));

            p.SetSheetSize(1, 182, 257);
            p.SetSheetMargnSize(10, 8, 6, 12);
            p.SetSheetColor("Ivory");
            p.SetGuidLineColor("Red");

            p.GetSheetSize(out int no, out int w, out int h);
            Assert.Equal((1, 182, 257), (no, w, h));
            p.GetSheetMarginSize(out t, out l, out r, out b);
            Assert.Equal((10, 8, 6, 12), (t, l, r, b));
            Assert.Equal(("Ivory", "Red"), (p.GetSheetColor(), p.GetGuidLineColor()));
        }

        [Fact]
        public void LabelSettings_SetOnOneLabel_ReachEveryLabel()
        {
            var p = NewLayout();
            TabAdd(p, -1);
            TabAdd(p, -1);

            // Size is set through label 2 and cut data through label 1, yet both must reach all
            // three labels.
            p.SetLabelSize(2, 120, 60, 6, 7, 8, 9);
            p.SetLabeCutData(1, 2, 1);

            for (int label = 0; label < 3; label++)
            {
                p.GetLabelSize(label, out int w, out int h, out int xl, out int xr, out int yt, out int yb);
                Assert.Equal((120, 60, 6, 7, 8, 9), (w, h, xl, xr, yt, yb));
                Assert.Equal("120,60,6,7,8,9", p.PartsData[label, 0, 0]);
                p.GetLabeCutData(label, out int c1, out int c2);
                Assert.Equal((2, 1), (c1, c2));
                Assert.Equal("2,1", p.PartsData[label, 0, 1]);
            }
            // Only three labels exist, so slot 3 stays empty after the settings spread.
            Assert.False(p.LabelExistCheck(3));
        }
    }
}
