using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace 名札クリエーター
{
    /// <summary>
    /// 分冊 (type 56): each character in its own equal cell across the box, one row of cells a
    /// line of the text.
    /// </summary>
    public class PartsUnit56 : PartsUnitText
    {
        protected override FrameworkElement CreateContent(string text)
        {
            var lines = SplitChars(text);
            var grid = new UniformGrid { Rows = lines.Count, Columns = System.Math.Max(1, lines.Max(l => l.Count)) };

            // 短い行は空のセルで埋め、各文字をセルの中央に置く
            foreach (var line in lines)
            {
                for (int i = 0; i < grid.Columns; i++)
                {
                    grid.Children.Add(NewText(i < line.Count ? line[i] : ""));
                }
            }
            return grid;
        }
    }
}
