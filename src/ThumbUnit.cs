/*
 * Dragging the whole frame, dragging the corner grip and pressing the arrow keys all go through
 * MoveBox. MoveBox clamps the new frame to the canvas, writes it to the part through
 * mainWindow.parts, sets modifyFlag and raises LocationChanged. MoveBox never sets the control's
 * own Canvas position or size, so the frame only moves when a LocationChanged handler places it
 * again. SetInitial must run before the first move, and xMax and yMax must hold the canvas size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// キャンバス上の選択枠。枠をドラッグすると部品が動き、右下のつまみで大きさが変わり、
    /// 矢印キーで1ずつ動く。新しい枠は部品データに書き込み、LocationChanged で知らせる。
    /// The Thumb controls mark the mouse press handled, so the canvas' MouseDown (which clears
    /// the selection) never sees it.
    /// </summary>
    public class ThumbUnit : UserControl
    {
        /// <summary>
        /// The argument carries PartsNo as both the old and the new value.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> LocationChanged;

        private MainWindow mainWindow;
        private int labelNo;

        public int PartsNo;                                    // 選択中のパーツNo
        public double xMax;                                    // キャンバスの幅
        public double yMax;                                    // キャンバスの高さ

        // 初期化
        //================================================
        public ThumbUnit()
        {
            // Needed so that Keyboard.Focus in PreviewMouseDown can give this control the arrow
            // keys that OnKeyDown handles.
            Focusable = true;
            // Starts hidden; SetGuide shows it once a part is selected.
            Visibility = Visibility.Collapsed;

            // 枠全体: 透明な背景で押せる点線の枠
            var move = new Thumb
            {
                Template = ThumbTemplate(Brushes.Transparent, new DoubleCollection { 4, 2 }),
                Cursor = Cursors.SizeAll
            };
            // The frame thumb changes only the position, and the grip only the size.
            move.DragDelta += (s, e) => MoveBox(e.HorizontalChange, e.VerticalChange, 0, 0);

            // 右下のつまみ: 小さな部品でも掴めるよう角から少しはみ出させる
            var grip = new Thumb
            {
                Template = ThumbTemplate(Brushes.White, null),
                Width = 7,
                Height = 7,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin = new Thickness(0, 0, -3, -3),
                Cursor = Cursors.SizeNWSE
            };
            grip.DragDelta += (s, e) => MoveBox(0, 0, e.HorizontalChange, e.VerticalChange);

            // Both thumbs share one Grid cell; the grip is added last, so it lies on top and gets
            // the presses at the corner.
            var grid = new Grid();
            grid.Children.Add(move);
            grid.Children.Add(grip);
            Content = grid;

            // 押されたらキー入力をこの枠で受ける
            PreviewMouseDown += (s, e) => Keyboard.Focus(this);
        }

        // 初期設定
        //================================================
        public void SetInitial(MainWindow mainWindow, int labelNo, int partsNo)
        {
            this.mainWindow = mainWindow;
            this.labelNo = labelNo;
            this.PartsNo = partsNo;
        }

        // 表示・非表示 (非表示はクリックも受けない)
        //================================================
        public void SetGuide(bool show)
        {
            Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        // 枠のテンプレート
        //================================================
        private static ControlTemplate ThumbTemplate(Brush fill, DoubleCollection dash)
        {
            // Builds the thumb's look in code: a rectangle with a 1-unit blue outline. When dash
            // is null, as for the grip, the outline is solid.
            var rect = new FrameworkElementFactory(typeof(Rectangle));
            rect.SetValue(Shape.FillProperty, fill);
            rect.SetValue(Shape.StrokeProperty, Brushes.Blue);
            rect.SetValue(Shape.StrokeThicknessProperty, 1.0);
            if (dash != null)
            {
                rect.SetValue(Shape.StrokeDashArrayProperty, dash);
            }
            return new ControlTemplate(typeof(Thumb)) { VisualTree = rect };
        }

        // 矢印キーで1ずつ移動
        //================================================
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any other key leaves both values at 0 and goes to the base handler.
            int dx = e.Key == Key.Left ? -1 : e.Key == Key.Right ? 1 : 0;
            int dy = e.Key == Key.Up ? -1 : e.Key == Key.Down ? 1 : 0;
            if (dx == 0 && dy == 0)
            {
                base.OnKeyDown(e);
                return;
            }
            MoveBox(dx, dy, 0, 0);
            // 処理済みにしてスクロールやフォーカス移動をさせない
            e.Handled = true;
        }

        // 枠の移動・サイズ変更
        //================================================
        /// <summary>
        /// Moves the box by (dx, dy) and resizes it by (dw, dh), in whole units, kept inside
        /// 0..xMax / 0..yMax with a size of at least 1. A drag delta is measured from where the
        /// press started, so a part of a unit that rounds away is not lost: it comes back in the
        /// next delta while the box has not moved.
        /// </summary>
        private void MoveBox(double dx, double dy, double dw, double dh)
        {
            try
            {
                // Reads the Canvas.Left and Canvas.Top that whoever places the frame has set.
                double left = Canvas.GetLeft(this);
                double top = Canvas.GetTop(this);

                // The size is clamped first, so the position clamp uses the final size. Example:
                // xMax 200, left 150, Width 40, grip delta 30.4 rounds to 30 and gives 70, which
                // is cut to 50; x then stays at min(150, 200 − 50) = 150.
                double w = Math.Max(1, Math.Min(Width + Math.Round(dw), xMax - left));
                double h = Math.Max(1, Math.Min(Height + Math.Round(dh), yMax - top));
                double x = Math.Max(0, Math.Min(left + Math.Round(dx), xMax - w));
                double y = Math.Max(0, Math.Min(top + Math.Round(dy), yMax - h));
                // When rounding leaves nothing changed, nothing is written, flagged or raised.
                if (x == left && y == top && w == Width && h == Height) { return; }

                // 縦バーコードの枠は部品の枠を中心で回したもの: 同じ中心で幅と高さを戻す
                if (mainWindow.parts.GetPartsType(labelNo, PartsNo) == 42)
                {
                    // Example: x 10, y 20, w 30, h 100 has its centre at (25, 70). After the swap
                    // it becomes w 100, h 30, x −25, y 55.
                    double cx = x + w / 2;
                    double cy = y + h / 2;
                    double t = w;
                    w = h;
                    h = t;
                    x = cx - w / 2;
                    y = cy - h / 2;
                }
                mainWindow.parts.SetPartsLocation(labelNo, PartsNo, x, y, w, h);
                mainWindow.modifyFlag = true;

                // MainWnd1 が部品と枠をデータから置き直す
                LocationChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<int>(PartsNo, PartsNo));
            }
            catch (Exception ex)
            {
                // The error is only shown, so a failing move does not end the drag or the key
                // handling.
                MessageBox.Show(" [FF90] " + ex.Message, "Error Message ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
