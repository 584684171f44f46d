using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// 直線 (type 11): a line through the middle of the box along its longer side. The line is
    /// worked out from Width and Height, so MainWnd1 repaints this type after a resize.
    /// </summary>
    public class PartsUnit11 : PartsUnit12
    {
        protected override Shape CreateShape()
        {
            // 横長なら水平線、縦長なら垂直線
            if (Width >= Height)
            {
                return new Line { X1 = 0, X2 = Width, Y1 = Height / 2, Y2 = Height / 2 };
            }
            return new Line { X1 = Width / 2, X2 = Width / 2, Y1 = 0, Y2 = Height };
        }
    }
}
