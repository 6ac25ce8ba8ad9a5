/*
 * Opens, closes and navigates documents in the PDF viewer control, and keeps the signature
 * verification panel in step with the signature fields of the loaded document. Every open path (a
 * given path, a file dialog, a non-PDF file converted into the temp folder, or a verified and
 * decrypted zip package) ends in OpenSpecifyFile. Each open path except the non-PDF conversion and
 * zip unpacking first refuses to run while IsVerifyFinish is false. An empty M_OriginalFileName
 * marks that no document is open. CloseFile resets this state, and VerifySignData compares the
 * reader's signature names with VerifySign.Instance.listSignautreNames to add or remove tree nodes
 * and stamp boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using BrimeTor.Token;
using System.IO;
using BrimeTor.Util;
using ShadowControl = BrimeTor.UI.CustomControl.ShadowControl;
using BrimeTor.UI.ImageProduct;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.PdfViewer
{
    public partial class PdfViewControl : System.Windows.Forms.UserControl
    {
        #region 公有方法

        /// <summary>
        /// 获取未验证的签名域名称
        /// </summary>
        /// <returns></returns>
        List<string> GetUnVerifySignFields(AcroFields acroFields, ref bool isMissMoreFields)
        {
            // The direction of the comparison depends on the counts. If the document has more
            // signatures than the panel, the result is the new document fields (isMissMoreFields
            // true). Otherwise, including equal counts, the result is the panel names the document
            // no longer has (isMissMoreFields false). Example: document {A,B,C} against panel
            // {A,B} returns {C} with true, while document {A} against panel {A,B} returns {B} with
            // false.
            List<string> list = new List<string>();
            List<string> dllNewSignList = acroFields.GetSignatureNames().ToList();
            List<string> uiSignList = VerifySign.Instance.listSignautreNames;
            if (dllNewSignList.Count > uiSignList.Count)
            {
                foreach (string item in dllNewSignList)
                {
                    if (!uiSignList.Contains(item))
                    {
                        list.Add(item);
                    }
                }
                isMissMoreFields = true;
            }
            else
            {
                foreach (string item in uiSignList)
                {
                    if (!dllNewSignList.Contains(item))
                    {
                        list.Add(item);
                    }
                }
                isMissMoreFields = false;
            }
            return list;
        }


        /// <summary>
        /// 校验签章
        /// </summary>
        void VerifySignData()
        {
            try
            {
                PdfReader pdfReader = Signer.PDFSigner.pdfReader;
                AcroFields acroFields = pdfReader.AcroFields;
                List<Verifier.VerifySignObject> listData = new List<Verifier.VerifySignObject>();
                // Starts at 100000 so that the first inherit-sign revision found replaces it
                // through Math.Min. If no inherit-sign field is processed, the value is never
                // applied.
                int mRevision = 100000;

                #region 获取签名域
                bool isMissMore = false;
                // isMissMore selects the mode of the whole method. When it is true, the missing
                // fields are read and added. When it is false, both loops below break at once and
                // only the removal block runs.
                List<string> unVerifySignList = GetUnVerifySignFields(acroFields, ref isMissMore);

                // Caches verification results by signing date, so fields with the same date reuse
                // one looked-up object instead of calling GetVerifyInfoByName again. The
                // ContainsKey check also keeps Add from throwing on a duplicate date.
                Dictionary<DateTime, Verifier.VerifySignObject> dirVerifySignObject = new Dictionary<DateTime, Verifier.VerifySignObject>();
                //获取签名域签章信息
                for (int i = 0; i < unVerifySignList.Count; i++)
                {
                    if (!isMissMore)
                        break;

                    string name = unVerifySignList[i];

                    // Draws the stamp box for the field before its verification data is read.
                    StampReader.iTextAddBoxByName(name, true);

                    DateTime signDate = StampReader.GetSignDate(acroFields, name);
                    Verifier.VerifySignObject verifyInfo = null;
                    //先从字典当中找，如果找到了直接赋值
                    if (dirVerifySignObject.ContainsKey(signDate))
                    {
                        verifyInfo = dirVerifySignObject[signDate];
                        // A reused cached object gets the current field's name written into it
                        // before it is wrapped, so the new list entry carries this field's name.
                        verifyInfo.FieldName = name;
                    }
                    else
                    {
                        verifyInfo = StampReader.GetVerifyInfoByName(name, pdfReader, acroFields);
                        // A null lookup result is cached too, so a later field with the same date
                        // also yields null and is skipped by the check below.
                        dirVerifySignObject.Add(signDate, verifyInfo);
                    }
                    if (verifyInfo != null)
                    {
                        if (name.StartsWith(OperateEnum.InheritSign.Code()) || name.StartsWith(OperateEnum.InheritSignInBlank.Code()))
                        {
                            // Tracks the lowest revision among inherit-sign fields. For example,
                            // revisions 5 and 3 leave mRevision at 3.
                            mRevision = Math.Min(mRevision, verifyInfo.Revision);
                        }
                        //签名域树节点列表添加签名域信息对象
                        Verifier.VerifySignObject verifySignObject = new Verifier.VerifySignObject(verifyInfo);
                        // Each field gets its own VerifySignObject built from the looked-up info,
                        // so later changes to Revision apply to the list entry.
                        listData.Add(verifySignObject);
                    }

                }
                #endregion

                #region 新增签名域
                foreach (Verifier.VerifySignObject verifySignObject in listData)
                {
                    if (!isMissMore)
                        break;

                    if (verifySignObject.FieldName.StartsWith(OperateEnum.InheritSign.Code()) || verifySignObject.FieldName.StartsWith(OperateEnum.InheritSignInBlank.Code()))
                    {
                        // Every inherit-sign entry is given the shared minimum revision before it
                        // is added. With revisions 5 and 3, both nodes show 3.
                        verifySignObject.Revision = mRevision;
                    }
                    VerifySign.Instance.AddVerifyTreeNode(verifySignObject);
                } 
                #endregion

                #region 移除签名域
                //移除UI当中存在但是文档之中不存在
                if (!isMissMore)
                {
                    // In removal mode, unVerifySignList holds panel names missing from the
                    // document, so their tree nodes and then their stamp boxes are deleted.
                    VerifySign.Instance.DelVerifyTreeNode(unVerifySignList);

                    for (int i = 0; i < unVerifySignList.Count; i++)
                    {
                        string name = unVerifySignList[i];
                        //移除盖章框
                        StampReader.DelBoxByName(name);
                    }
                }
                #endregion
                IsVerifyFinish = true;
                // Redraws the current page and the page views so that added or removed stamp boxes
                // appear, then refreshes the verify state shown for the open file.
                GotoPage(Current_PageNum);
                BookView.Instance.RefreshPageViews(Current_PageNum);
                NewForm.Instance.GetButtonControl().RefreshVerifyState(mOriginalFileName);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("校验印章数据失败", ex);
            }
            finally
            {
                // Set again in finally so that an exception still clears the busy flag. Without
                // this, every open method that checks IsVerifyFinish would keep refusing to open.
                IsVerifyFinish = true;
                NewForm.Instance.SetFouce();
            }
        }


        void CheckMyBpStamp(AcroFields acroFields, ref List<string> unverifyNameList)
        {
            try
            {
                List<string> dllNewSignList = acroFields.GetSignatureNames().ToList();
                // Reads the first element without a count check. On an empty list the resulting
                // exception is caught below and only logged.
                string mySignName = unverifyNameList[0];
                //如果不是自己的印章则随便签
                if (!mySignName.StartsWith(OperateEnum.MyBigPoint.Code()))
                {
                    return;
                }
                if (dllNewSignList.Contains(mySignName))
                {
                    return;
                }

                // Applies only when the first name carries the MyBigPoint prefix and is absent
                // from the document. The list is then replaced by every document signature name
                // that contains that name as a substring. Example: "MBPx" missing but "MBPx_1"
                // present leaves ["MBPx_1"].
                unverifyNameList.Clear();
                foreach (string ele in dllNewSignList)
                {
                    if (ele.Contains(mySignName))
                    {
                        unverifyNameList.Add(ele);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
                return;
            }

        }
        /// <summary>
        /// 查看前一个页面
        /// </summary>
        void btnPrePage_LinkClicked(object sender, EventArgs e)
        {
            GotoPrePage();
        }

        /// <summary>
        /// 查看前一个页面
        /// </summary>
        public void GotoPrePage()
        {
            // Does nothing when no document is open. Any bound on the page number is left to the
            // Current_PageNum setter and DisplayCurrentPage.
            if (M_OriginalFileName.Equals(string.Empty))
                return;
            Current_PageNum--;
            DisplayCurrentPage("");
        }


        /// <summary>
        /// 查看后一个页面
        /// </summary>
        void btnNextPage_LinkClicked(object sender, EventArgs e)
        {
            GotoNextPage();
        }

        /// <summary>
        /// 查看后一个页面
        /// </summary>
        public void GotoNextPage()
        {
            if (M_OriginalFileName.Equals(string.Empty))
                return;
            Current_PageNum++;
            DisplayCurrentPage("");
        }

        /// <summary>
        /// 缩小
        /// </summary>
        void btnShrink_LinkClicked(object sender, EventArgs e)
        {
            // Zoom moves in steps of 0.1 from the backing field. For example, 1.0 becomes 0.9,
            // after which the page is re-rendered at the new level.
            Current_ZoomLevel = mCurrent_ZoomLevel - 0.1f;
            DisplayCurrentPage("");
        }

        /// <summary>
        /// 放大
        /// </summary>
        void btnEnlarge_LinkClicked(object sender, EventArgs e)
        {
            Current_ZoomLevel = mCurrent_ZoomLevel + 0.1f;
            DisplayCurrentPage("");
        }

        void AssemblyUI()
        {
            // Builds the stamp picker. listBox1 becomes the owner-drawn drop-down of
            // customComboBox1 with 60-pixel rows, and its paint and click handlers are wired here.
            // The tool buttons start disabled.
            EnableToolButton(false);
            listBox1.BorderStyle = BorderStyle.None;
            listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            listBox1.Cursor = Cursors.Hand;
            listBox1.ItemHeight = 60;
            listBox1.Width = 300;
            listBox1.DrawItem += new DrawItemEventHandler(stampList_DrawItem);
            listBox1.MouseClick += new MouseEventHandler(stampList_MouseClick);

            customComboBox1.DropDownControl = listBox1;
            picArrow.Image = global::BrimeTor.Properties.Resources.arrow21;
            picArrow.SizeMode = PictureBoxSizeMode.AutoSize;
            // The arrow picture, the 1-pixel separator line, the 5-pixel arrow panel and the
            // shadow control are all added to AssPanel docked right. The arrow and the line start
            // hidden.
            AssPanel.Controls.Add(picArrow);
            picArrow.Visible = false;
            picArrow.BringToFront();
            line.BackColor = Color.FromArgb(255, 222, 214, 213);
            line.Dock = DockStyle.Right;
            line.Size = new Size(1, 610);
            line.Visible = false;
            AssPanel.Controls.Add(line);

            panelArrow.Size = new Size(5, 650);
            panelArrow.Dock = DockStyle.Right;
            panelArrow.BackColor = Color.Transparent;
            panelArrow.BorderStyle = BorderStyle.None;
            AssPanel.Controls.Add(panelArrow);
            shadowControl.Dock = DockStyle.Right;
            shadowControl.RotaRedBtn();
            AssPanel.Controls.Add(shadowControl);
        }

        /// <summary>
        /// 显示附件
        /// </summary>
        public void SetBtnAttachmentVisible(bool bVisible)
        {
            BtnAttachment.Visible = bVisible;
        }
        void stampList_MouseClick(object sender, MouseEventArgs e)
        {
            ListBox _list = (ListBox)sender;
            // Clicking an empty list does nothing. A click that selects no item leaves
            // SelectedItem null, so CurrentStamp becomes null, the box is cleared and the null
            // check below skips AppendStamp.
            if (_list.Items.Count <= 0)
                return;
            CurrentStamp = ((OBVAVANStamp)_list.SelectedItem);
            customComboBox1.Text = CurrentStamp?.Name;
            customComboBox1.HideDropDown();
            if (CurrentTokenInfo != null && CurrentStamp != null)
            {
                AppendStamp(CurrentTokenInfo, CurrentStamp);
            }
        }
        void stampList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index arrives when there is no item to paint, so nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }
            ListBox _list = (ListBox)sender;
            e.DrawBackground();
            Object obj = _list.Items[e.Index];
            if (obj is OBVAVANStamp)
            {
                OBVAVANStamp _PdfToImageInfo = (OBVAVANStamp)obj;
                string _fileName = _PdfToImageInfo.Name;
                // VersionType "6" and "4" append a second line with the edition label. Any other
                // value shows the name alone.
                if (_PdfToImageInfo.VersionType == "6")
                {
                    _fileName = _PdfToImageInfo.Name + "\n(第三方版)";
                }
                else if (_PdfToImageInfo.VersionType == "4")
                {
                    _fileName = _PdfToImageInfo.Name + "\n(PC+USB版)";
                }
                else
                {
                    _fileName = _PdfToImageInfo.Name;
                }
                // The stamp image is decoded from its bytes on every paint and drawn as a square
                // of side Height-4, inset 2 pixels.
                Image _img = ImageUtil.byteArrayToImage(_PdfToImageInfo.ImageBinary);
                e.Graphics.DrawImage(_img, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
                // The text starts 5 pixels right of the image square and is centred vertically.
                // With a 60-pixel row and a 12-pixel font, its top sits 24 pixels down.
                e.Graphics.DrawString(_fileName, this.Font, Brushes.Black, new RectangleF(e.Bounds.X + 5 + e.Bounds.Height, e.Bounds.Y + (e.Bounds.Height - this.Font.Height) / 2, _list.Width + e.Bounds.Height, e.Bounds.Height));
            }
            e.DrawFocusRectangle();
        }
        void listPhysicalSealSelectionControl(object sender, MouseEventArgs e)
        {
            if (listBox1.SelectedIndex < 0)
            {
                // Focus moves to pictureBox8 whether or not an item is selected. The stamp is
                // appended only when the combo shows a name and both a token and a stamp are set.
                pictureBox8.Focus();
                return;
            }
            pictureBox8.Focus();
            if (customComboBox1.Text != string.Empty && CurrentTokenInfo != null && CurrentStamp != null)
            {
                AppendStamp(CurrentTokenInfo, CurrentStamp);
            }
        }
        #endregion

        /// <summary>
        /// 关闭文档
        /// </summary>
        public void CloseFile()
        {
            try
            {
                // Keeps the closing file's name and zoom level so they remain available after the
                // reset.
                mTempSourceName = mOriginalFileName;
                M_LastZoomLevel = Current_ZoomLevel;
                // Emptying M_OriginalFileName is what the page navigation and open methods test to
                // tell that no document is loaded.
                M_OriginalFileName = string.Empty;
                M_OtherFileName = string.Empty;
                M_TempFileName = string.Empty;
                M_Password = string.Empty;
                Current_PageCount = 0;
                Current_PageNum = 0;
                mIsBufferMode = false;
                docData = null;
                docDataGuid = null;
                BlankSignatureName = null;
                WaterMask = null;
                QRCode = null;
                // Set to true so that the next open is not refused while a verification flag is
                // pending.
                IsVerifyFinish = true;
                mWorkDone = 0;
                PDFRenderer.Close();
                Signer.PDFSigner.Close();
                // The renderer and signer are closed and the stamp list is emptied, so no stamp
                // from this document carries into the next one.
                BookContainer.DocumentPDU.ListStampPDU.Clear();//清除印章
                MainForm.RotaDegree = 0;
                picArrow.Visible = false;
                MemoryManage.ClearMemory();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("关闭文档出错", ex);
            }

        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        public void CloseFile(bool allClose)
        {
            try
            {
                // true performs the full reset. false clears only the temporary and signing state,
                // and keeps the original file name, password, page count and number, docData,
                // mWorkDone, rotation and arrow visibility.
                if (allClose)
                    this.CloseFile();
                else
                {
                    mTempSourceName = mOriginalFileName;
                    M_LastZoomLevel = Current_ZoomLevel;
                    WaterMask = null;
                    QRCode = null;
                    docDataGuid = null;
                    M_OtherFileName = string.Empty;
                    M_TempFileName = string.Empty;
                    BlankSignatureName = null;
                    mIsBufferMode = false;
                    IsVerifyFinish = true;
                    PDFRenderer.Close();
                    Signer.PDFSigner.Close();
                    //清除印章
                    BookContainer.DocumentPDU.ListStampPDU.Clear();
                    MemoryManage.ClearMemory();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("关闭文档出错", ex);
            }
        }

        public void DirectOpenFile(string filepath)
        {
            try
            {
                // Refuses to open while stamps are still being read. IsVerifyFinish is reset in
                // VerifySignData's finally and by CloseFile.
                if (!IsVerifyFinish)
                {
                    System.Windows.Forms.MessageBox.Show("请等待所有印章读取完成后，再次点击打开文档");
                    return;
                }
                // An empty path is treated as fatal here: after the message and the log entry, the
                // application exits.
                if (filepath == null || filepath.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("文档路径为空或者长度为0", "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SystemLogger.Log("文档参数路径缺少", SystemLogger.LogLevel.ERROR, "文档参数路径缺少");
                    Application.Exit();
                    return;
                }

                if (!FileConvertUtil.IsPdf(filepath))
                {
                    // Closes any open document before conversion, so a failed conversion leaves
                    // nothing open.
                    if (M_OriginalFileName != "")
                    {
                        this.CloseFile();
                    }
                    TipsBox2.Instance.ShowTipCenter("正在转换文件为pdf，请稍后...");
                    FileInfo file = new FileInfo(filepath);
                    // The converted file keeps the base name with a .pdf extension inside the temp
                    // folder. For example, "report.docx" becomes TempFolder + "report.pdf".
                    string pdfName = file.Name.Replace(file.Extension, "") + ".pdf";
                    string otherName = AppPreferences.TempFolder + pdfName;
                    bool bConvertSuccess = FileConvertUtil.Convert2PDF(filepath, otherName);
                    if (bConvertSuccess)
                    {
                        // After a successful conversion, M_OtherFileName holds the source path,
                        // M_TempFileName the converted PDF, and the PDF is what gets opened.
                        M_OtherFileName = filepath;
                        M_TempFileName = otherName;
                        filepath = otherName;
                        TipsBox2.Instance.HideTip();
                    }
                    else
                    {
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));
                        // After a failed conversion the toolbar is set to the no-document state:
                        // only the open button is enabled, and the close and save buttons get
                        // their greyed images.
                        pictureBox1.Enabled = true;
                        pictureBox2.Enabled = false;
                        pictureBox3.Enabled = false;
                        pictureBox1.BackgroundImage = global::BrimeTor.Properties.Resources.openfile_nav;
                        pictureBox2.BackgroundImage = global::BrimeTor.Properties.Resources.closefile_nav_bg;
                        pictureBox3.BackgroundImage = global::BrimeTor.Properties.Resources.btn_save_g;
                        TipsBox2.Instance.HideTip();
                        return;
                    }

                }

                // A false result returns before the toolbar below is enabled.
                if (!OpenSpecifyFile(filepath))
                {
                    return;
                }
            }
            catch (LocalException ex)
            {
                // Any exception during opening, whether a LocalException or another kind, is
                // shown, logged and then ends the application.
                ExceptionBox.Show(ErrorLevel.ERROR, ex);
                SystemLogger.Log("文档参数路径不合法:", SystemLogger.LogLevel.ERROR, ex);
                Application.Exit();
                return;
            }

            catch (Exception ec)
            {
                System.Windows.Forms.MessageBox.Show(ec.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SystemLogger.Log("文档参数路径不合法:", SystemLogger.LogLevel.ERROR, ec);
                Application.Exit();
                return;
            }
            // Reached only after a successful open. It focuses the book view and enables the open,
            // close and save buttons with their active images.
            BookContainer.Instance.Focus();
            pictureBox1.Enabled = true;
            pictureBox2.Enabled = true;
            pictureBox3.Enabled = true;
            pictureBox1.BackgroundImage = global::BrimeTor.Properties.Resources.openfile_nav;
            pictureBox2.BackgroundImage = global::BrimeTor.Properties.Resources.closefile_nav;
            pictureBox3.BackgroundImage = global::BrimeTor.Properties.Resources.btn_save;

        }

        /// <summary>
        /// 直接使用文件路径打开PDF文件
        /// </summary>
        /// <param name="filepath"></param>
        public void DirectOpenPDFFile(string filepath)
        {
            SystemLogger.Log("加密文件路径：" + filepath);
            try
            {
                if (!IsVerifyFinish)
                {
                    TipsBox2.Instance.ShowTipCenter("请等待所有印章读取完成后，再次点击打开文档");
                    return;
                }
                // Unlike DirectOpenFile, this method needs the file to exist, does no conversion
                // and never exits the application on error. The finally block returns focus to the
                // main form on every path.
                if (filepath == null || filepath.Length == 0 || !System.IO.File.Exists(filepath))
                {
                    System.Windows.Forms.MessageBox.Show("文档参数路径不合法", "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SystemLogger.Log("文档参数路径不合法");
                    return;
                }
                if (!OpenSpecifyFile(filepath))
                {
                    return;
                }
            }
            catch (LocalException lex)
            {
                ExceptionBox.Show(ErrorLevel.ERROR, lex);
                SystemLogger.Log("文档参数路径不合法:", lex);
                return;
            }

            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SystemLogger.Log("文档参数路径不合法:", ex);
                return;
            }
            finally
            {
                NewForm.Instance.SetFouce();
            }


        }

        public bool IsOpenedWithFullPermissions(PdfReader reader)
        {
            // A null reader counts as lacking full permissions. Otherwise the answer is
            // iTextSharp's IsOpenedWithFullPermissions, which is true for an unencrypted document
            // or one opened with the owner password.
            if (reader != null)
            {
                if (!reader.IsOpenedWithFullPermissions)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// 选择并打开PDF文件
        /// </summary>
        public void SelectAndOpenFile()
        {
            if (!IsVerifyFinish)
            {
                System.Windows.Forms.MessageBox.Show("请等待所有印章读取完成后，再次点击打开文档");
                return;
            }
            //只允许打开一个文档
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Title = AppPreferences.Instance.Configuration["SELECT_FILE_TITLE"];
            dlg.Filter = PDF_FILTER;
            // Nothing happens if the dialog is cancelled.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filepath = dlg.FileName;
                if (!FileConvertUtil.IsPdf(dlg.FileName))
                {
                    if (M_OriginalFileName != "")
                    {
                        this.CloseFile();
                    }
                    TipsBox2.Instance.ShowTipCenter("正在转换文件为pdf，请稍后...");
                    FileInfo file = new FileInfo(filepath);
                    string pdfName = file.Name.Replace(file.Extension, "") + ".pdf";
                    string otherName = AppPreferences.TempFolder + pdfName;
                    bool bConvertSuccess = FileConvertUtil.Convert2PDF(dlg.FileName, otherName);
                    if (bConvertSuccess)
                    {
                        M_OtherFileName = filepath;
                        M_TempFileName = otherName;
                        filepath = otherName;
                        TipsBox2.Instance.HideTip();
                    }
                    else
                    {
                        TipsBox2.Instance.HideTip();
                        // This is thrown before the inner try, so a conversion failure propagates
                        // to the caller instead of being shown here.
                        throw new LocalException(4006);
                    }
                }


                try
                {
                    // A LocalException from opening is shown as it is. Any other exception is
                    // shown as code 2000, and both kinds are logged.
                    if (!OpenSpecifyFile(filepath) == true)
                    {
                        return;
                    }

                }
                catch (LocalException dex)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, dex);
                    SystemLogger.Log("打开文件错误:", dex);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2000, "打开文件错误"));
                    SystemLogger.Log("打开文件错误:", ex);
                }

            }
        }

        public void SelectAndOpenZipFile()
        {
            try
            {
                if (!IsVerifyFinish)
                {
                    System.Windows.Forms.MessageBox.Show("请等待所有印章读取完成后，再次点击打开文档");
                    return;
                }
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Multiselect = false;
                dlg.Title = AppPreferences.Instance.Configuration["SELECT_FILE_TITLE"];
                dlg.Filter = "压缩文档(*.zip)|*.zip";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The package is processed only if both the file dialog and the PIN dialog
                    // return OK.
                    PinForm pf = new PinForm("码保护的压缩文档");
                    if (pf.ShowDialog() == DialogResult.OK)
                    {
                        string filepath = dlg.FileName;
                        string fileName = Path.GetFileNameWithoutExtension(filepath);
                        // Unzips into a folder next to the archive named after it. For example,
                        // C:\x\pkg.zip unpacks into C:\x\pkg.
                        string desDir = Path.GetDirectoryName(filepath) + "\\" + fileName;
                        // The current document is closed before unpacking, so a failed check below
                        // leaves no document open.
                        CloseFile();
                        ZipHelper.UnZip(filepath, desDir);
                        string pdfPath = ZipHelper.GetFileFromDir(desDir, ".pdf");
                        string keyPath = ZipHelper.GetFileFromDir(desDir, ".key");
                        string hashPath = ZipHelper.GetFileFromDir(desDir, ".json");
                        int ret = ZipHelper.VerifyFileHash(hashPath, pdfPath, keyPath);
                        // VerifyFileHash returns 0 on success. The codes -2, -3 and -4 map to
                        // distinct errors, and any other non-zero value maps to -6004.
                        if (ret != 0)
                        {
                            if (ret == -2)
                            {
                                throw new LocalException(-6001, "未找到pdf完整性校验文件");
                            }
                            else if (ret == -3)
                            {
                                throw new LocalException(-6002, "未找到校验信息表");
                            }
                            else if (ret == -4)
                            {
                                throw new LocalException(-6003, "校验码解密出错");
                            }
                            else
                            {
                                throw new LocalException(-6004, "文件验证签名失败");
                            }
                        }
                        // Only after the hash check passes is the PDF decrypted with the key file.
                        // An empty returned path counts as decryption failure.
                        string openPdf = ZipHelper.OpenEncryFile(pdfPath, keyPath);
                        if (string.IsNullOrEmpty(openPdf))
                        {
                            throw new LocalException(-6005, "文件解密失败");
                        }
                        this.OpenSpecifyFile(openPdf);
                        NewForm.Instance.GetButtonControl().AddPdfTitle(mOriginalFileName);
                    }
                }
            }
            catch (LocalException pex)
            {
                // A LocalException is shown and logged. Any other exception is only logged, so the
                // user sees no message.
                ExceptionBox.Show(pex);
                SystemLogger.Log("打开文件出错", pex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("打开文件出错", ex);
            }
            finally
            {
                // The USB key is released on every exit, including a cancelled dialog and a failed
                // check.
                OBVAVANClientUtil.ReleaseUkey(true, false);
            }
        }
    }
}
