/*
 * Print preview for one label sheet. On load, a Window_Print10 that is never shown draws the
 * labels onto its canvas. That canvas then becomes the only child of a single FixedPage sized to
 * the sheet, and the page is shown in the DocumentViewer. The print command sends the viewer's
 * document to a printer chosen in the print dialog. Window placement and zoom are read from
 * mainWindow.setting when the window source is initialized and saved again on closing. mainWindow
 * must be set before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;

namespace 名札クリエーター
{
    public partial class Window_Print : Window
    {
        public MainWindow mainWindow;
        int sheetWidth;
        int sheetHight;

        public Window_Print()
        {
            InitializeComponent();
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            string szPosition;
            //Position
            szPosition = mainWindow.setting.GetValue("DV位置", "");
            // An empty value means no placement has been saved yet, so the default position is
            // kept.
            if (szPosition != "") { Win32API.SetWindowPlacement(this, szPosition); }
            //Zoom
            docViewer.Zoom = mainWindow.setting.GetDoubleValue("DVZoom", "100.0");            
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CreateImage();
        }

        private void CreateImage()
        {
            Window_Print10 winDialog1;
            // The first out value is discarded; width and height pass through
            // SheetClass.MillitoDot before they are used as page sizes.
            mainWindow.parts.GetSheetSize(out _, out sheetWidth, out sheetHight);
            // The helper window is created only for its canvas and drawing code, and the sheet
            // size must be given to it before DataPaint runs.
            winDialog1 = new Window_Print10
            {
                mainWindow = mainWindow,
                sheetHight = sheetHight,
                sheetWidth = sheetWidth
            };
            winDialog1.grid1.Children.Clear();

            // Draws all labels, cut marks and parts onto canvas1 before it is moved into the page.
            winDialog1.DataPaint();

            try
            {
                Canvas columnPanel = winDialog1.canvas1;
                // FixedDocumentを作成
                columnPanel.Width = SheetClass.MillitoDot(sheetWidth);
                columnPanel.Height = SheetClass.MillitoDot(sheetHight);
                FixedDocument FixedDocument = new FixedDocument();
                PageContent PageContent = new PageContent();
                FixedPage FixedPage = new FixedPage();
                //FixedDocumentに固有のページサイズを設定
                FixedDocument.DocumentPaginator.PageSize = new Size(columnPanel.Width, columnPanel.Height);

                //Canvasの位置を設定
                FixedPage.SetLeft(columnPanel, 0);
                FixedPage.SetTop(columnPanel, 0);
                //子要素としてFixedPageにCanvasを追加
                FixedPage.Width = columnPanel.Width;
                FixedPage.Height = columnPanel.Height;
                FixedPage.Children.Add(columnPanel);

                // レイアウト更新前に、FixedPageのサイズを再計算する
                Size pageSize = new Size(columnPanel.Width, columnPanel.Height);
                // The canvas sits in a window that is never shown and gets no layout pass, so
                // measure, arrange and update are run by hand before the viewer and paginator read
                // it.
                FixedPage.Measure(pageSize);
                FixedPage.Arrange(new Rect(new Point(0, 0), pageSize));
                FixedPage.UpdateLayout();

                ((IAddChild)PageContent).AddChild(FixedPage);
                FixedDocument.Pages.Add(PageContent);
                FixedDocument.Name = "ラベル";
                // DocumentViewerのDocumnetプロパティにドキュメントをセット
                docViewer.Document = FixedDocument;
                docViewer.FitToWidth();
                // The helper window is closed once its canvas belongs to the FixedPage, and the
                // canvas stays in the document.
                winDialog1.Close();
            }
            catch (Exception err)
            {
                // FF301 marks a failure while building the preview, and the viewer is then left
                // without a document.
                MessageBox.Show(err.Message, "FF301", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The print command is always enabled.
                e.CanExecute = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "FF302", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            // ContinueRouting false and Handled true keep any other CommandBinding from deciding
            // this command.
            e.ContinueRouting = false;  //次のCommandBindingに処理をわたさない
            e.Handled = true;  //処理終了
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Prints the document shown, page size as laid out, on the printer the user picks.
                PrintDialog dlg = new PrintDialog();
                if (dlg.ShowDialog() == true)
                {
                    // Prints the FixedDocument already shown in the viewer, with "ラベル" as the
                    // print job name.
                    dlg.PrintDocument(docViewer.Document.DocumentPaginator, "ラベル");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "FF303", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            e.Handled = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string szPosition;

            // Saved under the same keys ("DV位置", "DVZoom") that Window_SourceInitialized reads.
            szPosition = Win32API.SaveWindowPlacement(this);
            mainWindow.setting.SetValue("DV位置", szPosition);
            mainWindow.setting.SetValue("DVZoom", docViewer.Zoom);
            mainWindow.setting.Save("");
        }
    }
}
