/*
 * Runs a local HTTP request service and routes each request by its URL path to a static MsgReader
 * or PdfSigner call, writing that call's string result back as the response body. The constructor
 * first sets the process-wide TLS protocol and certificate validation callback. listen then
 * accepts connections on the loopback address only, and gives each one its own foreground STA
 * thread that runs an HttpsProcessor, which calls back into the two handle methods. POST routes
 * read the whole body, and some of them wrap it as "jsonData:" plus Base64 before passing it on.
 * GET routes pass the raw text after '?' instead. The structs at the end are plain field-only
 * request and settings shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using SimpleHttp;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;
using BrimeTor.UI.Dialog;
using BrimeTor.Token;

namespace OBVAVAN.Util
{
    /// <summary>
    /// Adds to the base HttpServer a loopback-only accept loop, a certificate policy and a fixed
    /// table of routes.
    /// </summary>
    public class MyHttpsServer : HttpServer
    {
        /// <summary>
        /// The port goes to the base class; listen binds to it later, and the constructor does not
        /// start listening.
        /// </summary>
        public MyHttpsServer(int _port)
            : base(_port)
        {
            // ServicePointManager settings are global, so this affects every outbound
            // ServicePointManager-based request in the process, not only this server.
            SetCertificatePolicy();
        }

        /// <summary>
        /// Accept loop that blocks on each connection and exits only when is_active turns false or
        /// an exception is thrown.
        /// </summary>
        public override void listen()
        {
            try
            {
                // Binding to IPAddress.Loopback means only clients on the same machine can
                // connect, whatever the port.
                listener = new TcpListener(IPAddress.Loopback, this.port);
                listener.Start();
                Console.WriteLine("印章服务启动成功");
                while (is_active)
                {
                    // AcceptTcpClient blocks, so is_active is checked again only after the next
                    // client connects.
                    TcpClient s = listener.AcceptTcpClient();
                    HttpsProcessor processor = new HttpsProcessor(s, this);
                    Thread thread = new Thread(new ThreadStart(processor.process));
                    // Request handlers run in a single-threaded apartment, which UI dialogs and
                    // many COM components need on the calling thread.
                    thread.SetApartmentState(ApartmentState.STA);
                    // Foreground threads keep the process alive until every in-flight request has
                    // finished, even after the accept loop ends.
                    thread.IsBackground = false;
                    thread.Start();
                    // The 10 ms pause after each accept limits the server to roughly 100 new
                    // connections per second.
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as the port already being in use, ends the loop for good after
                // logging it, and the server does not restart itself.
                SystemLogger.Log("https listen", ex);
            }
        }

        private void SetCertificatePolicy()
        {
            try
            {
                // The stored integer is cast straight to SecurityProtocolType flags. For example,
                // 3072 selects Tls12, and 3072 | 768 selects Tls12 and Tls11 together.
                int tls = AppPreferences.Instance.TLS;

                // An unsupported value throws here, so the callback on the next line is never
                // registered, and the exception is only logged.
                ServicePointManager.SecurityProtocol = (SecurityProtocolType)tls;
                // Using += means each new instance adds another handler. With a multicast bool
                // delegate, only the last handler's return value counts.
                ServicePointManager.ServerCertificateValidationCallback += RemoteCertificateValidate;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SetCertificatePolicy", ex);
            }
        }

        /// <summary>
        /// Accepts a remote certificate only when chain and name checks reported no policy errors
        /// at all, which is the same rule as the default validation.
        /// </summary>
        private bool RemoteCertificateValidate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            return error == SslPolicyErrors.None;
        }

        /// <summary>
        /// The whole body is read before routing. An unknown path writes neither a header nor a
        /// body, so the client gets no response content from this method.
        /// </summary>
        public override void handlePOSTRequest(HttpProcessor p, StreamReader inputData)
        {
            SystemLogger.Log("http_url:" + p.http_url);
            string jsonData = inputData.ReadToEnd();
            // Prefix used by routes that hand MsgReader the body in encoded form rather than as
            // raw JSON.
            string jsonDataS = "jsonData:";
            string resData = "";
            // Matching is case-sensitive, so "/GetVerifyInfo" and "/getVerifyInfo" are separate
            // routes that call different MsgReader methods.
            switch (p.http_url)
            {
                case "/GetVerifyInfo":
                    // Example: a body of "{}" gives UTF-8 bytes 7B 7D, which Base64 turns into
                    // "e30=", so MsgReader receives "jsonData:e30=".
                    byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
                    jsonDataS += Convert.ToBase64String(bytes);
                    resData = MsgReader.GetVerifyResult(jsonDataS);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/getVerifyInfo":
                    jsonDataS += Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonData));
                    resData = MsgReader.GetVerifyInfo(jsonDataS);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/GetSignValue":
                    // This route and GetCertInfo and MergeSignature pass the body unchanged,
                    // without the prefix or Base64.
                    resData = MsgReader.GetSignValue(jsonData);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/GetCertInfo":
                    resData = MsgReader.GetCertInfo(jsonData);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/getStampList":
                    // This reuses the bytes variable declared in the "/GetVerifyInfo" case. Switch
                    // sections share one scope, and the assignment is required here because that
                    // earlier initializer never runs on this path.
                    bytes = Encoding.UTF8.GetBytes(jsonData);
                    jsonDataS += Convert.ToBase64String(bytes);
                    resData = MsgReader.GetStampList(jsonDataS);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/openFileEx":
                    // POST sends OpenFileEx the prefixed Base64 form, while the GET route of the
                    // same name sends it the raw query text, so OpenFileEx receives either shape.
                    jsonDataS += Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonData));
                    resData = MsgReader.OpenFileEx(jsonDataS);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
                case "/MergeSignature":
                    resData = MsgReader.MergeSignData(jsonData);
                    p.writeSuccess();
                    p.outputStream.WriteLine(resData);
                    break;
            }
        }

        /// <summary>
        /// The query part is not URL-decoded here, so MsgReader receives it exactly as the client
        /// sent it.
        /// </summary>
        public override void handleGETRequest(HttpProcessor p)
        {
            string url = p.http_url;
            // Only the first two pieces are used. For "/openFile?a?b", the path is "/openFile" and
            // jsonData is "a", so "b" is dropped.
            string[] reqArr = url.Split('?');
            if (reqArr.Length > 0)
            {
                string http_url = reqArr[0];
                // jsonData is null when the URL has no '?', and each called method receives that
                // null.
                string jsonData = reqArr.Length > 1 ? reqArr[1] : null;
                string resData = "";
                int res = -1;
                bool bres = false;
                switch (http_url)
                {
                    case "/openFile":
                        resData = MsgReader.OpenFile(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getCertList":
                        resData = MsgReader.GetCertList(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getCertListEx":
                        // This route ignores any query text.
                        resData = MsgReader.GetCertListEx();
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/openFileEx":
                        resData = MsgReader.OpenFileEx(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getFileData":
                        resData = MsgReader.SendFileData(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getVerifyInfo":
                        resData = MsgReader.GetVerifyInfo(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/exitCertList":
                        // The stamp list is cleared before the success body is built, and the
                        // reply is always code 0.
                        MsgReader.ClearStampList(true);
                        p.writeSuccess();
                        resData = PdfSigner.GetErrString(0, "退出成功");
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getStampList"://获取印章列表
                        resData = MsgReader.GetStampList(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getStampCache"://获取印章列表
                        resData = MsgReader.GetStampCache();
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/getOBVAVANStampList"://获取印章列表
                        resData = MsgReader.GetOBVAVANStampList(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/StampFile"://PDF签章
                        resData = MsgReader.PdfSigned(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/RemoveStamp":
                        resData = MsgReader.RemoveSignature(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/AutoRemoveStamp":
                        resData = MsgReader.AutoRemoveStamp(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/AddWaterMask":
                        // The integer result is passed through as the error code when it is
                        // nonzero. Only 0 produces "success".
                        res = MsgReader.AddWaterMask(jsonData);
                        if (res == 0)
                            resData = PdfSigner.GetErrString(0, "success");
                        else
                            resData = PdfSigner.GetErrString(res, "fail");
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/AddQRCode":
                        res = MsgReader.AddQRCode_V3(jsonData);
                        if (res == 0)
                            resData = PdfSigner.GetErrString(0, "success");
                        else
                            resData = PdfSigner.GetErrString(res, "fail");
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/UploadFile"://文件上传
                        resData = MsgReader.UpLoadFile(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/DownLoadFile":
                        // Boolean results cannot carry a specific code, so every failure is
                        // reported as -1.
                        bres = MsgReader.DownLoadFile(jsonData);
                        if(bres)
                            resData = PdfSigner.GetErrString(0, "success");
                        else
                            resData = PdfSigner.GetErrString(-1, "fail");
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/StampTime"://签署时间戳
                        resData = MsgReader.StampTime(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/SaveFile"://文件保存
                        bres = MsgReader.FileSave(jsonData);
                        if (bres)
                            resData = PdfSigner.GetErrString(0, "success");
                        else
                            resData = PdfSigner.GetErrString(-1, "fail");
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/Restart":
                        // The success header goes out before the restart and exit calls, and no
                        // body is written. StartSerivce runs before Exist_Asyn.
                        p.writeSuccess();
                        MsgReader.StartSerivce();
                        MsgReader.Exist_Asyn();
                        break;
                    case "/Exit":
                        // As with Restart, the header is written first and no body follows.
                        p.writeSuccess();
                        MsgReader.Exist_Asyn();
                        break;
                    case "/Version":
                        resData = PdfSigner.GetVersion();
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/VerifySign":
                        resData = MsgReader.VerifySign(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/CreateStamp":
                        resData = MsgReader.CreateStamp(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/ReLoadConfig":
                        // Reports -1 with "error", where the other boolean routes report "fail".
                        bres = PdfSigner.ReLoadConfig();
                        if (bres)
                            resData = PdfSigner.GetErrString(0, "success");
                        else
                            resData = PdfSigner.GetErrString(-1, "error");
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/GetSignautreData":
                        resData = MsgReader.GetSignatureData(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/GetQRCode":
                        resData = MsgReader.GetQRCodeImage(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    case "/LoginCloudKey":
                        resData = MsgReader.LoginCloudKey(jsonData);
                        p.writeSuccess();
                        p.outputStream.WriteLine(resData);
                        break;
                    // Unknown paths still get a success header, and the not-found condition
                    // appears only as code -404 in the body.
                    default:
                        p.writeSuccess();
                        resData = PdfSigner.GetErrString(-404, "参数不存在");
                        p.outputStream.WriteLine(resData);
                        break;
                }
            }
        }
    }

    #region 结构

    /// <summary>
    /// Being structs, these are copied on assignment, so changing a field of a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct UpLoadFileObject
    {
        public string filePath;
        public string url;
        public string fileName;
    }

    public struct DownLoadFileObject
    {
        public string url;
        public string filePath;
    }

    public struct FileSaveObject
    {
        public string filePath;
    }

    public struct GetCertObject
    {
        public string certType;
    }

    public struct certObject
    {
        public string certName;
        public string certContaimer;
    }

    public struct GetStampObject
    {
        public string stampType;//list-获取印章列表 cert-读取用户证书获取印章
        public string certName;
        public string pin;
    }

    public struct GetFileObject
    {
        public string filePath;
        /// <summary>
        /// Spelled readLenth as it stands, so any text that maps to this field must use that exact
        /// name.
        /// </summary>
        public int readLenth;
    }

    public struct StampFileObject
    {
        public string filePath;
        public string pin;
        public string trustId;//ekey沙箱ID,对应ekey用户证书trustId
        public string container;
        public string keyword;
        public string keywordMode;
        public string keywordOffset;
        /// <summary>
        /// Copying a StampFileObject copies only the list reference, so both copies share and
        /// modify the same list of seals.
        /// </summary>
        public List<sealInfo> listStamps;
        public bool bSignPerPage;
        public bool bPagesSeal;
        public bool bLockFile;
        public bool bShowTime;
    }

    /// <summary>
    /// One seal placement entry inside StampFileObject.listStamps, with a page index, a rotation
    /// and four float coordinates.
    /// </summary>
    public struct sealInfo
    {
        public string StampID;
        public int PageIdx;
        public int Rota;
        public float LX;
        public float LY;
        public float RX;
        public float RY;
        public string SealAttr;
        public string PageRange;
    }

    public struct AutoRemoveStampObject
    {
        public string filePath;
        public string pin;
    }

    public struct RemoveStampObject
    {
        public string fileName;
        public string signatureName;
        public string container;
    }

    public struct AddWaterMaskObject
    {
        public string filePath;
        public string text;
        public int fontSize;
        public int rotaDegree;
        public float opacity;
        public int pageNum;
        public bool allPage;
    }

    public struct AddQRCodeObject
    {
        public string filePath;
        public string text;
        /// <summary>
        /// Unlike AddWaterMaskObject, which takes a single page number, this takes a list of page
        /// numbers, and that list is shared between copies in the same way as the seal list.
        /// </summary>
        public List<int> pageNum;
        public float X;
        public float Y;
        public float scale;
        public int errorCorrect;
    }

    public struct StampSetupObject
    {
        public bool UseAlphaStamp;
        public float AlphaStamp;
        public string StampMode;
        public int UserType;
        public string fontType;
        public string fontSize;
        public string fontLine;
    }

    public struct StampTimeObject
    {
        public string serverUrl;
        public string password;
        public string userName;
        public string isTsa;//tsa类型
    }

    public struct VerifySignObject
    {
        public string fileName;
        public string signatureName;
    }

    public struct SetStampObject
    {
        /// <summary>
        /// The list and the certificate are both reference types, so a copy of this struct shares
        /// them with the original.
        /// </summary>
        public List<OBVAVANStamp> StampList;
        /// <summary>
        /// This holds a full X509Certificate2 object, not a name or a container string like the
        /// other certificate-related structs.
        /// </summary>
        public X509Certificate2 Cert;
    }

    public struct GetSealTextObject
    {
        public string sealText;
        public string fontSize;
        public string fontFamily;
        public string fontColor;
        public bool bSave;
    }

    public struct GetSignValueObject
    {
        public string signType;
        public string signData;
        public string pin;
    }

    /// <summary>
    /// Each field carries its meaning in the comment beside it, and all three are strings,
    /// including the password.
    /// </summary>
    public struct OpenFileObject
    {
        public string openType;//打开方式
        public string password;//文件密码
        public string fileUrl;//文件地址
    }

    public struct GetQRCodeObject
    {
        public string QRCodeType;
    }

    #endregion
}
