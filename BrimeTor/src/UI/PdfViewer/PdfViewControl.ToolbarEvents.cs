/*
 * Connects the viewer's toolbar buttons, zoom box and side-panel buttons to document actions:
 * paging, zoom, signing, verification, stamp navigation and deletion, printing, uploading and
 * reopening. Most handlers are thin wrappers that call a public method, so the same actions can
 * also be started from outside the control. The bookmark, verification and attachment panels share
 * one side area, and each toggle hides the other two before showing its own. SetPicRightVisible
 * then switches the shadow strip and arrow to match. Reopening reloads the native PDF state,
 * clears stamp boxes and rebuilds pages either at once or on a background worker.
 */
using BrimeTor.Properties;
using BrimeTor.Token;
using BrimeTor.UI.CustomControl;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BrimeTor.Verifier;

namespace BrimeTor.UI.PdfViewer
{
    public partial class PdfViewControl : UserControl
    {
        #region Attribute

        /// <summary>
        /// 获取当前文件名称
        /// </summary>
        public string CurrentFile => mOriginalFileName;

        /// <summary>
        /// 是否标记为有签章（其签章文件已经生成）
        /// </summary>
        public bool SignatureMark => M_SignatureMark;

        /// <summary>
        /// 页面跳转
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MovePage(int newVal)
        {
            try
            {
                // The current scroll value is read first because the scroll handler needs both the
                // old and the new position to work out how far to move.
                int oldVal = BookScrollBar.Instance.Value;

                // A negative target means no page move was requested, so nothing is scrolled. Any
                // exception below is swallowed, which means a failed move simply leaves the view
                // where it was.
                if (newVal < 0)  //页面未滚动
                {
                    return;
                }

                BookScrollBar.Instance.MyScrollHandle(oldVal, newVal);
                // Focus goes back to the page container after scrolling so that later key presses
                // act on the pages.
                BookContainer.Instance.Focus();
            }
            catch
            {
            }
        }
		#endregion

		#region 控件事件触发

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tscbZoom_KeyDown(object sender, KeyEventArgs e)
        {
            // The typed zoom text is applied only when Enter is pressed, not on every keystroke.
            // DisplayCurrentPage("0") then redraws the current page at the new zoom level.
            if (e.KeyCode == Keys.Return)
            {
                string key = comboBox1.Text;
                SetZoomLevelFromText(key);
                DisplayCurrentPage("0");
            }
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbOpen_Click(object sender, System.EventArgs e)
        {
            SelectAndOpenFile();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbClose_Click(object sender, System.EventArgs e)
        {
            CloseFile();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbFileSaveAs_Click(object sender, System.EventArgs e)
        {
			SelectAndSaveAsFile();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbSeal_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// 目录切换
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Navigation()
        {
            try
            {
                // Toggles the bookmark panel. Closing it calls SetPicRightVisible(true), which
                // restores the shadow strip and hides the line and arrow.
                if (Bookmarks.Instance.IsOpen)
                {
                    SetPicRightVisible(true);
                    Bookmarks.Instance.HideBookmarks();
                }
                else
                {
                    // The verification and attachment panels are hidden before bookmarks open,
                    // because the three panels share the same side area and only one may be
                    // visible at a time.
                    VerifySign.Instance.HideVerifySign();
                    AttachmentControl.Instance.HideAttachment();
                    SetPicRightVisible(false);
                    Bookmarks.Instance.ShowBookmarks();
                }
            }
            catch
            {
                // Any failure while toggling is reported to the user with a fixed code 1000 error
                // instead of being passed to the caller.
                LocalException ie = new LocalException(1000, "目录切换失败!");
                ExceptionBox.Show(ErrorLevel.ERROR, ie);
            }
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbZoomIn_Click(object sender, System.EventArgs e)
        {
            ZoomInFunction();
        }
        /// <summary>
        /// 缩放格式改变
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tscbZoom_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string key = comboBox1.Text;
        }
        /// <summary>
        /// 选择缩放的格式
        /// </summary>
        /// <param name="zoomText">缩放格式</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SelectedIndexChanged(string zoomText)
        {
            // The zoom is applied only while a file is open, which is detected by a non-empty
            // original file name. With no document loaded the call does nothing.
            if (M_OriginalFileName != string.Empty)
            {
                SetZoomLevelFromText(zoomText);
				DisplayCurrentPage("0");
			}
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void toolStripLabel6_Click(object sender, System.EventArgs e)
        {
            // A stamp is appended only when a stamper name is shown and both the current token and
            // the current stamp are set. If any one is missing, the click is ignored without a
            // message.
            if (LabStamperName.Text != string.Empty)
            {
                if (CurrentTokenInfo != null && CurrentStamp != null)
                {
                    AppendStamp(CurrentTokenInfo, CurrentStamp);
                }
            }
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnSign_Click(object sender, System.EventArgs e)
        {
            SignStamp();
        }
        /// <summary>
        /// 签章
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SignStamp()
        {
            try
            {
                // Signing needs the token information loaded. Without it, error 3006 is shown and
                // Sign is never reached.
                if (CurrentTokenInfo == null)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3006));
                    return;
                }
                // The second argument is passed as true for this toolbar path. Any exception
                // thrown by Sign is wrapped as error 2000 carrying the original message.
                Sign(CurrentTokenInfo, true);
            }
            catch(Exception ex)
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2000, ex.Message));
            }
        }
        /// <summary>
        /// 验证
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void VerifyStamp()
        {
            // The verification panel cannot be toggled while a verification run is still in
            // progress. ReOpenFile clears IsVerifyFinish, and this guard blocks until it is set
            // again.
            if (!this.IsVerifyFinish)
            {
                MessageBox.Show("等待验证签章结束后再操作!");
                return;
            }

            try
            {
                // A second press closes an open verification panel and restores the arrow state,
                // returning before any verification work is done.
                if (VerifySign.Instance.IsOpen)
                {
                    VerifySign.Instance.HideVerifySign();
                    SetPicRightVisible(true);
                    return;
                }
                Bookmarks.Instance.HideBookmarks();
                AttachmentControl.Instance.HideAttachment();
                // Verification is initialised only once per IsVerify state and only while a file
                // is open. Reopening the panel afterwards reuses the earlier results instead of
                // verifying again.
                if (!VerifySign.Instance.IsVerify && M_OriginalFileName != string.Empty)
                {
                    // Documents in Ves sign mode take a separate initialisation path from ordinary
                    // signatures.
                    if (hasMode.Equals(SignMode.Ves))
                    {
                        VerifySign.Instance.InitVerifyVesSign();
                    }
                    else
                    {
                        VerifySign.Instance.InitVerifySign();
                    }
                }
                VerifySign.Instance.ShowVerifySign();
                SetPicRightVisible(false);
            }
            catch
            {
                LocalException ie = new LocalException(1000, "切换显示验证签名界面失败!");
                ExceptionBox.Show(ErrorLevel.ERROR, ie);
            }
        }

        /// <summary>
        /// 后台验证签名，此方法需要在按照规则签名后立即调用，否则另作处理
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void VerifySignSlient()
        {
            // Does the same one-time initialisation as VerifyStamp but never touches the panels.
            // For non-Ves documents it also calls InitVerifyList before InitVerifySign, which the
            // interactive path does not do.
            if (!VerifySign.Instance.IsVerify && M_OriginalFileName != string.Empty)
            {
                if (hasMode.Equals(SignMode.Ves))
                {
                    VerifySign.Instance.InitVerifyVesSign();
                }
                else
                {
                    VerifySign.Instance.InitVerifyList();
                    VerifySign.Instance.InitVerifySign();
                }
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbNext_Click(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// 显示正文附件
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ShowAttachment()
        {
            // Toggles the attachment panel, using the same mutual-exclusion pattern as Navigation
            // and VerifyStamp.
            if (AttachmentControl.Instance.IsOpen)
            {
                AttachmentControl.Instance.HideAttachment();
                SetPicRightVisible(true);
            }
            else
            {
                VerifySign.Instance.HideVerifySign();
                Bookmarks.Instance.HideBookmarks();
                // Attachments are loaded lazily the first time the panel opens for a loaded file.
                // Later opens reuse the data already loaded, as long as IsAttachment stays set.
                if (!AttachmentControl.Instance.IsAttachment && M_OriginalFileName != string.Empty)
                {
                    AttachmentControl.Instance.InitAttachment();
                }
                AttachmentControl.Instance.ShowAttachment();
                SetPicRightVisible(false);
            }
            
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbNextStamp_Click(object sender, System.EventArgs e)
        {
            GoToStampPage();
        }
        /// <summary>
        /// 定位下一个印章
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool GoToStampPage()
        {
            // With no stamps on the document, code 3009 is shown as an information message and
            // false is returned, so callers can tell that no page change happened.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3009));
                return false;
            }

            int nCount = BookContainer.DocumentPDU.ListStampPDU.Count;   // 签批数量
            // StampIndex holds the position of the next stamp to visit, which is one past the
            // stamp shown last.
            int nIndex = BookContainer.DocumentPDU.StampIndex;     // 移动索引

            // 如果超过最大数量
            nIndex = (nIndex >= nCount) ? 0 : nIndex;  // 如果索引超过签章数目， 则从第一个开始

            // Example: with 3 stamps and StampIndex 3, the index wraps to 0, the page of stamp 0
            // is displayed and StampIndex becomes 1. Repeated calls therefore cycle through the
            // stamps in list order.
            this.Current_PageNum = BookContainer.DocumentPDU.ListStampPDU[nIndex].AtPage;   // 记录翻页到当前索引签章的页数
            DisplayCurrentPage("0");

            BookContainer.DocumentPDU.StampIndex = nIndex + 1;   // 签章索引加1
            return true;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tsbDel_Click(object sender, System.EventArgs e)
        {
            DeleteStamp();
        }
        /// <summary>
        /// 删除所有印章
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool DeleteStamp()
        {
            // Shares the empty-list check and 3009 message with GoToStampPage. Only a non-empty
            // list reaches DeleteAllStamp, and only then is true returned.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3009));
                return false;
            }

            DeleteAllStamp();
            return true;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 生成印章
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static StampPDU GenerateStamp(PdfReader pdfReader, Bitmap bmp, int page)
        {
            // Uses the static CurrentStamp without a null check, so a stamp must be selected
            // before this is called. The decoded image is used only for its pixel width and is
            // disposed before returning.
            Image img_stamp = ImageUtil.byteArrayToImage(CurrentStamp.ImageBinary);
            // num_factor is the ratio of the rendered bitmap width to the stamp image's own width,
            // and it scales only the stamp width.
            float num_factor = (float)bmp.Width / (float)img_stamp.Width;
            // The stamp's Width and Height are converted from millimetres to points at 72 points
            // per 25.4 mm. Example: Width 40 gives about 113.39 points; with a 200 px bitmap and a
            // 400 px image the factor is 0.5, so the width becomes about 56.69 + 1 = 57.69. Height
            // is converted but not scaled.
            float newStampWidth = Convert.ToSingle(CurrentStamp.Width * 72f / 25.4 * num_factor) + 1;
            float newStampHeight = Convert.ToSingle(CurrentStamp.Height * 72f / 25.4);
            int pageMargin = DocumentPDU.PageMargin;
            float pageWidth = 0.0f;
            float pageHeight = 0.0f;
            // When the page view is loaded, its stored size minus the document's page margin is
            // used. Otherwise the size comes from the PDF itself, with rotation applied and no
            // margin subtracted.
            if (BookView.Instance[page - 1] != null)
            {
                pageWidth = (float)BookView.Instance[page - 1].PDU.PageWidth - (float)pageMargin;
                pageHeight = (float)BookView.Instance[page - 1].PDU.PageHeight - (float)pageMargin;
            }
            else
            {
                iTextSharp.text.Rectangle pageSizeWithRotation = pdfReader.GetPageSizeWithRotation(page);
                pageHeight = (float)Math.Abs(pageSizeWithRotation.Top - pageSizeWithRotation.Bottom);
                pageWidth = (float)Math.Abs(pageSizeWithRotation.Right - pageSizeWithRotation.Left);
            }
            float baseWidth = pageWidth;
            float stampY = BookContainer.DocumentPDU.StampPDU.Y;
            // For a rotation of 90 or 270 degrees, the page height becomes the horizontal extent
            // and the stored stamp X is used as the vertical position, so the stamp follows the
            // rotated layout.
            if (Math.Abs(MainForm.RotaDegree) == 90 || Math.Abs(MainForm.RotaDegree) == 270)
            {
                baseWidth = pageHeight;
                stampY = BookContainer.DocumentPDU.StampPDU.X;
            }
            // The stamp is right-aligned. Example: with a base width of 600 and a stamp width of
            // 57.69, x is 542.31.
            float x = baseWidth - newStampWidth;
            StampPDU stampPDU = new StampPDU(x, stampY, newStampWidth, newStampHeight);
            // Token information is fetched on demand when none is cached. The result is stored in
            // the shared static field, so later calls reuse it.
            if (CurrentTokenInfo == null)
            {
                CurrentTokenInfo = StampReader.GetTokenInfo();
            }
            stampPDU.TrustID = CurrentTokenInfo.TrustID;
            stampPDU.CertSN = CurrentTokenInfo.CertSN;
            // Each generated stamp gets a fresh GUID, so two stamps made from the same seal on the
            // same page are still distinct entries.
            stampPDU.Guid = Guid.NewGuid().ToString();
            stampPDU.AtPage = page;
            stampPDU.Rotation = 0;
            stampPDU.Image = bmp;
            stampPDU.ImageBinary = DealImage.GetByteImage(bmp);
            stampPDU.StamerName = CurrentStamp.Name;
            stampPDU.StampID = CurrentStamp.ID;
            stampPDU.VersionType = CurrentStamp.VersionType;
            stampPDU.PhysicsWidth = Convert.ToString(bmp.Width);
            stampPDU.PhysicsHight = Convert.ToString(bmp.Height);
            img_stamp.Dispose();
            img_stamp = null;
            return stampPDU;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ReOpenFile_Sync(int pageNum)
        {
            // In buffer mode the document is reopened from the in-memory docData; otherwise it is
            // reopened from the original path. Both open at page 1 before GotoPage moves to the
            // requested page.
            if (BufferMode)
            {
                OpenBuffer2(docData, mOriginalFileName, 1, mPassword);
            }
            else
            {
                OpenFile(mOriginalFileName, 1, mPassword);
            }
            GotoPage(pageNum);
            NewForm.Instance.SetFouce();
        }

        /// <summary>
        /// 重新打开文档
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ReOpenFile(int pageNum)
        {
            try
            {
                bool bSync = false;
                // Synchronous mode is chosen only when the stored preference exactly matches this
                // mode label. Any other value selects the background-worker path.
                if (AppPreferences.Instance.VerifyMode == "同步模式（超时不允许操作，马上检测签章页面）")
                {
                    bSync = true;
                }

                // The native PDF state is initialised directly when none exists. Otherwise it is
                // freed and initialised again, with short pauses around the free call.
                if (0 == MupdfLib.IsPdfFileInit())
                {
                    MupdfLib.InitPdfFile(mOriginalFileName, mPassword, UserInfo.DefaultDPI);
                }
                else
                {
                    Thread.Sleep(10);
                    MupdfLib.FreePdfFile();

                    Thread.Sleep(10);
                    MupdfLib.InitPdfFile(mOriginalFileName, mPassword, UserInfo.DefaultDPI);

                }

                this.Current_PageNum = pageNum;
                // Clearing IsVerifyFinish makes VerifyStamp refuse to act until verification of
                // the reopened document completes.
                this.IsVerifyFinish = false;

                // 如果签章信息是单一签章模式
                if (UserInfo.SignMode != UserInfo.SignModeEnum.SignMore)
                {
                    // Outside multi-sign mode the single pending stamp position is discarded, so
                    // the reopened document starts with no stamp placed.
                    BookContainer.DocumentPDU.StampPDU = null;
                }

                // 清空已经存在的签章信息
                foreach (var item in BookContainer.DocumentPDU.ListStampPDU)
                {
                    // Stamp boxes are removed from any loaded page views before the list is
                    // cleared, because the list is the only record of which pages hold boxes.
                    // Stamps on pages without a loaded view are skipped.
                    int pageno = item.AtPage;
                    PageView page = BookView.Instance[pageno - 1];   // 获取对应的页面
                    if (page != null)
                    {
                        page.RemoveStampBox(item);     // 移除签章信息
                    }
                }

                BookContainer.DocumentPDU.ListStampPDU.Clear();  // 列表清空

                if (bSync)
                {
                    ReOpenFile_Sync(pageNum);
                }
                else
                {
                    // The worker is started only when it is idle. If a previous run is still busy,
                    // this request starts nothing new.
                    if (true != Worker_AddBox.IsBusy)
                    {
                        Worker_AddBox.RunWorkerAsync();
                    }
                }
                
            }
            catch(Exception ex)
            {
                // Any exception during reopening is only logged, so the caller receives no signal
                // that the reopen failed.
                SystemLogger.Log(ex.Message + ex.StackTrace, ex);
            }
            
        }
        /// <summary>
        /// 选择缩放比例
        /// </summary>
        /// <param name="zoomText">缩放格式</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DisplayCurrentZoom(string zoomText)
        {
            // Each recognised zoom mode refreshes different page or zoom indicators. Any other
            // text leaves them unchanged.
            switch (zoomText)
            {
                case "页面缩放":
                    CustomControl.JumpPageControl.Instance.InitPageCount();
                    break;
                case "宽屏缩放":
                    CustomControl.JumpPageControl.Instance.RefreshPageNum();
                    CustomControl.ButtomControl.Instance.RefreshPageNum();
                    break;
                case "适合宽度":
                    CustomControl.ZoomPageControl.Instance.RefreshZooomLevel();
                    CustomControl.ButtomControl.Instance.RefreshZoomLevel();
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HasSignature()
        {
            // True when at least one verification entry exists. Because GetSignatureCount turns
            // any exception into 0, this reports false instead of throwing.
            int num = GetSignatureCount();
            return num > 0;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int GetSignatureCount()
        {
            int result;
            try
            {
                
                int resultnum = VerifySigner.listVerify.Count;
                result = resultnum;
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 打印PDF脚本
        /// </summary>
        /// <param name="PrinterName">打印机名称</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PrintPdf_test(string PrinterName)
        {
            // Launches the external printer executable through the shell with the Print verb. The
            // call blocks until that process exits.
            string PdfExePath = "BrimeTor_PDFPrinter.exe";

            System.Diagnostics.Process pro = new System.Diagnostics.Process();
            pro.StartInfo.CreateNoWindow = false;
            pro.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            pro.StartInfo.UseShellExecute = true;
            pro.StartInfo.FileName = PdfExePath;

            // Arguments take the form /t "file" "printer". Double quotes are removed from the
            // printer name so it stays inside its own quoted argument, and a null name becomes an
            // empty quoted argument.
            pro.StartInfo.Arguments = @"/t " + "\"" + mOriginalFileName + "\"" + " \"" + (PrinterName ?? string.Empty).Replace("\"", string.Empty) + "\" ";

            pro.StartInfo.Verb = "Print";


            pro.Start();
            pro.WaitForExit();
            pro.Close();
        }

        /// <summary>
        /// 上传文件[仅供TEST改造为非加密状态URL上传处理方法,使用时请与生产版本进行合并整理]
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileName"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UploadFileTest(string url, string fileName)
        {
            bool result = false;
            BrimeTor.Util.HttpClient httpClient = new BrimeTor.Util.HttpClient(url);
            // Before posting, buffer mode is switched on and docData is reloaded from the file on
            // disk. ReOpenFile_Sync later reads the same docData when buffer mode is set.
            mIsBufferMode = true;
            this.docData = File.ReadAllBytes(mOriginalFileName);

            string response;
            try
            {
                if (BufferMode)
                {
                    // The form sends a Filename field plus the file content under the field name
                    // "file".
                    httpClient.PostingData.Add("Filename", fileName);
                    httpClient.AttachFile(this.DocData, fileName, "file");
                }
                else
                {
                    httpClient.PostingData.Add("Filename", fileName);
                    httpClient.AttachFile(M_OriginalFileName, "file");
                }
                response = httpClient.GetString();
                // 返回值首尾留空格的问题
                response = response.Trim();

                // Success means exactly "O" after trimming, compared case-insensitively. Any other
                // body, and any exception (which is only logged), leaves the result false.
                if(response.Equals("O",StringComparison.CurrentCultureIgnoreCase))
                {
                    result = true;
                }
            }
            catch (Exception eeeee)
            {
                string errMsg = eeeee.Message;
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, errMsg);
            }

            return result;
        }

		#endregion

       

        #region 控件事件
        /// <summary>
        /// 左侧菜单切换
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void picLeft_Click(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 书签按键样式
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnMarkBook_MouseLeave(object sender, System.EventArgs e)
        {
            BtnMarkBook.BackgroundImage = null;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnAttachment_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image is shown on mouse down, and MouseLeave clears it back to the
            // default background.
            BtnAttachment.BackgroundImage = Resources.button_On;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnAttachment_MouseLeave(object sender, System.EventArgs e)
        {
            BtnAttachment.BackgroundImage = null;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnVerifySign_MouseDown(object sender, MouseEventArgs e)
        {
            BtnVerifySign.BackgroundImage = Resources.button_On;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnVerifySign_MouseLeave(object sender, System.EventArgs e)
        {
            BtnVerifySign.BackgroundImage = null;
        }
        /// <summary>
        /// 右侧边栏
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void picArrow_Click(object sender, System.EventArgs e)
        {
            // After the bookmark panel toggles, focus returns to the page container.
            Navigation();
            BookContainer.Instance.Focus();
        }
        /// <summary>
        /// 设置左边菜单展现不同的图标
        /// </summary>
        /// <param name="bVisible">是否显示</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetPicRightVisible(bool bVisible)
        {
            // true means no side panel is open: the shadow strip shows and the line and arrow
            // hide. false means a panel is open and the visibility is reversed.
            shadowControl.Visible = bVisible;
            line.Visible = !bVisible;
            picArrow.Visible = !bVisible;
        }
		#endregion

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnMarkBook_MouseHover(object sender, System.EventArgs e)
        {
            BtnMarkBook.BackgroundImage = Resources.button_Over;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnAttachment_MouseHover(object sender, System.EventArgs e)
        {
            BtnAttachment.BackgroundImage = Resources.button_Over;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnVerifySign_MouseHover(object sender, System.EventArgs e)
        {
            BtnVerifySign.BackgroundImage = Resources.button_Over;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnMarkBook_MouseDown(object sender, MouseEventArgs e)
        {
            BtnMarkBook.BackgroundImage = Resources.button_On;
            // Bookmarks toggle on mouse down, whereas attachments and verification toggle on mouse
            // up. In each case the horizontal scroll bar is re-centred and focus is returned to
            // the pages afterwards.
            Navigation();
                BookHScrollBar.Instance.CenterPostion();
            BookContainer.Instance.Focus();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnAttachment_MouseUp(object sender, MouseEventArgs e)
        {
            BtnAttachment.BackgroundImage = Resources.button_On;
            ShowAttachment();
                BookHScrollBar.Instance.CenterPostion();
            BookContainer.Instance.Focus();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BtnVerifySign_MouseUp(object sender, MouseEventArgs e)
        {
            BtnVerifySign.BackgroundImage = Resources.button_On;
            VerifyStamp();
                BookHScrollBar.Instance.CenterPostion();
            BookContainer.Instance.Focus();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void line_Paint(object sender, System.EventArgs e)
        {
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void tslblFile_Paint(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 设置空白签名名称
        /// </summary>
        /// <param name="name">签名名称</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetBlankSignature(string name)
        {
            // Stores the name only; nothing is drawn or signed here.
            BlankSignatureName = name;
        }

        /// <summary>
        /// 打开文件并指定签章页及签章位置（偏移量取值0到1）
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int XOpenFileWithStampPosition(string file, string password, int signaturePage, float stampXOffset, float stampYOffset)
        {
            int result = 0;
            // SignaturePage is assigned before the offsets are checked, so it keeps the new value
            // even when the call is rejected.
            SignaturePage = signaturePage;
            // Both offsets must lie in the closed range 0 to 1, so 0 and 1 are accepted. Example:
            // offsets 0.5 and 1.2 show a message and return -1 without opening the file.
            if (0f > stampXOffset || 1f < stampXOffset || 0f > stampYOffset || 1f < stampYOffset)
            {
                MessageBox.Show("签章位置偏移量必须在0到1之间!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return -1;
            }
            result = XOpenFile(file, password);
            offsetXWaterMask = stampXOffset;
            offsetYWaterMask = stampYOffset;
            // The offsets are stored and the position is locked after XOpenFile returns, whatever
            // value it returned, and that value is passed back to the caller.
            IsStampPositionLocked = true;
            return result;
        }
    }
}
