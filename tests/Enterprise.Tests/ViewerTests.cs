using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrimeTor.UI;
using BrimeTor.UI.ImageProduct;
using BrimeTor.UI.PdfViewer;
using iTextSharp.text.pdf;
using Xunit;
using Document = iTextSharp.text.Document;
using PageSize = iTextSharp.text.PageSize;
using Paragraph = iTextSharp.text.Paragraph;

namespace Enterprise.Tests
{
    /// <summary>
    /// The viewer's jobs: a page rendered and the outline read as the viewer does it (PdfParseHelper and
    /// PDFRenderer over the MupdfLib renderer, CreateCatalog's BuildTocXmlDocument and Bookmarks), and a PDF
    /// opened through the NewForm ActiveX control hosted in a Form, as Internet Explorer hosts it.
    /// </summary>
    public class ViewerTests
    {
        /// <summary>
        /// Two 612×792 pages; page 2 has a red box 200×100 pt whose top left corner is 100 pt from the left
        /// and 150 pt from the top; bookmarks "Chapter One" and "Chapter Two &amp; More" go to pages 1 and 2.
        /// </summary>
        static string MakePdf(string folder)
        {
            string file = Path.Combine(folder, "two-pages.pdf");
            using (var fs = new FileStream(file, FileMode.Create))
            {
                var doc = new Document(PageSize.Letter);
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph("Page one"));
                doc.NewPage();
                doc.Add(new Paragraph("Page two"));
                PdfContentByte cb = writer.DirectContent;
                cb.SetColorFill(new iTextSharp.text.BaseColor(255, 0, 0));
                cb.Rectangle(100, 792 - 250, 200, 100);
                cb.Fill();
                new PdfOutline(cb.RootOutline, PdfAction.GotoLocalPage(1, new PdfDestination(PdfDestination.FIT), writer), "Chapter One");
                new PdfOutline(cb.RootOutline, PdfAction.GotoLocalPage(2, new PdfDestination(PdfDestination.FIT), writer), "Chapter Two & More");
                doc.Close();
            }
            return file;
        }

        static bool IsRed(Color c) => c.R > 200 && c.G < 60 && c.B < 60;

        static bool IsWhite(Color c) => c.R > 240 && c.G > 240 && c.B > 240;

        [Fact]
        public void RendersPage2WithItsBoxAndReadsBothBookmarks()
        {
            string pdf = MakePdf(TestEnvironment.NewFolder("viewer"));
            using (new PdfViewControl()) // the viewer makes its Bookmarks panel, as NewForm does
            {
                PDFRenderer.Close();
                try
                {
                    Assert.Equal(2, PdfParseHelper.GetPDFPageCount(pdf, ""));
                    Assert.Equal(new[] { new Size(612, 792), new Size(612, 792) }, PdfParseHelper.GetPDFPageSizes(pdf, "", 2));
                    using (var page = (Bitmap)PdfParseHelper.GetPageFromPDF(pdf, 2, 144f, "", 1))
                    {
                        // at 144 dpi a point is 2 pixels: the box covers x 200..600, y 300..500
                        Assert.Equal(new Size(1224, 1584), page.Size);
                        Assert.True(IsRed(page.GetPixel(205, 305)) && IsRed(page.GetPixel(595, 495)));
                        Assert.True(IsWhite(page.GetPixel(195, 400)) && IsWhite(page.GetPixel(605, 400)));
                        Assert.True(IsWhite(page.GetPixel(400, 295)) && IsWhite(page.GetPixel(400, 505)));
                    }

                    // as the viewer's CreateCatalog does
                    Assert.True(PDFRenderer.BuildTocXmlDocument(""));
                    Bookmarks.Instance.InitBookmarks(false);
                    Assert.Equal(new Dictionary<string, string> { { "Chapter One", "1" }, { "Chapter Two & More", "2" } }, Bookmarks.mapBookMark);
                }
                finally
                {
                    PDFRenderer.Close();
                }
            }
        }

        [Fact]
        public void NewFormHostedInAFormOpensAPdfAndCountsItsPages()
        {
            string pdf = MakePdf(TestEnvironment.NewFolder("newform"));
            using (var host = new Form { ClientSize = new Size(1000, 720) })
            {
                var control = new NewForm { Dock = DockStyle.Fill };
                host.Controls.Add(control);
                host.Show();
                Application.DoEvents();

                Assert.Equal(0, control.OpenFile(pdf));
                DateTime until = DateTime.Now.AddSeconds(15);
                while (!control.IsFileOpenFinish() && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal(2, control.GetFilePages());
                Assert.True(control.CloseFile());
            }
        }
    }
}
