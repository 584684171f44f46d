using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ZXing;
using ZXing.Common;

namespace 名札クリエーター
{
    /// <summary>
    /// バーコード (type 41): item 2 as a Code 128 barcode stretched across the box. It is also the
    /// base of バーコード縦 (PartsUnit42) and ２次元バーコード (PartsUnit43): type 43 draws a QR
    /// code instead, square and fitted in the box. Data that can't be encoded draws nothing.
    /// </summary>
    public class PartsUnit41 : PartsUnitBase
    {
        // 描画
        //================================================
        public override void Paint()
        {
            Content = null;

            bool qr = (type == 43);
            string text = mainWindow.parts.GetBase64Data(labelNo, partsNo, 2);

            // 余白なし、QRコードは日本語も入るよう UTF-8
            var hints = new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = 0 };
            if (qr) hints[EncodeHintType.CHARACTER_SET] = "UTF-8";

            BitMatrix matrix;
            try
            {
                matrix = new MultiFormatWriter().encode(text, qr ? BarcodeFormat.QR_CODE : BarcodeFormat.CODE_128, 0, 0, hints);
            }
            catch (System.ArgumentException)
            {
                return;                             // 空データ、Code 128 にない文字
            }
            catch (WriterException)
            {
                return;                             // QRコードに入りきらない
            }

            // 黒モジュールを横に続く分ずつ 1×1 単位の長方形にまとめる
            var group = new GeometryGroup();
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (!matrix[x, y]) continue;
                    int x0 = x;
                    while (x + 1 < matrix.Width && matrix[x + 1, y]) x++;
                    group.Children.Add(new RectangleGeometry(new Rect(x0, y, x + 1 - x0, 1)));
                }
            }

            // Code 128 は枠いっぱいに伸ばし、QRコードは正方形のまま中央に収める
            var path = new Path { Data = group, Fill = PartsBrush(), Stretch = Stretch.Fill };
            if (qr)
            {
                path.Stretch = Stretch.Uniform;
                path.HorizontalAlignment = HorizontalAlignment.Center;
                path.VerticalAlignment = VerticalAlignment.Center;
            }
            Content = path;
        }
    }
}
