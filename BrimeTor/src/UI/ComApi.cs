/*
 * Exposes a COM-visible Windows Forms control whose public methods take a JSON string or a PIN and
 * return a string to the host. Batch signing opens a modal BatchSignControl dialog, and batch
 * upload calls that class's static uploader. The token methods first log in on TokenReader with
 * the PIN, then read the certificate, sign data or list stamps. They log any failure and return an
 * empty string, so the caller gets "" for a rejected PIN and for an exception alike. Of the shown
 * methods, only test raises OnNotify.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

using System.Windows.Forms;
using BrimeTor.Util;

using BrimeTor.Token;

using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;

using System.Runtime.InteropServices;

namespace BrimeTor.UI
{
    [Guid("2D1A6BA2-C979-49d6-AE13-DDB3F1E76055")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IControlEvents))]
    public class ComApi : UserControl, IObjectSafety,IIEProperty
    {
        /// <summary>
        /// 通知事件句柄
        /// </summary>
        public delegate void NotifyHandler(string data);
        /// <summary>
        /// 事件
        /// </summary>
        public event NotifyHandler OnNotify;

        private bool isShowErrConfirm;
        private bool isShowWarningConfirm;
        private System.ComponentModel.IContainer components = null;

        public ComApi()
        {
            InitializeComponent();

            this.isShowErrConfirm = true;
            this.isShowWarningConfirm = true;

            // The AppPreferences instance is created here but no reference to it is kept.
            new AppPreferences();
        }
        /// <summary>
        /// 发起多文档批签
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public string BatchESign(string jsonData)
        {
            // Returns the JSON result text from the batch dialog, or the control's result without
            // showing the dialog when jsonData is rejected.
            string returnValue = StartBatchSignForm(jsonData);
            return returnValue;
        }
        /// <summary>
        /// 多文档上传
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public string BatchUpload(string jsonData)
        {
            return StartBatchUploadFile(jsonData);
        }
        /// <summary>
        /// 启动批签窗口
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private string StartBatchSignForm(string jsonData)
        {
            // SetData returning false means the input could not be loaded, so the result is read
            // at once and no window appears.
            BatchSignControl batch = new BatchSignControl(0);
            string returnValue = "";
            if (!batch.SetData(jsonData))
            {
                return batch.GetSignResult();
            }

            // ShowDialog is modal and blocks this COM call until the user closes the batch window;
            // only then is the result read.
            batch.ShowDialog();

            returnValue = batch.GetSignResult();
            return returnValue;
        }
        /// <summary>
        /// 执行批量上传
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private string StartBatchUploadFile(string jsonData)
        {
            // No dialog is shown here; the static uploader does all the work on the calling
            // thread.
            string jsonResult = BatchSignControl.BatchUploadFile(jsonData);
            return jsonResult;
        }
        /// <summary>
        /// 获取Cert数据
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public string GetCertData(string pin)
        {
            try
            {
                // A failed login returns "" with no log entry, unlike the catch below, which logs
                // the exception.
                if (!TokenReader.LoginIn(pin))
                {
                    return "";
                }
                // Returns whatever string TokenReader gives for the signing certificate,
                // unchanged.
                string certBase64 = TokenReader.GetSignCert();
                return certBase64;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取证书失败！", ex);
                return "";
            }
        }
        /// <summary>
        /// 获取签名数据
        /// </summary>
        /// <param name="pin"></param>
        /// <param name="base64Data"></param>
        /// <returns></returns>
        public string GetSignData(string pin, string base64Data)
        {
            try
            {
                if (!TokenReader.LoginIn(pin))
                {
                    return "";
                }                
                // Malformed base64 throws a FormatException here, which the catch turns into "".
                byte[] fileData = Convert.FromBase64String(base64Data);
                // The PIN is passed again to the signing call even though the login just above
                // already used it.
                string byteSignature = TokenReader.Pkcs1SignByKey(pin, fileData);
                return byteSignature;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("数据签名出错！", ex);
                return "";
            }
        }
        /// <summary>
        /// 获取印章图片数据
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public string GetStampData(string pin)
        {
            try
            {
                SystemLogger.Log("ComApi Begin GetStampData");
                if (!TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("ComApi End GetStampData");
                    return "";
                }
                // The certificate is read before the stamps, so every stamp line carries the same
                // NotBefore and NotAfter dates from this one certificate.
                X509Certificate2 cert = TokenReader.GetX509Certificate2();

                string beginDate = cert.NotBefore.ToString(DataConst.CERT_DATETIME_FORMATE);
                string endDate = cert.NotAfter.ToString(DataConst.CERT_DATETIME_FORMATE);

                StringBuilder stampList = new StringBuilder();

                // An empty stamp list returns "" without the closing log line, and the finally
                // block still clears the StampReader.
                List<OBVAVANStamp> stampListDetail = BrimeTor.Token.StampReader.GetStamps("", true);
                if (stampListDetail.Count == 0)
                {
                    return "";
                }
                // Each stamp produces one line, "N.Name|base64Image|begin|end", where N is
                // 1-based. Two stamps give "1.A|…|b|e" + NewLine + "2.B|…|b|e", with no trailing
                // newline.
                for (int i = 0; i < stampListDetail.Count; i++)
                {
                    OBVAVANStamp stampDetail = stampListDetail[i];

                    int num = i + 1;
                    stampList.Append(num.ToString() + ".");

                    stampList.Append(stampDetail.Name);

                    stampList.Append(@"|");

                    string base64ImageString = Convert.ToBase64String(stampDetail.ImageBinary);
                    stampList.Append(base64ImageString);

                    stampList.Append(@"|");

                    stampList.Append(beginDate);

                    stampList.Append(@"|");

                    stampList.Append(endDate);
  
                    // The newline goes only between entries, so the last line ends without one.
                    if (i < stampListDetail.Count - 1)
                    {
                        stampList.Append(Environment.NewLine);
                    }
                }

                return stampList.ToString();
            }
            catch(Exception ex)
            {
                SystemLogger.Log("ComApi GetStampData错误！", ex);
            	return "";
            }
            finally
            {
                // Runs on every exit path, including the early returns and the catch, so stamp
                // data read for this call never outlives it.
                StampReader.Clear(true);
            }
        }
        /// <summary>
        /// 测试数据
        /// </summary>
        /// <returns>txt格式</returns>
        public string GetTestData()
        {
            string process = "appname=示例单位审查;" + Environment.NewLine;
            return process;
        }
        /// <summary>
        /// 测试相关函数
        /// </summary>
        public void test()
        {
            // The null check skips the call when no COM or .NET subscriber is attached.
            if (OnNotify != null)
            {
                OnNotify.Invoke("测试函数参数列表");
            }
        }

        #region 属性
        private string curInstFile;
        public string FilePath
        {
            get {return curInstFile;  }
            set { curInstFile = value; }
        } 

        private string uploadFilePath;
        public string UploadPath
        {
            get { return uploadFilePath; }
            set { uploadFilePath = value; }
        }
        #endregion


        #region IObjectSafety 成员
        public void GetInterfaceSafetyOptions(int riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            // Both out values get the same two flag bits, whatever riid is passed.
            pdwSupportedOptions = (int)(INTERFACESAFE.INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwEnabledOptions = (int)(INTERFACESAFE.INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE.INTERFACESAFE_FOR_UNTRUSTED_DATA);
            return;

        }
        public void SetInterfaceSafetyOptions(int riid, int pdwSupportedOptions, int pdwEnabledOptions)
        {
            return;

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
