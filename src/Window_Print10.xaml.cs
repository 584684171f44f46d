/*
 * Draws one sheet of labels onto canvas1. DataPaint counts labels from index 0 until the first
 * missing one, sets the guide line brush, and lays the labels in a row (direction 0) or a column,
 * centred on the sheet. Both layouts draw crop marks around the whole block and marks between
 * labels in the cut style of label 0. Each part is then placed as a UserControl chosen by its type
 * number. mainWindow, sheetWidth and sheetHight must be set before DataPaint, and canvas sizes are
 * in SheetClass.MillitoDot units.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 名札クリエーター
{
    public partial class Window_Print10 : Window
    {
        public MainWindow mainWindow;
        public int sheetHight;
        public int sheetWidth;

        /// <summary>
        /// Read by every CreateLine and CreateBorder call, so DataPaint sets it before any drawing.
        /// </summary>
        Brush lineBrush;

        public Window_Print10()
        {
            InitializeComponent();
        }

        public void DataPaint()
        {
            canvas1.Children.Clear();
            // A gap ends the count: if labels 0, 1 and 3 exist but 2 does not, tab_max is 2.
            int tab_max = 0;

            for (int ii = 0; ii < mainWindow.parts.GetLabelLength(); ii++)
            {
                if (!mainWindow.parts.LabelExistCheck(ii)) { break; }
                tab_max++; //ラベルがなくなったら抜ける
            }


            string szColorName = mainWindow.parts.GetGuidLineColor();
            lineBrush = mainWindow.GetBrush(szColorName);

            //用紙の方向で分別
            mainWindow.parts.GetLabeCutData(0, out _, out int direction);

            // The direction of label 0 decides the layout for the whole sheet.
            if (direction == 0) //横
            {
                printWW(tab_max); //横が基準
            }
            else
            {
                printHH(tab_max); //縦が基準
            }
        }

        //横が基準 ##
        private void printWW(int tab_max)
        {
            double offsetX;
            double offsetY;
            double x1, x2, y1, y2;
            double xx;
            int cutLine, partsType;
            mainWindow.parts.GetLabelSize(0, out int w, out int h);
            // Example: w = 90, tab_max = 3 gives lWW = 270; on a sheet 297 wide, the block starts
            // at MillitoDot(27) / 2, so equal space is left at both sides. A block wider than the
            // sheet gives a negative offset.
            int lWW = w * tab_max;   //基準となる幅と高さ
            int lHH = h;
            offsetX = (SheetClass.MillitoDot(sheetWidth - lWW) / 2);     //用紙の中心からのオフセット
            offsetY = (SheetClass.MillitoDot(sheetHight - lHH) / 2);
            x1 = offsetX;
            y1 = offsetY;
            x2 = offsetX + (SheetClass.MillitoDot(lWW));
            y2 = offsetY + (SheetClass.MillitoDot(lHH));
            CutLine(x1, x2, y1, y2);

            xx = offsetX;

            mainWindow.parts.GetLabeCutData(0, out cutLine, out _);

            // There are tab_max − 1 inner boundaries; with 3 labels, marks go at offsetX + 1w and
            // offsetX + 2w.
            for (int ii = 0; ii < tab_max - 1; ii++)  //カットラインの印刷
            {
                xx += SheetClass.MillitoDot(w);

                // Styles 0 and 1 draw 20-unit vertical ticks just outside the top and bottom edges
                // of the block.
                if ((cutLine == 0) || (cutLine == 1))
                {
                    CreateLine(xx, xx, y1, y1 - 20, 1, 0);
                    CreateLine(xx, xx, y2, y2 + 20, 1, 0);
                }
                else if (cutLine == 2)
                {
                    // Style 2 draws a T shape at each edge: a 40-wide stroke along the edge with a
                    // 20-long stem pointing into the block.
                    CreateLine(xx - 20, xx + 20, y1, y1, 1, 0);
                    CreateLine(xx, xx, y1, y1 + 20, 1, 0);
                    CreateLine(xx - 20, xx + 20, y2, y2, 1, 0);
                    CreateLine(xx, xx, y2, y2 - 20, 1, 0);
                }
                else
                {
                    // Any other style draws one dashed line across the whole block height,
                    // reaching 20 past both edges.
                    CreateLine(xx, xx, y1 - 20, y2 + 20, 0.5, 4);
                }
            }

            //Parts印刷
            for (int ii = 0; ii < tab_max; ii++)
            {
                if (!mainWindow.parts.LabelExistCheck(ii)) { break; }

                // Parts are added from the highest number down to 1, so lower-numbered parts are
                // added later and lie on top in the canvas. The first part of type 0 stops the
                // loop for that label.
                for (int i = mainWindow.parts.GetPartsCount(ii); i >= 1; i--)
                {
                    partsType = mainWindow.parts.GetPartsType(ii, i);
                    if (partsType == 0) { break; }

                    CreateParts(ii, i, partsType, offsetX, offsetY);
                }
                // Part positions are relative to their own label, so the offset moves one label
                // width before the next label.
                offsetX += SheetClass.MillitoDot(w);
            }
        }


        //縦が基準  ##
        private void printHH(int tab_max)
        {
            double offsetX;
            double offsetY;
            double x1, x2, y1, y2;
            double yy;
            int cutLine, partsType;
            mainWindow.parts.GetLabelSize(0, out int w, out int h);
            int lWW = w;   //基準となる幅と高さ
            // Mirror of printWW with labels stacked vertically: the height is multiplied by the
            // label count and the width is one label.
            int lHH = h * tab_max;
            offsetX = (SheetClass.MillitoDot(sheetWidth - lWW) / 2);     //用紙の中心からのオフセット
            offsetY = (SheetClass.MillitoDot(sheetHight - lHH) / 2);
            x1 = offsetX;
            y1 = offsetY;
            x2 = offsetX + (SheetClass.MillitoDot(lWW));
            y2 = offsetY + (SheetClass.MillitoDot(lHH));
            CutLine(x1, x2, y1, y2);

            yy = offsetY;

            mainWindow.parts.GetLabeCutData(0, out cutLine, out _);

            for (int ii = 0; ii < tab_max - 1; ii++)  //カットラインの印刷
            {
                yy += SheetClass.MillitoDot(h);
                // Styles 0 and 1 draw horizontal ticks 20 long just outside the left and right
                // edges.
                if ((cutLine == 0) || (cutLine == 1))
                {
                    CreateLine(x1 - 20, x1, yy, yy, 1, 0);
                    CreateLine(x2, x2 + 20, yy, yy, 1, 0);
                }
                else if (cutLine == 2)
                {
                    // Style 2 draws T shapes at both side edges pointing into the block.
                    CreateLine(x1, x1, yy - 20, yy + 20, 1, 0);
                    CreateLine(x1, x1 + 20, yy, yy, 1, 0);
                    CreateLine(x2, x2, yy - 20, yy + 20, 1, 0);
                    CreateLine(x2, x2 - 20, yy, yy, 1, 0);
                }
                else
                {
                    // Other styles draw a dashed line across the full width, extended 20 past each
                    // side.
                    CreateLine(x1 - 20, x2 + 20, yy, yy, 0.5, 4);
                }

            }
            //Parts印刷
            for (int ii = 0; ii < tab_max; ii++)
            {
                if (!mainWindow.parts.LabelExistCheck(ii)) { break; }

                for (int i = mainWindow.parts.GetPartsCount(ii); i >= 1; i--)
                {
                    partsType = mainWindow.parts.GetPartsType(ii, i);
                    if (partsType == 0) { break; }

                    CreateParts(ii, i, partsType, offsetX, offsetY);
                }
                // Each label moves the offset down by one label height.
                offsetY += SheetClass.MillitoDot(h);
            }
        }

        //&$ カットラインを印刷
        void CutLine(double x1, double x2, double y1, double y2)
        {
            int ci;
            // Uses the cut style of label 0, as the callers do.
            mainWindow.parts.GetLabeCutData(0, out ci, out _);
            if (ci == 0)
            {
                // The four CreateBorder thickness values are left, top, right, bottom. This 20×20
                // box above and left of (x1, y1) keeps only its right and bottom edges, so they
                // form an L that meets at the block corner.
                CreateBorder(x1 - 20, y1 - 20, 20, 20, 0, 0, 1, 1);   //左上
                CreateBorder(x2, y1 - 20, 20, 20, 1, 0, 0, 1);        //右上
                CreateBorder(x1 - 20, y2, 20, 20, 0, 1, 1, 0);        //左下
                CreateBorder(x2, y2, 20, 20, 1, 1, 0, 0);             //右下
            }
            else if (ci == 1)
            {
                // Style 1 draws two L marks per corner, the second shifted 10 further out so they
                // form a double mark.
                CreateBorder(x1 - 30, y1 - 20, 20, 20, 0, 0, 1, 1);   //左上
                CreateBorder(x1 - 20, y1 - 30, 20, 20, 0, 0, 1, 1);   //左上
                CreateBorder(x2 + 10, y1 - 20, 20, 20, 1, 0, 0, 1);   //右上
                CreateBorder(x2, y1 - 30, 20, 20, 1, 0, 0, 1);        //右上
                CreateBorder(x1 - 30, y2, 20, 20, 0, 1, 1, 0);        //左下
                CreateBorder(x1 - 20, y2 + 10, 20, 20, 0, 1, 1, 0);    //左下
                CreateBorder(x2 + 10, y2, 20, 20, 1, 1, 0, 0);        //右下
                CreateBorder(x2, y2 + 10, 20, 20, 1, 1, 0, 0);        //右下
            }
            else if (ci == 2)
            {
                // Style 2 places the L marks inside the block, with the open side facing the
                // corner.
                CreateBorder(x1, y1, 20, 20, 1, 1, 0, 0);        //左上
                CreateBorder(x2 - 20, y1, 20, 20, 0, 1, 1, 0);    //右上
                CreateBorder(x1, y2 - 20, 20, 20, 1, 0, 0, 1);        //左下
                CreateBorder(x2 - 20, y2 - 20, 20, 20, 0, 0, 1, 1); //右下
            }
            else //"セパレート"
            {
                // Any other style draws dashed lines along all four edges, each extended 20 beyond
                // the block.
                CreateLine(x1 - 20, x2 + 20, y1, y1, 0.5, 4);
                CreateLine(x1 - 20, x2 + 20, y2, y2, 0.5, 4);
                CreateLine(x1, x1, y1 - 20, y2 + 20, 0.5, 4);
                CreateLine(x2, x2, y1 - 20, y2 + 20, 0.5, 4);
            }
        }

        //Canvasに線を描く
        void CreateLine(double x1, double x2, double y1, double y2, double d1, int d2)
        {
            Line line = new Line()
            {
                X1 = x1,
                X2 = x2,
                Y1 = y1,
                Y2 = y2,
                StrokeThickness = d1
            };
            // d2 of 0 gives a solid line; otherwise the dash and the gap are each d2 long,
            // measured in multiples of the stroke thickness.
            if (d2 != 0)
            {
                line.StrokeDashArray = new DoubleCollection() { d2, d2 };
            }
            line.Stroke = lineBrush;
            canvas1.Children.Add(line);
        }

        //Canvasに箱を描く
        void CreateBorder(double x, double y, double ww, double hh, int t1, int t2, int t3, int t4)
        {
            // WPF rejects a negative Width or Height, so negative sizes are clamped to zero.
            if (ww < 0) { ww = 0; }
            if (hh < 0) { hh = 0; }
            // The position is set by Margin instead of Canvas.Left/Top; the Margin offsets the box
            // from the canvas origin.
            Border border = new Border()
            {
                Margin = new Thickness(x, y, 0, 0),
                Width = ww,
                Height = hh,
                BorderBrush = lineBrush,
                BorderThickness = new Thickness(t1, t2, t3, t4)
            };
            canvas1.Children.Add(border);
        }

        //#### Item1～
        public void CreateParts(int labelNo, int partsNo, int partsType, double offsetW, double offsetH)
        {
            double x;
            double y;
            double w;
            double h;

            UserControl userControl = null;

            // Types 31, 32 and 33 all use PartsUnit31, and any unlisted type leaves userControl
            // null, so nothing is drawn.
            if (partsType == 11) { userControl = new PartsUnit11(); }
            else if (partsType == 12) { userControl = new PartsUnit12(); }
            else if (partsType == 13) { userControl = new PartsUnit13(); }
            else if (partsType == 16) { userControl = new PartsUnit16(); }

            else if (partsType == 31) { userControl = new PartsUnit31(); }
            else if (partsType == 32) { userControl = new PartsUnit31(); }
            else if (partsType == 33) { userControl = new PartsUnit31(); }
            else if (partsType == 36) { userControl = new PartsUnit36(); }

            else if (partsType == 41) { userControl = new PartsUnit41(); }
            else if (partsType == 42) { userControl = new PartsUnit42(); }
            else if (partsType == 43) { userControl = new PartsUnit43(); }
            else if (partsType == 56) { userControl = new PartsUnit56(); }

            if (userControl == null) { return; }
            mainWindow.parts.GetPartsLocation(labelNo, partsNo,out x, out y, out w, out h);

            ((IPartsUnitInterface)userControl).SetInitial(mainWindow, labelNo, partsNo, partsType);

            userControl.Width = w;
            userControl.Height = h;
            canvas1.Children.Add(userControl);

            // x and y are relative to the label, and adding the label's offset places the part on
            // the sheet.
            userControl.SetValue(Canvas.LeftProperty, x + offsetW);
            userControl.SetValue(Canvas.TopProperty, y + offsetH);

            ((IPartsUnitInterface)userControl).Paint();
        }
    }
}
