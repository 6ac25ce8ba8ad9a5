/*
 * Runs a three-step CA share flow for a bid file: seal, encrypt, then generate. The seal and
 * encrypt clicks fill a fresh temporary folder with attachments and a watermarked PDF, start a
 * local HttpService on an unused port, and pass CAShareDetectInstallTool a parameter object that
 * carries a callback URL. The static Callback finds the most recently opened CAShareForm, checks
 * the result files on disk, updates the seal and encrypt flags and saves them to the
 * bid_file_make_info table. The generate click needs both flags, except that sealing is waived
 * when abFlag holds. It packs TbFile.xml and TbFile.zip into a .JMTBWJ archive, packs the
 * temporary folder into 0.zip, and hands both to CommonService.SaveTbFile.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using QUANETIX.BT.App.forms;
using QUANETIX.BT.App.forms.cashare;
using QUANETIX.BT.App.http;
using QUANETIX.BT.Common;
using QUANETIX.BT.Common.helper;
using QUANETIX.BT.Common.mobileAuth.response.caShare;
using QUANETIX.BT.Common.model;
using QUANETIX.BT.Framework;
using QUANETIX.UI;
using QUANETIX.UI.services;

namespace QUANETIX.BT.App.forms2
{
    public partial class CAShareForm : UIPage
    {
        private ConfData _confData;
        /// <summary>
        /// Static, so every instance shares it. CopyToEncryptTempDirectory saves it back to the
        /// configuration file.
        /// </summary>
        private static Configuration _configuration;
        /// <summary>
        /// This is the configuration's own attachment list, not a copy. CopyToEncryptTempDirectory
        /// adds an entry to it or edits one before the configuration is saved.
        /// </summary>
        private List<Attachment> _attachmentList;
        private FileDirectorys _pbbfEntity;
        /// <summary>
        /// Static so the static Callback can own its dialogs. Each new form overwrites it with the
        /// frame passed to the constructor, which may be null.
        /// </summary>
        private static MainFrm _mainFrm = null;
        private HttpService _http = null;
        private string _baseUrl = null;
        private string _pbbfFilePath = string.Empty;
        /// <summary>
        /// The PDF handed to the signing tool. Normally it is a "waterMark-" copy in the bid
        /// folder; when abFlag holds it is a copy inside the temporary folder.
        /// </summary>
        private string _awaitingSignatureFilePath = null;
        /// <summary>
        /// Set only through ConvertSealFlag, and only by Callback after a checked signing result.
        /// Both seal and encrypt flags start false for each new form.
        /// </summary>
        private bool _sealFlag = false;
        private bool _encryptFlag = false;
        private static string _pdfPath = string.Empty;
        /// <summary>
        /// Static so Callback can find the signed PDF without a form reference.
        /// PreHandleTbFile4CAShare gives it a new GUID-named folder on every call.
        /// </summary>
        private static string _encryptTempDirectory = string.Empty;
        /// <summary>
        /// True only for a multi-stage bid whose PbbfEntity MethodType is "1". In that mode the
        /// seal step is skipped and encryption may run without a seal.
        /// </summary>
        private readonly bool abFlag;

        public CAShareForm(ConfData confData, MainFrm mainFrm = null)
        {
            InitializeComponent();
            _confData = confData;
            _mainFrm = mainFrm;
            _confData = confData;
            // Configuration and attachment list are read with null-conditional access, so a
            // missing configuration leaves them null rather than throwing here.
            _configuration = _confData?.Configuration;
            _attachmentList = _configuration?.Attachments?.AttachmentList;
            _pbbfFilePath = _confData.PbbfFilePath; 
            _pbbfEntity = _confData.PbbfEntity;
            abFlag = GlobalHelper.IsMultiStageBid && (confData.PbbfEntity?.MethodType == "1");
        }
        private void CAShareForm_Load(object sender, EventArgs e)
        {
            // Creates the bid_file_make_info table on first use, so that Callback's later
            // SaveMakeInfo has a table to write to.
            intData();

            if (GlobalHelper.IsMultiStageBid)
            {
                // Strips "JD" from the stage token to get the stage number. For example "JD2"
                // gives "2" and the caption "生成第2阶段投标文件".
                string sig = GlobalHelper.StageToken?.Replace("JD", "")?.Trim();
                generateButton.Text = "生成第" + sig + "阶段投标文件";
            }
        }

        /// <summary>
        /// 签章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void sealBtnLabel_Click(object sender, EventArgs e)
        {
            try
            {
                WaitHelper.Show("加载中，请稍候...");
                LogManager.Instance.Info("开始处理文件------------------------------");
                // Runs before the abFlag check, so the temporary folder and watermarked PDF are
                // prepared even when no seal is needed. Any exception it throws goes to the catch
                // below.
                PreHandleTbFile4CAShare();
                LogManager.Instance.Info("文件处理完成------------------------------");
                if (abFlag)
                {
                    WaitHelper.Close();
                    UIMessageDialog.ShowInfoDialog(this, "该阶段不需要签章", Style);
                    return;
                }

                // A new local server is started for each click. Its base URL is baked into the
                // callback address given to the signing tool.
                await StartHttpServer();
                // The tool is told to write the signed PDF into the temporary folder under
                // GlobalHelper.TbFileName. Callback checks for exactly that path.
                var document = new Document()
                {
                    awaitingSignatureFilePath = _awaitingSignatureFilePath,
                    awaitingSignatureFileName = Path.GetFileName(_awaitingSignatureFilePath),
                    signatureFileSavePath = $@"{_encryptTempDirectory}\",
                    signatureFileName = GlobalHelper.TbFileName,
                    awaitingSignatureFileType = "pdf",
                };
                var clientParameter = ClientParameterGeneration.CAShareSignatureClientParameter(document, _baseUrl + "/api/cashare/callback4Seal");
                WaitHelper.Close();
                // Only starts the external tool. The outcome arrives later through Callback, so
                // the seal flag is not changed here.
                await CAShareDetectInstallTool.Start(clientParameter);
            }
            catch (Exception exception)
            {
                WaitHelper.Close();
                UIMessageDialog.ShowErrorDialog(this, exception.Message, UIStyle.Red);
                LogManager.Instance.Error(nameof(sealBtnLabel_Click), exception?.ToString());

                // On failure the temporary folder and the awaiting-signature file are deleted and
                // their paths cleared, so the next click rebuilds them from scratch.
                if (!string.IsNullOrWhiteSpace(_encryptTempDirectory))
                    FileHelper.DeleteDir(_encryptTempDirectory, true);
                _encryptTempDirectory = string.Empty;

                FileHelper.DeleteFile(_awaitingSignatureFilePath);
                _awaitingSignatureFilePath = string.Empty;
            }
            finally
            {

            }
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void encryptBtnLabel_Click(object sender, EventArgs e)
        {
            try
            {
                // Encryption needs a seal confirmed by Callback in this form, except in abFlag
                // mode where no seal step exists.
                if (!abFlag && !_sealFlag)
                {
                    _encryptFlag = false;
                    UIMessageDialog.ShowInfoDialog(this, "请先签章", Style);
                    return;
                }
                // In abFlag mode the seal click may never have run. Preparing again gives a new
                // temporary folder holding the watermarked PDF under TbFileName.
                if (abFlag)
                    PreHandleTbFile4CAShare();

                // Every file in the temporary folder is encrypted: the copied attachments, the
                // configuration file and, after sealing, the signed PDF.
                var files = FileHelper.GetFiles(_encryptTempDirectory);
                if (files == null || !files.Any())
                {
                    UIMessageDialog.ShowErrorDialog(this, "获取待加密文件失败", UIStyle.Red);
                    return;
                }

                WaitHelper.Show("加载中，请稍候...");
                await StartHttpServer();
                var awaitingEncryptionFileList = files.Select(file => new AwaitingEncryptionFile()
                {
                    awaitingEncryptionFilePath = file.FullName,
                    awaitingEncryptionFileName = file.Name
                }).ToArray();
                // The tool writes TbFile.zip into the bid folder. Callback and
                // generateButton_Click both look for that exact name there.
                var encryptComponentConfig = new EncryptComponentConfig()
                {
                    encryptedFileZipName = "TbFile.zip",
                    encryptedFileExportPath = _confData.FilePath,
                    awaitingEncryptionFileList = awaitingEncryptionFileList
                };
                var clientParameter = ClientParameterGeneration.CAShareEncryptedClientParameter(encryptComponentConfig, _baseUrl + "/api/cashare/callback4Encrypt");
                WaitHelper.Close();
                await CAShareDetectInstallTool.Start(clientParameter);
            }
            catch (Exception exception)
            {
                WaitHelper.Close();
                UIMessageDialog.ShowErrorDialog(this, exception.Message, UIStyle.Red);
                LogManager.Instance.Error(nameof(encryptBtnLabel_Click), exception?.ToString());
            }
            finally
            {

            }
        }


        /// <summary>
        /// 回调
        /// type 1 数据验签--签章
        /// type 2 数据加密--加密
        /// </summary>
        /// <param name="type"></param>
        /// <param name="callback4Seal"></param>
        /// <param name="callback4Encrypt"></param>
        public static void Callback(int type, Callback4Seal callback4Seal, Callback4Encrypt callback4Encrypt)
        {
            try
            {
                // Picks the most recently opened CAShareForm. Flags, labels and the saved record
                // are updated on that instance only.
                var form = Application.OpenForms.OfType<CAShareForm>().LastOrDefault();
                if (form == null)
                {
                    UIMessageDialog.ShowErrorDialog(form, "CA互认回调处理失败！", UIStyle.Red);
                    return;
                }

                // type 1 checks a seal result and type 2 an encryption result. For any other type
                // the method goes straight to SaveMakeInfo with the flags unchanged.
                if (type == 1)
                {
                    if (callback4Seal == null)
                    {
                        UIMessageDialog.ShowErrorDialog(_mainFrm, "CA互认回调处理失败！", UIStyle.Red);
                        return;
                    }

                    // Success needs all three: request type "signedAndVerified", a first document
                    // whose status contains "已签章", and the signed PDF in the static temporary
                    // folder.
                    string existPath = Path.Combine(_encryptTempDirectory, GlobalHelper.TbFileName);
                    if (callback4Seal == null || (callback4Seal.callbackRequestType != "signedAndVerified") || (!(callback4Seal?.document[0]?.fileSignatureStatus).Contains("已签章")) || !File.Exists(existPath))
                    {
                        UIMessageDialog.ShowErrorDialog(_mainFrm, "未签章或者签章失败！", UIStyle.Red);
                        return;
                    }

                    UIMessageDialog.ShowInfoDialog(_mainFrm, "签章成功！", _mainFrm.Style);
                    // A fresh seal clears the encrypt flag, so the new signed PDF has to be
                    // encrypted again before generation is allowed.
                    form?.ConvertSealFlag(true);
                    form?.ConvertEncryptFlag(false);

                    LogManager.Instance.Info(nameof(Callback), "签章逻辑处理成功！");
                }
                if (type == 2)
                {
                    if (callback4Encrypt == null)
                    {
                        UIMessageDialog.ShowErrorDialog(_mainFrm, "CA互认回调处理失败！", UIStyle.Red);
                        return;
                    }

                    // Encryption counts as done only if the state contains "encryptionSuccess" and
                    // TbFile.zip exists in this form's bid folder.
                    string existPath = Path.Combine(form._confData.FilePath, "TbFile.zip");
                    if ((callback4Encrypt == null || (!callback4Encrypt.encryptionState.Contains("encryptionSuccess")) || !File.Exists(existPath)))
                    {
                        UIMessageDialog.ShowErrorDialog(_mainFrm, "未加密或者加密失败！", UIStyle.Red);
                        return;
                    }

                    UIMessageDialog.ShowInfoDialog(_mainFrm, "加密成功！", _mainFrm.Style);
                    form?.ConvertEncryptFlag(true);

                    LogManager.Instance.Info(nameof(Callback), "加密逻辑处理成功！");
                }

                // Reached only after a check has passed or when type matches neither branch.
                // Failed checks return early and save nothing.
                form?.SaveMakeInfo(form._sealFlag, form._encryptFlag);
            }
            catch (Exception e)
            {
                // Any exception is logged with the type and shown as one generic failure. The
                // flags stay as they were.
                LogManager.Instance.Error(nameof(Callback), Convert.ToString(type), e?.ToString());
                UIMessageDialog.ShowErrorDialog(_mainFrm, "签章或者加密失败！", UIStyle.Red);
                return;
            }
        }

        /// <summary>
        /// 生成投标文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void generateButton_Click(object sender, EventArgs e)
        {
            // Sealing is required unless abFlag holds; encryption is always required. Both flags
            // come only from Callback.
            if (!abFlag && !_sealFlag)
            {
                UIMessageDialog.ShowInfoDialog(this, "请先签章", UIStyle.Gray);
                return;
            }
            if (!_encryptFlag)
            {
                UIMessageDialog.ShowInfoDialog(this, "请先加密", UIStyle.Gray);
                return;
            }

            string filePath = string.Empty, tbFileZip = string.Empty;
            var fileZipList = new ConcurrentBag<string>();
            try
            {
                // The backup timer is paused while the files are built. It is restarted both after
                // success and in the catch.
                _mainFrm.timerBackup?.Stop();

                var bdh = GlobalHelper.GetZbValueByToken("ZB_PRJ_BDH");
                var orgName = GlobalHelper.QueryLoginData4CaShare.orgName;
                WaitHelper.Show("正在压缩中，请稍候...");
                LogManager.Instance.Info("开始生成投标文件：" + bdh + "," + orgName);
                // 修改文件名称：标段编号.JMTBWJ
                var boNumber = GlobalHelper.GetZbValueByToken("ZB_PRJ_BDH");
                // Both names come from the bid section number. For a number "B01" they are
                // "B01.JMTBWJ" for the encrypted package and "B01.WJMTBWJ" for the unencrypted
                // one.
                var filePahtName = boNumber + ".JMTBWJ";
                var tbFileZipName = boNumber + ".WJMTBWJ";

                filePath = Path.Combine(PathHelper.AppTempCopeDir, filePahtName);
                tbFileZip = Path.Combine(PathHelper.AppTempCopeDir, tbFileZipName);
                // Receives the encrypted package path, which is stored in the FileModel that the
                // XML is built from.
                var signs = saveTbFileXML(bdh, filePath);

                string tbFileXML = Path.Combine(_confData.FilePath, "TbFile.xml");

                // Writes the sign list as TbFile.xml into the bid folder. A false result aborts
                // with an exception before anything is zipped.
                bool excute = XmlHelper.SerializerFile<Signs>(signs, tbFileXML);
                if (!excute)
                {
                    LogManager.Instance.Error("xml校验失败", tbFileXML);
                    throw new Exception("加密校验失败！");
                }

                string tbZip = Path.Combine(_confData.FilePath, "TbFile.zip");
                var zipAch = new ConcurrentBag<string>();
                zipAch.Add(tbFileXML);
                zipAch.Add(tbZip);

                // The encrypted package holds exactly TbFile.xml and the TbFile.zip produced by
                // the encryption tool.
                if (!SevZipHelper.Zip7zFiles(zipAch.ToList(), filePath))
                {
                    throw new Exception("文件压缩失败！");
                }
                LogManager.Instance.Info("已加密投标文件生成成功：" + bdh + "," + orgName + "," + filePath);

                //未加密投标文件
                var tbFileZip1 = Path.Combine(_encryptTempDirectory, "0.zip");
                // The file list is read before 0.zip exists, so the archive does not include
                // itself. It holds the signed PDF, the attachments and the configuration copy.
                if (!SevZipHelper.Zip7zFiles(FileHelper.GetFiles(_encryptTempDirectory).Select(m => m.FullName).ToList(), tbFileZip1))
                {
                    throw new Exception("未加密投标文件文件生成失败！");
                }
                LogManager.Instance.Info("未加密投标文件生成成功：" + bdh + "," + orgName + "," + tbFileZip1);

                // These two files are listed for deletion in the finally block once SaveTbFile has
                // run.
                fileZipList = new ConcurrentBag<string>() { tbFileXML, tbFileZip1 };
                WaitHelper.Close();
                CommonService.SaveTbFile(_mainFrm, AuthTpyeEnum.CAShare, _confData, boNumber, filePahtName, filePath, tbFileZipName, tbFileZip, Tuple.Create(true, fileZipList.ToList()));

                if (GlobalHelper.IsMultiStageBid)
                {
                    // For multi-stage bids a stage dialog opens over this form. The success
                    // message appears only if it returns OK.
                    _mainFrm._stageForm = new StageForm(_mainFrm, _confData.FilePath);
                    _mainFrm._stageForm.ShowDialog(this);

                    if (_mainFrm._stageForm.DialogResult == DialogResult.OK)
                    {
                        UIMessageDialog.ShowInfoDialog(this, "投标文件生成成功！\n" + "请先使用投标文件查看工具打开文件进行确认，\n" + "确认后请及时登录华辰交易系统递交已加密的电子投标文件！", Style);
                    }
                }

                _mainFrm.timerBackup?.Start();
            }
            catch (Exception ex)
            {
                WaitHelper.Close();
                UIMessageDialog.ShowErrorDialog(this, ex.Message, UIStyle.Red);
                LogManager.Instance.Info(ex?.ToString());
                _mainFrm?.timerBackup?.Start();
            }
            finally
            {
                // Runs on success and on failure. It removes the two package paths, TbFile.xml,
                // 0.zip and the watermarked copy from the bid folder.
                FileHelper.DeleteFile(filePath);
                FileHelper.DeleteFile(tbFileZip);
                FileHelper.DeleteFiles(fileZipList.ToList());
                var filePath2 = Path.Combine(_confData.FilePath, "waterMark-" + GlobalHelper.TbFileName);
                FileHelper.DeleteFile(filePath2);
            }
        }

        /// <summary>
        /// 保存投标文件xml
        /// </summary>
        private Signs saveTbFileXML(string bidSectionNo, string tbFileZip)
        {
            // Login data supplies the organisation id, certificate number, name and ouid written
            // into the XML.
            var data = GlobalHelper.QueryLoginData4CaShare;

            Signs signList = new Signs();

            string uuid = Guid.NewGuid().ToString();

            FileModel fileModel = new FileModel(tbFileZip, "", "", 1, "", data.orgId, uuid)
            {
                authType = AuthTpyeEnum.CAShare.GetDescription(true),
                BidSectionNo = bidSectionNo,
                OrgCode = data.orgCertNo,
                OrgName = data.orgName,
                ouid = data.ouid,
                ZbFileVersion = GlobalHelper.ZbFileVersion,
                CostDogNum = GlobalHelper.CostDogNum,
                BidFileCreateCode = GlobalHelper.BidFileCreateCode,
                InternetIp = OsHelper.GetInternetIp(),
                LocalTp = OsHelper.GetLocalTp(),
                FileAuthor = AhCaService.GetPDFAuthor(Path.Combine(_confData.FilePath, GlobalHelper.TbFileName))
            };
            // Reflection turns every public property of FileModel into a Sign whose Token is the
            // property name. A null value becomes "".
            var propertyInfos = fileModel.GetType().GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                // A Sign with the same token is overwritten instead of duplicated, so each
                // property name appears at most once.
                var item = signList.SignList.Find(s => s.Token == propertyInfo.Name);
                if (item == null)
                {
                    signList.SignList.Add(new Sign()
                    {
                        Token = propertyInfo.Name,
                        Value = propertyInfo.GetValue(fileModel)?.ToStr() ?? ""
                    });
                }
                else
                {
                    item.Value = propertyInfo.GetValue(fileModel)?.ToStr() ?? "";
                }

            }

            return signList;
        }

        #region 加解密

        private void PreHandleTbFile4CAShare()
        {
            // The raw bid PDF must be listed and present on disk. Otherwise an exception stops the
            // seal or encrypt step before the temporary folder is made.
            var tbFile = _attachmentList?.Where(m => m.Token == "投标文件PDF_raw")?.FirstOrDefault()?.Value;
            if (string.IsNullOrWhiteSpace(tbFile))
            {
                throw new Exception("未导入投标文件！");
            }
            var tbFilePath = Path.Combine(_confData.FilePath, tbFile);
            if (!File.Exists(tbFilePath))
            {
                throw new Exception("投标文件不存在！");
            }

            // A new GUID-named folder is made on every call. Any folder from an earlier call is
            // not removed here.
            _encryptTempDirectory = Path.Combine(PathHelper.AppTemporaryDir, Guid.NewGuid().ToString() + "_ToDoEncrypt");
            FileHelper.CreateDir(_encryptTempDirectory);
            // Returns the PDF to watermark, either the raw or the merged PDF. If no suitable one
            // is found the path stays empty and the File.Copy below throws.
            string existPath = CopyToEncryptTempDirectory();
            
            _awaitingSignatureFilePath = Path.Combine(_confData.FilePath, "waterMark-" + GlobalHelper.TbFileName);
            // In abFlag mode the watermarked PDF goes straight into the temporary folder under
            // TbFileName, where sealing would otherwise have put the signed copy.
            if (abFlag)
                _awaitingSignatureFilePath = Path.Combine(_encryptTempDirectory, GlobalHelper.TbFileName);

            File.Copy(existPath, _awaitingSignatureFilePath, true);
            // Watermarks the copy in place with the project name value. A false first item becomes
            // an exception carrying the second item as its message.
            var waterMarkResult = PDFHelperByITextSharp.SetWaterMark(_awaitingSignatureFilePath, GlobalHelper.GetZbValueByToken("ZB_PRJ_XMMC"));
            if (!waterMarkResult.Item1)
            {
                throw new Exception(waterMarkResult.Item2);
            }
        }

        public string CopyToEncryptTempDirectory()
        {
            string existPath = string.Empty;
            string tbFileName = GlobalHelper.TbFileName; //加密状态下标书名称
            // Makes sure an "投标文件PDF" attachment points at TbFileName, adding one if it is
            // missing, before the configuration is saved below.
            var attachment = _attachmentList.Where(a => a.Token == "投标文件PDF").FirstOrDefault();
            if (attachment == null)
                _attachmentList.Add(new Attachment() { DisplayName = "TzbAttachment", Value = tbFileName, Token = "投标文件PDF" });
            else
                attachment.Value = tbFileName;
            var excuteIsSuccess = XmlHelper.SerializerFile(_pbbfEntity, _pbbfFilePath);
            if (!excuteIsSuccess)
            {
                throw new Exception("评分办法索引保存失败！");
            }

            // "投标文件PDF" and "已标价工程量清单PDF" entries are never copied. Entries with an empty value or
            // a missing file are skipped silently.
            foreach (var at in _attachmentList.Where(a => a.Token != "投标文件PDF" && a.Token != "已标价工程量清单PDF"))
            {
                var fileName = at?.Value;
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    continue;
                }

                var filePath = Path.Combine(_confData.FilePath, fileName);
                if (!File.Exists(filePath))
                {
                    continue;
                }

                // Chooses which PDF gets watermarked. The raw PDF is used when there is neither a
                // bill nor PM info, and the merged PDF when either exists. Neither is copied into
                // the folder.
                if (at.Token == "投标文件PDF_raw")
                {
                    if (!GlobalHelper.IsExistBill && !GlobalHelper.IsExistPMInfo)
                    {
                        existPath = filePath;
                    }
                        
                    continue;
                }
                else if (at.Token == "投标文件PDF_merge")
                {
                    if (GlobalHelper.IsExistBill || GlobalHelper.IsExistPMInfo)
                    {
                        existPath = filePath;
                    }

                    continue;
                }

                var attDestFileName = Path.Combine(_encryptTempDirectory, fileName);
                File.Copy(filePath, attDestFileName, true);

                // A "唱标附件" entry also brings its MBName file along, if that name is set and the
                // file exists.
                if (at.Token == "唱标附件")
                {
                    var mbFileName = at.MBName;
                    if (!string.IsNullOrWhiteSpace(mbFileName) && File.Exists(Path.Combine(_confData.FilePath, mbFileName)))
                    {
                        File.Copy(Path.Combine(_confData.FilePath, mbFileName), Path.Combine(_encryptTempDirectory, mbFileName), true);
                    }
                }
            }

            string configurationFilePath = _confData.ConfigurationFilePath;
            XmlHelper.SerializerFile(_configuration, configurationFilePath);
            var excute = XmlHelper.SerializerFile(_configuration, configurationFilePath);
            if (!excute)
            {
                throw new Exception("唱标项保存失败！");
            }
            // The configuration, now with the updated attachment entry, is copied into the folder
            // so it is encrypted with the other files.
            File.Copy(configurationFilePath, Path.Combine(_encryptTempDirectory, GlobalHelper.ConfigurationFileName), true);
            return existPath;
        }
        #endregion

        private void CAShareForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the last started server. Servers from earlier clicks were replaced in _http
            // without being closed.
            CloseHttpServer();
        }

        private async Task StartHttpServer()
        {
            try
            {
                LogManager.Instance.Info(nameof(StartHttpServer));
                // Uses an unused port so that several servers can run at once. On failure the
                // error is only shown, and callers go on with the earlier _baseUrl.
                var port = IPAndPortHelper.GetUnusedPort();
                this._http = new HttpService(port);
                await this._http.StartHttpServer();
                this._baseUrl = $"http://localhost:{this._http.Port}";
                LogManager.Instance.Info(nameof(StartHttpServer) + "启动成功:" + this._baseUrl);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Error(nameof(StartHttpServer) + ex.ToString());
                UIMessageDialog.ShowErrorDialog(this, ex.Message, UIStyle.Red);
            }
        }

        private async void CloseHttpServer()
        {
            try
            {
                if (this._http != null)
                {
                    await this._http?.CloseHttpServer();
                    this._http?.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Error(nameof(CloseHttpServer) + ":" + ex.ToString());
            }
            finally
            {
                // Runs whether or not closing succeeded, so no stale callback address is left
                // behind.
                _baseUrl = string.Empty;
            }
        }




        /// <summary>
        /// 转换签章状态
        /// </summary>
        /// <param name="sealFlag"></param>
        private void ConvertSealFlag(bool sealFlag)
        {
            _sealFlag = sealFlag;
            //显示控制
            sealLabel.Text = this._sealFlag ? "已签章" : "未签章";
            // After a seal the action cell offers "重新签章" to seal again. A seal done in Callback is
            // followed by ConvertEncryptFlag(false).
            sealBtnLabel.Text = this._sealFlag ? "重新签章" : "签章";
        }

        /// <summary>
        /// 转换加密状态
        /// </summary>
        /// <param name="encryptFlag"></param>
        private void ConvertEncryptFlag(bool encryptFlag)
        {
            _encryptFlag = encryptFlag;
            //显示控制
            encryptLabel.Text = this._encryptFlag ? "已加密" : "未加密";
            encryptBtnLabel.Text = this._encryptFlag ? "重新加密" : "加密";
        }

        /// <summary>
        /// 字段初始化
        /// </summary>
        private void intData()
        {
            //制作信息表是否存在
            var res = SQLiteHelper.IsExist("bid_file_make_info");
            // The table keeps one row per create code and stage. seal_flag and encrypt_flag hold 0
            // or 1, and stage defaults to 1.
            if (!res)
            {
                var sql = $@"
                    CREATE TABLE bid_file_make_info (
                      id integer PRIMARY KEY AUTOINCREMENT,
                      create_code text(64) DEFAULT '',
                      bid_section_no text(128),
                      stage integer DEFAULT 1,
                      tbr_name text(256),
                      seal_flag integer DEFAULT 0,
                      encrypt_flag integer DEFAULT 0,
                      create_time date DEFAULT(datetime('now', 'localtime'))
                    );
                ";
                SQLiteHelper.CreateTable(sql);
            }
            var dt = this.GetMakeInfo();
            if (dt.Rows.Count != 0)
            {
                if (dt.Rows[0]["seal_flag"]?.ToString() == "1")
                {
                }
                if (dt.Rows[0]["encrypt_flag"]?.ToString() == "1")
                {
                }
            }
            
        }

        private DataTable GetMakeInfo()
        {
            // Single-stage bids always use stage "1". Multi-stage bids use the token without "JD",
            // so "JD3" gives "3".
            string stage = "1";
            if (GlobalHelper.IsMultiStageBid)
            {
                stage = GlobalHelper.StageToken?.Replace("JD", "")?.Trim();
            }
            var paramData = new SQLiteParameter[]
            {
                new SQLiteParameter("@stage", stage),
                new SQLiteParameter("@create_code", GlobalHelper.BidFileCreateCode),
            };
            var dt = SQLiteHelper.ExecuteQuery("select * from bid_file_make_info where create_code = @create_code and stage = @stage;", paramData);
            return dt;
        }

        private void SaveMakeInfo(bool sealFlag, bool encryptFlag)
        {
            string stage = "1";
            if (GlobalHelper.IsMultiStageBid)
            {
                stage = GlobalHelper.StageToken?.Replace("JD", "")?.Trim();
            }
            string bidSectionNo = GlobalHelper.GetZbValueByToken("ZB_PRJ_BDH");
            string tbrName = GlobalHelper.QueryLoginData4CaShare.orgName;
            var dt = this.GetMakeInfo();
            // Acts as an upsert. An existing row gets only its two flags updated; a new row also
            // stores the bid section number and organisation name.
            if (dt.Rows.Count != 0)
            {
                var paramData = new SQLiteParameter[]
                {
                    new SQLiteParameter("@stage", stage),
                    new SQLiteParameter("@create_code", GlobalHelper.BidFileCreateCode),
                    new SQLiteParameter("@seal_flag", sealFlag ? 1 : 0),
                    new SQLiteParameter("@encrypt_flag", encryptFlag ? 1 : 0),
                };
                SQLiteHelper.ExecuteNonQuery("UPDATE bid_file_make_info SET seal_flag = @seal_flag, encrypt_flag = @encrypt_flag WHERE create_code = @create_code and stage = @stage", paramData);
            }
            else
            {
                var paramData = new SQLiteParameter[]
                {
                    new SQLiteParameter("@stage", stage),
                    new SQLiteParameter("@create_code", GlobalHelper.BidFileCreateCode),
                    new SQLiteParameter("@bid_section_no", bidSectionNo),
                    new SQLiteParameter("@tbr_name", tbrName),
                    new SQLiteParameter("@seal_flag", sealFlag ? 1 : 0),
                    new SQLiteParameter("@encrypt_flag", encryptFlag ? 1 : 0),
                };
                SQLiteHelper.ExecuteNonQuery(@"insert into bid_file_make_info (create_code, stage, seal_flag, encrypt_flag, bid_section_no, tbr_name) 
                values (@create_code, @stage, @seal_flag, @encrypt_flag, @bid_section_no, @tbr_name);", paramData);
            }
        }
    }
}
