/*
 * Loads a document from a local path or an HTTP(S) URL into the PDF view, turning non-PDF formats
 * into PDF through files in the temp folder, and moves files to and from servers. XOpenBuff and
 * XOpenFile run the same steps: a verification gate, a format check, fetching the bytes, rejecting
 * encrypted PDFs, then conversion. XOpenBuff hands the final bytes to OpenBuffer2, while XOpenFile
 * writes them to a GUID-named PDF and opens that path. Uploads post either the in-memory DocData
 * or the original file. Background transfers pair a worker with a completion handler: the worker
 * sets a result string, and the completion handler hides the progress tip and acts on that string
 * in the UI.
 */
using System;
using System.Windows.Forms;
using System.IO;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.UI.WebControls;
using BrimeTor.UI;

namespace BrimeTor.UI.PdfViewer
{
    public partial class PdfViewControl : UserControl
    {
        /// <summary>
        /// 通过Buffer的方式加载PDF文档
        /// 根据docData的内容判断是通过URL下载，还是Buffer模式打开
        /// </summary>
        /// <param name="file"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int XOpenBuff(string file, string password)
        {
            // Return codes: 0 opened, -1 not verified, unsupported format or any exception not
            // handled below, -2 download or read failure, -3 conversion failure, -4 encrypted PDF.
            // Every early return after the tip is shown hides it first.
            try
            {
                // The gate runs before the tip is shown, so a rejected call leaves no tip open.
                if (!IsVerifyFinish)
                {
                    MessageBox.Show("对不起，验证还没有完成。请稍候再试！");
                    return -1;
                }

                TipsBox2.Instance.ShowTipCenter("正在处理文件，请等待片刻！");
                // Example: "C:\docs\report.docx" gives the index of the last '\' and orgName
                // "report.docx". With no separator the index is -1 and the whole string is kept.
                int index2 = file.LastIndexOfAny(new char[] { '/', '\\' });//windows 路径
                string orgName = file.Substring(index2 + 1).Trim();

                byte[] data = null;
                bool processed = false;


                // Both flags are cleared before any check, so a call that fails later still leaves
                // them false.
                M_SignatureMark = false;
                IsStampPositionLocked = false;               

                // The format check receives the full path or URL, not orgName.
                if (!FileConvertUtil.IsSupportedFormat(file))
                {
                    TipsBox2.Instance.HideTip();
                    MessageBox.Show(BrimeTor.Resource.GetString(StringKey.UnsupportFormat), "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return -1;
                }

                if (file.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // A false return and an empty result both end in -2 with code 4007. Only a
                        // thrown exception yields code 4000 with the resource text plus the
                        // exception message.
                        if (!DownLoadFile.HttpDownloadFile(out data, file))
                        {
                            TipsBox2.Instance.HideTip();

                            ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                            return -2;
                        }
                    }
                    catch (Exception exx)
                    {
                        var exMessage = BrimeTor.Resource.GetString(StringKey.FileConvertFailed);
                        exMessage += exx.Message;
                        TipsBox2.Instance.HideTip();
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4000, exMessage));
                        return -2;
                    }

                    if (data == null || data.Length <= 0)
                    {
                        TipsBox2.Instance.HideTip();
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                        return -2;
                    }

                    processed = true;
                }
                else
                {
                    //如果本地文件不存在则取消当前操作，提示本地文件不存在

                    if (!File.Exists(file))
                    {
                        TipsBox2.Instance.HideTip();
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                        return -2;
                    }

                    // The whole local file is read into data, so both sources continue with the
                    // same byte array.
                    var bReader = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read));
                    data = bReader.ReadBytes((int)bReader.BaseStream.Length);
                    bReader.Close();
                    processed = true;
                }
                //如果是PDF文件，直接打开。否则将文件转换成PDF文件，再打开转换后的文件
                if (orgName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        // Any exception from the check is swallowed, so unreadable or non-PDF
                        // content still goes on to OpenBuffer2 instead of returning -4.
                        if (iTextSharpUtil.IsEncrypted(data))
                        {
                            TipsBox2.Instance.HideTip();
                            MessageBox.Show("对不起，该PDF文件已加密。文件不能打开");
                            return -4;
                        }
                    }
                    catch
                    {
                        //文件不是pdf格式的文件或者为空
                    }
                }
                // Non-PDF route: the bytes go to a tick-prefixed temp file, which Convert2PDF
                // turns into a PDF of the same name, and that PDF is read back into data,
                // replacing the original bytes.
                if (!orgName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    var tmpFileName = string.Empty;
                    var convertedFileName = string.Empty;
                    try
                    {
                        //文件转换流程
                        tmpFileName = AppPreferences.TempFolder +
                                      Path.DirectorySeparatorChar + DateTime.Now.Ticks +//为了保证临时文件名不会重复
                                      "_" + orgName;
                        var bwter = new BinaryWriter(new FileStream(tmpFileName, FileMode.OpenOrCreate, FileAccess.Write));
                        bwter.Write(data);
                        bwter.Close();

                        FileInfo fileInfo = new FileInfo(tmpFileName);
                        // Example: "638000000000000000_report.docx" has Extension ".docx", so
                        // tmpName becomes "638000000000000000_report.pdf" in the same folder.
                        var tmpName = fileInfo.Name.Replace(fileInfo.Extension, ".pdf");
                        convertedFileName = AppPreferences.TempFolder +
                                   Path.DirectorySeparatorChar + tmpName;

                        // A false result returns -3 before data is replaced, and the finally block
                        // still runs.
                        var converResult = FileConvertUtil.Convert2PDF(tmpFileName, convertedFileName);
                        if (!converResult)
                        {
                            ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));
                            TipsBox2.Instance.HideTip();
                            return -3;
                        }
                        var bReader = new BinaryReader(new FileStream(convertedFileName, FileMode.Open, FileAccess.Read));
                        data = bReader.ReadBytes((int)bReader.BaseStream.Length);
                        bReader.Close();
                        
                        processed = true;
                    }
                    catch (Exception exx)
                    {
                        // Exceptions from writing, converting or reading back also give -3, the
                        // same as a false conversion result.
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));
                        TipsBox2.Instance.HideTip();
                        processed = false;
                        return -3;
                    }
                    finally
                    {
                        //删除临时文件
                        if (File.Exists(tmpFileName))
                        {
                            // The finally block runs after the returns above, so both intermediate
                            // files are removed on success and failure alike. Delete errors are
                            // swallowed so they can't reach the outer catch and turn the result
                            // into -1. If the failure came before convertedFileName was set,
                            // File.Exists("") is false and that step is skipped.
                            try
                            {
                                File.Delete(tmpFileName);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                        if (File.Exists(convertedFileName))
                        {
                            try
                            {
                                File.Delete(convertedFileName);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                    }
                }
                //以上三种处理方式中有一个成功，则直接打开buffer
                if (processed)
                {
                    // data holds the converted PDF bytes for non-PDF input, or the original bytes
                    // otherwise. file is passed unchanged, as either a URL or a path.
                    OpenBuffer2(data, file, 1, password);
                    // No MainForm when the control runs inside a host page (ActiveX).
                    MainForm.Instance?.IntiControlView();
                }
            }
            catch
            {
                // Any other exception, e.g. from OpenBuffer2, also becomes -1.
                TipsBox2.Instance.HideTip();
                return -1;
            }
            TipsBox2.Instance.HideTip();
            return 0;
        }
        /// <summary>
        /// Same checks as XOpenBuff, but the final PDF is kept at tempFileName and opened by path
        /// through DirectOpenPDFFile. That file isn't deleted here; DeleteTempFiles clears it
        /// later. Codes: 0, -1 for gate, format or any unhandled exception, -2 for download, -3
        /// when conversion returns false, -4 for an encrypted PDF or an exception during
        /// conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int XOpenFile(string file, string password)
        {
            try
            {
                if (!IsVerifyFinish)
                {
                    MessageBox.Show("对不起，验证还没有完成。请稍候再试！");
                    return -1;
                }

                TipsBox2.Instance.ShowTipCenter("正在处理文件，请等待片刻！");
                int index2 = file.LastIndexOfAny(new char[] { '/', '\\' });//windows 路径
                string orgName = file.Substring(index2 + 1).Trim();

                byte[] data = null;
                bool processed = false;
                // A new GUID per call gives each opened document its own file in the temp folder.
                string tempFileName = AppPreferences.TempFolder + Guid.NewGuid().ToString() + ".pdf";
                M_SignatureMark = false;
                IsStampPositionLocked = false;

                if (!FileConvertUtil.IsSupportedFormat(file))
                {
                    TipsBox2.Instance.HideTip();
                    MessageBox.Show(BrimeTor.Resource.GetString(StringKey.UnsupportFormat), "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return -1;
                }

                if (file.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        if (!DownLoadFile.HttpDownloadFile(out data, file))
                        {
                            TipsBox2.Instance.HideTip();
                            ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                            return -2;
                        }
                    }
                    catch (Exception exx)
                    {
                        var exMessage = BrimeTor.Resource.GetString(StringKey.FileConvertFailed);
                        exMessage += exx.Message;
                        TipsBox2.Instance.HideTip();
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4000, exMessage));
                        return -2;
                    }

                    if (data == null || data.Length <= 0)
                    {
                        TipsBox2.Instance.HideTip();
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                        return -2;
                    }
                    File.WriteAllBytes(tempFileName, data);
                    processed = true;
                }
                else
                {
                    // There is no File.Exists check here. A missing file makes ReadAllBytes throw,
                    // and the outer catch returns -1.
                    data = File.ReadAllBytes(file);
                    // Written to the GUID file as downloaded bytes are: a local PDF opens from there.
                    File.WriteAllBytes(tempFileName, data);
                    processed = true;
                }
                //如果是PDF文件，直接打开。否则将文件转换成PDF文件，再打开转换后的文件
                if (orgName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        if (iTextSharpUtil.IsEncrypted(data))
                        {
                            TipsBox2.Instance.HideTip();
                            MessageBox.Show("对不起，该PDF文件已加密。文件不能打开");
                            return -4;
                        }
                    }
                    catch
                    {
                        //文件不是pdf格式的文件或者为空
                    }
                }
                if (!orgName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    var tmpFileName = string.Empty;
                    var convertedFileName = string.Empty;
                    try
                    {
                        //文件转换流程
                        tmpFileName = AppPreferences.TempFolder +
                                      Path.DirectorySeparatorChar + DateTime.Now.Ticks +//为了保证临时文件名不会重复
                                      "_" + orgName;
                        var bwter = new BinaryWriter(new FileStream(tmpFileName, FileMode.OpenOrCreate, FileAccess.Write));
                        bwter.Write(data);
                        bwter.Close();

                        var fileInfo = new FileInfo(tmpFileName);
                        var tmpName = fileInfo.Name.Replace(fileInfo.Extension, ".pdf");

                        convertedFileName = AppPreferences.TempFolder +
                                   Path.DirectorySeparatorChar + tmpName;

                        var converResult = FileConvertUtil.Convert2PDF(tmpFileName, convertedFileName);
                        if (!converResult)
                        {
                            ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));

                            TipsBox2.Instance.HideTip();
                            return -3;
                        }
                        else
                        {
                            // This overwrites the GUID file, which still holds the original
                            // non-PDF bytes, with the converted PDF. It has to happen before the
                            // finally block deletes convertedFileName.
                            File.Copy(convertedFileName, tempFileName, true);
                            processed = true;
                        }

                    }
                    catch (Exception exx)
                    {
                        // Unlike XOpenBuff, an exception here returns -4, the same code used for
                        // an encrypted PDF.
                        SystemLogger.Log("这里除了问题", exx);
                        ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4006));
                        TipsBox2.Instance.HideTip();
                        processed = false;
                        return -4;
                    }
                    finally
                    {
                        //删除临时文件
                        if (File.Exists(tmpFileName))
                        {
                            try
                            {
                                File.Delete(tmpFileName);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                        if (File.Exists(convertedFileName))
                        {
                            try
                            {
                                File.Delete(convertedFileName);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                    }
                }
                if (processed)
                {
                    // tempFileName now holds either the original PDF or the converted one.
                    DirectOpenPDFFile(tempFileName);
                }
            }
            catch
            {
                TipsBox2.Instance.HideTip();
                return -1;
            }
            TipsBox2.Instance.HideTip();
            return 0;
        }

        /// <summary>
        /// A synchronous upload that posts upload_key = fileName in both modes. BufferMode sends
        /// the in-memory DocData under fileName; otherwise it attaches M_OriginalFileName from
        /// disk. Exceptions are logged and give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UploadFile(string url, string fileName)
        {
            HttpClient client = new HttpClient(url);
            try
            {
                if (BufferMode)
                {
                    client.PostingData.Add("upload_key", fileName);
                    client.AttachFile(DocData, fileName, "file");
                }
                else
                {
                    client.PostingData.Add("upload_key", fileName);
                    client.AttachFile(M_OriginalFileName, "file");
                }

                // Only a trimmed reply of exactly "1" returns true. Any other reply, such as "0"
                // or JSON text, returns false.
                string result = client.GetString().Trim();
                int len = result.Length;
                if (result.Equals("1", StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, msg);
            }
            return false;
        }

        /// <summary>
        /// Returns the server's trimmed reply text instead of a bool, or "2" on an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UploadFile2(string url, string fileName)
        {
            try
            {
                SystemLogger.Log("UploadFile2:" +url+ ", " + fileName);

                // When CurrentFileSize is positive, the upload runs in the background through
                // UploadFile3 and "1" comes back at once, before the request finishes. The real
                // outcome then reaches the user through m_AfterUploadByHttp, not the caller.
                if (UserInfo.CurrentFileSize > 0)
                {
                    UploadFile3(M_OriginalFileName, url, fileName);
                    return "1";
                } 

                HttpClient client = new HttpClient(url);
                if (BufferMode)
                {
                    client.PostingData.Add("upload_key", fileName);
                    client.AttachFile(DocData, fileName, "file");
                }
                else
                {
                    client.PostingData.Add("upload_key", fileName);
                    byte[] noData = null;
                    // Non-buffer mode uses the same three-argument overload with null bytes and
                    // the original file name.
                    client.AttachFile(noData, M_OriginalFileName, "file");
                }

                var result = client.GetString().Trim();

                SystemLogger.Log("UploadResult:" + result);
                return result;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UploadError", ex);
                return "2";
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadFile3(String p1, string p2, string p3)
        {
            try
            {
                // The order path, url, name must match the indices read in m_UpLoadFileByHttp. The
                // handler signatures take DoWorkEventArgs and RunWorkerCompletedEventArgs; the
                // completion handler hides the tip shown here.
                string[] lParm = new string[3];
                lParm[0] = p1;
                lParm[1] = p2;
                lParm[2] = p3;
                // The tip is brought to the front so it stays visible over the viewer while the
                // upload runs.
                TipsBox2.Instance.BringToFront();
                TipsBox2.Instance.ShowTipCenter("正在将文件上传到指定位置……");

                BrimeTor.Util.ThreadUtil.BeginThread(m_UpLoadFileByHttp, m_AfterUploadByHttp, lParm);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UploadFile3修改:", ex);
            }
        }

        /// <summary>
        /// 这里直接模拟提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_UpLoadFileByHttp(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Indices 0 to 2 follow the order filled in by UploadFile3.
                string[] ss = (string[])e.Argument;
                string p1 = ss[0];
                string p2 = ss[1];
                string p3 = ss[2];


                // The request goes to one fixed endpoint under UploadControlUrl. The target url
                // and fileName travel only inside the payload, as properties next to filePath.
                string pdf_down_url = AppPreferences.UploadControlUrl + "/rest/v1/iapply/control/uploadfile";
                var ll = new { filePath = p1, url = p2, fileName = p3 };

                // The three values are sent as JSON, then UTF-8, then Base64 in the "value" query
                // parameter, URL-encoded since Base64 may contain '+', '/' and '='.
                string str1 = BrimeTor.Util.JsonHelper.SerializeObject(ll);
                byte[] bb = System.Text.Encoding.UTF8.GetBytes(str1);
                str1 = Convert.ToBase64String(bb);



                // The "$" string has no holes, so url2 is "?value=" plus the escaped Base64, which
                // GetHttp adds to the endpoint.
                string url2 = $"?value=" + Uri.EscapeDataString(str1);

                string file_str = BrimeTor.Util.HttpClient.GetHttp(pdf_down_url,url2);

                // The raw reply becomes the result that m_AfterUploadByHttp reads.
                e.Result = file_str;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("修改m_UpLoadFileByHttp错误:", ex);
                // false is a bool, so "as string" in the completion handler yields null, which is
                // then handled as an empty reply.
                e.Result = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_AfterUploadByHttp(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The tip is hidden first, so it goes away whichever branch runs.
                TipsBox2.Instance.HideTip();
                string result = e.Result as string;
                if (string.IsNullOrEmpty(result))
                {
                    result = "";
                }
                // "<token>" markers are removed before the reply is matched.
                result = result.Replace("<token>", "");
                // The EventType test doesn't depend on the reply. When EventType contains
                // "<event>", every reply, including the empty one from a failed worker, goes to
                // OnAfterUploadFile.
                if (result.Contains("同步化成功") || AppPreferences.Instance.EventType.Contains("<event>"))
                {
                    SystemLogger.Log("Upload successfully !!!");
                    NewForm.Instance.OnAfterUploadFile(result);
                }
                else if (result.Equals("1"))
                {
                    // Reached only when the stripped reply is exactly "1".
                    MessageBox.Show("文件上传成功");
                }
                else
                {
                    SystemLogger.Log("Upload result is not 1 !" + result);
                    // All other replies, including an empty one, are shown through
                    // ParseUploadMessage.
                    string message = ParseUploadMessage(result);
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Revoke file upload error !", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ParseUploadMessage(string v)
        {
            try
            {
                // The template fixes the expected JSON shape; only msg is used. Example:
                // {"success":false,"msg":"X"} gives "私语提示：X".
                var template = new { success = true, msg = "私语提示", flag = true, data = "" };

                template = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(v, template);
                string pcCheckResult = "私语提示：" + template.msg;
                return pcCheckResult;
            }
            catch
            {
                // A reply that isn't JSON, e.g. "ERR", is shown raw as "私语提示：ERR".
                return "私语提示：" + v;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownLoadFileByHttp(string filePath, string url)
        {
            try
            {
                // The array has three slots but only two are filled. Index 2 stays null, and
                // m_bgDoWork reads only 0 and 1. m_bgDoCompleted hides the tip and opens the
                // result.
                string[] lParm = new string[3];
                lParm[0] = filePath;
                lParm[1] = url;
                TipsBox2.Instance.BringToFront();
                TipsBox2.Instance.ShowTipCenter("正在下载……");

                BrimeTor.Util.ThreadUtil.BeginThread(m_bgDoWork, m_bgDoCompleted, lParm);
            }
            catch
            {
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_bgDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string[] ss = (string[])e.Argument;

                string filePath = ss[0];
                string url = ss[1];
                // In cookie mode this client downloads url straight to filePath using that url's
                // cookies. Otherwise the path and url go to the EncryptPost endpoint, and only its
                // reply is checked here.
                if (AppPreferences.Instance.UseCookie)
                {
                    var cookie = BrimeTor.Util.DownLoadFile.GetCookies(url);
                    var isOk = BrimeTor.Util.DownLoadFile.HttpDownloadFile(filePath, url, cookie);
                    // The result is the path on success or "" on failure; m_bgDoCompleted treats
                    // "" as failure.
                    e.Result = isOk ? filePath : "";
                    return;
                }
                var down_url = UserInfo.EncryptPost;

                var ll = new { filePath, url };

                string str1 = BrimeTor.Util.JsonHelper.SerializeObject(ll);
                byte[] bb = System.Text.Encoding.UTF8.GetBytes(str1);
                str1 = Convert.ToBase64String(bb);
                // Same JSON, UTF-8, Base64 and URL-escape encoding as in m_UpLoadFileByHttp, with
                // only filePath and url.
                string url2 = $"?value=" + Uri.EscapeDataString(str1);

                // url is reused to hold the reply text; the original url isn't needed after this.
                url = BrimeTor.Util.HttpClient.GetHttp(down_url, url2);

                // The reply "1" is success, and filePath is then opened.
                if (url.Equals("1"))
                {
                    e.Result = filePath;
                }
                else
                {
                    e.Result = "";
                }

            }
            catch (Exception ex)
            {
                // e.Result stays unset, i.e. null, so m_bgDoCompleted shows the failure message.
                SystemLogger.Log("修改m_bgDoWork错误:", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_bgDoCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                TipsBox2.Instance.HideTip();
                // The cast accepts null, and m_bgDoWork only ever sets a string or leaves null.
                string result = (string)e.Result;
                if (!string.IsNullOrEmpty(result))
                {
                    // This opens the same filePath that DownLoadFileByHttp received.
                    DirectOpenPDFFile(result);
                }
                else
                {
                    MessageBox.Show("文件打开失败或其他问题的返回信息");
                }

            }
            catch (Exception ex)
            {
                SystemLogger.Log("修改m_bgDoCompleted错误:", ex);
            }
        }


        /// <summary>
        /// 删除临时文件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteTempFiles()
        {
            // Nothing is deleted if the folder is missing or the user answers No. The method
            // returns 0 in every case.
            if (Directory.Exists(AppPreferences.TempFolder))
            {
                string message = "即将删除本地文件夹： " + AppPreferences.TempFolder + "，是否继续？以后每次调用XOpenFile打开文件时，都会新建一个临时文件，如不要时可删除";
                if (MessageBox.Show(message, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)
                    == DialogResult.Yes)
                {
                    // Both lists are taken before any deletion. Files go first, then each
                    // subfolder with all its contents. Each failure, e.g. a file still open in the
                    // viewer, is skipped so the rest continue.
                    string[] dirs = Directory.GetDirectories(AppPreferences.TempFolder);
                    string[] files = Directory.GetFiles(AppPreferences.TempFolder);
                    foreach (string file in files)
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                        }

                    foreach (string dir in dirs)
                    {
                        try
                        {
                            Directory.Delete(dir, true);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVesMode(string sid)
        {
            // Only the sign mode and sid are stored here; nothing else changes.
            hasMode = SignMode.Ves;
            this.sid = sid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Only components is disposed explicitly here. The base call then disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
