using System;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace BloodTest
{
    /// <summary>
    /// 印刷: pages for the FixedDocument of Window30, and printing it.
    /// </summary>
    public static class PrintClass
    {
        /// <summary>
        /// One page of the canvas's size holding the canvas, moved by adjustX and adjustY.
        /// </summary>
        public static PageContent CreatePage(int pg, Canvas cvs, int adjustX, int adjustY)
        {
            FixedPage page = new FixedPage();
            page.Width = cvs.Width;
            page.Height = cvs.Height;
            FixedPage.SetLeft(cvs, adjustX);
            FixedPage.SetTop(cvs, adjustY);
            page.Children.Add(cvs);

            Size size = new Size(cvs.Width, cvs.Height);
            page.Measure(size);
            page.Arrange(new Rect(size));
            page.UpdateLayout();

            PageContent content = new PageContent();
            ((IAddChild)content).AddChild(page);
            return content;
        }

        /// <summary>
        /// Prints the viewer's document through the print dialog: A4 when portrait is 0, B5 when
        /// it is 1, landscape when hPrint is 1. The printer named printerName is chosen first when
        /// it exists, and the printer used is put back into printerName.
        /// </summary>
        public static void PrintExec(DocumentViewer viewer, ref string printerName, int portrait, int hPrint)
        {
            try {
                PrintDialog dlg = new PrintDialog();
                string name = printerName;
                PrintQueue queue = new LocalPrintServer().GetPrintQueues().FirstOrDefault(q => q.FullName == name);
                if (queue != null) {
                    dlg.PrintQueue = queue;
                    dlg.PrintTicket = queue.DefaultPrintTicket;
                }
                dlg.PrintTicket.PageMediaSize = new PageMediaSize(portrait == 1 ? PageMediaSizeName.JISB5 : PageMediaSizeName.ISOA4);
                dlg.PrintTicket.PageOrientation = hPrint == 1 ? PageOrientation.Landscape : PageOrientation.Portrait;

                if (dlg.ShowDialog() != true) return;
                dlg.PrintDocument(viewer.Document.DocumentPaginator, "検査記録");
                printerName = dlg.PrintQueue.FullName;
            }
            catch (Exception ex) {
                // Printer errors are shown, cut to 1024 characters, instead of ending the program.
                string s = ex.ToString();
                if (s.Length > 1024) s = s.Substring(0, 1024);
                MessageBox.Show(s, "印刷", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
