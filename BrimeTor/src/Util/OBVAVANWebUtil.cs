/*
 * Wraps a local HTTP service as a set of static calls for a UKey: listing certificates, logging in
 * and out, reading a certificate or stored data, signing and hashing. Each public method builds an
 * anonymous request object with a numeric OpType, serializes it with JsonHelper and posts it to
 * the single Url set in the static constructor. It then reads the reply into a template of the
 * same shape and checks ErrorCode against opErrorCode.Success. The methods share no state but Url,
 * and none needs another to run first, except that GetSignValue calls SetDataFormat itself. On
 * failure, string methods return "", bool methods return false and GetUserCertList returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace BrimeTor.Util
{
    public class OBVAVANWebUtil
    {
        /// <summary>
        /// Reply template for calls whose outcome is only success or failure; ExceptionDetail and
        /// Detail are deserialized but never read.
        /// </summary>
        private class WebResult
        {
            public string ExceptionDetail = "";
            public string Detail = "";
            /// <summary>
            /// Starts at 1 so that a reply lacking ErrorCode is not read as success, unless
            /// opErrorCode.Success is itself 1.
            /// </summary>
            public int ErrorCode = 1;
        }

        /// <summary>
        /// Set once by the static constructor and never changed here, so every request goes to the
        /// same local endpoint.
        /// </summary>
        private static string Url;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetUserCertList()
        {
            try
            {
                var request = new { OpType = 5, CertType = 0 };
                string strJson = JsonHelper.SerializeObject(request);
                string resultJson = HttpClient.PostHttp(Url, strJson);
                // This anonymous instance only gives DeserializeAnonymousType the shape to fill;
                // its values are replaced by the reply.
                var userList = new { ExceptionDetail = "", Detail = "", Result = new List<string>(), ErrorCode = 1 };
                userList = JsonHelper.DeserializeAnonymousType(resultJson, userList);
                List<string> retList = new List<string>();
                // A reply with a non-success code leaves retList as the empty list, so callers see
                // an empty list for a refused request and null only when an exception was thrown.
                if (userList.ErrorCode == (int)opErrorCode.Success)
                {
                    retList = userList.Result;
                }
                return retList;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetUserCertList", ex);
                // Null here, unlike the empty list above, marks a transport, serialization or
                // parsing exception.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoginUkey(string pin, string container)
        {
            try
            {
                // The PIN travels Base64-encoded inside the JSON body, not as plain text; Base64
                // is only an encoding and can be reversed.
                string pinBase64 = StringUtil.StringToBase64String(pin);

                var request = new { OpType = 7, Container = container, Pin = pinBase64 };
                string strJson = JsonHelper.SerializeObject(request);

                string resultJson = HttpClient.PostHttp(Url, strJson);

                WebResult result = new WebResult();
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                // Only ErrorCode decides the outcome; a failed login and an exception both give
                // false, so callers cannot tell them apart.
                bool bRet = (result.ErrorCode == (int)opErrorCode.Success);
                return bRet;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetUserCertList", ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUserCert(string container)
        {
            try
            {
                var getUserCert = new { OpType = 6, Container = container };
                string strJson = JsonHelper.SerializeObject(getUserCert);
                string resultJson = HttpClient.PostHttp(Url, strJson);

                // The nested template matches a reply whose Result is an object, so the
                // certificate is read from Result.UserCert and not from Result directly.
                var userCertResult = new { UserCert = "" };
                var result = new { ExceptionDetail = "", Detail = "", Result = userCertResult, ErrorCode = 1 };
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                if (result.ErrorCode == (int)opErrorCode.Success)
                {
                    return result.Result.UserCert;
                }
                else
                {
                    // An error code from the service and an exception both give "", so an empty
                    // string is the one failure signal callers get.
                    return "";
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetUserCert", ex);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSignValue2(string container, string filePath)
        {
            try
            {
                // Sends a file path, not the data, so the service reads the file itself; unlike
                // GetSignValue, this method does not call SetDataFormat first.
                var getSignValue = new { OpType = 17, Container = container, FilePath = filePath };
                string strJson = JsonHelper.SerializeObject(getSignValue);
                string resultJson = HttpClient.PostHttp(Url, strJson);

                var signResult = new { Sign = "" };
                var result = new { ExceptionDetail = "", Detail = "", Result = signResult, ErrorCode = 1 };
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                if (result.ErrorCode == (int)opErrorCode.Success)
                {
                    return result.Result.Sign;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetSignValue", ex);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSignValue(string container, string inData)
        {
            try
            {
                // Its bool result is ignored, so signing still goes ahead if setting the format
                // fails; the format request is sent again on every call.
                SetDataFormat();

                var getSignValue = new { OpType = 15, Container = container, InData = inData };
                string strJson = JsonHelper.SerializeObject(getSignValue);
                string resultJson = HttpClient.PostHttp(Url, strJson);

                var signResult = new { Sign = "" };
                var result = new { ExceptionDetail = "", Detail = "", Result = signResult, ErrorCode = 1 };
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                if (result.ErrorCode == (int)opErrorCode.Success)
                {
                    return result.Result.Sign;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetSignValue", ex);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUKeySealData(string container)
        {
            try
            {
                // All values besides Container are fixed, so every call makes the same read
                // request and only the container changes.
                var request = new { OpType = 28, Container = container, DataType = 34, OperateType = 1, Offset = 0, OperateFlag = 16384 };
                string strJson = JsonHelper.SerializeObject(request);
                string resultJson = HttpClient.PostHttp(Url, strJson);

                var signResult = new { ReadData = "" };
                var result = new { ExceptionDetail = "", Detail = "", Result = signResult, ErrorCode = 1 };
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                if (result.ErrorCode == (int)opErrorCode.Success)
                {
                    return result.Result.ReadData;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetUKeySealData", ex);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UKeyLogout()
        {
            try
            {
                // Carries no container, so the logout request is the same for every key.
                var request = new { OpType = 38 };
                string strJson = JsonHelper.SerializeObject(request);

                string resultJson = HttpClient.PostHttp(Url, strJson);

                WebResult result = new WebResult();
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                bool bRet = (result.ErrorCode == (int)opErrorCode.Success);
                return bRet;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UKeyLogout", ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetDataFormat()
        {
            try
            {
                // GetSignValue sends this before each signing request, so InData in that call is
                // read under these settings.
                var request = new { OpType = 43, ReturnType = 2, InDataType = 2 };
                string strJson = JsonHelper.SerializeObject(request);

                string resultJson = HttpClient.PostHttp(Url, strJson);

                WebResult result = new WebResult();
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                bool bRet = (result.ErrorCode == (int)opErrorCode.Success);
                return bRet;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch logs nothing, so a failure here leaves no
                // trace in SystemLogger.
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHashValue(string InData, string publicKey)
        {
            try
            {
                // The local IP is looked up on every call and sent with the data and the public
                // key in one request.
                string LocalIp = WebUtil.GetLocalIp();
                var request = new { OpType = 57, InType = 1, InData = InData, AlgType = 2, PublicKey = publicKey, LocalIp = LocalIp };
                string strJson = JsonHelper.SerializeObject(request);

                string resultJson = HttpClient.PostHttp(Url, strJson);

                var hashResult = new { HashValue = "" };
                var result = new { ExceptionDetail = "", Detail = "", Result = hashResult, ErrorCode = 1 };
                result = JsonHelper.DeserializeAnonymousType(resultJson, result);
                if (result.ErrorCode == (int)opErrorCode.Success)
                {
                    return result.Result.HashValue;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetHashValue", ex);
                return "";
            }
        }

        static OBVAVANWebUtil()
        {
            // A loopback address, so the service must listen on port 7506 on the same machine, or
            // every call ends in its catch fallback.
            Url = "http://127.0.0.1:7506/";
        }
    }
}
