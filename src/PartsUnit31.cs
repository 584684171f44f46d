using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace 名札クリエーター
{
    /// <summary>
    /// The text part of types 31 縦書き (vertical lines, characters top to bottom, lines right to
    /// left), 32 横書き (ordinary lines) and 33 回転 (the text turned a quarter turn clockwise).
    /// </summary>
    public class PartsUnit31 : PartsUnitText
    {
        protected override FrameworkElement CreateContent(string text)
        {
            if (type == 31)
            {
                // 1行を1列にし、列を右から左へ並べる
                var columns = new StackPanel { Orientation = Orientation.Horizontal };
                foreach (var line in SplitChars(text))
                {
                    var column = new StackPanel { Orientation = Orientation.Vertical };
                    if (line.Count == 0) line.Add("　");        // 空行も1列分の幅を取る
                    foreach (string c in line) column.Children.Add(NewText(c));
                    columns.Children.Insert(0, column);
                }
                return columns;
            }

            FrameworkElement content = base.CreateContent(text);
            if (type == 33)
            {
                // LayoutTransform なので自然な大きさも回した後の大きさになる
                content.LayoutTransform = new RotateTransform(90);
            }
            return content;
        }
    }
}
