using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// 円 (type 13): an ellipse outline filling the box.
    /// </summary>
    public class PartsUnit13 : PartsUnit12
    {
        protected override Shape CreateShape()
        {
            return new Ellipse();
        }
    }
}
