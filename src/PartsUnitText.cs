using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace 名札クリエーター
{
    /// <summary>
    /// The base of every part control: SetInitial keeps which part it draws and gives it a
    /// Transparent background, so a click anywhere in the box hits it (MainWnd1 selects a part on
    /// MouseDown).
    /// </summary>
    public abstract class PartsUnitBase : UserControl, IPartsUnitInterface
    {
        protected MainWindow mainWindow;
        protected int labelNo;
        protected int partsNo;
        protected int type;

        // 初期設定
        //================================================
        public void SetInitial(MainWindow mainWindow, int labelNo, int partsNo, int type)
        {
            this.mainWindow = mainWindow;
            this.labelNo = labelNo;
            this.partsNo = partsNo;
            this.type = type;

            Background = Brushes.Transparent;
        }

        public abstract void Paint();

        /// <summary>
        /// The part's colour: color1 of the brush item 3 (default Black).
        /// </summary>
        protected Brush PartsBrush()
        {
            mainWindow.parts.GetBrushData(labelNo, partsNo, 3, out _, out string color1, out _, out _, out _, out _);
            return mainWindow.GetBrush(color1);
        }
    }

    /// <summary>
    /// The shared part of the text controls (PartsUnit31, PartsUnit36, PartsUnit56): reads the
    /// text, font (item 10), size (item 11), fit (item 12) and colour, and either draws the text at
    /// its natural size (zoomMode false; the size goes to wd/hi and to the control's own Width and
    /// Height) or stretches it to fill the box (zoomMode true). The subclasses only build the
    /// content in CreateContent.
    /// </summary>
    public abstract class PartsUnitText : PartsUnitBase
    {
        public bool zoomMode;                                  // true: 枠いっぱいに伸ばす
        public double wd, hi;                                  // 文字の自然な大きさ

        private FontFamily fontFamily;
        private double fontSize;
        private Brush brush;

        // 描画
        //================================================
        public override void Paint()
        {
            var parts = mainWindow.parts;

            // 文字が未入力なら部品名を描き、新しい部品にも大きさを持たせる
            string text = parts.GetBase64Data(labelNo, partsNo, 2);
            if (text == "") text = parts.GetPartName(type).Trim();

            string font = parts.GetStringData(labelNo, partsNo, 10);
            fontFamily = new FontFamily(font == "" ? "MS ゴシック" : font);
            fontSize = parts.GetDoubleData(labelNo, partsNo, 11);
            if (fontSize == 0) fontSize = 12;
            brush = PartsBrush();
            zoomMode = (parts.GetIntData(labelNo, partsNo, 12) == 1);

            FrameworkElement content = CreateContent(text);
            if (zoomMode)
            {
                Content = new Viewbox { Stretch = Stretch.Fill, Child = content };
                return;
            }

            // 自然な大きさで描き、その大きさを MainWnd1.PartsPaint に渡す
            content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            wd = content.DesiredSize.Width;
            hi = content.DesiredSize.Height;
            Width = wd;
            Height = hi;
            Content = content;
        }

        /// <summary>
        /// Builds the drawn text. The default is ordinary horizontal lines (横書き, 絵文字).
        /// </summary>
        protected virtual FrameworkElement CreateContent(string text)
        {
            return NewText(text);
        }

        /// <summary>
        /// A TextBlock in the part's font, size and colour.
        /// </summary>
        protected TextBlock NewText(string text)
        {
            return new TextBlock
            {
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                Foreground = brush,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
        }

        /// <summary>
        /// The text split into lines, each line into its characters (text elements, so a surrogate
        /// pair or a combined character stays one).
        /// </summary>
        protected static List<List<string>> SplitChars(string text)
        {
            var lines = new List<List<string>>();
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                var chars = new List<string>();
                TextElementEnumerator e = StringInfo.GetTextElementEnumerator(line);
                while (e.MoveNext()) chars.Add(e.GetTextElement());
                lines.Add(chars);
            }
            return lines;
        }
    }
}
