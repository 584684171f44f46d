/*
 * Exercises the part rows of a label through PartsFileClass: inserting, copy and paste, deleting,
 * moving, saving a part to a file and loading it into another label, and refusing out-of-range
 * numbers. Each test starts from NewLayout, reads the order back with Types and checks the
 * recorded messages. Rows count from 1 and a label holds at most 20 parts.
 */
using System.IO;
using System.Linq;
using Xunit;
using 名札クリエーター;

namespace 名札クリエーター.Tests
{
    /// <summary>Parts on a label: AddParts and the MainWnd3 part menu, part files, range checks.</summary>
    public class PartsTests : ModelTest
    {
        static PartsFileClass LayoutWithParts(params int[] typesTopFirst)
        {
            var p = NewLayout();
            // InsertPartsType always puts the new part at row 1, so the types go in last-first:
            // for (12, 11), 11 goes in, then 12 lands above it, giving "12,11".
            foreach (int type in typesTopFirst.Reverse()) p.InsertPartsType(0, type);
            return p;
        }

        [Fact]
        public void AddPart_GoesToRow1AndOthersMoveDown()
        {
            var p = LayoutWithParts(12, 11);
            p.SetBase64Data(0, 1, 2, "旧");

            p.InsertPartsType(0, 32);

            Assert.Equal("32,12,11", Types(p, 0));
            // Row 1 is read raw: the inserted row starts empty while the old text moved down to
            // row 2.
            Assert.Equal("", p.PartsData[0, 1, 2]);
            Assert.Equal("旧", p.GetBase64Data(0, 2, 2));
        }

        [Fact]
        public void AddPart_FullLabelTakesNoMore()
        {
            var p = NewLayout();
            // Twenty inserts fill every row; after that GetPartsEmpty gives -1 and a further
            // insert is dropped.
            for (int i = 0; i < 20; i++) p.InsertPartsType(0, 11);
            Assert.Equal(-1, p.GetPartsEmpty(0));      // AddParts refuses on this

            p.InsertPartsType(0, 36);

            Assert.Equal(20, p.GetPartsCount(0));
            Assert.DoesNotContain("36", Types(p, 0));
        }

        [Fact]
        public void CopyAndPaste_PastesOnceAtRow1()
        {
            var p = LayoutWithParts(32, 11);
            p.SetBase64Data(0, 1, 2, "鈴木");
            TabAdd(p, -1);
            p.InsertPartsType(1, 13);

            p.CopyParts(0, 1);
            Assert.True(p.IsPartsTemp());
            // Paste returns 1 here and uses up the copied part, so the second paste returns -1 and
            // the label stays unchanged.
            Assert.Equal(1, p.PasteParts(1, 0));

            Assert.Equal("32,13", Types(p, 1));
            Assert.Equal("鈴木", p.GetBase64Data(1, 1, 2));
            Assert.False(p.IsPartsTemp());
            Assert.Equal(-1, p.PasteParts(1, 0));
            Assert.Equal("32,13", Types(p, 1));
        }

        [Fact]
        public void DeletePart_LaterPartsMoveUp()
        {
            var p = LayoutWithParts(11, 12, 13);

            p.DeleteParts(0, 1);

            Assert.Equal("12,13", Types(p, 0));
            // With two parts left, the first free row is 3, one past the last part.
            Assert.Equal(3, p.GetPartsEmpty(0));
        }

        /// <summary>
        /// Each case starts from 11,12,13,16 in rows 1 to 4. A move past an edge returns false and
        /// keeps the order. Bottom goes to row 4, the last filled row, not row 20, e.g. Bottom 1
        /// gives "12,13,16,11".
        /// </summary>
        [Theory]
        [InlineData("Up", 3, true, "11,13,12,16")]
        [InlineData("Up", 1, false, "11,12,13,16")]
        [InlineData("Down", 2, true, "11,13,12,16")]
        [InlineData("Down", 4, false, "11,12,13,16")]
        [InlineData("Top", 3, true, "13,11,12,16")]
        [InlineData("Top", 1, false, "11,12,13,16")]
        [InlineData("Bottom", 1, true, "12,13,16,11")]
        [InlineData("Bottom", 3, true, "11,12,16,13")]
        [InlineData("Bottom", 4, false, "11,12,13,16")]
        public void MovePart_ReordersTheLabel(string move, int part, bool moved, string expected)
        {
            var p = LayoutWithParts(11, 12, 13, 16);
            bool result = move switch
            {
                "Up" => p.PartsUp(0, part),
                "Down" => p.PartsDown(0, part),
                "Top" => p.PartsTop(0, part),
                _ => p.PartsBottom(0, part),
            };

            Assert.Equal(moved, result);
            Assert.Equal(expected, Types(p, 0));
        }

        [Fact]
        public void PartFile_SavedPartLoadsIntoAnotherLabel()
        {
            var p = LayoutWithParts(11, 31);
            p.SetBase64Data(0, 2, 2, "高橋\r\n花子");
            TabAdd(p, -1);
            p.InsertPartsType(1, 12);
            string file = TempFile("縦書き.prt");

            Assert.True(p.PartsSave(file, 0, 2, 1));
            Assert.Equal("NameLabeP ver1.0", File.ReadLines(file, Sjis).First());
            // The loaded part goes to row 1 of label 1, above the 12 already there, with its whole
            // data row, and the line break in the name survives.
            Assert.True(p.PartsLoad(file, 1));

            Assert.Equal("31,12", Types(p, 1));
            Assert.Equal(Row(p, 0, 2), Row(p, 1, 1));
            Assert.Equal("高橋\r\n花子", p.GetBase64Data(1, 1, 2));
            Assert.Empty(Messages);
        }

        [Fact]
        public void PartFile_ThatWouldOverflowTheLabelIsRefused()
        {
            var p = LayoutWithParts(36);
            string file = TempFile("絵文字.prt");
            p.PartsSave(file, 0, 1, 1);
            // The 19 inserts push the saved 36 down to row 20 and fill the label.
            for (int i = 0; i < 19; i++) p.InsertPartsType(0, 11);
            Assert.Equal(20, p.GetPartsCount(0));

            // A 21st part is refused with one message, and the label keeps its 20 parts with 36
            // still at the bottom.
            Assert.False(p.PartsLoad(file, 0));

            Assert.Equal(new[] { "部品が多すぎます" }, Messages);
            Assert.Equal(20, p.GetPartsCount(0));
            Assert.Equal(36, p.GetPartsType(0, 20));
        }

        /// <summary>
        /// Each case breaks one bound: label 15 or -1, part 0 or 21, item 25. Both setters report
        /// once each, and the PartsData clone taken first must still match element by element.
        /// </summary>
        [Theory]
        [InlineData(15, 1, 0, "ラベルNo範囲エラー")]
        [InlineData(-1, 1, 0, "ラベルNo範囲エラー")]
        [InlineData(0, 0, 0, "部品No範囲エラー")]
        [InlineData(0, 21, 0, "部品No範囲エラー")]
        [InlineData(0, 1, 25, "アイテムNo範囲エラー")]
        public void CheckRange_BadNumberShowsItsMessageAndWritesNothing(int label, int part, int item, string message)
        {
            var p = LayoutWithParts(11);
            var before = (string[,,])p.PartsData.Clone();

            p.SetStringData(label, part, item, "x");
            p.SetIntData(label, part, item, 12);

            Assert.Equal(new[] { message, message }, Messages);
            Assert.Equal(before, p.PartsData);
        }
    }
}
