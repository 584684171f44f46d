using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// 長方形 (type 12): a rectangle outline filling the box. It is also the base of the other
    /// outline parts, 直線 (PartsUnit11) and 円 (PartsUnit13), which only give another shape.
    /// </summary>
    public class PartsUnit12 : PartsUnitBase
    {
        // 描画
        //================================================
        public override void Paint()
        {
            Shape shape = CreateShape();
            shape.Stroke = PartsBrush();
            shape.StrokeThickness = 1;
            Content = shape;
        }

        /// <summary>
        /// The shape to draw. A Rectangle or Ellipse without a size stretches to the control, so it
        /// follows a resize without a repaint.
        /// </summary>
        protected virtual Shape CreateShape()
        {
            return new Rectangle();
        }
    }
}
