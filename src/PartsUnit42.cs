using System.Windows;
using System.Windows.Media;

namespace 名札クリエーター
{
    /// <summary>
    /// バーコード縦 (type 42): the Code 128 barcode of PartsUnit41 drawn in the data box (w×h) and
    /// turned a quarter turn about its centre, matching the swapped, centred handle of MainWnd1.
    /// </summary>
    public class PartsUnit42 : PartsUnit41
    {
        public PartsUnit42()
        {
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new RotateTransform(90);
        }
    }
}
