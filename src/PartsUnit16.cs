using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace 名札クリエーター
{
    /// <summary>
    /// イメージ (type 16): the image file named in item 2, stretched to the box. A bare file name
    /// is taken from documentPath\イメージ.
    /// </summary>
    public class PartsUnit16 : PartsUnitBase
    {
        // 描画
        //================================================
        public override void Paint()
        {
            Content = null;

            string name = mainWindow.parts.GetBase64Data(labelNo, partsNo, 2);
            if (name == "") return;
            if (!Path.IsPathRooted(name))
            {
                name = Path.Combine(mainWindow.documentPath, "イメージ", name);
            }

            try
            {
                // OnLoad で読み切り、ファイルをロックしない
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(name);
                bitmap.EndInit();

                Content = new Image { Source = bitmap, Stretch = Stretch.Fill };
            }
            catch (Exception)
            {
                // 無い、または読めないファイルは何も描かない
            }
        }
    }
}
