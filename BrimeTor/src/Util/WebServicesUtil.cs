/*
 * Fetches a certificate holder's cloud seals from a SOAP web service and decodes them into stamp
 * objects. GetCloudStampData first gets a token through GetTokenFromService, then hands that token
 * to GetSealFromService, which signs the request and splits the returned data into base64 seal
 * strings for decoding. Both calls go through QuerySoapWebService, which builds a SOAP envelope,
 * posts it, and returns the Body contents wrapped in a root element. Each URL's SOAP namespace is
 * read from its WSDL and, once found, kept in a shared static table; the form POST and GET
 * variants reuse the same request setup and XML reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Threading;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;

using BrimeTor.Token;
using BrimeTor.Signer;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using System.Web;

namespace BrimeTor.Util
{
    public class WebServicesUtil
    {
        /// <summary>
        /// Maps a service URL to the target namespace read from its WSDL; shared by all callers and
        /// written only by the private QuerySoapWebService overload.
        /// </summary>
        static Hashtable hashtable = new Hashtable();

        /// <summary>
        /// Returns whatever stamps were decoded before any failure other than LocalException, which
        /// is logged and swallowed; LocalException goes on to the caller.
        /// </summary>
        public static List<OBVAVANStamp> GetCloudStampData(X509Certificate2 cert, string pin)
        {
            List<OBVAVANStamp> allData = new List<OBVAVANStamp>();
            try
            {
                string url = AppPreferences.Instance.CloudServerURL;
                string strUserID = CertificateUtil.GetCertOnlyID(cert);
                // Passing false picks the non-PFX path, so a PIN-protected token is decrypted
                // through TokenReader with the given pin.
                string strToken = GetTokenFromService(url, pin, strUserID, false);
                // An empty token comes both from a "not registered" return code and from any
                // logged failure inside GetTokenFromService; both end here as LocalException 6004.
                if (strToken.Equals(""))
                {
                    SystemLogger.Log("Trust ID在服务端身份未注册，请稍后操作：" + strUserID);
                    throw new LocalException(6004);
                }
                // GetSealFromService returns null after logging any failure; reading Length then
                // throws, and the general handler below returns the empty list.
                string[] stampStrings = GetSealFromService(url, cert, strToken, pin, false);
                int iNum = stampStrings.Length;
                Token.TelsaNix.OBVAVANStampDecoder decoder = new Token.TelsaNix.OBVAVANStampDecoder();
                for (int i = 0; i < iNum; i++)
                {
                    // Invalid base64 throws FormatException, which ends the loop through the
                    // general handler; stamps already added are still returned, e.g. two good
                    // entries then a bad one give a list of two.
                    byte[] recvd = Convert.FromBase64String(stampStrings[i]);
                    if (recvd == null)
                    {
                        break;
                    }
                    // The same decoder instance is reused for every entry.
                    OBVAVANStamp stamp = decoder.ReadAsn1Seal(recvd);
                    allData.Add(stamp);
                }
            }
            catch (LocalException ex)
            {
                // Rethrown so codes such as 6004 reach the caller instead of being logged here.
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("虚拟印章服务器发生异常", ex);
            }
            return allData;
        }

        /// <summary>
        /// Returns the token, or an empty string when the service says the id is not registered or
        /// when any step throws (the exception is logged).
        /// </summary>
        public static string GetTokenFromService(string url, string pin, string trustId, bool bPFX)
        {
            string strToken = string.Empty;
            try
            {
                // The type is written into the request and also compared with SIGN_TYPE_PIN below
                // to decide whether the returned data is encrypted.
                string type = "0";

                string Pars = DemoConst.TOKEN_REQUEST_PARS;
                // Replace substitutes every occurrence of each placeholder in the request
                // template.
                Pars = Pars.Replace(DemoConst.SIGN_TYPE, type);
                Pars = Pars.Replace(DemoConst.USER_ID, trustId);

                Hashtable ht = new Hashtable();
                ht.Add("CloudRequest", Pars);
                XmlDocument dom = QuerySoapWebService(url, "GetTokenFromService", ht);
                // InnerText joins all text under the wrapped Body, which tokenResultFormat
                // reshapes into XML that loads as a Map.
                string strResult = dom.InnerText.ToString();
                strResult = TokenReader.tokenResultFormat(strResult);

                // A reply without "retcode" or "data" throws KeyNotFoundException, which the
                // handler below turns into an empty token.
                Dictionary<string, string> dicResult = ObjectXMLSerializer<Map>.LoadString(strResult).Entry;

                string strCode = dicResult["retcode"].ToString();
                if (DemoConst.CLOUD_RET_NOT_REGISTERED == strCode)
                {
                    return strToken;
                }

                string strTokenTemp = dicResult["data"].ToString();

                // For the PIN type the data field is encrypted: the PFX path decrypts through
                // CSPSigner, otherwise TokenReader decrypts it with the pin; any other type uses
                // the data as sent.
                if (type.Equals(DemoConst.SIGN_TYPE_PIN))
                {
                    if (bPFX)
                    {
                        CSPSigner.DecryptData(strTokenTemp, ref strToken);
                    }
                    else
                    {
                        //文件锁解密
                        strToken = TokenReader.SESDecryptData(pin, strTokenTemp);
                    }
                }
                else
                {
                    strToken = strTokenTemp;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("虚拟印章服务GetTokenFromService异常", ex);
            }
            return strToken;
        }


        /// <summary>
        /// Returns the seal strings in the order sent, or null after logging any failure, including
        /// a non-success return code.
        /// </summary>
        public static string[] GetSealFromService(string url, X509Certificate2 cert, string serviceToken, string pin, bool bPFX)
        {

            try
            {
                string strResult = string.Empty;
                string type = "0";

                // Same id as the one used to request the token in GetCloudStampData.
                string strUserCert = CertificateUtil.GetCertOnlyID(cert);

                string Pars = DemoConst.SEAL_REQUEST_PARS;
                Pars = Pars.Replace(DemoConst.SIGN_TYPE, type);
                Pars = Pars.Replace(DemoConst.TOKEN, serviceToken);
                Pars = Pars.Replace(DemoConst.USER_ID, strUserCert);

                string strSignValue = null;
                // The signature covers the exact parameter string sent below, so Pars must not
                // change after signing.
                if (DemoConst.SIGN_TYPE_CARD.Equals(type))
                {
                    RSASigner signer = new RSASigner();
                    strSignValue = signer.SignData(Pars);
                }
                else
                {
                    //文件锁加密
                    if (bPFX)
                    {
                        strSignValue = CSPSigner.SignByCSP(Pars, cert);
                    }
                    else
                    {
                        strSignValue = TokenReader.SESSignData(pin, Pars);
                    }
                }

                // SoapWebServiceData sorts parameters by key, so they are sent as
                // CloudStampJsonWithEnc, CloudStampSign, CloudStampSignType.
                Hashtable ht = new Hashtable();
                ht.Add("CloudStampSignType", type);
                ht.Add("CloudStampJsonWithEnc", Pars);
                ht.Add("CloudStampSign", strSignValue);
                XmlDocument dom = QuerySoapWebService(url, "GetSealFromService", ht);
                string strTemp = dom.InnerText.ToString();
                strTemp = TokenReader.sealResultFormat(strTemp);

                Dictionary<string, string> dicResult = ObjectXMLSerializer<Map>.LoadString(strTemp).Entry;

                strResult = dicResult["retcode"].ToString();

                // This LocalException is caught by the general handler at the end of this method,
                // so the caller receives null rather than code 1000.
                if (strResult != DemoConst.CLOUD_RET_SUCCESS)
                {
                    string strErrMsg = dicResult["msg"].ToString();
                    SystemLogger.Log(DemoConst.CLOUD_RECV_MSG + strResult.ToString());
                    throw new LocalException(1000, strErrMsg);
                }

                string strData = dicResult["data"].ToString();
                // The char array splits on each single '%', and empty pieces are dropped; "A%%B"
                // and "A%B" both give ["A","B"], and an empty data field gives an empty array.
                string[] strDataList = strData.Split(new char[] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);

                int iCount = strDataList.Length;
                string[] data = new string[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    string strTemp1 = strDataList[i];
                    string seal = null;
                    if (type.Equals(DemoConst.SIGN_TYPE_PIN))
                    {
                        if (bPFX)
                        {
                            CSPSigner.DecryptData(strTemp1, ref seal);
                        }
                        else
                        {
                            //文件锁解密
                            TokenReader.SetSignMethod(cert);
                            seal = TokenReader.SESDecryptData(pin, strTemp1);
                        }
                    }
                    else
                    {
                        seal = strTemp1;
                    }
                    data[i] = seal;
                }

                return data;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("虚拟印章服务GetSealFromService异常", ex);
                // Null signals failure; GetCloudStampData does not check for it before reading
                // Length.
                return null;
            }
        }

        /// <summary>
        /// 利用WEBPOST调用 WebService  
        /// </summary>
        /// <param name="URL">webservice库的位置</param>
        /// <param name="MethodName">调用的方法名</param>
        /// <param name="Pars">参数表</param>
        /// <returns>webservice返回的XML</returns>
        public static XmlDocument QueryPostWebService(string URL, string MethodName, Hashtable Pars)
        {
            // Posts the parameters as a form body to URL/MethodName; GetResponse throws
            // WebException on HTTP error statuses, and nothing here catches it.
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(URL + "/" + MethodName);
            myRequest.Method = "POST";
            myRequest.ContentType = "application/x-www-form-urlencoded";
            SetWebRequest(myRequest);
            byte[] data = PostDataEncode(Pars);
            WriteRequestData(myRequest, data);
            return ReadXmlResponse(myRequest.GetResponse());
        }

        /// <summary>
        /// 利用wEBGET调用webservice
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="MethodName"></param>
        /// <param name="Pars"></param>
        /// <returns></returns>
        public static XmlDocument QueryGetWebService(string URL, string MethodName, Hashtable Pars)
        {
            // Parameters go in the query string; values are URL-encoded by GetParsString but keys
            // are not.
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(URL + "/" + MethodName + "?" + GetParsString(Pars));
            myRequest.Method = "GET";
            myRequest.ContentType = "application/x-www-form-urlencoded";
            SetWebRequest(myRequest);
            return ReadXmlResponse(myRequest.GetResponse());
        }
        /// <summary>
        /// 利用WebPOST调用soap协议webservice
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="MethodName"></param>
        /// <param name="Pars"></param>
        /// <returns></returns>
        public static XmlDocument QuerySoapWebService(string URL, string MethodName, Hashtable Pars)
        {
            // A cached namespace avoids fetching the WSDL on every call.
            if (hashtable.ContainsKey(URL))
            {
                return QuerySoapWebService(URL, MethodName, Pars, hashtable[URL].ToString());
            }
            else
            {
                // GetNameSpace returns "" on failure, giving a SOAPAction of "/MethodName".
                return QuerySoapWebService(URL, MethodName, Pars, GetNameSpace(URL));
            }
        }

        /// <summary>
        /// 利用WebPOST调用soap协议webservice
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="MethodName"></param> 
        /// <param name="Pars"></param>
        /// <param name="nameSpace"></param>
        /// <returns></returns>
        private static XmlDocument QuerySoapWebService(string URL, string MethodName, Hashtable Pars, string nameSpace)
        {
            // Stored only when not empty, so a failed WSDL fetch is retried on the next call for this URL.
            if (nameSpace.Length > 0)
            {
                hashtable[URL] = nameSpace;
            }
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(URL);
            myRequest.Method = "POST";
            myRequest.ContentType = "text/xml; charset=utf-8";
            myRequest.Headers.Add("SOAPAction", "\"" + nameSpace + ((nameSpace.EndsWith("/")) ? "" : "/") + MethodName + "\"");
            SetWebRequest(myRequest);
            byte[] data = SoapWebServiceData(Pars, MethodName, nameSpace);
            SystemLogger.Log("SOAP request: " + MethodName);
            WriteRequestData(myRequest, data);
            XmlDocument xmlReturn = new XmlDocument();
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching any external resource the returned
            // markup refers to.
            xmlDoc.XmlResolver = null;
            xmlReturn = ReadXmlResponse(myRequest.GetResponse());
            XmlNamespaceManager mag = new XmlNamespaceManager(xmlReturn.NameTable);
            mag.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            // A reply without a soap:Body makes SelectSingleNode return null and this line throw
            // to the caller.
            string strRetXml = xmlReturn.SelectSingleNode("//soap:Body", mag).InnerXml.ToString();
            // The Body may hold several sibling elements, so wrapping them in one root keeps the
            // result a well-formed document.
            xmlDoc.LoadXml("<root>" + strRetXml + "</root>");
            RemoveXmlns(xmlDoc);
            return xmlDoc;
        }

        /// <summary>
        /// 获得WebService的命名空间
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        private static string GetNameSpace(string URL)
        {
            string strURL = URL;
            string nameSpace = "";
            // "?WSDL" is appended only when the URL has no query part; a URL that already has one
            // is fetched as given.
            if (URL.IndexOf("?") < 0)
            {
                strURL = URL + "?WSDL";
            }
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(strURL);
                SetWebRequest(webRequest);
                WebResponse webResponse = webRequest.GetResponse();
                StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(reader.ReadToEnd());
                reader.Close();
                // Takes the first targetNamespace attribute anywhere in the WSDL; a network error,
                // bad XML or a missing attribute all leave the namespace empty.
                nameSpace = xmlDoc.SelectSingleNode("//@targetNamespace").Value;
            }
            catch
            {
            }
            return nameSpace;
        }

        /// <summary>
        /// 组装SOAPXML
        /// </summary>
        /// <param name="Pars"></param>
        /// <param name="MethodName"></param>
        /// <param name="nameSpace"></param>
        /// <returns></returns>
        private static byte[] SoapWebServiceData(Hashtable Pars, string MethodName, string nameSpace)
        {
            XmlDocument soapDoc = new XmlDocument();
            soapDoc.LoadXml("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"></soap:Envelope>");
            // Adds an XML declaration, so the bytes sent start with a utf-8 declaration.
            RemoveXmlns(soapDoc);
            XmlElement soapBody = soapDoc.CreateElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement soapMethod = soapDoc.CreateElement(MethodName);
            // The method element gets a default namespace declaration, and the unqualified
            // parameter elements below are written without one, so a receiver reads them as in
            // that namespace.
            soapMethod.SetAttribute("xmlns", nameSpace);
            // Sorting by key fixes the parameter order sent, independent of Hashtable order.
            SortedList sl = new SortedList();

            try
            {
                foreach (DictionaryEntry de in Pars)
                {
                    string key = de.Key as string;
                    string value = de.Value as string;
                    // A non-string key becomes null and makes SortedList throw; the empty catch
                    // then sends the request with the parameters appended so far.
                    sl.Add(key, value);
                }

                foreach (DictionaryEntry de in sl)
                {
                    string key = de.Key as string;
                    XmlElement soapPar = soapDoc.CreateElement(key);
                    // A string is serialized as <string>…</string> and only its inner XML is kept,
                    // so markup characters arrive escaped, e.g. "a<b" becomes "a&lt;b".
                    soapPar.InnerXml = ObjectToSoapXml(de.Value);
                    soapMethod.AppendChild(soapPar);
                }
            }
            catch (Exception)
            {
            }

            soapBody.AppendChild(soapMethod);
            soapDoc.DocumentElement.AppendChild(soapBody);
            return System.Text.Encoding.UTF8.GetBytes(soapDoc.OuterXml);
        }

        /// <summary>
        /// 对象转换为Soap XML
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string ObjectToSoapXml(object obj)
        {
            // Serializes by the value's runtime type; a null value throws here, which
            // SoapWebServiceData's catch swallows.
            XmlSerializer mySerializer = new XmlSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            mySerializer.Serialize(ms, obj);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(System.Text.Encoding.UTF8.GetString(ms.ToArray()));
            if (xmlDoc.DocumentElement != null)
            {
                // For a complex object the inner XML is its child elements, which become the
                // parameter's children.
                return xmlDoc.DocumentElement.InnerXml;
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// 设置凭证与超时时间
        /// </summary>
        /// <param name="myRequest"></param>
        private static void SetWebRequest(HttpWebRequest myRequest)
        {
            // Sends the current process user's default credentials with every request.
            myRequest.Credentials = CredentialCache.DefaultCredentials;
            // Ten seconds, applied to GetResponse and GetRequestStream.
            myRequest.Timeout = 10000;
        }

        /// <summary>
        /// 将Xml写入request
        /// </summary>
        /// <param name="myRequest"></param>
        /// <param name="data"></param>
        private static void WriteRequestData(HttpWebRequest myRequest, byte[] data)
        {
            // ContentLength has to be set before the request stream is opened and must match the
            // bytes written.
            myRequest.ContentLength = data.Length;
            Stream newStream = myRequest.GetRequestStream();
            // Send the data.
            newStream.Write(data, 0, data.Length);
            newStream.Close();
        }

        /// <summary>
        /// 编码Post参数
        /// </summary>
        /// <param name="Pars">Post参数</param>
        /// <returns>Byte数组</returns>
        private static byte[] PostDataEncode(Hashtable Pars)
        {
            return System.Text.Encoding.UTF8.GetBytes(GetParsString(Pars));
        }


        /// <summary>
        /// 从一个Hashtable中获得参数信息
        /// </summary>
        /// <param name="Pars">HashTable参数</param>
        /// <returns>组织好的参数字符串</returns>
        private static string GetParsString(Hashtable Pars)
        {
            StringBuilder sb = new StringBuilder();
            // Keys must be strings or the cast throws; order follows Hashtable enumeration, not
            // insertion.
            foreach (string k in Pars.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                // Convert.ToString turns a null value into an empty string, and UrlEncode writes a
                // space as '+', so {a: "x y"} gives "a=x+y".
                sb.AppendFormat("{0}={1}", k, HttpUtility.UrlEncode(Convert.ToString(Pars[k]), Encoding.UTF8));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 读取返回的XML
        /// </summary>
        /// <param name="myResponse">响应体</param>
        /// <returns></returns>
        private static XmlDocument ReadXmlResponse(WebResponse myResponse)
        {
            // The body is decoded as UTF-8 whatever charset the server declares.
            StreamReader sr = new StreamReader(myResponse.GetResponseStream(), System.Text.Encoding.UTF8);
            string returnXml = sr.ReadToEnd();
            sr.Close();
            XmlDocument doc = new XmlDocument();
            // Prevents external resources from being resolved while the response is parsed.
            doc.XmlResolver = null;
            doc.LoadXml(returnXml);
            return doc;
        }

        /// <summary>
        /// 插入XML声明
        /// </summary>
        /// <param name="xmlDoc">XML文档</param>
        private static void RemoveXmlns(XmlDocument xmlDoc)
        {
            XmlDeclaration xmldecl;
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            // Only inserts a 1.0 utf-8 declaration before the root element; elements and
            // attributes are left as they are.
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
        }
    }
}
