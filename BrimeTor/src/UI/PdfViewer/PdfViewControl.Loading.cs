/*
 * Opens, loads and saves documents for the viewer control, either from a path or from bytes held
 * in memory, and converts non-PDF picks into a temporary PDF first. Each open path calls CloseFile
 * when a document name is already held, then sets shared state (M_OriginalFileName, M_Password,
 * docData, mIsBufferMode, docDataGuid, Current_PageCount, Current_PageNum) before any page work
 * starts. IsVerifyFinish acts as a gate: most user entry points refuse to run while it is false,
 * the open paths set it to false, and the render paths here set it back to true in their finally
 * blocks. Path opens with few enough pages are rendered at once; the rest start the sign and
 * verify workers or poll them with a 200 ms timer and then call LoadStamperAfter on the UI thread.
 * Saving writes the in-memory bytes in buffer mode and copies the original file otherwise.
 */
using BrimeTor.UI.Dialog;
using BrimeTor.UI.ImageProduct;
using BrimeTor.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace BrimeTor.UI.PdfViewer
{
    public partial class PdfViewControl : UserControl
    {
        /// <summary>
        /// Lets the user pick one file, converts it to a PDF under AppPreferences.TempFolder when
        /// it is not one, reads the resulting file into memory and opens it through OpenBuffer2.
        /// The three picture boxes end in one of two states: after any failure only pictureBox1 is
        /// enabled with the close and save images greyed, and after success all three are enabled
        /// with their active images. A false result from OpenBuffer2 returns without touching them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectAndOpenBuffer()
        {
            // While a previous load is still being verified the command only shows a wait message.
            if (!IsVerifyFinish)
            {
                MessageBox.Show("文档正在初始化，请耐心等待");
                return;
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Title = "请选择文件";
            dialog.Filter = "文件类型(*.pdf;*.jpg,*.jpeg,*.gif,*.png,*.bmp,*.doc,*.docx,*.xls,*.xlsx,*.ppt,*.pptx)|*.pdf;*.jpg;*.jpeg;*.gif;*.png;*.bmp;*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx|所有文件(*.*)|*.*";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var strFileName = dialog.FileName;
                // Only non-PDF input goes through conversion; a PDF path is read directly below.
                if (FileConvertUtil.IsPdf(dialog.FileName) == false)
                {
                    // 转pdf文件
                    if (M_OriginalFileName != "")
                    {
                        CloseFile();
                    }

                    TipsBox2.Instance.ShowTipCenter("文件页数发生了变化,正在转为PDF");

                    FileInfo fi = new FileInfo(strFileName);
                    // The temp name swaps the extension for ".pdf", e.g. "report.docx" becomes
                    // "report.pdf" under the temp folder.
                    string strTempFileName = fi.Name.Replace(fi.Extension, "") + ".pdf";
                    // The folder and name are joined by plain concatenation, so TempFolder must
                    // already end with a path separator.
                    string strTempPath = AppPreferences.TempFolder + strTempFileName;
                    bool ret = FileConvertUtil.Convert2PDF(dialog.FileName, strTempPath);
                    if (ret)
                    {
                        // Both the user's file and the converted temp path are kept, and from here
                        // on the temp PDF is the file that gets read.
                        M_OtherFileName = strFileName;
                        M_TempFileName = strTempPath;
                        strFileName = strTempPath;
                        TipsBox2.Instance.HideTip();
                    }
                    else
                    {
                        // Conversion failure reports error 4006 and resets the buttons to the
                        // no-document state before returning.
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));
                        pictureBox1.Enabled = true;
                        pictureBox2.Enabled = false;
                        pictureBox3.Enabled = false;
                        pictureBox1.BackgroundImage = Properties.Resources.openfile_nav;
                        pictureBox2.BackgroundImage = Properties.Resources.closefile_nav_bg;
                        pictureBox3.BackgroundImage = Properties.Resources.btn_save_g;
                        TipsBox2.Instance.HideTip();
                        return;
                    }
                }
                try
                {
                    // The whole file is loaded into memory, so OpenBuffer2 and later saves work on
                    // this byte array rather than on the path.
                    byte[] buffer = System.IO.File.ReadAllBytes(strFileName);
                    // Buffer opens always start at page 1 with an empty password.
                    bool iRet = OpenBuffer2(buffer, strFileName, 1, "");
                    if (iRet == false)
                    {
                        return;
                    }
                }
                catch (LocalException error)
                {
                    // A LocalException is shown with its own code and logged; any other exception
                    // is mapped to code 2000 below.
                    ExceptionBox.Show(ErrorLevel.ERROR, error);
                    SystemLogger.Log("用闪电宝打开文件时", SystemLogger.LogLevel.ERROR, error);
                    pictureBox1.Enabled = true;
                    pictureBox2.Enabled = false;
                    pictureBox3.Enabled = false;
                    pictureBox1.BackgroundImage = Properties.Resources.openfile_nav;
                    pictureBox2.BackgroundImage = Properties.Resources.closefile_nav_bg;
                    pictureBox3.BackgroundImage = Properties.Resources.btn_save_g;

                    return;
                }
                catch (Exception error)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2000, "程序无法正确运行,打开文件失败"));
                    SystemLogger.Log("打开文件失败", error);
                    pictureBox1.Enabled = true;
                    pictureBox2.Enabled = false;
                    pictureBox3.Enabled = false;
                    pictureBox1.BackgroundImage = Properties.Resources.openfile_nav;
                    pictureBox2.BackgroundImage = Properties.Resources.closefile_nav_bg;
                    pictureBox3.BackgroundImage = Properties.Resources.btn_save_g;
                    return;
                }
                // Reached only when OpenBuffer2 returned true: open, close and save are all
                // enabled.
                pictureBox1.Enabled = true;
                pictureBox2.Enabled = true;
                pictureBox3.Enabled = true;
                pictureBox1.BackgroundImage = Properties.Resources.openfile_nav;
                pictureBox2.BackgroundImage = Properties.Resources.closefile_nav;
                pictureBox3.BackgroundImage = Properties.Resources.btn_save;
            }
        }

        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog is cancelled or throws, so
        /// callers must treat "" as no selection. The filter lists PDF first but also allows all
        /// files, so a non-PDF path can come back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SelectFile()
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Multiselect = false;
                dialog.Title = "请选择文件";
                dialog.Filter = "文件类型(*.pdf)|*.pdf|所有文件(*.*)|*.*";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception error)
            {
                SystemLogger.Log("用闪电宝选择文件时", error);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateTimerEvent(string strRealFileName, string strTempFileName)
        {

        }

        /// <summary>
        /// Opens a document held in memory: refuses while the gate is closed, closes any current
        /// document, clears the page views, shows the progress tip, hands the bytes to MupdfLib,
        /// stores the document state, then starts the sign and verify workers. Returns false only
        /// when the gate is closed or the setup block throws; true means the workers were started,
        /// not that rendering has finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OpenBuffer2(byte[] data, string filename, int pagenum, string password)
        {
            if (!IsVerifyFinish)
            {
                MessageBox.Show("文档正在初始化，请耐心等待");
                return false;
            }
            if (M_OriginalFileName != "")
            {
                CloseFile();
            }

            BookContainer.Instance.ClearPageViews();
            ProgressBarForm.Instance.InitTimer(100);
            ProgressBarForm.Instance.ShowTipCenter("正在加载文件......");

            // The native library receives the buffer and its full length before the page count is
            // parsed from the same bytes.
            MupdfLib.InitBuffData(data, data.Length);
            DateTime data1 = DateTime.Now;

            this.Cursor = Cursors.WaitCursor;
            try
            {
                M_OriginalFileName = filename;
                M_Password = password;
                docData = data;
                mIsBufferMode = true;
                // A fresh GUID name ending in ".pdf" is made for each open and passed with the
                // bytes to the page count parser.
                docDataGuid = Guid.NewGuid().ToString() + ".pdf";
                Current_PageCount = PdfParseHelper.GetPDFPageCount(data, docDataGuid, M_Password);
                Current_PageNum = pagenum;
                // Closing the gate here makes the other entry points refuse input until
                // IsVerifyFinish is set true again.
                IsVerifyFinish = false;
                // The signer's reader is read from the buffer, as OpenFile reads it from the file.
                BrimeTor.Signer.PDFSigner.InitPdfReader();

                PDFRenderer.BuildTocXmlDocument("");
            }
            catch
            {
                // Any failure in the setup block ends the open with error 3001 and false; fields
                // assigned before the failing step keep their new values.
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3001));
                return false;
            }
            // Reached only after setup succeeded; a worker that is already running is left alone.
            StartSignVerify();
            return true;
        }

        /// <summary>
        /// Opens a document held in memory and builds its pages on the calling thread, without the
        /// gate check, progress tip or worker start used by OpenBuffer2. Its GUID has no ".pdf"
        /// suffix. After a setup failure it returns early with error 3001, before bookmarks or page
        /// views are touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenBuffer(byte[] data, string filename, int pagenum, string password)
        {
            if (M_OriginalFileName != "")
            {
                CloseFile();
            }
            DateTime data1 = DateTime.Now;

            this.Cursor = Cursors.WaitCursor;
            try
            {
                M_OriginalFileName = filename;
                M_Password = password;
                docData = data;
                mIsBufferMode = true;
                docDataGuid = Guid.NewGuid().ToString();
                Current_PageCount = PdfParseHelper.GetPDFPageCount(data, docDataGuid, M_Password);
                Current_PageNum = pagenum;
            }
            catch
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3001));
                return;
            }

            Bookmarks.Instance.InitBookmarks(false);

            DateTime data2 = DateTime.Now;

            // Page width is 72 times the zoom level, rounded: zoom 1.25 gives 90 and zoom 0.8
            // gives 57.6, rounded to 58.
            int Width = (int)Math.Round(72 * Current_ZoomLevel, 0);

            // Order matters here: page data for every page is created first, then the page views,
            // then the stamp list is cleared and the current page is shown.
            BookContainer.DocumentPDU.InitPagePDUs(Current_PageCount, Width);

            DateTime data3 = DateTime.Now;

            BookContainer.Instance.InitPageViews();

            DateTime data4 = DateTime.Now;

            BookContainer.DocumentPDU.ListStampPDU.Clear();

            DateTime data5 = DateTime.Now;

            DisplayCurrentPage("OpenBuffer");
            DateTime data6 = DateTime.Now;

            this.Cursor = Cursors.Hand;


        }

        /// <summary>
        /// Returns true when the file cannot be opened for reading, false when it can. If the name
        /// equals the currently open document, that document is closed first, so the test sees the
        /// file after this control has let go of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsInvalidFile(string filename)
        {
            if (mOriginalFileName == filename)
            {
                CloseFile();
            }
            try
            {
                // Opening for reading (others may read too) succeeds only when no other process
                // holds the file open for writing or exclusively. A read-only file passes; a
                // missing one fails and is not created.
                System.IO.FileStream r = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The stream is closed at once; only whether it could be opened matters.
                r.Close();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Interactive open of a path: checks the gate, checks the file can be read, resolves the
        /// password, clears the signature mark, then opens at page 1 through OpenFile. Returns
        /// false when any of these checks refuses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Open(string filename)
        {
            if (!IsVerifyFinish)
            {
                MessageBox.Show("文档正在初始化，请耐心等待");
                return false;
            }
            // A failed read test is retried once after CloseFile; only a second failure is
            // reported as the file being held by other software.
            if (this.IsInvalidFile(filename))
            {
                CloseFile();
                if (this.IsInvalidFile(filename))
                {
                    MessageBox.Show("文件已经被其它软件打开,闪电宝将无法打开文件");
                    return false;
                }
            }

            var password = "";
            bool retpwd = false;
            // A true out flag is treated as a failed password check and stops the open; otherwise
            // the returned string, which may be empty, becomes the password.
            string userpwd = AuthenticatePassWordUtil.initPassWordValue(filename, out retpwd);
            if (retpwd)
            {
                MessageBox.Show("请输入正确的文件密码", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                password = userpwd;
            }
            M_SignatureMark = false;
            OpenFile(filename, 1, password);//第一次打开显示第一页
            return true;
        }

        /// <summary>
        /// Opens a document by path. The state is set with docData null and buffer mode off, so
        /// SaveAsFile later copies the file instead of writing bytes. A document whose page count
        /// is at most AppPreferences.Instance.FilePageNum is rendered at once; for example, with a
        /// setting of 50, a 30-page file renders here and a 120-page file goes to the second block.
        /// That block clears the page views, drops the current stamp unless in SignMore mode, and
        /// starts the workers or, if either is busy, a polling timer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFile(string filename, int pagenum, string password)
        {
            SystemLogger.DebugLog("开始加载文档" + System.DateTime.Now.ToString("HH:mm:ss"));
            ProgressBarForm.Instance.ShowTipCenter("正在初始化文件，请耐心等待......");
            ProgressBarForm.Instance.InitTimer(10);

            if (M_OriginalFileName != "")
            {
                CloseFile();
            }

            this.Cursor = Cursors.WaitCursor;
            BookContainer.Instance.Focus();

            try
            {
                M_OriginalFileName = filename;
                M_Password = password;
                docData = null;
                mIsBufferMode = false;
                docDataGuid = string.Empty;
                Current_PageCount = PdfParseHelper.GetPDFPageCount(filename, M_Password);
                Current_PageNum = pagenum;
                // The file size is stored in UserInfo in megabytes.
                UserInfo.CurrentFileSize = FileConvertUtil.GetFileSize(filename, "MB");
                IsVerifyFinish = false;
                UserInfo.bShowWaterMaskTip = true;

                BrimeTor.Signer.PDFSigner.InitPdfReader();

                if (Current_PageCount <= AppPreferences.Instance.FilePageNum)
                {
                    // Returning here skips the second block, so small documents start no sign or
                    // verify workers from this method.
                    MakeserOnePageRender();
                    return;
                }
            }
            catch (Exception error)
            {
                // Setup failure shows error 3001, clears the stored name, restores the hand cursor
                // and hides the progress tip, leaving the control idle.
                SystemLogger.Log("打开文件失败", error);
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3001));
                this.Cursor = Cursors.Hand;
                mOriginalFileName = "";
                ProgressBarForm.Instance.HideTip();
                return;
            }

            try
            {
                BookContainer.Instance.ClearPageViews();
                // In SignMore mode the current stamp survives the new open; in every other mode it
                // is cleared.
                if (UserInfo.SignMode != UserInfo.SignModeEnum.SignMore)
                {
                    BookContainer.DocumentPDU.StampPDU = null;
                }
                // Idle workers are started directly; busy ones are polled until both finish, after
                // which the timer calls LoadStamperAfter instead of restarting them.
                if (IsWorkerFinish())
                {
                    StartSignVerify();
                }
                else
                {
                    StartWorkerTimer();
                }
            }
            catch (Exception error)
            {
                // A failure here is only logged; the document state set above stays in place.
                SystemLogger.Log("初始化签章列表", error);
            }
        }

        /// <summary>
        /// Runs the render steps in a fixed order: page views, page load and zoom, catalog,
        /// display, finish. An exception stops the remaining steps and is only logged. The finally
        /// block reopens the gate, sets mWorkDone to 2 and hides the progress tip whether or not
        /// the steps succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MakeserOnePageRender()
        {
            try
            {
                BookContainer.Instance.ClearPageViews();
                CreatePageView();
                LoadPage();
                CreateCatalog();
                DisplayPage();
                FinishPageRender();
            }
            catch (Exception error)
            {
                SystemLogger.Log("MakeserOnePageRender", error);
            }
            finally
            {
                IsVerifyFinish = true;

                // This assignment overwrites the count that CreatePageView raised, so the value is
                // 2 after every run.
                mWorkDone = 2;
                ProgressBarForm.Instance.HideTip();
                NewForm.Instance.SetFouce();
            }
        }


        /// <summary>
        /// Same state setup as OpenFile, but the document is always rendered on the calling thread
        /// whatever its page count, no workers are started, the signer reader is not initialised
        /// and the watermark tip flag is set false. The control takes mouse capture while loading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFileSynchronous(string filename, int pagenum, string password)
        {
            SystemLogger.DebugLog("开始加载文档" + System.DateTime.Now.ToString("HH:mm:ss"));
            ProgressBarForm.Instance.ShowTipCenter("正在初始化文件，请耐心等待......");
            ProgressBarForm.Instance.InitTimer(10);

            if (M_OriginalFileName != "")
            {
                CloseFile();
            }

            this.Cursor = Cursors.WaitCursor;
            this.Focus();
            this.Capture = true;
            try
            {
                M_OriginalFileName = filename;
                M_Password = password;
                docData = null;
                mIsBufferMode = false;
                docDataGuid = string.Empty;
                Current_PageCount = PdfParseHelper.GetPDFPageCount(filename, M_Password);
                Current_PageNum = pagenum;
                IsVerifyFinish = false;
                UserInfo.bShowWaterMaskTip = false;

                MakeserOnePageRender();
            }
            catch (Exception error)
            {
                SystemLogger.Log("OpenFileSynchronous打开文件失败", error);
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3001));
                this.Cursor = Cursors.Hand;
                mOriginalFileName = "";
                return;
            }
            finally
            {
                // Runs after the catch block's return as well, so the gate reopens and the
                // progress tip is hidden even when the open failed.
                IsVerifyFinish = true;

                mWorkDone = 2;
                ProgressBarForm.Instance.HideTip();
                this.Focus();
            }
        }

        /// <summary>
        /// 创建浏览器页面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePageView()
        {
            try
            {
                // Same width rule as OpenBuffer: 72 times the zoom, rounded, e.g. zoom 1.5 gives
                // 108.
                int Width = (int)Math.Round(72 * Current_ZoomLevel, 0);

                BookContainer.DocumentPDU.InitPagePDUs(Current_PageCount, Width);
                BookContainer.DocumentPDU.ListStampPDU.Clear();
                BookContainer.Instance.CreatePageViews();
            }
            catch (Exception error)
            {
                SystemLogger.Log("创建浏览器页面", error);
            }
            finally
            {
                // Incremented atomically and even when creation failed; MakeserOnePageRender later
                // sets the counter to 2 in any case.
                Interlocked.Increment(ref mWorkDone);
            }
        }
        /// <summary>
        /// 显示制定页
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPage()
        {
            try
            {
                // The requested page is read before bookmarks and zoom fitting run, so GotoPage
                // below jumps to the page asked for at open.
                int num = Current_PageNum;
                Bookmarks.Instance.InitBookmarks(false);
                // Reopening the same source name restores the last zoom level; any other document
                // is fitted to the page at 0.80.
                if (mTempSourceName.Equals(mOriginalFileName))
                {
                    FitToScal(PdfViewControl.Instance.M_LastZoomLevel);
                }
                else
                {
                    FitToPage(0.80f);
                }

                BookContainer.Instance.InitPaveViewInfo();
                // Page 1 needs no jump; any other number is gone to after the page view info is
                // set up.
                if (num != 1)
                {
                    GotoPage(num);
                }
                // SignMore mode uses the book view cursor on the shared instance; other modes use
                // the hand cursor.
                if (UserInfo.SignMode == UserInfo.SignModeEnum.SignMore)
                {
                    PdfViewControl.Instance.Cursor = MainForm.BookViewCursor;
                }
                else
                {
                    this.Cursor = Cursors.Hand;
                }
                BookHScrollBar.Instance.RefreshBar();
                BookHScrollBar.Instance.CenterPostion();

                SystemLogger.DebugLog("显示指定页结束" + System.DateTime.Now.ToString("HH:mm:ss"));
            }
            catch (Exception error)
            {
                SystemLogger.Log("加载页面", error);
            }
            finally
            {
                // The progress tip is hidden and focus reset even when loading failed.
                ProgressBarForm.Instance.HideTip();
                NewForm.Instance.SetFouce();
            }
        }

        /// <summary>
        /// Each worker is started only when its IsBusy is false, so a call while one is running
        /// starts only the idle one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartSignVerify()
        {
            if (!this.Worker_Sign.IsBusy)
            {
                this.Worker_Sign.RunWorkerAsync();
            }
            if (!this.Worker_Verify.IsBusy)
            {
                this.Worker_Verify.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Each call creates a new repeating 200 ms timer that is held in no field; only
        /// WorkerTimer_Elapsed stops it, once both workers are idle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartWorkerTimer()
        {
            System.Timers.Timer t = new System.Timers.Timer(200);//实例化Timer类，设置间隔时间为200毫秒；   
            t.Elapsed += new System.Timers.ElapsedEventHandler(WorkerTimer_Elapsed);//到达时间的时候执行事件；   
            t.AutoReset = true;//设置是执行一次（false）还是一直执行(true)；   
            t.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件；   
            t.Start();
        }
        /// <summary>
        /// Runs on a thread pool thread, as System.Timers.Timer raises Elapsed there when no
        /// synchronizing object is set. It returns while either worker is busy; otherwise it stops
        /// the timer and runs LoadStamperAfter on the UI thread through Invoke, which waits for it
        /// to finish. Any exception, including one raised by LoadStamperAfter and passed back
        /// through Invoke, is swallowed; the timer is already stopped by then, so it does not
        /// repeat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WorkerTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Timers.Timer t;
            SystemLogger.DebugLog("WorkerTimer_Elapsed");
            try
            {
                t = (System.Timers.Timer)sender;
                if (!PdfViewControl.Instance.IsWorkerFinish())
                {
                    return;
                }
                t.Enabled = false;
                t.Stop();
                t.AutoReset = false;
                this.Invoke(new EventHandler(LoadStamperAfter));
            }
            catch { return; }
        }
        /// <summary>
        /// True only when neither the verify worker nor the sign worker is busy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsWorkerFinish()
        {
            if (!this.Worker_Verify.IsBusy && !this.Worker_Sign.IsBusy)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 次数
        /// </summary>
        /// <param name="count"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WaitForWorkerFinish(int count)
        {
            // Polls IsWorkerDone every 10 ms and gives up after count checks, so the wait is about
            // count times 10 ms; with count 3 it sleeps three times, then logs 4 and returns. If
            // IsWorkerDone is already true it returns at once. The calling thread is blocked for
            // the whole wait.
            int icount = 0;
            while (!IsWorkerDone)
            {
                icount++;
                if (icount > count)
                {
                    SystemLogger.Log("WaitForWorkerFinish" + icount);
                    return;
                }
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// 计算时间间隔
        /// </summary>
        /// <param name="add">0-1</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetTimerInterval(float add)
        {
            try
            {
                // Integer division by 100, then scaled by add only when the result is below 100:
                // 2500 pages with add 0.5 gives 25, then 12; 15000 pages gives 150 unscaled; fewer
                // than 100 pages gives 0.
                int iTest = Current_PageCount / 100;
                if (iTest < 100)
                {
                    iTest = (int)(iTest * add);
                }
                return iTest;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 浏览文件状态的手型光标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetHand()
        {
            this.Cursor = Cursors.Hand;
            BookContainer.Instance.Focus();
        }
        /// <summary>
        /// 浏览文件状态的鼠标光标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetArrow()
        {
            this.Cursor = Cursors.Arrow;
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 文件另存为
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectAndSaveAsFile()
        {
            // Saving is refused while the document is still being verified.
            if (!IsVerifyFinish)
            {
                MessageBox.Show("文档正在初始化，请耐心等待");
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "请选择文件";
            dialog.DefaultExt = ".pdf";
            dialog.Filter = "Adobe Acrobat 文件(*.pdf)|*.pdf";

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {

                // The comparison is an exact string match, so the same file written with different
                // case or path form is not caught here.
                if (dialog.FileName == M_OriginalFileName)
                {
                    MessageBox.Show("不能与原始文件名相同", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The return code is not checked; SaveAsFile shows its own failure message.
                this.SaveAsFile(dialog.FileName);

            }
        }

        /// <summary>
        /// 文件另存为压缩文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectAndSaveAsZipFile()
        {
            // The zip is built from mOriginalFileName, so the command is refused when it is null or
            // empty.
            if (String.IsNullOrEmpty(PdfViewControl.Instance.mOriginalFileName))
            {
                MessageBox.Show("没有打开的签章文件", "提示");
                return;
            }

            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "请选择文件";
                dialog.DefaultExt = ".zip";
                dialog.Filter = "压缩文件(*.zip)|*.zip";

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {

                    if (dialog.FileName == M_OriginalFileName)
                    {
                        MessageBox.Show("不能与原始文件名相同", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // The zip is only written after the PIN dialog returns OK. Cancelling leaves
                    // an existing target as it was.
                    PinForm form = new PinForm("验证PIN码进行压缩文件生成");
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // An existing target is deleted first, and a failed delete is ignored,
                        // leaving ZipHelper to handle the existing file.
                        if (System.IO.File.Exists(dialog.FileName))
                        {
                            try { System.IO.File.Delete(dialog.FileName); }
                            catch { }
                        }

                        TipsBox2.Instance.ShowTipCenter("请选择压缩保存路径，生成压缩包。");

                        // The archive is built from the stored source name, not from the in-memory
                        // bytes.
                        bool bResult = ZipHelper.SaveAsZipFile(dialog.FileName, mOriginalFileName);
                        TipsBox2.Instance.HideTip();
                        if (bResult)
                        {                             
                            string strPath = Path.GetDirectoryName(dialog.FileName);
                            // On success the folder holding the new zip is opened in the shell.
                            Process.Start(strPath);
                        }
                        else
                        {
                            MessageBox.Show("压缩失败，请检查签章文件和保存路径是否合法");
                        }
                    }
                }
            }
            catch (Exception error)
            {
                SystemLogger.Log("SelectAndSaveAsZipFile", error);
            }
            finally
            {
                // Runs on every path inside the try, including a cancelled dialog and the
                // same-name refusal, but not after the empty-name check above, which returns
                // before the try.
                OBVAVANClientUtil.ReleaseUkey(true, false);
            }
        }
        /// <summary>
        /// 文件保存
        /// </summary>
        /// <param name="toFileName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SaveAsFile(string toFileName)
        {
            // Returns 0 on success and -1 after logging and showing a message on any failure. An
            // existing target is deleted first. In buffer mode the in-memory bytes are written
            // out, which after a non-PDF pick are the converted PDF; otherwise the original file
            // is copied with overwrite.
            try
            {
                if (System.IO.File.Exists(toFileName))
                {
                    System.IO.File.Delete(toFileName);
                }
                if (this.BufferMode == true)
                {
                    System.IO.FileStream toFile = new System.IO.FileStream(toFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    toFile.Write(this.DocData, 0, (int)this.DocData.Length);
                    toFile.Close();
                }
                else
                {
                    System.IO.File.Copy(this.M_OriginalFileName, toFileName, true);
                }
                return 0;
            }
            catch (System.Exception error)
            {
                SystemLogger.Log("文件另存为", error);
                MessageBox.Show("保存文件失败，请检查目标文件名称或路径是否非法");
                return -1;
            }
        }
        /// <summary>
        /// 初始化成浏览状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitView()
        {
            // Resets to page 0 of 0 at zoom level 1, the state for no open document.
            Current_PageNum = 0;
            Current_PageCount = 0;
            Current_ZoomLevel = 1;
        }
    }
}
