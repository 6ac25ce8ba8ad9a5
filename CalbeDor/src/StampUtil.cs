/*
 * Loads seal objects from a certificate's USB key, from a remote TSA web service or from a file on
 * disk, decodes them, and keeps the results in static fields that every caller shares. Key reads
 * turn the certificate into a container name, fetch base64 data through SafUtil and decode it,
 * either per stored file or through ReadOBVAVANStamp, which tries three decoders in turn. Cloud
 * reads first request a token, then a seal list. Each web reply is rewritten by plain string
 * replacement into XML that ObjectXMLSerializer<Map> can load as a dictionary. Most failures end
 * as a LocalException carrying a numeric code; some public methods swallow them and return an
 * empty result instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using OzekiStamp;
using System.IO;
using CalbeDor.Classes;
using CalbeDor.SealOperation;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Net;
using CalbeDor.TSAService;

namespace CalbeDor
{
    class StampUtil
    {
        /// <summary>
        /// Stamps from the last key or file decode. ReadOBVAVANStamp swaps in a new list object
        /// rather than filling this one, so the methods hand out copies of it.
        /// </summary>
        private static List<OBVAVANStamp> _LocalStampList = new List<OBVAVANStamp>();
        /// <summary>
        /// Replaced by a fresh list on each GetCloudStamp call, and that list itself is returned to
        /// the caller.
        /// </summary>
        private static List<OBVAVANStamp> _CloudStampList = new List<OBVAVANStamp>();
        /// <summary>
        /// GetStampList wraps this in a one-element list even when it is null.
        /// </summary>
        private static OBVAVANStamp _fileStamp = null;

        /// <summary>
        /// Empties both stamp lists in place; _fileStamp is left as it is. The list last returned
        /// by GetCloudStamp is this same object, so the caller's copy is emptied too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearSealList()
        {
            _LocalStampList.Clear();
            _CloudStampList.Clear();
        }

        /// <summary>
        /// Maps "LocalStamp", "CloudStamp" or "FileStamp" to a new list, so callers cannot change
        /// the stored lists; any other string gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<OBVAVANStamp> GetStampList(string sealType)
        {
            List<OBVAVANStamp> useStampList = new List<OBVAVANStamp>();

            if (sealType == "LocalStamp")
            {
                useStampList.AddRange(_LocalStampList.ToArray());
            }
            else if (sealType == "CloudStamp")
            {
                useStampList.AddRange(_CloudStampList.ToArray());
            }
            else if (sealType == "FileStamp")
            {
                useStampList.Add(_fileStamp);
            }

            return useStampList;
        }

        //获取文件印章
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<OBVAVANStamp> GetLocalStamp(X509Certificate2 cert, string fileName)
        {
            // Reads every file stored on the key, decodes each one as an ASN.1 seal, and keeps
            // those matching fileName, or all of them when fileName is DataDefine.AllStamp. Each
            // kept stamp is tagged with its source and its key file name.
            List<OBVAVANStamp> addStampList = new List<OBVAVANStamp>();
            try
            {
                List<string> ListFileName = new List<string>();
                List<string> ListSealData = new List<string>();

                //获取ukey中的文件印章数据
                GetFileSealInfo(cert, ref ListFileName, ref ListSealData, true);

                //读取指定文件印章
                OBVAVANStampDecoder obvavanDecoder = new OBVAVANStampDecoder();
                // Earlier local stamps, including ones from a standalone read, are dropped here.
                _LocalStampList.Clear();
                for (int i = 0; i < ListFileName.Count; i++)
                {
                    // Equivalent to fileName == AllStamp || name == fileName. For example, with
                    // names "a" and "b" and fileName "b", only index 1 passes.
                    if (!(fileName != DataDefine.AllStamp && ListFileName[i] != fileName))
                    {
                        // ListSealData lines up with ListFileName by index, because
                        // GetFileSealInfo adds one entry per name, an empty string for unreadable
                        // ones.
                        string sealData = ListSealData[i];
                        if (string.IsNullOrEmpty(sealData))
                            continue;
                        // Bad base64 throws here. The outer catch then returns an empty list,
                        // because the copy into addStampList happens only after the loop, although
                        // _LocalStampList keeps the stamps decoded before the failure.
                        byte[] byteAseal = Convert.FromBase64String(sealData);
                        OBVAVANStamp stamp = obvavanDecoder.ReadAsn1Seal(byteAseal);
                        if (stamp != null)
                        {
                            stamp.Source = DataDefine.UkeyFileStamp;
                            stamp.UkeyFileName = ListFileName[i];
                            _LocalStampList.Add(stamp);
                        }
                    }
                }

                if (_LocalStampList != null)
                {
                    if (_LocalStampList.Count > 0)
                    {
                        addStampList.AddRange(_LocalStampList.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // This also catches the LocalException that GetFileSealInfo throws when the key
                // has no file names, so that case yields an empty list.
                SystemLogger.Log("GetLocalStamp", ex);
            }
            return addStampList;
        }

        //获取单机印章
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<OBVAVANStamp> GetLocalStamp(X509Certificate2 cert, int muType)
        {
            // Reads the standalone seal block from the key. With muType 0 the key is probed for
            // the first type that holds data; otherwise only the given type is read. The type
            // actually used is stamped onto each result.
            List<OBVAVANStamp> addStampList = new List<OBVAVANStamp>();
            try
            {
                string pszCont = CertificateUtil.GetContianerByCert(cert);
                byte[] asn1Data = ReadDataFromKey(pszCont, ref muType);
                _LocalStampList.Clear();
                // With null data (nothing found) this does nothing, so the cleared list stays
                // empty and the result is empty.
                ReadOBVAVANStamp(asn1Data);

                if (_LocalStampList != null)
                {
                    if (_LocalStampList.Count > 0)
                    {
                        addStampList.AddRange(_LocalStampList.ToArray());
                        // The returned list holds the same stamp objects, so the changes made in
                        // this loop and in the next one also appear in addStampList.
                        foreach (var stamp in _LocalStampList)
                        {
                            stamp.MuType = muType;
                            stamp.Source = DataDefine.LocalStamp;
                        }
                    }
                }

                foreach (var stamp in _LocalStampList)
                {
                    // For stamps whose VersionType is neither "GM" nor "GB", the validity window
                    // and the make time come from the certificate.
                    if (stamp.VersionType != "GM" && stamp.VersionType != "GB")
                    {
                        stamp.StartTime = cert.NotBefore;
                        stamp.EndTime = cert.NotAfter;
                        stamp.MakeSealTime = cert.NotBefore;
                    }
                }
            }
            catch
            {

            }
            return addStampList;
        }

        //从key中读取数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] ReadDataFromKey(string container, ref int muType)
        {
            // Returns the decoded bytes of one key data area, or null when it is empty or on any
            // error. ListType and ListSize are parallel: each type is read with the size at the
            // same index.
            byte[] data = null;
            try
            {
                List<int> ListType = new List<int> { 34, 80, 36, 39, 3 };
                List<int> ListSize = new List<int> { 16384, 51200, 20480, 18438, 18438 };

                // Probing tries the types in list order and stops at the first non-empty answer.
                // For example, if 34 is empty and 80 has data, then muType becomes 80.
                if (muType == 0)
                {
                    for (var i = 0; i < ListType.Count; ++i)
                    {
                        int type = ListType[i];
                        int size = ListSize[i];

                        string asn1Data = SafUtil.GetUkeySpaceSeal(container, type, size);
                        if (!string.IsNullOrEmpty(asn1Data))
                        {
                            data = Convert.FromBase64String(asn1Data);
                            muType = type;
                            break;
                        }
                    }
                }
                else
                {
                    // A muType that is not in ListType gives index -1. ListSize[-1] then throws,
                    // the error is logged, and null is returned.
                    int index = ListType.IndexOf(muType);
                    int size = ListSize[index];
                    string asn1Data = SafUtil.GetUkeySpaceSeal(container, muType, size);
                    if (!string.IsNullOrEmpty(asn1Data))
                    {
                        data = Convert.FromBase64String(asn1Data);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ReadDataFromKey", ex);
            }
            return data;
        }

        /// <summary>
        /// Replaces ListFileName with the key's file names. When bGetFileData is set, it appends
        /// one base64 string per name to ListSealData, which must therefore be non-null and is not
        /// cleared first. It throws LocalException -1 when no names come back;
        /// GetFileNameListFromKey returns null on failure, and that counts the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetFileSealInfo(X509Certificate2 cert, ref List<string> ListFileName, ref List<string> ListSealData, bool bGetFileData)
        {
            try
            {
                string certPath = CertificateUtil.GetContianerByCert(cert);

                ListFileName = GetFileNameListFromKey(certPath);
                if (ListFileName == null || ListFileName.Count == 0)
                    throw new LocalException(-1, "获取文件印章名称失败");

                if (bGetFileData)
                {
                    foreach (string fileName in ListFileName)
                    {
                        byte[] fileData = GetFileDataFromKey(certPath, fileName);
                        if (fileData != null)
                        {
                            // A stored file may hold base64 text or raw bytes. If its UTF-8 text
                            // is base64, it is used as is; otherwise the raw bytes are encoded, so
                            // every non-empty entry is base64.
                            string fDData = Encoding.UTF8.GetString(fileData);
                            bool bBase64 = HelperUtil.IsBase64String(fDData);
                            string fileSealData = bBase64 ? fDData : Convert.ToBase64String(fileData);
                            ListSealData.Add(fileSealData);
                        }
                        else
                        {
                            // This placeholder keeps the index alignment with ListFileName.
                            // GetLocalStamp skips such entries.
                            ListSealData.Add(string.Empty);
                        }

                    }
                }
            }
            catch (LocalException ex)
            {
                // LocalException passes through without logging; any other exception is logged
                // first and then rethrown.
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetFileSealInfo", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns null instead of throwing, and the caller treats null like an empty name list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetFileNameListFromKey(string container)
        {
            try
            {
                List<string> ListFileName = SafUtil.GetUkeyFileName(container);
                return ListFileName;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetFileListFromKey", ex);
                return null;
            }
        }

        /// <summary>
        /// Asks for the file size first, then reads exactly that many units. A size of zero or
        /// less, an empty read or any error all give null, which the caller turns into an empty
        /// entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GetFileDataFromKey(string container, string fileName)
        {
            try
            {
                int fileSize = SafUtil.GetUkeyFileSize(container, fileName);
                if (fileSize <= 0)
                    throw new LocalException(-2001, "文件印章大小读取失败");

                string asn1Data = SafUtil.GetUkeyFileSeal(container, fileName, fileSize);
                if (String.IsNullOrEmpty(asn1Data))
                    return null;

                byte[] data = Convert.FromBase64String(asn1Data);
                return data;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetFileDataFromKey", ex);
                return null;
            }
        }

        /// <summary>
        /// Tries the OBVAVAN, XS and GG decoders in that order. Each one replaces _LocalStampList
        /// with its own result, and the first non-empty result is kept. If all three are empty it
        /// throws -1003. Any other exception stops the chain, so later decoders are not tried, and
        /// it becomes -1004. Null data is a no-op.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReadOBVAVANStamp(byte[] data)
        {
            if (data != null)
            {
                try
                {
                    OBVAVANStampDecoder obvavanDecoder = new OBVAVANStampDecoder();
                    obvavanDecoder.Read(data);
                    if (_LocalStampList != null)
                    {
                        // Clear empties the old list object before it is dropped. This is why
                        // GetStampFromFile saves a copy rather than a reference.
                        _LocalStampList.Clear();
                    }
                    _LocalStampList = obvavanDecoder.GetStampList();
                    if (_LocalStampList.Count > 0)
                    {
                        SystemLogger.Log("Get OBVAVANStamp");
                    }
                    else
                    {
                        XSStampDecoder xsDecoder = new XSStampDecoder();
                        xsDecoder.Read(data);
                        if (_LocalStampList != null)
                        {
                            _LocalStampList.Clear();
                        }
                        _LocalStampList = xsDecoder.GetStampList();
                        if (_LocalStampList.Count > 0)
                        {
                            SystemLogger.Log("Get XSStamp");
                        }
                        else
                        {
                            if (_LocalStampList != null)
                            {
                                _LocalStampList.Clear();
                            }
                            GGStampDecoder ggDecoder = new GGStampDecoder();
                            ggDecoder.Read(data);
                            _LocalStampList = ggDecoder.GetStampList();
                            if (_LocalStampList.Count > 0)
                            {
                                SystemLogger.Log("Get GGStamp");
                            }
                            else if (_LocalStampList.Count == 0)
                            {
                                throw new LocalException(-1003, "单机印章数据解析失败");
                            }
                        }
                    }
                }
                catch (LocalException ex)
                {
                    throw ex;
                }
                catch (Exception e)
                {
                    SystemLogger.Log("ReadOBVAVANStamp 单机印章数据解析失败", e);
                    throw new LocalException(-1004, "单机印章数据解析失败");
                }
            }
        }

        /// <summary>
        /// Flow: the certificate's unique ID, then a token, then the seal list, then an ASN.1
        /// decode of each entry. An empty token means the certificate has no bound cloud seal
        /// (6004). All entries must decode; one failure clears the list and throws -1007.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<OBVAVANStamp> GetCloudStamp(X509Certificate2 cert)
        {
            _CloudStampList = new List<OBVAVANStamp>();
            try
            {
                string trustID = CertificateUtil.GetCertOnlyID(cert); //证书唯一标识

                TSAService.TSAService _service = new TSAService.TSAService();
                _service.Url = "http://stampcloud.example/TSA/services/TSAService?wsdl";

                if (_CloudStampList != null)
                {
                    _CloudStampList.Clear();
                }

                //获取云印章token信息
                string strServiceToken = getTokenFromService(_service, cert, trustID, false);
                if (strServiceToken.Equals(""))
                {
                    SystemLogger.Log("getTokenFromService == null, 没有绑定云印章, trustID: " + trustID);
                    LocalException localEx = new LocalException(6004, "证书没有绑定云印章");
                    throw localEx;
                }

                //获取云印章图片数据
                string[] stampBase64Data = getSealFromService(_service, cert, strServiceToken, trustID, false);
                int len = stampBase64Data.Length;
                OBVAVANStampDecoder m_decoder = new OBVAVANStampDecoder();

                for (int i = 0; i < len; i++)
                {
                    try
                    {
                        // A LocalException thrown inside this try, such as 1001 below, is also
                        // caught by the inner catch and re-thrown as -1007.
                        byte[] byte_seal_binary = Convert.FromBase64String(stampBase64Data[i]);
                        if (byte_seal_binary == null)
                            break;

                        OBVAVANStamp stamp = m_decoder.ReadAsn1Seal(byte_seal_binary);
                        if (stamp != null)
                        {
                            stamp.Source = DataDefine.CloudStamp;
                            _CloudStampList.Add(stamp);
                        }
                        else
                        {
                            throw new LocalException(1001, "云印章数据解析失败");
                        }
                    }
                    catch (Exception e)
                    {
                        _CloudStampList.Clear();
                        SystemLogger.Log("getStampData 云印章数据解析失败", e);
                        throw new LocalException(-1007, "云印章数据解析失败");
                    }
                }
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception e)
            {
                // Exceptions other than LocalException are wrapped as 6005, with their message
                // appended.
                throw new LocalException(6005, "获取云印章失败:" + e.Message);
            }
            return _CloudStampList;
        }

        /// <summary>
        /// Rewrites the service's map/entry reply into Map/Entry/SerializableDictionary form with
        /// key and value wrappers. For example,
        /// &lt;map&gt;&lt;entry&gt;&lt;string&gt;RESULT_CODE&lt;/string&gt;&lt;string&gt;01&lt;/string&gt;&lt;/entry&gt;&lt;/map&gt;
        /// becomes
        /// &lt;Map&gt;&lt;Entry&gt;&lt;SerializableDictionary&gt;&lt;key&gt;&lt;string&gt;RESULT_CODE&lt;/string&gt;&lt;/key&gt;&lt;value&gt;&lt;string&gt;01&lt;/string&gt;&lt;/value&gt;&lt;/SerializableDictionary&gt;&lt;/Entry&gt;&lt;/Map&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string tokenResultFormat(string resultTokenXml)
        {
            // All spaces are removed, including any inside values such as error texts.
            resultTokenXml = resultTokenXml.Replace(" ", "");
            resultTokenXml = resultTokenXml.Replace("\r", "");
            resultTokenXml = resultTokenXml.Replace("\n", "");

            resultTokenXml = resultTokenXml.Replace("<string>", "<key><string>");
            resultTokenXml = resultTokenXml.Replace("</string><string>", "</string></value><string>");
            resultTokenXml = resultTokenXml.Replace("</string><key><string>", "</string></key><value><string>");
            resultTokenXml = resultTokenXml.Replace("</string></entry>", "</string></value></entry>");

            resultTokenXml = resultTokenXml.Replace("<entry>", "<SerializableDictionary>");
            resultTokenXml = resultTokenXml.Replace("</entry>", "</SerializableDictionary>");
            resultTokenXml = resultTokenXml.Replace("<map>", "<Map><Entry>");
            resultTokenXml = resultTokenXml.Replace("</map>", "</Entry></Map>");
            return resultTokenXml;
        }

        /// <summary>
        /// Same rewrite as tokenResultFormat. It also strips &lt;list&gt; wrappers, so that several
        /// strings in one value become a chain, which multSealResultFormat then merges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string sealResultFormat(string resultSealXml)
        {
            resultSealXml = resultSealXml.Replace(" ", "");
            resultSealXml = resultSealXml.Replace("\r", "");
            resultSealXml = resultSealXml.Replace("\n", "");

            // For example,
            // <entry><string>SEAL_LIST</string><list><string>A</string><string>B</string></list></entry>
            // becomes the value <string>A</string></key><value><string>B</string> after the steps
            // below.
            resultSealXml = resultSealXml.Replace("<list>", "");
            resultSealXml = resultSealXml.Replace("</list>", "");

            resultSealXml = resultSealXml.Replace("<string>", "<key><string>");
            resultSealXml = resultSealXml.Replace("</string><string>", "</string></value><string>");
            resultSealXml = resultSealXml.Replace("</string><key><string>", "</string></key><value><string>");
            resultSealXml = resultSealXml.Replace("</string></entry>", "</string></value></entry>");

            resultSealXml = resultSealXml.Replace("<entry>", "<SerializableDictionary>");
            resultSealXml = resultSealXml.Replace("</entry>", "</SerializableDictionary>");
            resultSealXml = resultSealXml.Replace("<map>", "<Map><Entry>");
            resultSealXml = resultSealXml.Replace("</map>", "</Entry></Map>");

            resultSealXml = multSealResultFormat(resultSealXml);
            return resultSealXml;
        }

        /// <summary>
        /// Finds the first SEAL_LIST value and replaces its inner key/value boundaries with "%%".
        /// The traced example
        /// &lt;string&gt;A&lt;/string&gt;&lt;/key&gt;&lt;value&gt;&lt;string&gt;B&lt;/string&gt;
        /// becomes &lt;string&gt;A%%B&lt;/string&gt;. Without a SEAL_LIST match, the group is empty
        /// and Replace finds nothing, so the xml comes back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string multSealResultFormat(string xml)
        {
            Match m = Regex.Match(xml, @"<key><string>SEAL_LIST</string></key><value>(.+?)</value>");
            string sealListValue = m.Groups[1].Value;

            sealListValue = sealListValue.Replace("</string></key><value><string>", "%%");

            string newXmlString = Regex.Replace(xml, @"(<key><string>SEAL_LIST</string></key><value>)(.+?)(</value>)", "$1" + sealListValue + "$3");
            return newXmlString;

        }

        /// <summary>
        /// Fills the request template, calls getToken and reads RESULT_CODE. A code of "03" returns
        /// an empty string, which GetCloudStamp treats as "no cloud seal bound". A missing key or a
        /// parse error becomes 6003, and a WebException becomes 6002.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string getTokenFromService(TSAService.TSAService _service, X509Certificate2 cert, string trustId, bool bPFX)
        {
            string serviceToken = string.Empty;
            string resCode = string.Empty;

            string operType = "0071";
            string strRequestData = "<map><entry><string>OPER_TYPE</string><string>$OPER_TYPE$</string></entry><entry><string>CERT_ID</string><string>$CERT_ID$</string></entry></map>";
            strRequestData = strRequestData.Replace("$OPER_TYPE$", operType);
            strRequestData = strRequestData.Replace("$CERT_ID$", trustId);
            try
            {
                string resultTokenXml = _service.getToken(strRequestData);
                resultTokenXml = tokenResultFormat(resultTokenXml);
                Dictionary<string, string> resultMap = ObjectXMLSerializer<Map>.LoadString(resultTokenXml).Entry;
                resCode = resultMap["RESULT_CODE"].ToString();

                if ("03" == resCode)//无效的DN号
                {
                    return serviceToken;
                }
                String token = resultMap["TOKEN"].ToString();
                serviceToken = token;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (WebException ex)
            {
                SystemLogger.Log("getTokenFromService", ex);
                throw new LocalException(6002, ex.Message);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("getTokenFromService 云印章获取令牌失败", ex);
                throw new LocalException(6003, "云印章获取令牌失败");
            }

            return serviceToken;
        }

        /// <summary>
        /// Sends a request signed by RSASigner, with the token as RANDOM, to sealOperator. Any
        /// RESULT_CODE other than "01" throws 1000 with ERROR_DETAIL. On success it returns the
        /// SEAL_LIST value split into its base64 parts, for example "A%%B" gives A and B.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] getSealFromService(TSAService.TSAService _service, X509Certificate2 cert, string serviceToken, string trustId, bool bPFX)
        {
            string resCode = string.Empty;

            string opertype = "0071";
            string appId = "YOUR_APP_ID";

            string strRequestData = "<map><entry><string>OPER_TYPE</string><string>$OPER_TYPE$</string></entry><entry><string>RANDOM</string><string>$SERVICETOKEN$</string></entry><entry><string>CERT_ID</string><string>$CERT_ID$</string></entry><entry><string>APPID</string><string>$APPID$</string></entry></map>";
            strRequestData = strRequestData.Replace("$OPER_TYPE$", opertype);
            strRequestData = strRequestData.Replace("$SERVICETOKEN$", serviceToken);
            strRequestData = strRequestData.Replace("$CERT_ID$", trustId);
            strRequestData = strRequestData.Replace("$APPID$", appId);

            try
            {
                string strSignData = "TEST";
                RSASigner rsaSigner = new RSASigner();
                strSignData = rsaSigner.SignData(strRequestData);

                DateTime t1 = DateTime.Now;
                string resultSealXml = _service.sealOperator(opertype, strRequestData, strSignData);
                DateTime t2 = DateTime.Now;

                resultSealXml = sealResultFormat(resultSealXml);

                Dictionary<string, string> resultMap = ObjectXMLSerializer<Map>.LoadString(resultSealXml).Entry;
                resCode = resultMap["RESULT_CODE"].ToString();

                if (resCode != "01")
                {
                    string errInfo = resultMap["ERROR_DETAIL"].ToString();
                    SystemLogger.Log("sealOperator res:" + resCode.ToString());
                    throw new LocalException(1000, errInfo);
                }

                string sealList = resultMap["SEAL_LIST"].ToString();
                // RemoveEmptyEntries drops the empty piece that falls between the two '%'
                // characters.
                var stampBase64Data = sealList.Split(new char[] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);
                return stampBase64Data;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (WebException ex)
            {
                SystemLogger.Log("getSealFromService", ex);
                throw new LocalException(6002, ex.Message);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("getSealFromService 云印章下载数据失败", ex);
                throw new LocalException(6001, "云印章下载数据失败");
            }
        }

        /// <summary>
        /// Decodes a seal file and returns its first stamp with MuType 0. It returns null when the
        /// file is missing, when nothing decodes, or on any error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OBVAVANStamp GetStampFromFile(string filePath)
        {
            OBVAVANStamp stamp = null;
            try
            {
                if (!File.Exists(filePath))
                {
                    return null;
                }
                byte[] byte_seal_asn1 = File.ReadAllBytes(filePath);
                // ReadOBVAVANStamp replaces _LocalStampList, so a copy is saved here and put back
                // in the finally block. The key stamps loaded earlier therefore survive a file
                // read.
                List<OBVAVANStamp> savedList = new List<OBVAVANStamp>(_LocalStampList);
                try
                {
                    ReadOBVAVANStamp(byte_seal_asn1);

                    if (_LocalStampList.Count > 0)
                    {
                        stamp = _LocalStampList[0];
                        stamp.MuType = 0;
                    }
                }
                finally
                {
                    _LocalStampList = savedList;
                }
            }
            catch
            {

            }
            return stamp;
        }



        /// <summary>
        /// Writes the stamp's RawData to saveFile, overwriting any existing file. It returns false
        /// for a null seal or any write error, such as null data or an I/O failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExportData(OBVAVANStamp seal, string saveFile)
        {
            bool bRes = false;
            try
            {
                if (seal == null)
                {
                    return false;
                }
                File.WriteAllBytes(saveFile, seal.RawData);
                bRes = true;
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Same as ExportData, but it writes ImageBinary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExportImage(OBVAVANStamp seal, string saveFile)
        {
            bool bRes = false;
            try
            {
                if (seal == null)
                {
                    return false;
                }
                File.WriteAllBytes(saveFile, seal.ImageBinary);
                bRes = true;
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

    }
}
