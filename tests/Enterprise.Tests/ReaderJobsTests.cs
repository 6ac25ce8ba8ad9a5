using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI;
using BrimeTor.UI.CustomControl;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using BrimeTor.Verifier;
using Enterprise.Tests.TestData;
using iTextSharp.text.pdf;
using Xunit;
using Document = iTextSharp.text.Document;
using PageSize = iTextSharp.text.PageSize;
using Rectangle = iTextSharp.text.Rectangle;

namespace Enterprise.Tests
{
    /// <summary>
    /// The reader's jobs through the NewForm ActiveX control's own public methods, as Internet Explorer calls
    /// them on the control hosted in a page: opening from a buffer and from Base64, paging, zoom and rotation,
    /// save as, signing by keyword, by a blank field and with a stamp made from text (software token), removing
    /// the last signature, ComApi's data methods, and the detail dialogs built without being shown modally.
    /// </summary>
    public class ReaderJobsTests : IDisposable
    {
        const string Keyword = "签章处";
        static readonly Lazy<string> Token = new Lazy<string>(() => TestTokenMaker.Make(TestEnvironment.NewFolder("jobs-token")));

        /// <summary>NewForm in a Form as IE hosts it. A timer closes any modal box a failing path opens (which
        /// would hang the run under Xvfb) and the test then fails with its caption.</summary>
        internal sealed class Host : IDisposable
        {
            readonly Form form = new Form { ClientSize = new Size(1000, 720) };
            readonly Timer guard = new Timer { Interval = 200 };
            public readonly List<string> Boxes = new List<string>();
            /// <summary>The PINs the user types into the key's login (StampLogin), one each time it shows.</summary>
            public readonly Queue<string> Pins = new Queue<string>();
            public readonly NewForm Control = new NewForm { Dock = DockStyle.Fill };

            public Host()
            {
                form.Controls.Add(Control);
                guard.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o != form && o.Modal);
                    if (f is StampLogin && Pins.Count > 0)
                    {
                        Field<TextBox>(f, "txtPin").Text = Pins.Dequeue();
                        f.BeginInvoke((Action)Field<Button>(f, "buttonOK").PerformClick); // after this tick: a box it opens needs the timer
                    }
                    else if (f != null)
                    {
                        Boxes.Add(f.GetType().Name + ": " + f.Text + f.GetType().GetField("msgbox_text", Private)?.GetValue(f));
                        f.Close();
                    }
                };
                guard.Start();
                form.Show();
                Application.DoEvents();
            }

            /// <summary>Runs an open call and waits, pumping messages, until the viewer has read and verified the
            /// document (its background workers done and their results handed to the UI thread).</summary>
            public int Open(Func<NewForm, int> open)
            {
                int ret = open(Control);
                PdfViewControl viewer = PdfViewControl.Instance;
                DateTime until = DateTime.Now.AddSeconds(15);
                while (!(viewer.IsWorkerFinish() && viewer.IsWorkerDone && Control.IsFileOpenFinish()) && DateTime.Now < until)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Application.DoEvents();
                return ret;
            }

            /// <summary>Pumps messages until the condition holds (at most 15 s), as the UI thread does while
            /// a background worker signs.</summary>
            public void Until(Func<bool> done)
            {
                for (DateTime until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until; System.Threading.Thread.Sleep(20))
                {
                    Application.DoEvents();
                }
            }

            /// <summary>The token's first stamp put on the open document, as picking it in the stamp list does
            /// (AppendStamp); the cursor then carries it until a click on a page places it.</summary>
            public StampPDU AppendTokenStamp()
            {
                TokenInfo token = StampReader.GetTokenInfo();
                PdfViewControl.CurrentTokenInfo = token;
                PdfViewControl.Instance.AppendStamp(token, StampReader.GetStamps(AppPreferences.Instance.StampType, true)[0]);
                return BookContainer.DocumentPDU.StampPDU;
            }

            public void Dispose()
            {
                Control.CloseFile();
                guard.Stop();
                form.Dispose();
                Assert.Empty(Boxes);
            }
        }

        /// <summary>Three A4 pages; the keyword is on pages 2 and 3.</summary>
        static string MakePdf(string name = "doc.pdf")
        {
            string path = Path.Combine(TestEnvironment.NewFolder("jobs"), name);
            using (var fs = File.Create(path))
            {
                var doc = new Document(PageSize.A4);
                PdfWriter w = PdfWriter.GetInstance(doc, fs);
                doc.Open();
                BaseFont bf = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
                for (int page = 1; page <= 3; page++)
                {
                    if (page > 1)
                    {
                        doc.NewPage();
                    }
                    PdfContentByte cb = w.DirectContent;
                    cb.BeginText();
                    cb.SetFontAndSize(bf, 14);
                    cb.SetTextMatrix(150, 400);
                    cb.ShowText(page == 1 ? "合同首页" : "甲方" + Keyword);
                    cb.EndText();
                }
                doc.Close();
            }
            return path;
        }

        /// <summary>Points the settings at the test token, as a run with CertType OBVAVAN does.</summary>
        static X509Certificate2 UseToken()
        {
            TestEnvironment.UseToken(Token.Value);
            return new X509Certificate2(File.ReadAllBytes(Path.Combine(Token.Value, TestTokenMaker.RsaContainer + ".cer")));
        }

        public void Dispose()
        {
            TokenReader.LoginOut();
            StampReader.ClearStampList();
            UserInfo.SetUserCert(null);
        }

        static List<VerifySignObject> Verify(string pdf) => iTextSharpUtil.GetVerifySignObjectFromPDF(pdf, "");

        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

        /// <summary>A control of a form or dialog, as a user reaches it on screen.</summary>
        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, Private).GetValue(form);

        [Fact]
        public void OpensFromABufferAndFromBase64AndCountsThePages()
        {
            _ = TestEnvironment.Root;
            byte[] data = File.ReadAllBytes(MakePdf());
            using (var host = new Host())
            {
                Assert.Equal(0, host.Open(c => c.OpenBuff(data)));
                Assert.Equal(3, host.Control.GetFilePages());
                Assert.Equal(Convert.ToBase64String(data), host.Control.GetPDFContent());
                Assert.True(host.Control.CloseFile());
                Assert.Equal(0, host.Control.GetFilePages());

                Assert.Equal(0, host.Open(c => c.OpenFileFromBase64(Convert.ToBase64String(data))));
                Assert.Equal(3, host.Control.GetFilePages());
                Assert.Equal(-1, host.Control.OpenFileFromBase64("not base64!"));

                Assert.Equal(0, host.Open(c => c.OpenFileByType(MakePdf("typed.pdf"), ".pdf")));
                Assert.Equal(3, host.Control.GetFilePages());

                // a file dropped on the viewer that is gone by then opens nothing and leaves nothing there (DragDrop's open)
                string missing = Path.Combine(TestEnvironment.NewFolder("missing"), "none.pdf");
                PdfViewControl.Instance.DirectOpenFile(missing);
                Assert.False(File.Exists(missing));
                host.Boxes.Clear();
            }
        }

        /// <summary>OpenFile with a URL downloads the document in the background and opens the copy: with UseCookie
        /// (as the shipped settings have it) straight from the URL, without it through the upload service's download
        /// half (the stand-in servers). UploadFile hands the open file to that service, which posts it to the URL
        /// (AfterUploadFile) or answers the error the viewer shows.</summary>
        [Fact]
        public void OpensADocumentFromAUrlAndUploadsIt()
        {
            _ = TestEnvironment.Root;
            byte[] data = File.ReadAllBytes(MakePdf());
            var received = new List<byte[]>();
            string url = "http://127.0.0.1:" + (22000 + new Random().Next(2000)) + "/";
            var listener = Receiver(url, data, received);
            try
            {
                using (new StandInServersFixture())
                using (var host = new Host())
                {
                    foreach (bool useCookie in new[] { true, false })
                    {
                        AppPreferences.Instance.UseCookie = useCookie;
                        host.Control.CloseFile();
                        Assert.Equal(0, host.Control.OpenFile(url + "doc.pdf"));
                        host.Until(() => host.Control.GetFilePages() == 3);
                        Assert.Equal(3, host.Control.GetFilePages());
                    }
                    // a download the service could not save (no such folder) is reported, not opened
                    host.Control.OpenAndSaveFile(url + "doc.pdf", Path.Combine(TestEnvironment.NewFolder("down"), "2021", "doc.pdf"));
                    host.Until(() => host.Boxes.Count > 0);
                    Assert.Contains("文件打开失败", Assert.Single(host.Boxes));
                    host.Boxes.Clear();
                    received.Clear();
                    string uploaded = null;
                    host.Control.AfterUploadFile += r => uploaded = r;
                    Assert.Equal("1", host.Control.UploadFile(url + "upload", "up.pdf"));
                    host.Until(() => uploaded != null);
                    Assert.Contains("同步化成功", uploaded);
                    string posted = Encoding.GetEncoding("ISO-8859-1").GetString(Assert.Single(received));
                    Assert.Contains("upload_key", posted);
                    Assert.Contains(Encoding.GetEncoding("ISO-8859-1").GetString(data), posted);

                    host.Control.UploadFile("http://127.0.0.1:1/", "up.pdf");
                    host.Until(() => host.Boxes.Count > 0);
                    Assert.Contains("Connection refused", Assert.Single(host.Boxes));
                    host.Boxes.Clear();
                }
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void GotoPageZoomAndRotateMoveTheView()
        {
            _ = TestEnvironment.Root;
            using (var host = new Host())
            {
                Assert.False(host.Control.GotoPage(2)); // nothing open
                Assert.Equal(0, host.Open(c => c.OpenFile(MakePdf())));

                Assert.True(host.Control.GotoPage(3));
                Assert.Equal(3, host.Control.GetCurrentPage());
                host.Control.GotoPage(9); // out of range: ignored
                Assert.Equal(3, host.Control.GetCurrentPage());

                Assert.True(host.Control.SetZoomLevel(1.5f));
                Assert.Equal(1.5f, PdfViewControl.Instance.Current_ZoomLevel);
                PdfViewControl.Instance.GotoPrePage(); // the toolbar's previous page
                Assert.Equal(2, host.Control.GetCurrentPage());
                Assert.Equal(10, BookView.Instance[1].Top); // the view moved to it, drawn at the new zoom
                Assert.Equal((int)Math.Round(BookView.Instance[1].PDU.PageHeight * 1.5f), BookView.Instance[1].Height);
                // and shown on the screen, not left blank grey (at 1.5 the page image is as large as the page)
                Func<int> shown = () => { using (var b = new Bitmap(1, 1)) { using (Graphics g = Graphics.FromImage(b)) g.CopyFromScreen(BookView.Instance[1].PointToScreen(new Point(20, 20)), Point.Empty, b.Size); return b.GetPixel(0, 0).ToArgb(); } };
                host.Until(() => shown() == Color.White.ToArgb());
                Assert.Equal(Color.White.ToArgb(), shown());
                Assert.True(host.Control.SetZoomLevel(9f));
                Assert.Equal(3.0f, PdfViewControl.Instance.Current_ZoomLevel);

                PageView page3 = BookView.Instance[2];
                Assert.True(page3.Height > page3.Width); // A4 upright
                Assert.True(host.Control.Rotate("Right"));
                Assert.Equal(90, MainForm.RotaDegree);
                Assert.True(page3.Width > page3.Height); // the shown page turned
                Assert.True(host.Control.Rotate("left"));
                Assert.True(host.Control.Rotate("left"));
                Assert.Equal(-90, MainForm.RotaDegree);
                Assert.False(host.Control.Rotate("up"));
            }
        }

        /// <summary>PrintFileEx prints every page of the open document on the named printer, each at its size on the sheet:
        /// the CUPS virtual printer "PDF" (cups-pdf, set up by .ci/run) writes the job as a PDF into ~/PDF.</summary>
        [Fact]
        public void PrintFileExPrintsEveryPage()
        {
            _ = TestEnvironment.Root;
            string output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (var host = new Host())
            {
                Assert.Contains("\"PDF\"", host.Control.GetAllPrinter());
                Assert.Equal(0, host.Open(c => c.OpenFile(MakePdf())));
                host.Control.PrintFileEx("PDF");
                host.Until(() => PrintedPages(output, start) == 3);
                Assert.Equal(3, PrintedPages(output, start));
                // The page is drawn at its size on the sheet, shrunk by the print scale (96%), not 2.2 times larger.
                using (var printed = UglyToad.PdfPig.PdfDocument.Open(Directory.GetFiles(output, "*.pdf").First(f => File.GetLastWriteTime(f) >= start)))
                {
                    Assert.InRange(printed.GetPage(1).GetImages().First().Bounds.Width, 500, printed.GetPage(1).Width);
                }
            }
        }

        /// <summary>The pages of a PDF written into the folder since the start (0 while none is complete).</summary>
        static int PrintedPages(string folder, DateTime start)
        {
            foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0])
            {
                try
                {
                    if (File.GetLastWriteTime(file) >= start) return new PdfReader(file).NumberOfPages;
                }
                catch (Exception) { } // still being written
            }
            return 0;
        }

        /// <summary>Ctrl+K opens the settings dialog; a time-stamp server and a font size typed there and confirmed with OK
        /// become the settings (the font as the stamp text reads it back) and are saved to data/AppPrefs.xml.</summary>
        [Fact]
        public void SettingsDialogSavesTheChangedSettings()
        {
            string file = Path.Combine(TestEnvironment.Root, "data", "AppPrefs.xml");
            string before = AppPreferences.Instance.TsaURL, fontBefore = AppPreferences.Instance.FontInfo;
            const string changed = "http://127.0.0.1:8180/tsa-from-dialog";
            var user = new Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                foreach (AppPreferencesSetupDialog dialog in Application.OpenForms.OfType<AppPreferencesSetupDialog>().ToList())
                {
                    Field<TextBox>(dialog, "tsaURLTextBox").Text = changed;
                    Field<ComboBox>(dialog, "fontSizeComboBox").Text = "14";
                    Field<Button>(dialog, "okButton").PerformClick();
                }
            };
            try
            {
                using (var control = new NewForm())
                {
                    user.Start();
                    var ctrlK = new Message();
                    Assert.True((bool)typeof(NewForm).GetMethod("ProcessCmdKey", Private).Invoke(control, new object[] { ctrlK, Keys.Control | Keys.K }));
                    user.Stop();
                }
                Assert.Equal(changed, AppPreferences.Instance.TsaURL);
                Assert.Contains("<TsaURL>" + changed + "</TsaURL>", File.ReadAllText(file));
                Assert.Equal("14", StampReader.DecodeFontInfo(AppPreferences.Instance.FontInfo)[1]);
            }
            finally
            {
                user.Stop();
                AppPreferences.Instance.TsaURL = before;
                AppPreferences.Instance.FontInfo = fontBefore;
            }
        }

        [Fact]
        public void SaveAsWritesACopyWithTheSamePages()
        {
            _ = TestEnvironment.Root;
            string target = Path.Combine(TestEnvironment.NewFolder("saveas"), "copy.pdf");
            using (var host = new Host())
            {
                Assert.Equal(-3, host.Control.SaveAs(target)); // nothing open
                Assert.Equal(0, host.Open(c => c.OpenFile(MakePdf())));
                Assert.Equal(-2, host.Control.SaveAs(""));
                Assert.Equal(0, host.Control.SaveAs(target));
                var reader = new PdfReader(target);
                Assert.Equal(3, reader.NumberOfPages);
                reader.Close();
            }
        }

        /// <summary>Saving as a zip over an existing zip and then cancelling the PIN box leaves that zip as it was.</summary>
        [Fact]
        public void ZipSaveCancelledAtThePinKeepsTheExistingZip()
        {
            _ = TestEnvironment.Root;
            string zip = Path.Combine(TestEnvironment.NewFolder("zip"), "old.zip");
            File.WriteAllText(zip, "an earlier zip");
            var user = new Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal);
                List<Control> controls = f == null ? new List<Control>() : AllControls(f).ToList();
                Button yes = f?.GetType().Name != "MessageBoxForm" ? null : controls.OfType<Button>().First(b => b.Text == "OK");
                if (f is PinForm)
                    f.Close(); // the user cancels the PIN
                else if (yes != null)
                    yes.PerformClick(); // replace the existing file: yes
                else if (f != null && f.Text == "请选择文件")
                {
                    controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = zip; // the file name
                    f.BeginInvoke((Action)controls.OfType<Button>().First(b => b.Text == "Save").PerformClick); // after this tick: the box it opens needs the timer
                }
            };
            using (var host = new Host())
            {
                Assert.Equal(0, host.Open(c => c.OpenFile(MakePdf())));
                Field<Timer>(host, "guard").Stop();
                user.Start();
                try
                {
                    PdfViewControl.Instance.SelectAndSaveAsZipFile();
                }
                finally
                {
                    user.Stop();
                }
            }
            Assert.Equal("an earlier zip", File.ReadAllText(zip));
        }

        [Fact]
        public void SignByKeyWordSignsEveryHitAndTheViewerFindsTheSignaturesValid()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                byte[] before = File.ReadAllBytes(pdf);
                Assert.Equal(-1, host.Control.SignByKeyWord(pdf, "000000", 0, Keyword));
                Assert.Equal(-6, host.Control.SignByKeyWord(pdf, TestTokenMaker.DefaultPin, 0, "无此关键字"));
                Assert.Equal(-6, host.Control.SignByKeyWord(pdf, TestTokenMaker.DefaultPin, 0, ""));
                Assert.Equal(before, File.ReadAllBytes(pdf));

                Assert.Equal(0, host.Control.SignByKeyWord(pdf, TestTokenMaker.DefaultPin, 0, Keyword));
                List<VerifySignObject> signatures = Verify(pdf);
                Assert.Equal(2, signatures.Count); // one field on each of pages 2 and 3
                Assert.All(signatures, s =>
                {
                    Assert.StartsWith(DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION, s.FieldName);
                    Assert.True(s.IsValid);
                    Assert.Equal(cert.Thumbprint, s.GetSignCert().Thumbprint);
                });

                // verified and shown as the viewer does it
                Assert.Equal(0, host.Open(c => c.OpenFile(pdf)));
                Assert.Equal(2, host.Control.GetSignatureCount());
                Assert.True(host.Control.HasSignature());
                Assert.True(host.Control.VerifySignature(1) && host.Control.VerifySignature(2));
                Assert.Contains(DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION, host.Control.GetSignatureInfo(1));
            }
        }

        [Fact]
        public void SignFileWithFieldNameSignsTheBlankField()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            var reader = new PdfReader(File.ReadAllBytes(pdf));
            using (var fs = File.Create(pdf))
            {
                var stamper = new PdfStamper(reader, fs);
                PdfFormField field = PdfFormField.CreateSignature(stamper.Writer);
                field.FieldName = "applicant";
                field.Flags = PdfAnnotation.FLAGS_PRINT;
                field.SetWidget(new Rectangle(100, 100, 250, 250), PdfAnnotation.HIGHLIGHT_INVERT);
                stamper.AddAnnotation(field, 2);
                stamper.Close();
            }

            using (var host = new Host())
            {
                Assert.False(host.Control.SignFileWithFieldName(pdf, TestTokenMaker.DefaultPin, "nosuchfield", 0));
                Assert.True(host.Control.SignFileWithFieldName(pdf, TestTokenMaker.DefaultPin, "applicant", 0));
            }
            VerifySignObject signature = Assert.Single(Verify(pdf));
            Assert.Equal("applicant", signature.FieldName);
            Assert.True(signature.IsValid);
            Assert.Equal(cert.Thumbprint, signature.GetSignCert().Thumbprint);
        }

        [Fact]
        public void SignOnEveryPageAndAsAPagingSealGivesValidSignatures()
        {
            X509Certificate2 cert = UseToken();
            string perPage = MakePdf(), paging = MakePdf("paging.pdf"), located = MakePdf("located.pdf"), onePage = TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("jobs"), "one.pdf", "one");
            using (var host = new Host())
            {
                Assert.True(host.Control.SignFileWithPosition_X(perPage, TestTokenMaker.DefaultPin, 1, 100, 100, 0, 2));
                Assert.True(host.Control.SignFileWithPosition_X(paging, TestTokenMaker.DefaultPin, 1, 100, 100, 0, 3));
                Assert.False(host.Control.SignFileWithPosition_X(onePage, TestTokenMaker.DefaultPin, 1, 100, 100, 0, 3)); // no pages to slice over
                Assert.True(host.Control.SignFileWithPosition_X(located, TestTokenMaker.DefaultPin, 1, 70, 80, 0, 4));
            }
            VerifySignObject location = Assert.Single(Verify(located));
            Assert.True(location.IsValid);
            float[] place = new PdfReader(located).AcroFields.GetFieldPositions(location.FieldName);
            Assert.Equal(new[] { 1f, 70f, PageSize.A4.Height - 80 }, new[] { place[0], place[1], place[4] }); // top-left corner at (70, 80)
            Assert.Equal(3, Verify(perPage).Count(v => v.IsValid && v.GetSignCert().Thumbprint == cert.Thumbprint));
            List<VerifySignObject> seal = Verify(paging);
            Assert.NotEmpty(seal);
            Assert.All(seal, v => Assert.True(v.IsValid));
            Assert.Empty(new PdfReader(paging).AcroFields.GetBlankSignatureNames()); // every slice signed by the seal
        }

        [Fact]
        public void SelectCertChoosesTheCertificateTheLoginSignsWith()
        {
            UseToken();
            var sm2 = new X509Certificate2(File.ReadAllBytes(Path.Combine(Token.Value, TestTokenMaker.Sm2Container + ".cer")));
            using (var host = new Host())
            {
                string[] names = host.Control.GetCertList(false).Split(new[] { "\r\n" }, StringSplitOptions.None);
                host.Control.SelectCert(names[1]);
                Assert.True(host.Control.UKeyLogin(TestTokenMaker.DefaultPin));
                Assert.Equal(sm2.Thumbprint, TokenReader.GetX509Certificate2().Thumbprint);
                Assert.Contains(TestTokenMaker.SealNamePrefix + TestTokenMaker.Sm2Container, host.Control.GetStampInfo());
            }
        }

        /// <summary>
        /// The reader's own signing: the stamp button, with no key logged in, asks the PIN (StampLogin) and picks the
        /// token's stamp; a left click on page 2 places the stamp there and PageView's worker signs the open file,
        /// which IsSigned then tells until another document is opened.
        /// </summary>
        [Fact]
        public void ClickOnAPageSignsTheStampThere()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                Assert.Equal(0, host.Open(c => c.OpenFile(pdf)));
                Assert.False(host.Control.IsSigned());
                Assert.True(host.Control.SetZoomLevel(1.4f)); // a seal whose width on the screen is no multiple of 8 still makes a cursor
                // the stamp button: no key logged in yet, so the key's login asks the PIN, then the first stamp is picked
                host.Pins.Enqueue(TestTokenMaker.DefaultPin);
                PictureBox button = Field<PictureBox>(AllControls(host.Control).OfType<StampModeControl>().First(), "picTuxing");
                typeof(Control).GetMethod("OnClick", Private).Invoke(button, new object[] { EventArgs.Empty });
                Assert.Empty(host.Pins);
                StampPDU stamp = BookContainer.DocumentPDU.StampPDU;

                PageView page = BookView.Instance[1];
                var click = Message.Create(page.Handle, 0x0201, IntPtr.Zero, new IntPtr((300 << 16) | 200)); // WM_LBUTTONDOWN at (200, 300)
                typeof(PageView).GetMethod("WndProc", Private).Invoke(page, new object[] { click });
                // the worker signs and reopens the file (IsVerifyFinish is false until then); the file is not read meanwhile
                host.Until(() => PdfViewControl.Instance.IsVerifyFinish);
                host.Open(c => 0);
                Assert.Equal(2, stamp.AtPage);
                Assert.True(host.Control.IsSigned());
                // the signed page shows the seal in its signature's box, which opens the details
                StampBox box = Assert.Single(page.Controls.OfType<StampBox>());
                Assert.Equal(Assert.Single(Verify(pdf)).FieldName, box.GetSigntureName());
                using (var shown = new Bitmap(box.Width, box.Height))
                {
                    Func<bool> red = () =>
                    {
                        using (Graphics g = Graphics.FromImage(shown)) g.CopyFromScreen(box.PointToScreen(Point.Empty), Point.Empty, box.Size);
                        return Enumerable.Range(0, box.Width * box.Height).Select(i => shown.GetPixel(i % box.Width, i / box.Width)).Any(c => c.R > 200 && c.G < 100 && c.B < 100);
                    };
                    host.Until(red);
                    Assert.True(red()); // the seal's red, on the screen
                }
                Assert.Equal(0, host.Open(c => c.OpenFile(MakePdf())));
                Assert.False(host.Control.IsSigned()); // another document opened
            }
            VerifySignObject signature = Assert.Single(Verify(pdf));
            Assert.True(signature.IsValid);
            Assert.Equal(cert.Thumbprint, signature.GetSignCert().Thumbprint);
        }

        /// <summary>The key's login before stamping: a wrong PIN is refused with the PIN error and the dialog stays;
        /// the right one answers OK and makes the key's certificate the user's.</summary>
        [Fact]
        public void StampLoginRefusesAWrongPinAndLogsInWithTheRight()
        {
            X509Certificate2 cert = UseToken();
            using (var host = new Host())
            using (var login = new StampLogin())
            {
                host.Pins.Enqueue("000000");
                host.Pins.Enqueue(TestTokenMaker.DefaultPin);
                Assert.Equal(DialogResult.OK, login.ShowDialog());
                Assert.EndsWith(ResMgr.GetString("pin_error"), Assert.Single(host.Boxes));
                host.Boxes.Clear();
            }
            Assert.Equal(cert.Thumbprint, UserInfo.cert.Thumbprint);
        }

        /// <summary>
        /// A document opened as the open button does (a buffer) and signed with the toolbar's sign button: the
        /// signing controller's path (SignerParamWindow, PdfPagesSigned, PDFSigner.ComputeHash) gives the
        /// viewer a signed buffer.
        /// </summary>
        [Fact]
        public void ToolbarSignSignsTheOpenBuffer()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                Assert.Equal(0, host.Open(c => PdfViewControl.Instance.OpenBuffer2(File.ReadAllBytes(pdf), pdf, 1, "") ? 0 : -1));
                Assert.True(host.Control.UKeyLogin(TestTokenMaker.DefaultPin));
                // a click in the stamp list that leaves no stamp selected picks none
                var list = new ListBox();
                list.Items.Add(StampReader.GetStamps(AppPreferences.Instance.StampType, true)[0]);
                typeof(PdfViewControl).GetMethod("stampList_MouseClick", Private).Invoke(PdfViewControl.Instance, new object[] { list, new MouseEventArgs(MouseButtons.Left, 1, 5, 200, 0) });
                Assert.Null(PdfViewControl.CurrentStamp);
                host.AppendTokenStamp(); // picked, not yet placed: the toolbar's delete takes it back
                Assert.True(PdfViewControl.Instance.DeleteStamp());
                Assert.Empty(BookContainer.DocumentPDU.ListStampPDU);
                host.AppendTokenStamp().AtPage = 1; // placed on page 1, as a click there does
                host.Open(c => { PdfViewControl.Instance.SignStamp(); return 0; }); // the signed buffer is reopened
                Assert.Equal(1, host.Control.GetSignatureCount());
            }
            // the signed buffer is written back over the file it was opened from
            VerifySignObject signature = Assert.Single(Verify(pdf));
            Assert.True(signature.IsValid);
            Assert.Equal(cert.Thumbprint, signature.GetSignCert().Thumbprint);
        }

        [Fact]
        public void RemoveStampTakesBackTheLastSignature()
        {
            UseToken();
            string pdf = MakePdf(), other = MakePdf("other.pdf");
            string saved = Path.Combine(Path.GetDirectoryName(pdf), "removed.pdf");
            using (var host = new Host())
            {
                foreach (string file in new[] { pdf, pdf, other, other, other })
                {
                    Assert.True(host.Control.SignFileWithPosition(file, TestTokenMaker.DefaultPin, 1, 100, 100));
                }
                Assert.Equal(2, host.Control.GetSignatureCountFromFile(pdf));
                // a file the viewer has not opened, with nothing open and then with another document open
                Assert.Equal(0, host.Control.RemoveStamp(other, TestTokenMaker.DefaultPin, saved));
                Assert.Equal(0, host.Open(c => c.OpenFile(pdf)));
                Assert.Equal(0, host.Control.RemoveStamp(other, TestTokenMaker.DefaultPin, saved));
                Assert.True(Assert.Single(Verify(other)).IsValid);

                // the viewer verifies the signed file, then the page asks to take back its last signature
                Assert.Equal(-3, host.Control.RemoveStamp(pdf, "000000", saved));
                Assert.Equal(0, host.Control.RemoveStamp(pdf, TestTokenMaker.DefaultPin, saved));
                Assert.Equal(1, host.Control.GetSignatureCountFromFile(pdf));
            }
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(saved));
            Assert.True(Assert.Single(Verify(pdf)).IsValid);
        }

        /// <summary>The signature list's row menu: a right click on the last signature's row opens it (it did not come up
        /// under Mono) and its delete item takes the signature out of the file.</summary>
        [Fact]
        public void SignatureListMenuDeletesTheLastSignature()
        {
            UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                Assert.True(host.Control.SignFileWithPosition(pdf, TestTokenMaker.DefaultPin, 1, 100, 100));
                Assert.Equal(0, host.Open(c => c.OpenFile(pdf)));
                TreeView list = Field<TreeView>(VerifySign.Instance, "tvVerify");
                ContextMenuStrip menu = list.Nodes[0].ContextMenuStrip;
                Assert.False(menu.Visible); // one shown before any click stays beneath the window
                Point row = list.PointToScreen(list.Nodes[0].Bounds.Location + new Size(5, 5));
                var rightClick = Message.Create(list.Handle, 0x007B, list.Handle, new IntPtr((row.Y << 16) | row.X)); // WM_CONTEXTMENU
                typeof(TreeView).GetMethod("WndProc", Private).Invoke(list, new object[] { rightClick });
                Assert.True(menu.Visible);
                host.Open(c => { menu.Items[0].PerformClick(); return 0; });
            }
            Assert.Empty(Verify(pdf));
        }

        [Fact]
        public void StampMadeFromTextSignsByPosition()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                Assert.True(host.Control.UKeyLogin(TestTokenMaker.DefaultPin));
                string id = host.Control.CreateStamp("合同专用章");
                OBVAVANStamp stamp = StampReader.GetExternStamp(id);
                Assert.Equal("合同专用章", stamp.Name);
                using (var image = new Bitmap(new MemoryStream(stamp.ImageBinary)))
                {
                    Assert.True(image.Width > image.Height && image.Height > 0);
                }

                Assert.True(host.Control.SignFileByPosition_A(pdf, TestTokenMaker.DefaultPin, 1, 100, 100, id, 1));
            }
            VerifySignObject signature = Assert.Single(Verify(pdf));
            Assert.True(signature.IsValid);
            Assert.Equal(cert.Thumbprint, signature.GetSignCert().Thumbprint);
        }

        [Fact]
        public void AddQRCodePutsTheCodeAtTheGivenShareOfThePage()
        {
            string pdf = TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("jobs"), "qr.pdf", "QR");
            using (var host = new Host())
            {
                Assert.Equal(0, host.Control.AddQRCode(pdf, "hello", new List<int> { 1 }, 0.5f, 0.5f, 1.5f, 2));
            }
            // the image is drawn as "w 0 0 h x y cm": x and y half of the A4 page (595 x 842)
            string content = Encoding.ASCII.GetString(new PdfReader(pdf).GetPageContent(1));
            Assert.Matches(@" 297\.5 421 cm /", content);
        }

        /// <summary>Turning the stamp picked in the stamp list turns its picture with its size, and the size fields
        /// show the turned size, which placing the stamp (OK) takes over.</summary>
        [Fact]
        public void StampListTurnsTheStampsPictureWithItsSize()
        {
            _ = TestEnvironment.Root;
            var stamp = new OBVAVANStamp("turn", "seal", 40f, 20f, ImageUtil.ImageToBytes(new Bitmap(80, 40)), DateTime.Now, DateTime.Now);
            using (var list = new StampListControl())
            {
                list.SetStampData(new List<OBVAVANStamp> { stamp }, "");
                typeof(StampListControl).GetMethod("btnModifyXY_Click", Private).Invoke(list, new object[] { null, EventArgs.Empty });
                typeof(StampListControl).GetMethod("ModifyStampInfo", Private).Invoke(list, new object[] { stamp });
            }
            Assert.Equal((20f, 40f), (stamp.Width, stamp.Height));
            using (var image = new Bitmap(new MemoryStream(stamp.ImageBinary)))
            {
                Assert.Equal((40, 80), (image.Width, image.Height));
            }
            // the size fields of the stamp's settings take an edit after they got their "mm" on leaving them
            using (var setup = new StampSetupControl(true))
            {
                setup.RefreshStampInfo(stamp);
                Field<TextBox>(setup, "tx_stampWidth").Text = "20mm";
                Field<TextBox>(setup, "tx_stampWidth").Text = "30mm";
                Field<TextBox>(setup, "tx_stampheight").Text = "50mm";
            }
            Assert.Equal((30f, 50f), (stamp.Width, stamp.Height));
            // with the seals' transparency on, turning a seal twice leaves it as transparent as one turn does
            var opaque = new Bitmap(8, 4);
            using (var g = Graphics.FromImage(opaque)) g.Clear(Color.Red);
            stamp = new OBVAVANStamp("alpha", "seal", 40f, 20f, ImageUtil.ImageToBytes(opaque), DateTime.Now, DateTime.Now);
            var prefs = AppPreferences.Instance;
            var saved = (prefs.UseAlphaStamp, prefs.AlphaStamp);
            (prefs.UseAlphaStamp, prefs.AlphaStamp) = (true, 0.5f);
            try
            {
                using (var list = new StampListControl())
                {
                    list.SetStampData(new List<OBVAVANStamp> { stamp }, "");
                    for (int turn = 0; turn < 2; turn++)
                        typeof(StampListControl).GetMethod("btnModifyXY_Click", Private).Invoke(list, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                (prefs.UseAlphaStamp, prefs.AlphaStamp) = saved;
            }
            using (var image = new Bitmap(new MemoryStream(stamp.ImageBinary)))
            {
                Assert.InRange(image.GetPixel(1, 1).A, 120, 135);
            }
        }

        /// <summary>The watermark dialog with its "Current Page" choice marks the page the viewer shows and no other.</summary>
        [Fact]
        public void WaterMaskDialogMarksOnlyTheCurrentPage()
        {
            string fonts = TestEnvironment.NewFolder("fontsdb"), dir = Path.GetDirectoryName(typeof(ReaderJobsTests).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("bash", $"\"{dir}/stubs/fontsdb/make-fontsdb.sh\" \"{fonts}\"") { UseShellExecute = false }).WaitForExit();
            File.Copy(Path.Combine(fonts, "fontsdb.dll"), AppPreferences.ProgramFileDir + "fontsdb.dll", true);
            string pdf = MakePdf();
            Func<int, int> length = page => { var r = new PdfReader(File.ReadAllBytes(pdf)); int n = r.GetPageContent(page).Length; r.Close(); return n; };
            int[] before = { length(1), length(2), length(3) };
            using (var host = new Host())
            {
                Assert.Equal(0, host.Open(c => c.OpenFile(pdf)));
                Assert.True(host.Control.GotoPage(2));
                using (var dialog = new WaterMaskForm())
                {
                    Field<TextBox>(dialog, "tbColor").Text = "CONFIDENTIAL";
                    typeof(WaterMaskForm).GetMethod("btnSeal_OnClick", Private).Invoke(dialog, new object[] { null, EventArgs.Empty });
                }
            }
            Assert.Equal(before[0], length(1));
            Assert.True(length(2) > before[1]);
            Assert.Equal(before[2], length(3));
        }

        [Fact]
        public void ComApiGivesTheTokensCertificateItsSignatureOverDataAndItsStamps()
        {
            X509Certificate2 cert = UseToken();
            using (var api = new ComApi())
            {
                Assert.Equal("", api.GetCertData("000000"));
                Assert.Equal(Convert.ToBase64String(cert.RawData), api.GetCertData(TestTokenMaker.DefaultPin));

                byte[] data = Encoding.UTF8.GetBytes("data signed through ComApi");
                string signature = api.GetSignData(TestTokenMaker.DefaultPin, Convert.ToBase64String(data));
                Assert.True(VerifySigner.VerifySignValue(cert, data, signature));
                Assert.False(VerifySigner.VerifySignValue(cert, Encoding.UTF8.GetBytes("other"), signature));

                string[] stamp = api.GetStampData(TestTokenMaker.DefaultPin).Split('|');
                Assert.Equal("1." + TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, stamp[0]);
                Assert.Equal(4, stamp.Length);
            }
        }

        /// <summary>
        /// ComApi.BatchESign as a user answers its dialog: the PIN typed into the PIN box, then OK once the token's stamps
        /// are listed; each listed file is signed at each of its locations into the temp folder, which the answer names.
        /// </summary>
        [Fact]
        public void ComApiBatchSignSignsEachFileAtItsLocations()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf("batch.pdf");
            var user = new Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f is PinForm)
                    {
                        Field<TextBox>(f, "txtPin").Text = TestTokenMaker.DefaultPin;
                        f.BeginInvoke((Action)Field<Button>(f, "buttonOK").PerformClick); // after this tick: a box it opens needs the timer
                    }
                    else if (f is BatchSignControl && Field<Control>(f, "dropStamp").Text != "")
                    {
                        Field<Button>(f, "btnOK").PerformClick();
                    }
                }
            };
            string json = JsonHelper.SerializeObject(new { Mode = 0, useTsa = false, InputFileList = new[] { new { InputFilePath = pdf, Password = "",
                ListLocation = new[] { new { PageIdx = 1, x = 100, y = 100 }, new { PageIdx = 2, x = 200, y = 200 } } } } });
            user.Start();
            Newtonsoft.Json.Linq.JObject result;
            try
            {
                result = Newtonsoft.Json.Linq.JObject.Parse(new ComApi().BatchESign(json));
            }
            finally
            {
                user.Stop();
            }
            Assert.Equal(0, (int)result["Code"]);
            string signed = (string)Assert.Single(result["OutputFileList"])["OutputFilePath"];
            Assert.Equal(2, Verify(signed).Count(v => v.IsValid && v.GetSignCert().Thumbprint == cert.Thumbprint));
        }

        /// <summary>A mistyped PIN in BatchESign's PIN box keeps the box open (after the token's message) for the right one,
        /// and the batch then signs.</summary>
        [Fact]
        public void ComApiBatchSignAsksAgainAfterAWrongPin()
        {
            UseToken();
            string pdf = MakePdf("batch-retry.pdf");
            var pins = new Queue<string>(new[] { "000000", TestTokenMaker.DefaultPin });
            var user = new Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"); // the token's wrong-PIN message
                PinForm pinForm = forms.OfType<PinForm>().FirstOrDefault();
                BatchSignControl batch = forms.OfType<BatchSignControl>().FirstOrDefault();
                if (box != null)
                    box.Close();
                else if (pinForm != null && pins.Count > 0)
                {
                    Field<TextBox>(pinForm, "txtPin").Text = pins.Dequeue();
                    pinForm.BeginInvoke((Action)Field<Button>(pinForm, "buttonOK").PerformClick);
                }
                else if (pinForm == null && batch != null && Field<Control>(batch, "dropStamp").Text != "")
                    Field<Button>(batch, "btnOK").PerformClick();
            };
            string json = JsonHelper.SerializeObject(new { Mode = 0, useTsa = false, InputFileList = new[] { new { InputFilePath = pdf, Password = "",
                ListLocation = new[] { new { PageIdx = 1, x = 100, y = 100 } } } } });
            user.Start();
            try
            {
                Assert.Equal(0, (int)Newtonsoft.Json.Linq.JObject.Parse(new ComApi().BatchESign(json))["Code"]);
            }
            finally
            {
                user.Stop();
            }
        }

        /// <summary>ComApi.BatchUpload posts each listed file (multipart, field fileData, named by the extension and
        /// the file's name) to the upload path; a file the server answers "true" for counts as uploaded, a missing
        /// file as failed, so the batch is partial.</summary>
        [Fact]
        public void ComApiBatchUploadPostsEachFile()
        {
            _ = TestEnvironment.Root;
            byte[] pdf = File.ReadAllBytes(MakePdf());
            string file = Path.Combine(TestEnvironment.NewFolder("upload"), "doc.pdf");
            File.WriteAllBytes(file, pdf);
            var received = new List<byte[]>();
            string url = "http://127.0.0.1:" + (20000 + new Random().Next(2000)) + "/upload/";
            var listener = Receiver(url, Encoding.UTF8.GetBytes("\"true\""), received);
            try
            {
                string json = JsonHelper.SerializeObject(new { UploadPath = url, Extension = "signed_", UploadFileList = new[] { file, file + ".missing" } });
                var result = Newtonsoft.Json.Linq.JObject.Parse(new ComApi().BatchUpload(json));
                Assert.Equal(-1, (int)result["Code"]);
                Assert.Equal(new[] { 0, -1 }, result["UploadFileList"].Select(f => (int)f["Result"]).ToArray());
                Assert.Equal("signed_doc.pdf", (string)result["UploadFileList"][0]["FilePath"]); // saved under its name, not its path
                string posted = Encoding.GetEncoding("ISO-8859-1").GetString(Assert.Single(received));
                Assert.Contains("name=\"fileData\"", posted);
                Assert.Contains(Encoding.GetEncoding("ISO-8859-1").GetString(pdf), posted);
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void DetailDialogsBuildForASignatureWithoutBeingShown()
        {
            X509Certificate2 cert = UseToken();
            string pdf = MakePdf();
            using (var host = new Host())
            {
                Assert.True(host.Control.SignFileWithPosition(pdf, TestTokenMaker.DefaultPin, 1, 100, 100));
            }
            VerifySignObject signature = Assert.Single(Verify(pdf));

            using (var detail = new VerifyDetailForm(signature.GetSignCert()))
            {
                detail.SetVerifyObj(signature);
                Assert.Contains(AllControls(detail).OfType<ListView>().Single().Items.Cast<ListViewItem>(),
                    item => item.SubItems.Count > 1 && item.SubItems[1].Text == signature.FieldName);
            }
            using (var chain = new CertChainForm(cert))
            {
                TreeView tree = AllControls(chain).OfType<TreeView>().First();
                Assert.NotEqual(0, tree.Nodes.Count);
            }
            Assert.Equal("2048位", new VerifySignObject.CertificateVo(cert).keySize);
            // a stamp's details name a signer whose certificate has no common name by its organisation
            var key = TestTokenMaker.RsaKey();
            var orgOnly = TestTokenMaker.Issue("O=Org Seal", key.Public, null, key.Private, "SHA256WITHRSA", DateTime.Today, DateTime.Today.AddDays(1), true);
            var signer = new iTextSharp.text.pdf.security.PdfPKCS7(key.Private, new[] { orgOnly }, "SHA256", false);
            byte[] digest = new byte[32];
            byte[] attributes = signer.getAuthenticatedAttributeBytes(digest, DateTime.Now, null, null, iTextSharp.text.pdf.security.CryptoStandard.CMS);
            signer.Update(attributes, 0, attributes.Length);
            var stampSignature = new iTextSharp.text.pdf.security.PdfPKCS7(signer.GetEncodedPKCS7(digest, DateTime.Now, null, null, null, iTextSharp.text.pdf.security.CryptoStandard.CMS), PdfName.ADBE_PKCS7_DETACHED);
            var details = typeof(VerifySignObject).Assembly.GetType("BrimeTor.Verifier.PKCS7Verifier").GetMethod("GetVerifyObjByPkcs7"); // StampBox's details
            Assert.Equal("Org Seal", ((VerifySignObject)details.Invoke(null, new object[] { stampSignature })).SignCertificateName);
            Assert.Contains(signature.FieldName, TrustWebPdfUtil.OpenFileByID(pdf, ".pdf", "")); // a local file, not a download
            string mode = AppPreferences.Instance.VerifyMode;
            AppPreferences.Instance.VerifyMode = "AATL"; // trusted chains only: the token's CA is in no trust list
            try
            {
                Assert.Equal("证书链不可信。", Assert.Single(Verify(pdf)).Reason);
            }
            finally
            {
                AppPreferences.Instance.VerifyMode = mode;
            }
        }

        /// <summary>The trust list trusts a certificate that one of its CAs signed and not one that only carries the CA's
        /// name; the certificate dialog's chain checks and the verifier's chain list follow it.</summary>
        [Fact]
        public void TrustListTrustsOnlyWhatItsCertificatesSigned()
        {
            UseToken();
            Func<string, X509Certificate2> cer = path => new X509Certificate2(File.ReadAllBytes(path));
            string ca = Path.Combine(Path.GetDirectoryName(Token.Value), "ca");
            X509Certificate2 rsaCa = cer(Path.Combine(ca, "TestCA_RSA.cer")), sm2Ca = cer(Path.Combine(ca, "TestCA_SM2.cer"));
            X509Certificate2 rsa = cer(Path.Combine(Token.Value, TestTokenMaker.RsaContainer + ".cer"));
            X509Certificate2 sm2 = cer(Path.Combine(Token.Value, TestTokenMaker.Sm2Container + ".cer"));
            var before = new List<CertInfo>(CertificateUtil.ListCertInfo);
            string configPath = CertificateUtil.ConfigPath;
            var stores = new[] { new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser), new X509Store(StoreName.Root, StoreLocation.CurrentUser) };
            foreach (X509Store store in stores) store.Open(OpenFlags.ReadWrite);
            try
            {
                CertificateUtil.ListCertInfo.Clear();
                CertificateUtil.ListCertInfo.Add(new CertInfo(true, true, rsaCa));
                CertificateUtil.ListCertInfo.Add(new CertInfo(true, true, sm2Ca));
                Assert.True(CertificateUtil.IsTrustCert(rsa));
                Assert.False(CertificateUtil.IsTrustCert(Forge(rsa, rsaCa, "SHA256WITHRSA")));
                Assert.True(CertificateUtil.VerifyCertChain_SM2(sm2));
                Assert.False(CertificateUtil.VerifyCertChain_SM2(Forge(sm2, sm2Ca, "SM3WITHSM2")));
                Assert.True(CertificateUtil.VerifyCertChain_RSA(new List<X509Certificate2> { rsa, rsaCa, rsaCa }));
                Assert.False(CertificateUtil.VerifyCertChain_RSA(new List<X509Certificate2> { rsa, sm2Ca, sm2Ca }));
                // the list holds the root alone: the chain shown is the root and the certificate
                Assert.Equal(2, new VerifySignObject.CertChainDO(rsa).listCertChain.Count);
                // a certificate carrying a trust ID (extension 1.2.156.10260.4.1.1) is known by it
                var key = TestTokenMaker.RsaKey();
                var g = new Org.BouncyCastle.X509.X509V3CertificateGenerator(
                    TestTokenMaker.Issue("CN=Trust ID", key.Public, null, key.Private, "SHA256WITHRSA", DateTime.Today, DateTime.Today.AddDays(1), true));
                g.AddExtension("1.2.156.10260.4.1.1", false, new Org.BouncyCastle.Asn1.DerOctetString(Encoding.ASCII.GetBytes("TRUSTID00000000001")));
                var withId = g.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", key.Private));
                Assert.Equal("TRUSTID00000000001", CertificateUtil.GetCertOnlyID(new X509Certificate2(withId.GetEncoded())));
                // without the trust configuration file the chain is taken from the user's CA and root stores
                CertificateUtil.ConfigPath = Path.Combine(TestEnvironment.NewFolder("noconfig"), "missing.xml");
                foreach (X509Store store in stores) store.Add(rsaCa);
                Assert.NotNull(CertificateUtil.GetCertChain2(rsa));
            }
            finally
            {
                CertificateUtil.ListCertInfo.Clear();
                CertificateUtil.ListCertInfo.AddRange(before);
                CertificateUtil.ConfigPath = configPath;
                foreach (X509Store store in stores) store.Remove(rsaCa);
            }
        }

        /// <summary>A certificate with real's subject and ca as its issuer (names and key identifier), signed by a key of
        /// its own instead of ca's.</summary>
        static X509Certificate2 Forge(X509Certificate2 real, X509Certificate2 ca, string algorithm)
        {
            var parser = new Org.BouncyCastle.X509.X509CertificateParser();
            var parsed = parser.ReadCertificate(real.RawData);
            Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair key = algorithm.EndsWith("RSA") ? TestTokenMaker.RsaKey() : TestTokenMaker.Sm2Key();
            return new X509Certificate2(TestTokenMaker.Issue(parsed.SubjectDN.ToString(), key.Public, parser.ReadCertificate(ca.RawData), key.Private,
                algorithm, parsed.NotBefore, parsed.NotAfter, false).GetEncoded());
        }

        /// <summary>A receiver on url that keeps each request's body and answers each with answer.</summary>
        static System.Net.HttpListener Receiver(string url, byte[] answer, List<byte[]> received)
        {
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (System.Net.HttpListenerException) { return; }
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    lock (received) received.Add(body.ToArray());
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
    }
}
