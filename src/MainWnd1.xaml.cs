/*
 * Shows one label's layout as a WPF canvas: the label's parts, its outline and margin, cut marks,
 * size captions, optional guide lines, and one movable selection thumb over the chosen part.
 * SetInitial must be called first to link the main window and label number, because every method
 * reads layout data through mainWindow.parts. Painting clears the canvas and rebuilds it in this
 * order: CreateParts for each part, then OutLine, then the thumb. Mouse clicks and thumb drags
 * pass the selection and new positions back through SetThumb, PartsLocation and PartsPaint, and
 * mainWnd3 is told after each change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// MainWnd1.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd1 : UserControl
    {
        /// <summary>
        /// Set only by SetInitial. Until then it is null, and Painting does nothing.
        /// </summary>
        public MainWindow mainWindow;

        /// <summary>
        /// Label whose parts and size are read from mainWindow.parts in every lookup.
        /// </summary>
        public int labelNo;                                    // ラベルNo
        /// <summary>
        /// Stored by SetInitial. None of the methods below read it.
        /// </summary>
        public int partsNo;                                    // パーツNo


        /// <summary>
        /// One handle is created in the constructor and kept for the life of the control. Each
        /// Painting adds it back to the canvas after the canvas is cleared.
        /// </summary>
        public ThumbUnit thumbUnit;                            // サムネイル
        /// <summary>
        /// Number of the selected part, or -1 when nothing is selected. It starts at 0, and
        /// SetThumb treats 0 as no selection.
        /// </summary>
        public int thumbSel;

        /// <summary>
        /// Set from the sheet's guide-line colour in OutLine, before any CreateBorder or CreateLine
        /// call, which all stroke with it.
        /// </summary>
        private Brush lineBrush;                               // ガイド線ブラシ

        /// <summary>
        /// 0 draws no guides, 1 halves the inner area, 2 splits it into thirds, and 3, 4 and 5 draw
        /// a 3, 5 or 10 mm grid.
        /// </summary>
        public int guidLine;                                   // ガイド線

        /// <summary>
        /// Part controls indexed by part number. Slot 0 is never filled, so part numbers 1 to 20
        /// fit.
        /// </summary>
        private Object[] ctrlPtr = new Object[21];

        // 初期化
        //================================================
        public MainWnd1()
        {
            // Creates canvas1 and the other XAML elements, which must exist before anything is
            // drawn on them.
            InitializeComponent();

            // 初期化
            guidLine = 0;

            // The LocationChanged subscription is made once here. Clearing the canvas later does
            // not remove it.
            thumbUnit = new ThumbUnit();
            thumbUnit.LocationChanged += ThumbChanged;                      // サムネイル移動
        }

        // 初期設定
        //================================================
        public void SetInitial(Object main,int lable,int parts)
        {
            // Throws InvalidCastException if main is not a MainWindow.
            mainWindow = (MainWindow)main;

            this.labelNo = lable;
            this.partsNo = parts;
        }

        // ペインティング
        //==============================================
        public void Painting()
        {
            // 初期化していない
            if(mainWindow==null)return;

            // Any failure is shown in a message box with code FF41 and is not rethrown. Each later
            // method uses its own code in the same way.
            try
            {
                // パーツの作成
                int cnt;
                // Removes the old parts, outline and thumb, so each call redraws from scratch.
                canvas1.Children.Clear();
                cnt = mainWindow.parts.GetPartsCount(labelNo);
                // A label with no parts gets only its outline. The thumb is not added back in that
                // case.
                if (cnt == 0)
                {
                    OutLine();                                        // キャンバスのアウトラインを作成
                    return;
                }

                // Counts down so that part 1 is added last and ends up on top of the parts added
                // before it.
                for (int i=cnt;i>=1;i--)
                {
                    int ptype = mainWindow.parts.GetPartsType(labelNo, i);
                    // Stops at the first part with no valid type, so parts below that number are
                    // not drawn.
                    if (ptype <= 0) break;

                    CreateParts(i, ptype);

                }

                // Drawn after the parts so the frame, cut marks and guide lines sit above them.
                OutLine();                                        // キャンバスのアウトラインを作成

                thumbUnit.SetInitial(mainWindow, labelNo, thumbSel);       // サムネイル作成
                // Limits thumb movement to the canvas size.
                thumbUnit.xMax = canvas1.Width;
                thumbUnit.yMax = canvas1.Height;
                canvas1.Children.Add(thumbUnit);

                // Selects the same part again after a rebuild. A thumbSel of 0 or -1 hides the
                // guide.
                SetThumb(thumbSel, 1);                          // サムネイル位置
            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF41] " + err.Message, "Error Message ",
                   MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        // キャンバスのアウトラインを作成
        //====================
        public void OutLine()
        {
            // Label and margin sizes come in millimetres and are turned into dots with
            // SheetClass.MillitoDot. The drawn width comes from the label width, but the drawn
            // height comes from canvas1.Height.
            int labelWidth, labelHeight, marginLeft, marginRight, marginTop, marginBottom;
            int cutline, cutmode;
            double w;
            double xwd, xl, xr, yt, yb;
            double step, xx, yy;

            try
            {
                mainWindow.parts.GetLabelSize(labelNo, out labelWidth, out labelHeight, out marginLeft, out marginRight, out marginTop, out marginBottom);

                xwd = SheetClass.MillitoDot(labelWidth);          // ラベル幅
                xl = SheetClass.MillitoDot(marginLeft);           // 左余白
                xr = SheetClass.MillitoDot(marginRight);          // 右余白
                yt = SheetClass.MillitoDot(marginTop);            // 上余白
                yb = SheetClass.MillitoDot(marginBottom);         // 下余白

                mainWindow.parts.GetSheetSize(out _, out _, out _);

                // ガイド線の色
                string color = mainWindow.parts.GetGuidLineColor();
                // Must be assigned before the cut lines and guides below, because CreateBorder and
                // CreateLine use lineBrush.
                lineBrush = mainWindow.GetBrush(color);

                mainWindow.parts.GetLabeCutData(labelNo, out cutline, out cutmode);

                // 外枠と余白
                if (cutline != 3)
                {
                    // Cut-line mode 3 leaves out the dark grey outer frame and uses only the
                    // dashed lines from the final branch.
                    CreateRect(0, 0, xwd, canvas1.Height, 1, 0, Brushes.DarkGray);
                }
                // Gray inner rectangle for the printable area inside the margins. CreateRect turns
                // a negative size from oversized margins into zero.
                CreateRect(xl, yt, xwd - (xl + xr), canvas1.Height - (yt + yb), 1, 0, Brushes.Gray);

                // サイズ表示
                CreateText(labelWidth.ToString() + "mm", (xwd - 100) / 2, -20, 100, TextAlignment.Center);
                // Height caption placed 16 dots right of the label and turned 90 degrees, so it
                // reads down the right edge.
                CreateTextVt(labelHeight.ToString() + "mm", xwd + 16, (canvas1.Height - 100) / 2 + yt, 100, TextAlignment.Center);

                // カットライン
                if (cutline == 0)
                {
                    // Mode 0 draws a 20-dot L mark just outside each corner. Each Border shows
                    // only the two sides that meet at that corner, for example right and bottom
                    // for the top-left mark.
                    CreateBorder(-20, -20, 20, 20, 0, 0, 1, 1);
                    CreateBorder(xwd, -20, 20, 20, 1, 0, 0, 1);
                    CreateBorder(-20, canvas1.Height, 20, 20, 0, 1, 1, 0);
                    CreateBorder(xwd, canvas1.Height, 20, 20, 1, 1, 0, 0);
                }
                else if (cutline == 1)
                {
                    // Mode 1 draws two marks per corner, one shifted out horizontally and one
                    // vertically, so the edge lines stop short of the label.
                    CreateBorder(-40, -20, 20, 20, 0, 0, 1, 1);
                    CreateBorder(-20, -40, 20, 20, 0, 0, 1, 1);
                    CreateBorder(xwd + 10, -20, 20, 20, 1, 0, 0, 1);
                    CreateBorder(xwd, -40, 20, 20, 1, 0, 0, 1);
                    CreateBorder(-40, canvas1.Height, 20, 20, 0, 1, 1, 0);
                    CreateBorder(-20, canvas1.Height + 10, 20, 20, 0, 1, 1, 0);
                    CreateBorder(xwd + 10, canvas1.Height, 20, 20, 1, 1, 0, 0);
                    CreateBorder(xwd, canvas1.Height + 10, 20, 20, 1, 1, 0, 0);
                }
                else if (cutline == 2)
                {
                    // Mode 2 draws the corner marks inside the label area instead of outside.
                    CreateBorder(0, 0, 20, 20, 1, 1, 0, 0);
                    CreateBorder(xwd - 20, 0, 20, 20, 0, 1, 1, 0);
                    CreateBorder(0, canvas1.Height - 20, 20, 20, 1, 0, 0, 1);
                    CreateBorder(xwd - 20, canvas1.Height - 20, 20, 20, 0, 0, 1, 1);
                }
                else
                {
                    // Any other mode, including 3, draws dashed lines along all four edges that
                    // run 20 dots past each end.
                    CreateLine(-20, xwd + 20, 0, 0, 0.5, 4);
                    CreateLine(-20, xwd + 20, canvas1.Height, canvas1.Height, 0.5, 4);
                    CreateLine(0, 0, -20, canvas1.Height + 20, 0.5, 4);
                    CreateLine(xwd, xwd, -20, canvas1.Height + 20, 0.5, 4);
                }

                // ガイド線
                if (guidLine == 1)
                {
                    // w is half the inner width. For example, xwd 200, xl 10 and xr 10 give w 90,
                    // so the vertical guide falls at x 100.
                    w = (xwd - (xr + xl)) / 2;
                    CreateLine(w + xl, w + xl, yt, canvas1.Height - yb, 0.3, 5);
                    w = (canvas1.Height - (yt + yb)) / 2;
                    CreateLine(xl, xwd - xr, w + yt, w + yt, 0.3, 5);
                }
                else if (guidLine == 2)
                {
                    // Thirds: with an inner width of 180 and xl 10, w is 60, which puts lines at x
                    // 70 and 130.
                    w = (xwd - (xr + xl)) / 3;
                    CreateLine(w + xl, w + xl, yt, canvas1.Height - yb, 0.3, 5);
                    CreateLine(w + w + xl, w + w + xl, yt, canvas1.Height - yb, 0.3, 5);
                    w = (canvas1.Height - (yt + yb)) / 3;
                    CreateLine(xl, xwd - xr, w + yt, w + yt, 0.3, 5);
                    CreateLine(xl, xwd - xr, w + w + yt, w + w + yt, 0.3, 5);
                }
                else if (guidLine == 3 || guidLine == 4 || guidLine == 5)
                {
                    // 方眼
                    step = 0;
                    // Grid pitch in dots. It stays 0 only if guidLine is outside 3 to 5, and this
                    // branch is never entered then.
                    if (guidLine == 3) step = SheetClass.MillitoDot(3);
                    if (guidLine == 4) step = SheetClass.MillitoDot(5);
                    if (guidLine == 5) step = SheetClass.MillitoDot(10);

                    yy = step;
                    // Horizontal lines at each multiple of step strictly below the inner height,
                    // offset by yt. Inner height 100 with step 30 gives lines at 30, 60 and 90.
                    while (yy < canvas1.Height - (yt + yb))
                    {
                        CreateLine(xl, xwd - (xl + xr) + xl, yy + yt, yy + yt, 0.2, 5);
                        yy += step;
                    }
                    xx = step;
                    // The vertical grid limit uses canvas1.Width, unlike the horizontal limit,
                    // which uses the label height.
                    while (xx < canvas1.Width - (xl + xr))
                    {
                        CreateLine(xx + xl, xx + xl, yt, canvas1.Height - (yt + yb) + yt, 0.2, 5);
                        xx += step;
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF42] " + err.Message, "Error Message ",
                 MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        // 罫線の作成
        //============
        private void CreateBorder(double x,double y,double ww,double hh,int t1,int t2,int t3,int t4)
        {
            // WPF rejects a negative Width or Height, so both are raised to zero first.
            if (ww < 0) ww = 0;
            if (hh < 0) hh = 0;
            var la = new Border
            {
                Margin = new Thickness(x, y, 0, 0),
                Width = ww,
                Height = hh,
                BorderBrush = lineBrush,
                BorderThickness = new Thickness(t1, t2, t3, t4)
            };
            // Placed with Margin rather than Canvas.Left and Canvas.Top, so x and y work as the
            // offset from the canvas origin.
            canvas1.Children.Add(la);

        }

        // ラインの作成
        //===========
        private void CreateLine(double x1,double x2,double y1,double y2,double d1,int d2)
        {

            // Line coordinates are given directly in canvas space, so the line needs no Margin or
            // Canvas position.
            var la = new Line
            {
                X1 = x1,
                X2 = x2,
                Y1 = y1,
                Y2 = y2,
                StrokeThickness = d1,
            };
            if (d2 != 0)
            {
                // Dash and gap are each d2 times the stroke thickness. For example, d2 4 with
                // thickness 0.5 gives 2-dot dashes.
                la.StrokeDashArray = new DoubleCollection(new double[] { d2, d2 });
            }
            la.Stroke = lineBrush;
            canvas1.Children.Add(la);

        }

        // 四角形の作成
        //=======
        private void CreateRect(double x,double y,double wx,double wy,double d1,int d2,Brush brush)
        {
            // Clamped like CreateBorder. With d2 0 the outline is solid.
            if (wx < 0) wx = 0;
            if (wy < 0) wy = 0;
            var la = new Rectangle
            {
                Margin = new Thickness(x, y, 0, 0),
                Width = wx,
                Height = wy,
                StrokeThickness = d1,
            };
            if(d2 != 0)
            {
                la.StrokeDashArray = new DoubleCollection(new double[] { d2, d2 });
            }
            la.Stroke = brush;
            canvas1.Children.Add(la);
        }

        // テキスト文字作成
        //==============
        private void CreateText(string text,double x,double y,double w,TextAlignment direction)
        {
            // Width is fixed so that TextAlignment.Center centres the text inside that box.
            var myTextBlock = new TextBlock
            {
                Margin = new Thickness(x, y, 0, 0),
                Width = w,
                TextAlignment = direction,
                Foreground = Brushes.Black,
                Text = text,
            };
            canvas1.Children.Add(myTextBlock);
        }

        // テキスト文字作成 縦方向
        //==============
        private void CreateTextVt(string text, double x, double y, double w, TextAlignment direction)
        {
            // Rotates about the block's top-left corner, so the text runs downward from (x, y) and
            // extends to the left of x.
            var rt = new RotateTransform(90);
            var myTextBlock = new TextBlock
            {
                Margin = new Thickness(x, y, 0, 0),
                Width = w,
                TextAlignment = direction,
                Foreground = Brushes.Black,
                RenderTransform = rt,
                Text = text,
            };
            canvas1.Children.Add(myTextBlock);
        }

        // オブジェクトを初期化
        //============
        public void ObjectReset()
        {
            // Empties every part slot, so no control is reused after this.
            for (int i = 0; i < ctrlPtr.Length; i++)
            {
                ctrlPtr[i] = null;
            }
            return;
        }

        // パーツの作成
        //============
        public void CreateParts(int no, int type)
        {
            double wx, wy, ww, wh;

            try
            {
                // A type of -1 means the caller wants the stored type for this part.
                if (type == -1)
                {
                    type = mainWindow.parts.GetPartsType(labelNo, no);
                }

                // Reads position and size first, so the new control can be sized and placed at
                // once.
                mainWindow.parts.GetPartsLocation(labelNo, no, out wx, out wy, out ww, out wh);

                // パーツ配置
                if (type == 11)
                {
                    ctrlPtr[no] = new PartsUnit11();
                }
                else if (type == 12)
                {
                    ctrlPtr[no] = new PartsUnit12();
                }
                else if (type == 13)
                {
                    ctrlPtr[no] = new PartsUnit13();
                }
                else if (type == 16)
                {
                    ctrlPtr[no] = new PartsUnit16();
                }
                else if (type == 31)
                {
                    // Types 31, 32 and 33 all use PartsUnit31. The type passed to SetInitial tells
                    // them apart.
                    ctrlPtr[no] = new PartsUnit31();
                }
                else if (type == 32)
                {
                    ctrlPtr[no] = new PartsUnit31();
                }
                else if (type == 33)
                {
                    ctrlPtr[no] = new PartsUnit31();
                }
                else if (type == 36)
                {
                    ctrlPtr[no] = new PartsUnit36();
                }
                else if (type == 41)
                {
                    ctrlPtr[no] = new PartsUnit41();
                }
                else if (type == 42)
                {
                    ctrlPtr[no] = new PartsUnit42();
                }
                else if (type == 43)
                {
                    ctrlPtr[no] = new PartsUnit43();
                }
                else if (type == 56)
                {
                    ctrlPtr[no] = new PartsUnit56();
                }

                // Types not listed above create no control, and the part is left off the canvas.
                if (ctrlPtr[no] == null) return;

                // Every created part type must implement IPartsUnitInterface, or this cast throws
                // and the FF44 message is shown.
                var ctrl = (IPartsUnitInterface)ctrlPtr[no];
                ctrl.SetInitial(mainWindow, labelNo, no, type);

                ((UserControl)ctrlPtr[no]).Width = ww;
                ((UserControl)ctrlPtr[no]).Height = wh;

                ((UserControl)ctrlPtr[no]).MouseDown += Parts_MouseDown;


                // Canvas.Left and Canvas.Top are set after the control is added. Both positions
                // come from the stored part location.
                canvas1.Children.Add((UserControl)ctrlPtr[no]);
                ((UserControl)ctrlPtr[no]).SetValue(Canvas.LeftProperty, wx);
                ((UserControl)ctrlPtr[no]).SetValue(Canvas.TopProperty, wy);

                // Paint runs after SetInitial, sizing and placement, so the part draws with its
                // final data.
                ctrl.Paint();

            }
            catch (Exception err)
            {
                // A part number outside 0 to 20 throws on ctrlPtr and is reported here as FF44.
                MessageBox.Show(" [FF44] " + err.Message, "Error Message ",
                  MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            return;
        }

        // パーツの位置を移動
        //============
        public void PartsLocation(int pno)
        {
            // Parts that were never created, or were cleared by ObjectReset, are skipped.
            if (ctrlPtr[pno] == null) return;

            try
            {
                int ptype = mainWindow.parts.GetPartsType(labelNo, pno);
                // A part with no valid type keeps its current control position.
                if (ptype <= 0) return;

                double x, y, w, h;
                mainWindow.parts.GetPartsLocation(labelNo, pno, out x, out y, out w, out h);

                var uc = (UserControl)ctrlPtr[pno];

                uc.Width = w;
                uc.Height = h;

                uc.SetValue(Canvas.LeftProperty, x);
                uc.SetValue(Canvas.TopProperty, y);

                // For type 42 the thumb swaps width and height and keeps the same centre. For
                // example, x 10, y 20, w 100 and h 40 give centre (60, 40), so the thumb is 40
                // wide, 100 tall, at left 40 and top -10.
                if (ptype == 42)
                {
                    thumbUnit.Width = h;
                    thumbUnit.Height = w;

                    double xx = x + w / 2;
                    double yy = y + h / 2;

                    thumbUnit.SetValue(Canvas.LeftProperty, xx - (h / 2));
                    thumbUnit.SetValue(Canvas.TopProperty, yy - (w / 2));
                }
                else
                {
                    thumbUnit.Width = w;
                    thumbUnit.Height = h;

                    thumbUnit.SetValue(Canvas.LeftProperty, x);
                    thumbUnit.SetValue(Canvas.TopProperty, y);

                }
            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF46] " + err.Message, "Error Message ",
                  MessageBoxButton.OK, MessageBoxImage.Stop);

            }
            return;
        }


        // パーツの描画
        //============
        public void PartsPaint(int pno)
        {
            if (ctrlPtr[pno] == null) return;

            try
            {
                // パーツ描画
                var ctl = (IPartsUnitInterface)ctrlPtr[pno];
                // Paints first, because the size-adjusting branches below read wd and hi from the
                // control after it has painted.
                ctl.Paint();

                int ptype = mainWindow.parts.GetPartsType(labelNo, pno);
                // Parts with no valid type skip the store updates and thumb placement below.
                if (ptype <= 0) return;

                // 固有画像
                if (ptype == 31 || ptype == 33)
                {
                    // Outside zoom mode, types 31 and 33 take their size from the painted control
                    // and keep their right edge fixed.
                    if (((PartsUnit31)ctrlPtr[pno]).zoomMode == false)
                    {
                        double x, y, w, h;
                        mainWindow.parts.GetPartsLocation(labelNo, pno, out x, out y, out w, out h);

                        // Right edge saved before w is replaced. With x 50 and w 100, xx is 150.
                        double xx = x + w;
                        h = ((PartsUnit31)ctrlPtr[pno]).hi;
                        w = ((PartsUnit31)ctrlPtr[pno]).wd;

                        // New left edge that keeps the saved right edge. A new wd of 80 moves x
                        // from 50 to 70.
                        x = xx - w;
                        ((PartsUnit31)ctrlPtr[pno]).SetValue(Canvas.LeftProperty, x);

                        // Writes the adjusted box back, so later GetPartsLocation calls and
                        // SetThumb see the painted size.
                        mainWindow.parts.SetPartsLocation(labelNo, pno, x, y, w, h);
                        mainWindow.mainWnd3.ThumbChange();                                 // サムネイル位置
                        SetThumb(pno, 1);                                                  // サムネイル
                    }
                    else
                    {
                        SetThumb(pno, 1);                                                  // サムネイル
                    }
                }
                else if (ptype == 32)
                {
                    // Outside zoom mode, type 32 keeps its top-left corner and takes its size from
                    // the painted control.
                    if (((PartsUnit31)ctrlPtr[pno]).zoomMode == false)
                    {
                        double x, y, w, h;
                        mainWindow.parts.GetPartsLocation(labelNo, pno, out x, out y, out w, out h);

                        h = ((PartsUnit31)ctrlPtr[pno]).hi;
                        w = ((PartsUnit31)ctrlPtr[pno]).wd;

                        mainWindow.parts.SetPartsLocation(labelNo, pno, x, y, w, h);
                        mainWindow.mainWnd3.ThumbChange();                                 // サムネイル位置
                    }
                    SetThumb(pno, 1);                                                  // サムネイル
                }
                else if (ptype == 36)
                {
                    // Type 36 follows the same rule as 32, using PartsUnit36's own zoomMode, wd
                    // and hi.
                    if (((PartsUnit36)ctrlPtr[pno]).zoomMode == false)
                    {
                        double x, y, w, h;
                        mainWindow.parts.GetPartsLocation(labelNo, pno, out x, out y, out w, out h);

                        h = ((PartsUnit36)ctrlPtr[pno]).hi;
                        w = ((PartsUnit36)ctrlPtr[pno]).wd;

                        mainWindow.parts.SetPartsLocation(labelNo, pno, x, y, w, h);
                        mainWindow.mainWnd3.ThumbChange();                                 // サムネイル位置
                    }
                    SetThumb(pno, 1);                                                  // サムネイル
                }
                else if (ptype == 41)
                {

                    SetThumb(pno, 1);                                                  // サムネイル
                }
                else if (ptype == 42)
                {

                    SetThumb(pno, 1);                                                  // サムネイル
                }
                else if (ptype == 43)
                {

                    SetThumb(pno, 1);                                                  // サムネイル
                }
                else if (ptype == 56)
                {
                    // Type 56 follows the same rule, using PartsUnit56's size.
                    if (((PartsUnit56)ctrlPtr[pno]).zoomMode == false)
                    {
                        double x, y, w, h;
                        mainWindow.parts.GetPartsLocation(labelNo, pno, out x, out y, out w, out h);

                        h = ((PartsUnit56)ctrlPtr[pno]).hi;
                        w = ((PartsUnit56)ctrlPtr[pno]).wd;

                        mainWindow.parts.SetPartsLocation(labelNo, pno, x, y, w, h);
                        mainWindow.mainWnd3.ThumbChange();                                 // サムネイル位置
                    }
                    SetThumb(pno, 1);                                                  // サムネイル
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF48] " + err.Message, "Error Message ",
                   MessageBoxButton.OK, MessageBoxImage.Stop);

            }
            return;
        }

        // サムネイル位置
        //================================================
        public void SetThumb(int parts, int mode)
        {
            double x, y, w, h;

            try
            {
                // Part numbers below 1, or mode 0, clear the selection and hide the thumb's guide.
                if (parts < 1 || mode==0)
                {
                    thumbSel = -1;
                    thumbUnit.SetGuide(false);

                
                    return;
                }

                int ptype = mainWindow.parts.GetPartsType(labelNo, parts);
                // A part number with type 0 also clears the selection.
                if (ptype == 0)
                {
                    thumbSel = -1;
                    thumbUnit.SetGuide(false);
                    return;
                }
                // Recorded before placement, so ThumbChanged knows which part the thumb belongs
                // to.
                thumbSel = parts;

                mainWindow.parts.GetPartsLocation(labelNo, parts, out x, out y, out w, out h);

                thumbUnit.PartsNo = parts;
                thumbUnit.SetGuide(true);

                // Type 42 gets the same swapped, centred thumb as in PartsLocation.
                if (ptype == 42)
                {
                    thumbUnit.Width = h;
                    thumbUnit.Height = w;

                    double xx = x + w / 2;
                    double yy = y + h / 2;

                    thumbUnit.SetValue(Canvas.LeftProperty, xx - (h / 2));
                    thumbUnit.SetValue(Canvas.TopProperty, yy - (w / 2));
                }
                else
                {
                    thumbUnit.Width = w;
                    thumbUnit.Height = h;

                    thumbUnit.SetValue(Canvas.LeftProperty, x);
                    thumbUnit.SetValue(Canvas.TopProperty, y);
                }


            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF4A] " + err.Message, "Error Message ",
                  MessageBoxButton.OK, MessageBoxImage.Stop);


            }
        }

        //------------------------------------------------
        //------------------------------------------------



        // サムネイル移動
        //================================================
        private void ThumbChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {

            try
            {
                // Reapplies the stored location of the selected part to its control and the thumb.
                // The new position is read from mainWindow.parts, not from the event arguments.
                PartsLocation(thumbSel);                                   // パーツ位置
                mainWindow.mainWnd3.ThumbChange();                                 // サムネイル位置


                // Type 11 is repainted directly. The listed image and text types go through
                // PartsPaint, and any other type gets only the position update.
                int ptype = mainWindow.parts.GetPartsType(labelNo, thumbSel);
                // A line part (type 11) is only repainted; image and text types go through
                // PartsPaint, which can also resize them.
                if (ptype == 11)
                {
                    // 直線パーツ
                    if (ctrlPtr[thumbSel] == null) return;
                    var ctl = (IPartsUnitInterface)ctrlPtr[thumbSel];               
                    ctl.Paint();
                }
                else if (ptype == 31 || ptype == 32 || ptype== 33 || ptype == 36 ||
                    ptype == 41 || ptype==42 || ptype==43 || ptype==56)
                {
                    PartsPaint(thumbSel);                                  // パーツの描画
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(" [FF4B] " + err.Message, "Error Message ",
                  MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            return;
        }


        //------------------------------------------------
        //------------------------------------------------




        // パーツがクリックされた
        //=======================
        private void Parts_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Finds which part raised the click by comparing against each slot from 1 up.
                for (int i = 1; i < ctrlPtr.Length; i++)
                {
                    try
                    {
                        // Stops at the first empty slot, so parts after a gap are never matched.
                        if (ctrlPtr[i] == null) break;
                        // sender is the part control whose MouseDown handler was attached in
                        // CreateParts.
                        if (sender != ctrlPtr[i]) continue;

                        SetThumb(i, 1);
                        mainWindow.mainWnd3.ExpanderSelect(i);                                              // 起動パーツを変更

                        // Moves keyboard focus to the thumb, so later key input goes to it and not
                        // to the part.
                        Keyboard.Focus(thumbUnit);
                        // Marking the event handled keeps it from reaching parent handlers that do
                        // not ask for handled events.
                        e.Handled = true;

                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(" [FF4C] " + err.Message, "Error Message ",
                          MessageBoxButton.OK, MessageBoxImage.Stop);

                        // After an error, the search goes on with the next slot and does not stop.
                        continue;
                    }
                    // Reached only after a matching part is selected, and ends the search.
                    break;
                }
            }
            return;
        }


        // キャンバスがクリックされた
        //=======================
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // A left click on empty canvas clears the selection here and in mainWnd3.
                SetThumb(-1, 0);
                mainWindow.mainWnd3.ExpanderSelect(-1);
            }
            return;

        }
        #region コンテキストメニュー

        // 貼り付け
        //==========
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Passes -1 as the paste argument to mainWnd3.PartsPaste.
            mainWindow.mainWnd3.PartsPaste(-1);
        }

        // レイアウトからメニュー
        //=======================
        private void MenuItem_Click1(object sender, RoutedEventArgs e)
        {
            // Passes the layout request on to mainWnd3.PartsLoad.
            mainWindow.mainWnd3.PartsLoad();
        }

        #endregion
    }
}
