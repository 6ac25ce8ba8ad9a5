/*
 * Prints pages of the PDF held by PDFRenderer through WinForms printing. ShowPrintWin prints after
 * the dialog is confirmed, and PrintFile prints straight to a named printer or to the one already
 * set. Both fill the shared fields pageno and to before calling Print. pd_PrintPage then renders
 * page pageno, draws it, advances pageno, and asks for another page until pageno passes to.
 * GetAllPrinter returns the installed printer names serialized as an object with a printers list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrimeTor.UI.ImageProduct;
using BrimeTor.Util;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Descripción breve de PagePrint.
    /// </summary>
    public class PagePrint : System.ComponentModel.Component
    {
        private int pageno;
        private int to;
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        [DllImport("Winspool.drv", EntryPoint = "SetDefaultPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDefaultPrinter(string Name);

        [DllImport("Winspool.drv", EntryPoint = "GetDefaultPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetDefaultPrinter(System.Text.StringBuilder pszBuffer, ref int size);

        #region

        private System.Windows.Forms.PrintDialog printDialog;
        private System.Drawing.Printing.PrintDocument GlobalPrintDoc;

        #endregion

        public PagePrint()
        {
            InitializeComponent();
        }
        public PagePrint(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        private void pd_PrintPage(Object sender, PrintPageEventArgs ev)
        {
            // Pages are rendered at 216 DPI, and the drawing size below is derived from this
            // value.
            float DPI = 216f;

            Graphics g = ev.Graphics;

            // 为了确保我们只打印选择的这些PDF页面
           var bitmap = PDFRenderer.GetPdfPage(pageno - 1, DPI);
            // Landscape renders are turned 270 degrees so the long side runs down the sheet.
            if (bitmap.Height < bitmap.Width)
            {
                 bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);

            }
            float value = UserInfo.PrintScale;
           // The drawn size in hundredths of an inch is pixels * 100 / (216 / PrintScale). For
           // example, an 8.5 inch wide page renders 1836 pixels wide: at scale 1 it draws 850 (8.5
           // in), and at scale 0.9 it draws 765 (7.65 in).
           float DPI2 =(float)(DPI/value);
            bitmap.SetResolution(DPI2, DPI2);
            g.DrawImage(bitmap, new RectangleF(0, 0, bitmap.Width * 100 / DPI2, bitmap.Height * 100 / DPI2));
            pageno++;

           
            // Because pageno is advanced first, the range is inclusive. From 2 to 4, the pages
            // printed are 2, 3 and 4, and after 4 pageno becomes 5, which ends the job.
            ev.HasMorePages = (pageno <= to) ? true : false;
            bitmap.Dispose();
        }

        /// <summary>
        /// This must run before every Print, since pd_PrintPage consumes pageno. A CurrentPage or
        /// Selection choice also falls into the whole-document branch. A FromPage of 0 is treated
        /// as 1.
        /// </summary>
        private void SetPrintFromPageAndTo()
        {
            // Unless a page range is the chosen selection and ToPage is set, the whole document is printed.
            if (GlobalPrintDoc.PrinterSettings.PrintRange != PrintRange.SomePages || GlobalPrintDoc.PrinterSettings.ToPage == 0)
            {
                pageno = 1;
                to = PDFRenderer.GetPdfCount();
                return;
            }
            pageno = GlobalPrintDoc.PrinterSettings.FromPage;
            pageno = pageno == 0 ? 1 : pageno;
            to = GlobalPrintDoc.PrinterSettings.ToPage;
        }

        public void ShowPrintWin()
        {
            // Exceptions from the dialog or from printing are swallowed here. Cancelling prints
            // nothing.
            try
            {
                printDialog.Document = GlobalPrintDoc;
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    SetPrintFromPageAndTo();
                    GlobalPrintDoc.Print();
                }
            }
            catch
            { }
        }
        public static String GetAllPrinter() {
            List<String> li = new List<string>();
            String wJson = "";

            // If enumeration throws, the names gathered so far are still serialized, which may be
            // an empty list.
            try
            {
                foreach (String fPrinterName in PrinterSettings.InstalledPrinters)
                {
                    li.Add(fPrinterName);
                }
            }
            catch {}
            var m = new { printers = li };
            wJson = JsonHelper.SerializeObject(m);
            return wJson;
        }
        public void PrintFile(string printerName)
        {
            // An empty name leaves PrinterSettings.PrinterName as it is. That is the system
            // default unless an earlier PrintFile call or the dialog changed it. Unlike
            // ShowPrintWin, exceptions reach the caller.
            if (String.IsNullOrEmpty(printerName))
            {
                // 使用系统的默认值
                SetPrintFromPageAndTo();
                GlobalPrintDoc.Print();
                return;
            }
            GlobalPrintDoc.PrinterSettings.PrinterName = printerName;
            SetPrintFromPageAndTo();
            GlobalPrintDoc.Print();
        }


        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar 
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.GlobalPrintDoc = new PrintDocument();

            printDialog.AllowCurrentPage = true;
            printDialog.AllowSomePages = true;

            GlobalPrintDoc.PrintPage += new PrintPageEventHandler(pd_PrintPage);
        }

        #endregion

    }
}
