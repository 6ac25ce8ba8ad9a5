/*
 * Acts as the single static gateway between the signing UI and the hardware token. It wraps native
 * token calls (NativeTokenReader), CertificateUtil hashing and verification, BouncyCastle ASN.1
 * building, and a web service that downloads seals. All state is static and shared by every
 * caller: the cached seal bytes, trust ID, decoded stamp list, stamper type, PIN, selected
 * certificate index, and the paired ContainerList/CertList. The usual order is: CheckOBVAVAN_Ukey
 * fills the certificate and container lists; CheckIn or LoginIn checks the PIN and stores it;
 * Present or Refresh reads and decodes seals into stampList and raises TokenChangedEvent; GetToken
 * then builds a TokenInfo for the current stamper type. Most native wrappers share one buffer
 * pattern. They allocate a fixed buffer, copy out only the length the call reports, retry once
 * with that length on ERR_BUFFER_LACK, and some re-run Initialize and retry on ERR_KEY_READ.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;
using System.Diagnostics;
using System.Windows.Forms;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using System.Drawing.Imaging;

using BrimeTor.Util;
using System.Text.RegularExpressions;
using System.Globalization;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.Util.Cryptography;
using System.Net;
using System.Web.Services.Protocols;
using BrimeTor.Action;
using BrimeTor.UI.Dialog;
using BrimeTor.Token.TelsaNix;
using BrimeTor.TSAService;
using System.Resources;
using System.Net.Sockets;
using BrimeTor.UI;
namespace BrimeTor.Token {
	/// <summary>
	/// Every member is static, so one token session is shared by the whole process, and no member
	/// here synchronizes access to the shared fields.
	/// </summary>
	public static class TokenReader {
		/// <summary>
		/// The native calls return plain ints that are compared against these members cast to int,
		/// so the values are fixed by declaration order. After the explicit 0 and 1, each member
		/// takes the next value: ERR_KEY_READ is 5, ERR_BUFFER_LACK is 7, ERR_CLIENT_INSTALL is 10
		/// and ERR_CLIENT_STARTUP is 11. Inserting or reordering members silently changes which
		/// native code each name matches.
		/// </summary>
		public enum ErrCode
		{
			/// <summary>
			/// 信章有效
			/// </summary>
			ERR_OK = 0,
			///<summary>
			/// 文件完整性验证错误
			///</summary>
			ERR_DATA_INTEGRITY = 1,
			/// <summary>
			/// 无效参数
			/// </summary>
			ERR_INVALID_PARAMS,
			/// <summary>
			/// Key 初始化错误
			/// </summary>
			ERR_KEY_INIT,
			/// <summary>
			/// Key 登录错误
			/// </summary>
			ERR_KEY_LOGIN,
			/// <summary>
			/// Key读取错误
			/// </summary>
			ERR_KEY_READ,
			/// <summary>
			/// 数据解析错误
			/// </summary>
			ERR_PARSE_DATA,
			/// <summary>
			/// 缓冲区太小
			/// </summary>
			ERR_BUFFER_LACK,
			/// <summary>
			/// 签名验证错误
			/// </summary>
			ERR_VERIFYSIGN,
			/// <summary>
			/// 信章中的TRUSTID与Key中不一致
			/// </summary>
			ERR_TRUSTID_DIFF,
			/// <summary>
			/// Key客户端未安装
			/// </summary>
			ERR_CLIENT_INSTALL,
			/// <summary>
			/// Key客户端未启动
			/// </summary>
			ERR_CLIENT_STARTUP,
			/// <summary>
			/// 签名错误
			/// </summary>
			ERR_SIGN,
			/// <summary>
			/// 内存分配失败
			/// </summary>
			ERR_MEMORY,
			/// <summary>
			/// 印章客户端应用程序初始化错误
			/// </summary>
			ERR_APP_INIT,
			/// <summary>
			/// 证书验证错误
			/// </summary>
			ERR_VERIFYCERT,
			/// <summary>
			/// 时间校验错误
			/// </summary>
			ERR_VERIFYTIME,
			/// <summary>
			/// 验证错误
			/// </summary>
			ERR_CHECK,
			/// <summary>
			/// HASH错误
			/// </summary>
			ERR_HASH,
			/// <summary>
			/// 不支持的功能
			/// </summary>
			ERR_NOT_SUPPORT,
			/// <summary>
			/// 无法在信章中找到对应的属性信息
			/// </summary>
			ERR_INFO_NOTFOUND,
			/// <summary>
			/// pkcs7、ves数据异常
			/// </summary>
			ERR_OBJ,

			/// <summary>
			/// 解密错误
			/// </summary>
			ERR_DECRYPT
		};
		/// <summary>
		/// Selects the branch GetToken takes. ReadStampsFromSeal sets LOCAL, ReadSealData's last
		/// fallback sets TELSANIX, and ReadStampByPfx sets ONLINE_PFX.
		/// </summary>
		public enum StamperType
		{
			LOCAL = 0,
			TELSANIX = 1,
			ONLINE = 2,
			ONLINE_PFX = 3
		};
		/// <summary>
		/// Subscribers get Remove when the token's trust ID cannot be found, and Update after a
		/// successful read. Present, RemoveStamp and ReadStampByPfx raise it synchronously on the
		/// caller's thread.
		/// </summary>
		public delegate void TokenChangedEventHandler(TokenEventType type);
		public static event TokenChangedEventHandler TokenChangedEvent;
		/// <summary>
		/// Raw bytes of the seal read last. GetStampInfo, GetStampNameList, GetBasicInfo and
		/// getBrimeTorVersion all throw ES_NULL_EXCEPTION while it is null, so a seal must be read
		/// before any of them is used.
		/// </summary>
		private static byte[] curSealData;
		/// <summary>
		/// Trust ID of the token whose seal is cached. RemoveStamp compares the current trust ID
		/// against it to decide whether the same token is still present.
		/// </summary>
		private static string curTrustID;
		/// <summary>
		/// Decoded stamps handed out by GetStampList. ReadSealData and GetStampData replace this
		/// reference with a decoder's own list, so a caller holding an earlier reference keeps
		/// seeing the old list.
		/// </summary>
		private static List<OBVAVANStamp> stampList;
		private static StamperType curStamperType;
        /// <summary>
        /// ContainerList and CertList are filled together by GetCertAndContainer, so index i in one
        /// belongs to index i in the other. CertIndex and several lookups depend on that pairing.
        /// </summary>
        public static List<string> ContainerList = new List<string>();
        public static List<X509Certificate2> CertList = new List<X509Certificate2>();
		/**PIN*/
		private static string PINCODE;
		/**CertIndex*/
		private static int USER_CERT_INDEX = 0;
		/**FORCEREFRESH*/
		private static bool forceRefresh = false;
        /**SEALONLINE*/
        private static bool sealOnline = false;
        /**通过pfx签章*/
        static bool isPfxSignatrue = false;
        /**是否读取印章*/
        static bool isReadStamp = false;
		/// <summary>
		/// Runs once before the first use of the class. It replaces the lists made by the field
		/// initializers with fresh empty ones and resets the cached seal and index state.
		/// </summary>
		static TokenReader ()
		{
			curSealData=null;
			curTrustID=null;
			stampList=new List<OBVAVANStamp> ();
            ContainerList = new List<string>();
            CertList = new List<X509Certificate2>();
			USER_CERT_INDEX=0;
			isReadStamp=false;
		}
		/// <summary>
		/// Code outside the class can only add or remove handlers on an event, so this is how
		/// callers learn whether anyone subscribes.
		/// </summary>
		public static bool IsTokenChangedEventNull()
		{
			if(TokenChangedEvent==null)
			{
				return true;
			}
			return false;
		}
		public static string PIN
		{
			get{return PINCODE;}
			set{PINCODE=value;}
		}								
		public static int CertIndex
		{
			get{return USER_CERT_INDEX;}
			set{USER_CERT_INDEX=value;}
		}
		public static bool FORCEREFRESH
		{
			get{return forceRefresh;}
			set{forceRefresh=value;}
		}
		public static bool SEALONLINE
		{
			get{return sealOnline;}
			set{sealOnline=value;}
		}
		public static List<OBVAVANStamp> GetStampList()
		{
			return stampList;
		}
        /// <summary>
        /// Uses the presence of the named mutex as the sign that the client service is running. If
        /// OpenExisting throws, it starts the client, waits three seconds and tries once more,
        /// letting that second failure propagate.
        /// </summary>
        public static void CheckObvavanClient()
        {
            int tmp = 0;
            Mutex serviceMutex = null;
            try
            {
                serviceMutex = Mutex.OpenExisting("GWServiceMutex");
            }
            catch
            {
                tmp = -1;
            }
            if (tmp == -1)
            {
                OpenObvavanClient();
                // Gives the freshly started client time to create its mutex before the second
                // OpenExisting attempt.
                Thread.Sleep(3000);
                try
                {
                    serviceMutex = Mutex.OpenExisting("GWServiceMutex");
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            try
            {
                // Waits up to three seconds to acquire the mutex and releases it immediately. If
                // the wait times out without ownership, ReleaseMutex throws, and that exception is
                // rethrown to the caller.
                serviceMutex.WaitOne(3000);
                serviceMutex.ReleaseMutex();
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
		/// <summary>
		/// Only the not-installed and not-started codes become LocalExceptions. Any other nonzero
		/// status is returned for the caller to inspect, and CheckObvavanClient ignores the return
		/// value.
		/// </summary>
		public static int OpenObvavanClient()
		{
            int tmp = NativeTokenReader.startCertClient();
            if (tmp != (int)ErrCode.ERR_OK)
            {
                if (tmp == (int)ErrCode.ERR_CLIENT_INSTALL)
                {
                    SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "CheckObvavanClient:Client is not installed.");
                    throw new LocalException((int)StamperAction.ActionCode.CLIENTINSTALL);
                }
                else if (tmp == (int)ErrCode.ERR_CLIENT_STARTUP)
                {
                    SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "CheckObvavanClient:Client is not started.");
                    throw new LocalException((int)StamperAction.ActionCode.CLIENTSTARTUP);
                }
            }
            return tmp;
		}
		/// <summary>
		/// Returns true only when a trust ID is still found, it equals the cached one, and no
		/// forced refresh is pending. A missing trust ID clears the cache and raises Remove. A
		/// different ID, or any exception, yields false.
		/// </summary>
		public static bool RemoveStamp()
		{
			bool canEventFocusFresh=false;
			try
			{
				Thread.Sleep(100);
                // The trust ID is derived from UserInfo.cert through CertificateUtil, not read
                // from the device.
                string trustId = getCertTrustID();
				if(trustId==null)
				{
					curSealData=null;
					curTrustID=null;
					if(TokenChangedEvent!=null)
					{
						TokenChangedEvent(TokenEventType.Remove);
					}
				}
				else if(curTrustID!=null&&curTrustID.Equals(trustId)&&!forceRefresh)
				{
					canEventFocusFresh=true;
				}
				return canEventFocusFresh;
			}
			catch(Exception ex)
			{
                SystemLogger.Log(typeof(TokenReader), ex);
				return false;
			}
		}
		/// <summary>
		/// Every read of this getter has side effects. It reruns Refresh, which clears and re-reads
		/// all seal data, so reading it in a loop repeats the full seal read. A LocalException
		/// thrown by Refresh escapes from the getter.
		/// </summary>
		public static bool Present
		{
			get
			{
				bool flag=false;
				string trustId = getCertTrustID();
				if(trustId==null)
				{
					curSealData=null;
					curTrustID=null;
					if(TokenChangedEvent!=null)
					{
						TokenChangedEvent(TokenEventType.Remove);
					}
				}
				else
				{
					// Cleared before Refresh so that a later RemoveStamp can report this token as
					// unchanged.
					forceRefresh=false;
					Refresh();
					// The trust ID is stored only after Refresh returns. If Refresh throws,
					// curTrustID keeps the null left by ClearCached.
					curTrustID=trustId;
					flag=curTrustID != null;
					// Unlocks GetToken, which throws READ_STAMP_FAILED while this flag is false.
					isReadStamp =flag;
					if(TokenChangedEvent != null)
					{
                        if (flag)
                        {
                            TokenChangedEvent(TokenEventType.Update);
                        }
                        else
                        {
                            TokenChangedEvent(TokenEventType.Null);
                        }
					}
				}
				return flag;
			}
		}


				/// <summary>
				/// Builds a TokenInfo according to curStamperType. TELSANIX uses the version 1 with
				/// native certificate data. ONLINE re-downloads the seals on every call through
				/// getStampData, which empties and refills stampList. ONLINE_PFX does the same with
				/// the PFX certificate. Anything else is treated as a local seal.
				/// </summary>
				public static TokenInfo GetToken()
				{
						if(!isReadStamp)
							throw new LocalException((int)StamperAction.ActionCode.READ_STAMP_FAILED);

						TokenInfo sTokenInfo = null;
						// The flag is consumed here, so only the next call returns null; later
						// calls proceed normally.
						if(isPfxSignatrue){
							isPfxSignatrue = false;
							return sTokenInfo;
						}
						//独立印章时使用
						if(curStamperType==StamperType.TELSANIX)
						{
							// The version field is fixed at 1 for TELSANIX seals, while the other
							// paths ask the native seal for its version.
							sTokenInfo = new TokenInfo(1,
								getCertTrustID(),
								getCertSerial(),
								getCertFingerPrint(),
								"",		//userId
								stampList);
								return sTokenInfo;
						}
						else if(curStamperType==StamperType.ONLINE){
							//云章
							try
							{
								// The online path needs a logged-in certificate in UserInfo and
								// the cached PIN. getStampData throws LocalException on every
								// failure, so sTokenInfo stays null only if it returns false.
								X509Certificate2 cert=UserInfo.cert;
								if(getStampData(curTrustID,cert,PINCODE))
								{
									sTokenInfo = new TokenInfo(getBrimeTorVersion(),
										getCertTrustID(),
										getCertSerial(),
										getCertFingerPrint(),
										string.Empty,
										stampList);

								}
								return sTokenInfo;
							}
							catch (LocalException ex)
							{
								throw ex;
							}
							catch(Exception ex){
								throw ex;
							}
							
						} 
						else if (curStamperType == StamperType.ONLINE_PFX) {
								// A missing user certificate returns null rather than throwing,
								// unlike the other failures on this path.
								X509Certificate2 cert = UserInfo.cert;
								if(cert==null)
								{
									return null;
								}
								// Computed the same way getCertTrustID does for UserInfo.cert, but
								// applied to this local reference.
								string trustId=CertificateUtil.GetCertOnlyID(cert);

								if(GetStampDataByPfx(cert,trustId))
								{
									// Version, serial and thumbprint come from the .NET
									// certificate object here, while the other branches ask the
									// native library for them.
									sTokenInfo = new TokenInfo(cert.Version,
										trustId,
										cert.GetSerialNumberString(),
										cert.Thumbprint,
										string.Empty,
										stampList);
								}
								return sTokenInfo;
						}
							
							// getBrimeTorVersion throws when no seal is cached, and the native
							// getters can throw as well. Every such failure is reported as
							// ES_NULL_EXCEPTION.
							try
							{	//本地读取
								sTokenInfo=new TokenInfo(getBrimeTorVersion(),
									getCertTrustID(),
									getCertSerial(),
									getCertFingerPrint(),
									string.Empty,		//userId
									stampList);
							}
							catch
							{
								throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
							}
							return sTokenInfo;

				}
		/// <summary>
		/// Get need file Name 
		/// </summary>
		/// <param name="FullFileName"></param>
		/// <returns></returns>
		public static string GetFileName(string FullFileName)
		{
			string tmpstr = null;
			try
			{
				FileInfo info = new FileInfo(FullFileName);
				if(info != null)
				{
					tmpstr = info.Name;
				}
			}
			catch(Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER,e.Message);
			}
			return tmpstr;
		}
		/// <summary>
		/// The first buffer is the input length plus 10 KiB; a 1,000-byte input gets an 11,240-byte
		/// buffer. On ERR_BUFFER_LACK it reallocates to the length the native call wrote into
		/// SignDataLen and retries once. Any other status returns null, and any exception,
		/// including null arguments, becomes ES_INVALID_PARAMETER.
		/// </summary>
		public static byte[] Pkcs7SignByKey(string pin,byte[] orgData)
		{
			byte[] sigData=null;
			try
			{
				int SignDataLen=orgData.Length+1024*10;

				byte[] SignData=new byte[SignDataLen];
				
				int ret=NativeTokenReader.pkcs7Sign(pin,pin.Length,orgData,orgData.Length,SignData,out SignDataLen);
				
				if (ret == (int)ErrCode.ERR_OK)
				{
					sigData = new byte[SignDataLen];
					// Only the reported length is copied, so the unused tail of the oversized
					// buffer never reaches the caller.
					Array.Copy(SignData, sigData, SignDataLen);
				}
				else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SignData = new byte[SignDataLen];
					ret = NativeTokenReader.pkcs7Sign(pin, pin.Length, orgData, orgData.Length, SignData, out SignDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						sigData = new byte[SignDataLen];
						Array.Copy(SignData, sigData, SignDataLen);
					}
				}
			}
			catch(Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER,e.Message);
			}
			
			return sigData;
		}
		/// <summary>
		/// Uses the same sizing and single retry as Pkcs7SignByKey. The native output is then
		/// treated as text and decoded as UTF-8 rather than returned as raw bytes. Null is
		/// returned, and logged, when no signature was produced.
		/// </summary>
		public static string Pkcs1SignByKey(string pin,byte[] orgData)
		{
			byte[] sigData=null;
			try
			{
				int SignDataLen=orgData.Length+1024*10;

				byte[] SignData=new byte[SignDataLen];
				
				int ret=NativeTokenReader.pkcs1Sign(pin,pin.Length,orgData,orgData.Length,SignData,out SignDataLen);
				
				if (ret == (int)ErrCode.ERR_OK)
				{
					sigData = new byte[SignDataLen];
					Array.Copy(SignData, sigData, SignDataLen);
				}
				else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SignData = new byte[SignDataLen];
					ret = NativeTokenReader.pkcs1Sign(pin, pin.Length, orgData, orgData.Length, SignData, out SignDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						sigData = new byte[SignDataLen];
						Array.Copy(SignData, sigData, SignDataLen);
					}
				}
			}
			catch(Exception e)
			{
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"pkcs1SignByKey native call error!Exception=" + e.Message);
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER,e.Message);
			}
            if (sigData == null)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"pkcs1SignByKey return data is empty!");
                return null;
            }
            return Encoding.UTF8.GetString(sigData);
		}
        /// <summary>
        /// Returns the native status unchanged, so callers compare it with ErrCode themselves. Null
        /// arguments throw inside the try and are reported as ES_INVALID_PARAMETER.
        /// </summary>
        public static int Pkcs1Verify(string signCert, byte[] orgData,string signValue)
        {
            int ret = 0;
            try
            {

                ret = NativeTokenReader.pkcs1Verify(signCert, signCert.Length, orgData, orgData.Length, signValue,signValue.Length);

            }
            catch (Exception e)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
            return ret;
        }
		/// <summary>
		/// 对数据做印章HASH
		/// </summary>
		/// <param name="certData">印章证书数据</param>
		/// <param name="inStream">需要做HASH的数据</param>
		/// <returns></returns>
		public static byte[] SESComputeHash(byte[] certData, Stream inStream)
		{
			int ret = 0;
            long fileLength = inStream.Length;
            int intByteSize = 1024*8;
            byte[] strContent;
            int position = 0;
            byte[] resultData = new byte[1024];
            int outSize = 1024;

			// Passed as the algorithm identifier string, together with its character count, when
			// the hash object is created.
			const string SGD_SM3 = "82c3f6a6-e343-4963-bb4c-f118697f00d7";
			try
			{
				ret = CertificateUtil.ESeal_CreateHashObj(certData, certData.Length,SGD_SM3, SGD_SM3.Length);
				if (ret != (int)ErrCode.ERR_OK)
				{
                    CertificateUtil.ESeal_DestoryHashObj();
					return null;
				}
                // For a 20,000-byte stream this loop hashes two full chunks (16,384 bytes),
                // leaving 3,616 bytes for the remainder step.
                while (fileLength >= intByteSize)
				{
                    strContent = new byte[intByteSize];
                    inStream.Position = position;
                    inStream.Read(strContent, 0, intByteSize);
                    ret = CertificateUtil.ESeal_HashUpdate(strContent, intByteSize);
					if (ret != (int)ErrCode.ERR_OK)
					{
                        CertificateUtil.ESeal_DestoryHashObj();
						return null;
					}
                    position += intByteSize;
                    fileLength -= intByteSize;
				}

                // The buffer is still 8 KiB, but only fileLength bytes are passed to HashUpdate,
                // so the unused tail of the buffer is not hashed.
                if (fileLength > 0)
				{
                    strContent = new byte[intByteSize];
                    inStream.Position = position;
                    inStream.Read(strContent, 0, (int)fileLength);
                    ret = CertificateUtil.ESeal_HashUpdate(strContent, (int)fileLength);
					if (ret != (int)ErrCode.ERR_OK)
					{
                        CertificateUtil.ESeal_DestoryHashObj();
						return null;
					}
				}

                ret = CertificateUtil.ESeal_HashFinal(resultData, out outSize);
				if (ret != (int)ErrCode.ERR_OK)
				{
                    CertificateUtil.ESeal_DestoryHashObj();
					return null;
				}
				// On the success path the hash object is destroyed only after HashFinal has filled
				// resultData.
				CertificateUtil.ESeal_DestoryHashObj();
				if (ret != (int)ErrCode.ERR_OK)
				{
					return null;
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_SIGATURE, e.Message);
			}
			// resultData has 1,024 bytes and HashFinal reports the real digest length in outSize,
			// so the returned array holds exactly the digest.
			byte[] szRetData = new byte[outSize];
			Buffer.BlockCopy(resultData, 0, szRetData, 0, outSize);

			return szRetData;
		}
		/// <summary>
		/// 电子印章签名
		/// </summary>
		/// <param name="seSealData">印章数据</param>
		/// <param name="pin">口令</param>
		/// <param name="orgData">签名原文</param>
		/// <param name="signMethod">签名算法
		/// 目前提供 1024,1536,2048</param>
		/// <returns></returns>
		public static byte[] SESSignByKey(byte[] seSealData, String pin, byte[] orgData, int signMethod)
		{
			byte[] sigData = null;
			
			try
			{
				int SignDataLen = orgData.Length + seSealData.Length + 1024*4;
				byte[] SignData = new byte[SignDataLen];
				
				int ret = NativeTokenReader.SES_ElectronicSignature(
					pin,
					pin.Length,
					signMethod,
					seSealData,
					seSealData.Length,
					orgData,
					orgData.Length,
					SignData,
					out SignDataLen);
				
				if (ret == (int)ErrCode.ERR_OK)
				{
					sigData = new byte[SignDataLen];
					Array.Copy(SignData, sigData, SignDataLen);
				}else
				{
					 SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESSignByKey return value is =" + ret.ToString());
				}

			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESSignByKey native call error!Exception=" + e.Message);
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			
			return sigData;
		}
		/// <summary>
		/// 电子信章验签
		/// </summary>
		/// <param name="orgDataHash">原文HASH</param>
		/// <param name="sesSignature">电子印章签名数据</param>
		/// <returns></returns>
		public static int SESVerify(byte[] orgDataHash,byte[] sesSignature)
		{
			int ret = 0;
			try
			{
				ret = CertificateUtil.VerifyElectronicSignature_SM2(orgDataHash, orgDataHash.Length, sesSignature, sesSignature.Length);
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_SIGATURE, e.Message);
			}
			
			return ret;
		}
		/// <summary>
		/// 印章HASH
		/// </summary>
		/// <param name="orgData">待做HASH数据</param>
		/// <param name="certData">印章证书原文</param>
		/// <returns>返回Hash值</returns>
		public static byte[] SESHashData(byte[] orgData, byte[] certData)
		{
			int ret = 0;
			byte[] hashData = new byte[128];

			byte[] orgHash = null;
			int outSize = 128;
			try
			{
				ret = NativeTokenReader.SES_HashData2(orgData, orgData.Length, certData, certData.Length, hashData, out outSize);
				if (ret == (int)ErrCode.ERR_OK)
				{
                    orgHash = new byte[outSize];
                    Array.Copy(hashData, orgHash, outSize);
				}
				return orgHash;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESHashData native call error!Exception=" + e.Message);
				return null;
			}

		}
		/// <summary>
		/// 由电子印章签名数据中取出印章证书数据
		/// </summary>
		/// <param name="ses_signature"></param>
		/// <returns></returns>
		public static byte[] SESGetCertInSignature(byte[] ses_signature)
		{
			byte[] ret = null;
			int cert_id = 101;
			try
			{
                int certDataLen = 1024 * 20;
                byte[] cerData = new byte[certDataLen];

                int sts = CertificateUtil.ESeal_GetInfoFromSignature(ses_signature, ses_signature.Length, cert_id, cerData, out certDataLen);
                if (sts == (int)ErrCode.ERR_OK)
                {
                    ret = new byte[certDataLen];
                    Array.Copy(cerData, ret, certDataLen);
                }
			}
			catch
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_SIGATURE,"SESGetCertInSignature ret");
			}

			return ret;
		}
		/// <summary>
		/// Builds the DER structure that is signed, as one sequence of seven elements in this
		/// order: version 1, the seal sequence parsed from sealData, a UTC timestamp, the document
		/// hash, the current PDF field name, the signer certificate, and its signature algorithm
		/// OID. The result is meant to be signed and then wrapped by CreateGMSignData. Any failure,
		/// such as sealData that is not a DER sequence, is logged and returns null.
		/// </summary>
		public static byte[] CreateToSignData_GM(
			 byte[] sealData,
			 byte[] hash,
			 X509Certificate2 signCert)
		{
			try
			{
				Asn1Encodable[] val = new Asn1Encodable[7];
				DerInteger ver = new DerInteger(1);
				Asn1Sequence sea = Asn1Sequence.GetInstance(sealData);
				DateTime date = DateTime.UtcNow ;
				// The time is UTC formatted as 14 digits (yyyyMMddHHmmss). It is stored as the
				// UTF-8 bytes of that text inside a BIT STRING, unlike the GB builder, which uses
				// a GeneralizedTime.
				string strDate = date.ToString("yyyyMMddHHmmss");
				DerBitString time = new DerBitString(Encoding.UTF8.GetBytes(strDate));
				DerBitString signHash = new DerBitString(hash);
                // The field name comes from PDFSigner's current state, so it must be set before
                // this is called.
                string signFieldName = PDFSigner.GetCurrentFieldName();
				DerIA5String signFieldNameAsn1 = new DerIA5String(signFieldName);
				DerOctetString certDer = new DerOctetString(signCert.RawData);
				// Read through BouncyCastle: Mono's X509Certificate2.SignatureAlgorithm throws on an OID it has no name for (SM3withSM2).
				string signatureAlg = new X509CertificateParser().ReadCertificate(signCert.RawData).SigAlgOid;
				DerObjectIdentifier signatureAlgom = new DerObjectIdentifier(signatureAlg);
				val[0] = ver;
				val[1] = sea;
				val[2] = time;
				val[3] = signHash;
				val[4] = signFieldNameAsn1;
				val[5] = certDer;
				val[6] = signatureAlgom;
				DerSequence toSignSeq = new DerSequence(val);
				byte[] toSignData = toSignSeq.GetEncoded();
				return toSignData;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"CreateToSignValue error", e);
				return null;
			}
		}

		/// <summary>
		/// Produces SEQUENCE { toSign, BIT STRING signature }. toSignData must already be a DER
		/// sequence, normally the output of CreateToSignData_GM, or parsing fails and null is
		/// returned.
		/// </summary>
		public static byte[] CreateGMSignData(byte[] toSignData, byte[] signValue)
		{
			try
			{
				Asn1Sequence sea = Asn1Sequence.GetInstance(toSignData);
				DerBitString signDer = new DerBitString(signValue);
				DerSequence signDataSeq = new DerSequence(new Asn1Encodable[] {sea,signDer });
				byte[] signData = signDataSeq.GetEncoded();
				return signData;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"CreateToSignValue error", e);
				return null;
			}
		}
		/// <summary>
		/// The GB layout signs only five elements: version 4, the seal, a GeneralizedTime in UTC,
		/// the hash, and the field name. The certificate and algorithm are added outside the signed
		/// part by CreateGBSignData.
		/// </summary>
		public static byte[] CreateToSignData_GB(
			 byte[] sealData,
			 byte[] hash)
		{
			try
			{
				Asn1Encodable[] val = new Asn1Encodable[5];
				DerInteger ver = new DerInteger(4);
				Asn1Sequence sea = Asn1Sequence.GetInstance(sealData);
				DateTime date = DateTime.UtcNow ;
				DerGeneralizedTime time = new DerGeneralizedTime(date);
				DerBitString signHash = new DerBitString(hash);
                string signFieldName = PDFSigner.GetCurrentFieldName();
				DerIA5String signFieldNameAsn1 = new DerIA5String(signFieldName);
				val[0] = ver;
				val[1] = sea;
				val[2] = time;
				val[3] = signHash;
				val[4] = signFieldNameAsn1;
				DerSequence toSignSeq = new DerSequence(val);
				byte[] toSignData = toSignSeq.GetEncoded();
				return toSignData;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"CreateToSignValue error", e);
				return null;
			}
		}

		/// <summary>
		/// Produces SEQUENCE { toSign, certificate OCTET STRING, algorithm OID, signature BIT
		/// STRING }. In this GB form the certificate and algorithm sit beside the signed content,
		/// whereas GM puts them inside it.
		/// </summary>
		public static byte[] CreateGBSignData(byte[] toSignData, byte[] signValue,X509Certificate2 signCert)
		{
			try
			{
				Asn1Sequence sea = Asn1Sequence.GetInstance(toSignData);
				DerOctetString certDer = new DerOctetString(signCert.RawData);
				// Read through BouncyCastle: Mono's X509Certificate2.SignatureAlgorithm throws on an OID it has no name for (SM3withSM2).
				string signatureAlg = new X509CertificateParser().ReadCertificate(signCert.RawData).SigAlgOid;
				DerObjectIdentifier signatureAlgom = new DerObjectIdentifier(signatureAlg);
				DerBitString signDer = new DerBitString(signValue);
				DerSequence signDataSeq = new DerSequence(new Asn1Encodable[] {sea,certDer,
					signatureAlgom,signDer});
				byte[] signData = signDataSeq.GetEncoded();
				return signData;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"CreateToSignValue error", e);
				return null;
			}
		}

        /// <summary>
        /// The seal type is matched exactly and case-sensitively against "GM" and "GB". Any other
        /// value, or a decoder exception, returns null.
        /// </summary>
        public static List<X509Certificate2> GetCertListFromSealData(byte[] sealData,string sealType)
        {
            try
            {
                if ("GM" == sealType)
                {
                    GMSignDecoder seal = new GMSignDecoder();
                    return seal.GetCertListFromSealData(sealData);
                }
                else if ("GB" == sealType)
                {
                    GBSignDecoder seal = new GBSignDecoder();
                    return seal.GetCertListFromSealData(sealData);
                }

                return null;
            }
            catch (Exception e)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"GetCertListFromSealData error", e);
                return null;
            }
        }
        /// <summary>
        /// 电子印章签名
        /// </summary>
        /// <param name="pin">口令</param>
        /// <param name="inData">签名明文</param>
        /// <returns>签名结果</returns>
        public static string SESSignData(string pin, string inData)
        {

            byte[] orgData = Encoding.UTF8.GetBytes(inData);
            byte[] signData = null;
            try
            {
                int signLen = 1024;
                byte[] pSign = new byte[signLen];
                string container = GetContainer();
                X509Certificate2 cert = UserInfo.cert;
                int ret = NativeTokenReader.SES_SignData(pin, pin.Length,
                    container, container.Length,
                    cert.RawData, cert.RawData.Length, 
                    orgData, orgData.Length, 
                    pSign, out signLen);
                if (ret == (int)ErrCode.ERR_OK)
                {
                    signData = new byte[signLen];
                    Array.Copy(pSign, signData, signLen);
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESDecryptData native call error!Exception=" + e.Message);
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
            string signB64 = "";
            if (signData != null)
            {
                signB64 = Encoding.UTF8.GetString(signData);
            }
            return signB64;
        }
		/// <summary>
		/// 电子印章签名
		/// </summary>
		/// <param name="pin">口令</param>
		/// <param name="orgData">签名明文</param>
		/// <returns>签名结果</returns>
		public static string SESSignData(string pin, byte[] orgData)
		{
            byte[] signData = null;
            try
            { 
				int signLen = 1024;
                byte[] pSign = new byte[signLen];
                string container=GetContainer();
                X509Certificate2 cert = UserInfo.cert;

                int ret = NativeTokenReader.SES_SignData(pin, pin.Length, 
                    container, container.Length,
                    cert.RawData, cert.RawData.Length, 
                    orgData, orgData.Length, 
                    pSign, out signLen);

				if (ret == (int)ErrCode.ERR_OK)
				{
					signData = new byte[signLen];
					Array.Copy(pSign, signData, signLen);
				}else
				{
					SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "SESSignData return value is =" + ret);
				}
            }
            catch (Exception e)
            {
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESSignData native call error!Exception=" + e.Message);
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
			string signB64 = string.Empty;
			if (signData != null)
			{
				signB64 = Encoding.Default.GetString(signData);
			}else
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "SESSignData return signData is empty");
			}  
            return signB64;
		}

		/// <summary>
		/// 电子印章签名
		/// </summary>
		/// <param name="pin">口令</param>
		/// <param name="orgData">签名明文</param>
		/// <param name="certIndex">证书序号</param>
		/// <returns>签名结果</returns>
		public static string SESSignData(string pin, byte[] orgData,int certIndex)
		{
            byte[] signData = null;
			try
			{ 
				int signLen = 1024;
				byte[] pSign = new byte[signLen];

				int ret = NativeTokenReader.SES_SignData(pin, pin.Length, certIndex,orgData, orgData.Length, pSign, out signLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					signData = new byte[signLen];
					Array.Copy(pSign, signData, signLen);
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}

            string signB64 = string.Empty;
			if (signData != null)
			{
				signB64 = Encoding.Default.GetString(signData);
			}
            return signB64;
		}

        /// <summary>
        /// 电子信章解密
        /// </summary>
        /// <param name="pin">口令</param>
        /// <param name="inData">解密来源密文</param>
        /// <returns>解密后的明文</returns>
        public static string SESDecryptData(string pin, string inData)
        {
            byte[] szData = Encoding.UTF8.GetBytes(inData);
            byte[] decData = null;

            try
            {
                int decDataLen = inData.Length;
                byte[] pDec = new byte[decDataLen];

                int ret = NativeTokenReader.SES_DecryptData(pin, pin.Length, szData, szData.Length, pDec, out decDataLen);
                if (ret == (int)ErrCode.ERR_OK)
                {
                    decData = new byte[decDataLen];
                    Array.Copy(pDec, decData, decDataLen);
                }
            }
            catch (Exception e)
            {
                string exceptionString ="SESDecryptData native call error!Exception=" + e.Message+" ST=" +e.StackTrace;
                SystemLogger.Log(SystemLogger.LogLevel.ERROR,exceptionString);
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, exceptionString);
            }

            string tmp = string.Empty;
            if (decData == null)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"SESDecryptData return empty");
            }
            else
            {
                tmp = System.Text.Encoding.UTF8.GetString(decData);
            }
            return tmp;
        }
		/// <summary>
		/// 设置认证方式 1024,1536,2048
		/// </summary>
		/// <param name="signMethod"></param>
		public static void SetSignMethod(int signMethod)
		{
			NativeTokenReader.SES_SetSignMethod(signMethod);
		}
        /// <summary>
        /// 设置认证方式
        /// </summary>
        /// <param name="cert"></param>
		public static void SetSignMethod(X509Certificate2 cert)
		{
            int algid = AlgorithmID.GetSginMethod(cert);
			NativeTokenReader.SES_SetSignMethod(algid);
		}

		/// <summary>
		/// Reloads the key list if it is empty. OBVAVAN uses the selected certificate's container;
		/// other types always use the first one.
		/// </summary>
		public static bool LoginKeyCheck(string pin)
		{
			int retryNum = 0;
			int nRet = -1;
            string strPin = "";
            // Enumerates the key only when nothing is cached. A second empty result means no
            // usable certificate, reported as USB_NULL.
            if (ContainerList.Count == 0)
            {
                CheckOBVAVAN_Ukey();
            }
            if (ContainerList.Count == 0)
            {
                throw new LocalException((int)StamperAction.ActionCode.USB_NULL, "no cert");
            }

            if (AppPreferences.Instance.CertType == "OBVAVAN")
            {
                // strPin holds the container name passed as the first argument of the native
                // check, not a PIN.
                strPin = ContainerList[CertIndex];
                nRet = NativeTokenReader.checkUserPin_saf(strPin, strPin.Length, pin, pin.Length, out retryNum);
            }
            else
            {
                strPin = ContainerList[0];
                nRet = NativeTokenReader.checkUserPin_saf(strPin, strPin.Length, pin, pin.Length, out retryNum);
            }
			if(nRet == (int)ErrCode.ERR_OK)
            {
                // On success the user certificate is taken from index 0 of CertList, whichever
                // container was checked.
                UserInfo.SetUserCert(GetX509Certificate2(0));
                return true;
            }else
            {
                // The retry count is inspected before nRet. For example, retryNum 3 shows the
                // retry message with 3. A retryNum of 111 skips that branch and falls through to
                // the nRet checks, and any negative count shows the driver message.
                if(retryNum > 0 && retryNum != 111)
                {
                    MessageBox.Show(ResMgr.GetString("pin_verify_error_retry") + retryNum + ResMgr.GetString("pin_verify_error_retry_end"));
                    return false;
                }else if(retryNum == -114)
                {
                    MessageBox.Show(ResMgr.GetString("pin_error") + ResMgr.GetString("driver_bad"));
                    return false;
                }else if(retryNum < 0)
                {
                    MessageBox.Show(ResMgr.GetString("pin_error") + ResMgr.GetString("driver_bad"));
                    return false;
                }else if(nRet == (int)ErrCode.ERR_KEY_INIT)
                {
                    MessageBox.Show(ResMgr.GetString("pin_error")+ResMgr.GetString("pin_locked"));
                    return false;
                }else if(nRet == 111)
                {
                    MessageBox.Show(ResMgr.GetString("pin_error")+ResMgr.GetString("key_bad"));
                    return false;
                }
                return false;
            }
		}
		/// <summary>
		/// Uses the certificate at CertIndex and discards the retry count that CheckIn reports.
		/// </summary>
		public static bool LoginIn(string pin)
		{
			int retryNum = 0;			
			X509Certificate2 cert = GetX509Certificate2(CertIndex);
			return CheckIn(cert, pin, ref retryNum);
		}
		/// <summary>
		/// Chooses the PIN check by configured certificate type. UKEY uses the Windows CSP found
		/// from the certificate's lowercased serial number; every other type uses the native
		/// container check. On success it stores the certificate in UserInfo and caches the PIN,
		/// and it refreshes the CRL when CrlMode is nonzero. Any exception, including one from the
		/// CRL update after the certificate and PIN were stored, returns false.
		/// </summary>
		public static bool CheckIn(X509Certificate2 cert, string pin, ref int retryNum)
		{
			try
			{
                string strContainer = "";
                bool flag = false;
				if(AppPreferences.Instance.CertType=="UKEY")
				{
                    List<string> provList = CSPSigner.GetProvName(cert.SerialNumber.ToLower());
                    // GetProvName must return exactly the provider name followed by the container
                    // name; any other count fails the login without an exception.
                    if (provList.Count != 2)
                    {
                        return false;
                    }
                    string provName = provList[0];
                    //容器名
                    strContainer = provList[1];
                    // For providers whose name contains the substring tested here, no PIN check is
                    // made and the login counts as successful.
                    if (provName.Contains("SafeNet"))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = CSPSigner.CheckPinByCSP(pin, provName, strContainer);
                    }
					retryNum = 0;
				}
                else
                {
                    flag = CheckInSAF(cert, pin, ref retryNum);
                }

                if (flag)
                {
                    UserInfo.SetUserCert(cert);
                    PIN = pin;
                    if (AppPreferences.Instance.CrlMode != 0)
                    {
                        CertCrlUtil.UpdateCrl(cert);
                    }
                }
				return flag;
			}
			catch(Exception ex)
			{
                SystemLogger.Log(typeof(TokenReader), "CheckIn error!",ex);
				return false;
			}
		}

        /// <summary>
        /// GetContainerByCert also moves CertIndex to the matched position. A certificate that is
        /// not in CertList falls back to index 0, and an empty list yields an empty container name.
        /// Only a native return of 0 counts as success.
        /// </summary>
        private static bool CheckInSAF(X509Certificate2 cert, string pin, ref int retryNum)
        {
            if (ContainerList.Count == 0)
            {
                CheckOBVAVAN_Ukey();
            }

            string Pin = GetContainerByCert(cert);

            int nRetry = 0;
            int nRet = NativeTokenReader.checkUserPin_saf(Pin, Pin.Length, pin, pin.Length, out nRetry);
            retryNum = nRetry;
            return nRet == 0;
        }
		/// <summary>
		/// Same container choice as LoginKeyCheck, but without message boxes and without setting
		/// UserInfo's certificate. Only the PIN is cached on success, and any exception returns
		/// false.
		/// </summary>
		public static bool LoginIn(string pin, ref int retryNum)
		{
            try
            {
                if (ContainerList.Count == 0)
                {
                    CheckOBVAVAN_Ukey();
                }
                int nRetry = 0;
                int nRet = -1;
                if (AppPreferences.Instance.CertType == "OBVAVAN")
                {
                    string strPin = ContainerList[CertIndex];
                    nRet = NativeTokenReader.checkUserPin_saf(strPin, strPin.Length, pin, pin.Length, out nRetry);
                }
                else
                {
                    string strPin = ContainerList[0];
                    nRet = NativeTokenReader.checkUserPin_saf(strPin, strPin.Length, pin, pin.Length, out nRetry);

                }
                retryNum = nRetry;
                if (nRet == (int)ErrCode.ERR_OK)
                {
                    PIN = pin;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ex);
                return false;
            }
		}
		/// <summary>
		/// The cached lists are cleared first, so the next lookup enumerates the key again. The
		/// UKEY type has no native session and returns right after clearing; false is returned only
		/// when an exception occurs.
		/// </summary>
		public static bool LoginOut()
		{
            try
            {
                CertList.Clear();
                ContainerList.Clear();

                const int KEYTYPE_FLAG_SM2S = 2;
                if (AppPreferences.Instance.CertType == "UKEY")
                {
                    return true;
                }
                Uninitialize(KEYTYPE_FLAG_SM2S);
                return true;
            }
            catch
            {
                return false;
            }
		}
        private static void Uninitialize(int keyType)
        {
            NativeTokenReader.LoginOut(keyType);
        }
        /// <summary>
        /// Opens the native library with key type 2 and reports only whether it returned ERR_OK;
        /// exceptions also give false.
        /// </summary>
        public static bool Initialize()
        {
            try
            {
                const int KEYTYPE_FLAG_SM2S = 2;
                int ret = NativeTokenReader.Initialize(KEYTYPE_FLAG_SM2S);
                if (ret == (int)ErrCode.ERR_OK)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        
		/// <summary>
		/// Extracts the signature from PKCS#7 data into a 20 KiB buffer with no retry. A non-OK
		/// status returns null, and an exception becomes PKCS7_SIGN_NOT_FOUND.
		/// </summary>
		public static byte[] GetSignFormPkcs7(byte[] pkcs7data)
		{
			byte[] signData=null;
			try
			{
				int SignDataLen=1024*20;
				byte[] SignData=new byte[SignDataLen];
				int ret=NativeTokenReader.GetSignFromPkcs7(pkcs7data,pkcs7data.Length,SignData,out SignDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
                    signData = new byte[SignDataLen];
                    Array.Copy(SignData, signData, SignDataLen);

				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "getSignFormPkcs7 native call error!");
				throw new LocalException((int)StamperAction.ActionCode.PKCS7_SIGN_NOT_FOUND);
			}
			return signData;
		}
		
		/// <summary>
		/// Same buffer handling as GetSignFormPkcs7, but extracts the hash; exceptions become
		/// PKCS7_HASH_NOT_FOUND.
		/// </summary>
		public static byte[] GetHashFromPkcs7(byte[] pkcs7Data)
		{
			byte[] hashData=null;
			try
			{
				int hashDataLen=1024*20;
				byte[] orgHash=new byte[hashDataLen];

				int ret=NativeTokenReader.GetHashFromPkcs7(pkcs7Data,pkcs7Data.Length,orgHash,out hashDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					hashData = new byte[hashDataLen];
					Array.Copy(orgHash, hashData, hashDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetHashFromPkcs7 native call error!");
				throw new LocalException((int)StamperAction.ActionCode.PKCS7_HASH_NOT_FOUND);
			}
			return hashData;
		}

		/// <summary>
		/// Returns a new PKCS#7 blob with the signature swapped for replaceData. The result must
		/// fit 20 KiB; otherwise null is returned.
		/// </summary>
		public static byte[] ReplaceSignFromPkcs7(byte[] pkcs7Data,byte[] replaceData)
		{
			byte[] signData=null;
			try
			{
				int signDataLen=1024*20;
				byte[] SignData=new byte[signDataLen];
				int ret=NativeTokenReader.ReplaceSignFromPkcs7(pkcs7Data,pkcs7Data.Length,replaceData,replaceData.Length,SignData,out signDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					signData = new byte[signDataLen];
					Array.Copy(SignData, signData, signDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "ReplaceSignFromPkcs7 native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_SIGATURE);
			}
			return signData;
		}
		/// <summary>
		/// Returns the updated hash context, not a finished digest. The native init fills a context
		/// of up to 4 KiB, VesUpdateHash feeds inData into it, and VesUpdateHashAndFinal must be
		/// used later to finish it. rsaBits is not forwarded: the init call receives 1024.
		/// </summary>
		public static byte[] VesInitHashAndUpdate(int rsaBits, byte[] inData)
		{
			byte[] SignData=null;
			try
			{
				int hashDataLen=1024*4;
				byte[] hashData=new byte[hashDataLen];

				int ret=NativeTokenReader.VesInitHash(1024, hashData,out hashDataLen);
				if(ret == (int)ErrCode.ERR_OK)
				{
					byte[] pHashData=new byte[hashDataLen];
					Array.Copy(hashData, pHashData, hashDataLen);
					SignData=VesUpdateHash(inData,pHashData);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesInitHashAndUpdate native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
			}
			return SignData;
		}

		/// <summary>
		/// The context is copied first, so the caller's array is left unchanged and the updated
		/// copy is returned. Input goes through in 8 KiB blocks, each in a buffer 16 bytes larger.
		/// For 10,000 bytes that is one 8,192-byte block, then 1,808 bytes. Empty input skips both
		/// calls and returns an unchanged copy of the context.
		/// </summary>
		public static byte[] VesUpdateHash(byte[] inData,byte[] pHashData)
		{
			byte[] SignData=null;
			int nSizeTmp=inData.Length;
			byte[]buffer=null;
			int nBlockSize=1024*8;
			int nPos=0;
			int ret=0;
			try
			{
				int HashDataLen=pHashData.Length;
				byte[]orgHash=new byte[HashDataLen];
				Array.Copy(pHashData, orgHash, pHashData.Length);
			
				while (nSizeTmp >= nBlockSize)
				{
					buffer = new byte[nBlockSize+16];

					Array.Copy(inData,nPos,buffer,0,nBlockSize);

					ret = NativeTokenReader.VesUpdateHash(buffer, nBlockSize,orgHash,out HashDataLen);
					if (ret != (int)ErrCode.ERR_OK)
					{
						SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesUpdateHash native call error!");
						// This LocalException is caught by the outer catch below, logged again and
						// rethrown with the same code, so callers see VES_INVALID_PARAMETER either
						// way.
						throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
					}
					nPos += nBlockSize;
					nSizeTmp -= nBlockSize;
				}

				if (nSizeTmp > 0)
				{
					buffer = new byte[nBlockSize + 16];
					Array.Copy(inData,nPos,buffer,0,nSizeTmp);
					ret = NativeTokenReader.VesUpdateHash(buffer, nSizeTmp,orgHash,out HashDataLen);
					if (ret != (int)ErrCode.ERR_OK)
					{
						SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesUpdateHash native call error!");
						throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
					}
				}
				if (ret == (int)ErrCode.ERR_OK)
				{
					// HashDataLen holds the length reported by the last update call, so the copy
					// follows the native size rather than the input context size.
					SignData = new byte[HashDataLen];
					Array.Copy(orgHash, SignData, HashDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesUpdateHash native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
			}
			return SignData;
		}

		/// <summary>
		/// Feeds the remaining data through VesUpdateHash, then finalizes into a buffer the size of
		/// the incoming context. The final output therefore cannot be larger than pHashData. A
		/// non-OK status returns null.
		/// </summary>
		public static byte[] VesUpdateHashAndFinal(byte[] inData,byte[] pHashData)
		{
			byte[] SignData=null;
			try
			{
				int HashDataLen=pHashData.Length;
				byte[] orgHash=new byte[HashDataLen];
				
				byte[] pInHash=VesUpdateHash(inData, pHashData);
				
				int ret=NativeTokenReader.VesFinalHash(orgHash,out HashDataLen,pInHash,pInHash.Length);
				if (ret == (int)ErrCode.ERR_OK)
				{
					SignData = new byte[HashDataLen];
					Array.Copy(orgHash, SignData, HashDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesUpdateHashAndFinal native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
			}
			return SignData;

		}

		/// <summary>
		/// Pads the hash to the given RSA size into a 20 KiB buffer. A non-OK status returns null,
		/// and exceptions become VES_INVALID_SIGATURE.
		/// </summary>
		public static byte[] VesP1Padding(int rsaBits, byte[] hashData)
		{
			byte[] pOutData=null;
			try
			{
				int outDataLen=1024*20;
				byte[] outData=new byte[outDataLen];

				int ret=NativeTokenReader.VesP1Padding(rsaBits,hashData,hashData.Length,outData,out outDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					pOutData = new byte[outDataLen];
					Array.Copy(outData, pOutData, outDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesP1Padding native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_SIGATURE);
			}
			return pOutData;
		}
		
		/// <summary>
		/// Combines the data, signature and certificate into one structure of at most 20 KiB. A
		/// non-OK status returns null.
		/// </summary>
		public static byte[] VesSign(byte[] inData,byte[] signData,byte[] credCertData)
		{
			byte[] veData=null;
			try
			{
				int veDataLen=1024*20;
				byte[] restultData=new byte[veDataLen];

				int ret=NativeTokenReader.VesSign(inData,inData.Length,signData,signData.Length,credCertData,credCertData.Length,restultData,out veDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					veData = new byte[veDataLen];
					Array.Copy(restultData, veData, veDataLen);
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesSign native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
			}
			return veData;
		}
		
		/// <summary>
		/// True only when the native verify returns ERR_OK. Every other status is false, and only
		/// exceptions throw.
		/// </summary>
		public static bool VesVerify(byte[] inData,byte[] hashData,byte[] vesData)
		{
			bool ret=false;
			try
			{
				int outLen=1024*20;
				
				int res=NativeTokenReader.VesVerify(inData,inData.Length,hashData,hashData.Length,vesData,vesData.Length);
				if (res == (int)ErrCode.ERR_OK)
				{
					ret = true;
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "VesVerify native call error!");
				throw new LocalException((int)StamperAction.ActionCode.VES_INVALID_PARAMETER);
			}
			return ret;
		}

		/// <summary>
		/// Keeps the same stampList instance but empties it, so holders of that reference see an
		/// empty list.
		/// </summary>
		private static void ClearCached()
		{
			curSealData=null;
			curTrustID = null;
			if(stampList!=null)
			{
				stampList.Clear();
			}
		}

        /// <summary>
        /// 从pfx读取印章数据
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="trustId"></param>
        /// <returns></returns>
		public static bool GetStampDataByPfx(X509Certificate2 cert,string trustId)
		{
            TSAService.TSAService service = new TSAService.TSAService();

            // The service endpoint is read from preferences on every call, so a changed setting
            // takes effect on the next download.
            service.Url = AppPreferences.Instance.CloudServerURL;

            bool flag = false;
            try
            {
                string origData = getToken(service, cert, trustId, true);
                if (origData.Equals(""))
                {
                    stampList.Clear();
                    SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "getToken return empty with trustID=" + trustId);
                    LocalException e1 = new LocalException((int)StamperAction.ActionCode.PFX_SM_DOWNLOAD_NULL);
                    e1.dialog = AppPreferences.Instance.Title;
                    throw e1;
                }

                string[] strArray = getToken1(service, cert, origData, trustId, true);

                if (stampList != null)
                {
                    stampList.Clear();
                }
                int tmpNum = strArray.Length;
                OBVAVANStampDecoder a = new OBVAVANStampDecoder();
                for (int i = 0; i < tmpNum; i++)

                {
                    byte[] msg = Convert.FromBase64String(strArray[i]);

                    curSealData = msg;
                    if (curSealData == null)
                    {
                        break;
                    }
                    OBVAVANStamp gs = a.ReadAsn1Seal(curSealData);
                    stampList.Add(gs);
                }

                if (curSealData == null)
                {
                    flag = false;
                    LocalException e1 = new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER);
                    e1.dialog = AppPreferences.Instance.Title;
                    throw e1;
                }
                flag = true;
                return flag;

            }
            catch (LocalException e)
			{
                throw e;
			}
			catch (Exception e)
			{
                throw e;
			}

		}
		/// <summary>
		/// 获取印章数据
		/// </summary>
		/// <param name="trustId"></param>
		/// <param name="cert"></param>
		/// <param name="pin"></param>
		public static bool getStampData(string trustId,X509Certificate2 cert,string pin)
		{

            TSAService.TSAService service = new TSAService.TSAService();
            
            service.Url = AppPreferences.Instance.CloudServerURL;

            bool flag = false;
			try
			{
				if (stampList != null)
				{
					stampList.Clear();
				}
                string origData = getToken(service, cert, trustId, false);
                if (origData.Equals(""))
                {
                    SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "getToken return empty with trustID=" + trustId);
                    LocalException e1 = new LocalException((int)StamperAction.ActionCode.PFX_SM_DOWNLOAD_NULL);
                    e1.dialog = AppPreferences.Instance.Title;
                    throw e1;
                }

                string[] strArray = getToken1(service, cert, origData, trustId, false);

                int tmpNum = strArray.Length;
                OBVAVANStampDecoder a = new OBVAVANStampDecoder();
                for (int i = 0; i < tmpNum; i++)

				{
					byte[] msg = Convert.FromBase64String(strArray[i]);

					curSealData = msg;
					if(curSealData == null)
					{
						break;
					}
					OBVAVANStamp gs = a.ReadAsn1Seal(curSealData);
					stampList.Add(gs);
				}

				if(curSealData == null)
				{
                    flag = false;
                    LocalException e1 = new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER);
                    e1.dialog = AppPreferences.Instance.Title;
                    throw e1;
				}
                flag = true;
                return flag;
				
			}
			catch(LocalException e )
			{
                throw e;
			}
				
			catch (Exception e)
			{
                if (e.Source.Equals("System.Web.Services"))
                {
                    throw new LocalException((int)StamperAction.ActionCode.WEBSERVICEERROR);
                }else
                {
                    throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
                }
			}
		}
		/// <summary>
		/// Applies a fixed table of literal substitutions to the raw service response before it is
		/// parsed as XML. Replace works left to right in call order, so each substitution sees the
		/// result of the ones before it, and reordering them changes the output.
		/// </summary>
		public static string tokenResultFormat(string resultTokenXml)
		{
            resultTokenXml = resultTokenXml.Replace("＀", "0");
            resultTokenXml = resultTokenXml.Replace("3c526573706f6e7365207869",
                "3ce181f796181d60d62e9379bd658ab80963c498c8");
            resultTokenXml = resultTokenXml.Replace("d778baf0de85bb80", "");
            resultTokenXml = resultTokenXml.Replace("d8a1d8f9e85eb484", "3c");
            resultTokenXml = resultTokenXml.Replace("dfb18a56e3b5d80a", "536f6675726365");
            resultTokenXml = resultTokenXml.Replace("7a8ec2fd50841b07", "");
            // Three image file names have an extra N inserted before the response is parsed.
            resultTokenXml = resultTokenXml.Replace("Pic8aboveline.jpg", "Pic8aboveNline.jpg");
            resultTokenXml = resultTokenXml.Replace("Pic9rectangle.jpg", "Pic9rectNangle.jpg");
            resultTokenXml = resultTokenXml.Replace("Pic4fivepointstar.jpg", "Pic4fivepNointstar.jpg");
			return resultTokenXml;
		}
		/// <summary>
		/// Shares most of the token table, adds two substitutions of its own, and then rewrites the
		/// stamp list through multSealResultFormat.
		/// </summary>
		public static string sealResultFormat(string resultSealXml)
		{
            resultSealXml = resultSealXml.Replace("＀", "0");
            resultSealXml = resultSealXml.Replace("64656661756c740a", "");
            resultSealXml = resultSealXml.Replace("64656661756c45",
                "3ce181f796181d60d62e9379bd658ab80963c498c8");
            resultSealXml = resultSealXml.Replace("d778baf0de85bb80", "");
            resultSealXml = resultSealXml.Replace("d8a1d8f9e85eb484", "3c");
            resultSealXml = resultSealXml.Replace("dfb18a56e3b5d80a", "536f6675726365");
            resultSealXml = resultSealXml.Replace("7a8ec2fd50841b07", "");

            resultSealXml = multSealResultFormat(resultSealXml);
			return resultSealXml;
		}
        /// <summary>
        /// Identical to sealResultFormat except that its last step rewrites the certificate list
        /// instead of the stamp list.
        /// </summary>
        public static string certResultFormat(string resultSealXml)
        {
            resultSealXml = resultSealXml.Replace("＀", "0");
            resultSealXml = resultSealXml.Replace("64656661756c740a", "");
            resultSealXml = resultSealXml.Replace("64656661756c45",
                "3ce181f796181d60d62e9379bd658ab80963c498c8");
            resultSealXml = resultSealXml.Replace("d778baf0de85bb80", "");
            resultSealXml = resultSealXml.Replace("d8a1d8f9e85eb484", "3c");
            resultSealXml = resultSealXml.Replace("dfb18a56e3b5d80a", "536f6675726365");
            resultSealXml = resultSealXml.Replace("7a8ec2fd50841b07", "");

            resultSealXml = multCertResultFormat(resultSealXml);
            return resultSealXml;
        }
		/// <summary>
		/// Takes the text of the first Stamp element, which is empty if there is none, and applies
		/// one more substitution to it. Any span matching the second pattern is then replaced by a
		/// StampList element holding that value. Neither pattern uses Singleline, so content
		/// containing line breaks does not match, and the xml comes back unchanged.
		/// </summary>
		public static string multSealResultFormat(string xml)
		{
			Match pattenMat = Regex.Match(xml, @"<Stamp>(.*?)</Stamp>");
			string stampValue = pattenMat.Groups[1].Value;

            stampValue = stampValue.Replace("64656661756c45", "3ce181f796181d60d62e9379bd658ab80963c498c8");

			string xmlNew = System.Text.RegularExpressions.Regex.Replace(xml,
				@"<StampList>(.*?)<</StampList>","<StampList>" + stampValue + "</StampList>");
			return xmlNew;
		}
        /// <summary>
        /// Same technique as multSealResultFormat, applied to the CertList element.
        /// </summary>
        public static string multCertResultFormat(string xml)
        {
            Match pattenMat = Regex.Match(xml, @"<CertList>(.*?)</CertList>");
            string stampValue = pattenMat.Groups[1].Value;

            stampValue = stampValue.Replace("64656661756c45", "3ce181f796181d60d62e9379bd658ab80963c498c8");

            string xmlNew = System.Text.RegularExpressions.Regex.Replace(xml,
                @"<CertList>(.*?)<</CertList>", "<CertList>" + stampValue + "</CertList>");
            return xmlNew;
        }
		//签章response.errcode 0为成功 非0表异常
		private static string getToken(TSAService.TSAService service,X509Certificate2 cert,string trustId,bool bcsp)
		{
			string tmpdate = string.Empty;
			string strData = string.Empty;
			string encUsage="1";
			// IsStampEncrypt selects "0", and "0" is the value that makes the returned StampData
			// go through decryption below.
			if(AppPreferences.Instance.IsStampEncrypt)
			{
				encUsage = "0";
			}
			string getToken= "<Request>"
				+ "<UserID>"    		+ SoftEngineConstant.DefaultPersonID + "</UserID>"
				+ "<StampID>"   		+ trustId + "</StampID>"
				+ "<EncryptUsage>"   	+ encUsage + "</EncryptUsage>"
				+ "</Request>";

			try
			{
                string resultTokenXml = service.getToken(getToken);
                resultTokenXml = tokenResultFormat(resultTokenXml);
				System.Collections.Generic.Dictionary<string, string> dic = 
                    ObjectXMLSerializer<Map>.LoadString(resultTokenXml).Entry;
				string error = dic["errcode"].ToString();
				
				if(error != "00000000")
				{
					return strData;
				}
				string tempData = dic["StampData"].ToString();
				
				if (encUsage == "0")
				{
					// bcsp picks the decryptor: the CSP key of the logged-in certificate, or the
					// native SES decrypt with the cached PIN.
					if (bcsp)
					{
						CSPSigner.DecryptData(tempData, ref tmpdate);
					}
					else
					{
						tmpdate = SESDecryptData(PIN,tempData);
					}

					strData = tmpdate;
				}else
				{
					strData = tempData;
				}

			}
			catch(LocalException lex)
			{
				// LocalExceptions from decryption pass through unchanged; only other failures are
				// converted here.
				throw lex;
			}
			catch (WebException webEx)
			{
                string webStr = "getToken:WebException=" + webEx.Message;
				SystemLogger.Log(SystemLogger.LogLevel.ERROR,webStr);
				throw new LocalException((int)StamperAction.ActionCode.WEBSERVICEERROR);
			}
			catch (Exception e)
			{
                string tmpStr = "getTokenX:Exception=" + e.Message;
				SystemLogger.Log(SystemLogger.LogLevel.ERROR,tmpStr + " ST=" + e.StackTrace);
				throw new LocalException((int)StamperAction.ActionCode.PFX_SM_DOWNLOAD_EXCEPTION);
			}
			return strData;
		}
        /// <summary>
        /// 用令牌向印章服务器申请印章数据
        /// </summary>
        /// <param name="service"></param>
        /// <param name="cert"></param>
        /// <param name="origData">令牌</param>
        /// <param name="trustId"></param>
        /// <param name="bcsp"></param>
        /// <returns>印章数据列表</returns>
        private static string[] getToken1(TSAService.TSAService service, X509Certificate2 cert, string origData, string trustId, bool bcsp)
        {
            string error = string.Empty;
            string encUsage = "1";
            if (AppPreferences.Instance.IsStampEncrypt)
            {
                encUsage = "0";
            }
            string appId = AppPreferences.Instance.AppID;
            string sealRequest = "<Request>"
                + "<AppID>" + appId + "</AppID>"
                + "<StampID>" + trustId + "</StampID>"
                + "<Token>" + origData + "</Token>"
                + "<EncryptUsage>" + encUsage + "</EncryptUsage>"
                + "</Request>";
            try
            {
                string signValue = null;
                if ("1".Equals(encUsage))
                {
                    RSASigner signer = new RSASigner();
                    signValue = signer.SignData(sealRequest);
                }
                else if (bcsp)
                {
                    signValue = CSPSigner.SignByCSP(sealRequest, cert);
                }
                else
                {
                    signValue = SESSignData(PINCODE, sealRequest);
                }
                string resultSealXml = service.sealOperator(encUsage, sealRequest, signValue);
                resultSealXml = sealResultFormat(resultSealXml);
                Dictionary<string, string> dic = ObjectXMLSerializer<Map>.LoadString(resultSealXml).Entry;
                error = dic["errcode"].ToString();
                if (error != "00000000")
                {
                    string errMessage = dic["errmsg"].ToString();
                    SystemLogger.Log("sealOperator errcode=" + error);
                    throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, errMessage);
                }
                string stampData = dic["StampList"].ToString();
                // Items are separated by '%' and empty pieces are dropped, so "AAA%%BBB" yields
                // ["AAA", "BBB"].
                string[] stampItems = stampData.Split(new char[] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);
                int stampCount = stampItems.Length;
                string[] result = new string[stampCount];
                for (int i = 0; i < stampCount; i++)
                {
                    string item = stampItems[i];
                    string value = null;
                    if (encUsage.Equals("0"))
                    {
                        if (bcsp)
                        {
                            CSPSigner.DecryptData(item, ref value);
                        }
                        else
                        {
                            // The sign method is set from the certificate before each native
                            // decryption, because the native decrypt depends on that setting.
                            SetSignMethod(cert);
                            value = SESDecryptData(PINCODE, item);
                        }
                    }
                    else
                    {
                        value = item;
                    }
                    result[i] = value;
                }
                return result;
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception e)
            {
                SystemLogger.Log("sealOperator error", e);
                throw new LocalException((int)StamperAction.ActionCode.CLOUD_STAMPER_SIGN_FAILED);
            }
        }
		private static void outToFile(string a,string b,string c)
		{
		}

        /// <summary>
        /// Returns the cached array itself, not a copy, so a change by the caller alters the cached
        /// seal.
        /// </summary>
        public static byte[] GetSESdata()
        {
            return curSealData;
        }

		/// <summary>
		/// Only marks the PFX path and unlocks GetToken; the seals are actually downloaded later,
		/// when GetToken calls GetStampDataByPfx.
		/// </summary>
		public static void ReadStampByPfx()
		{
                curStamperType = StamperType.ONLINE_PFX;
                isReadStamp= true;
                if (TokenChangedEvent != null)
                {			
                    TokenChangedEvent(TokenEventType.Update);
                }
		}
		/// <summary>
		/// 读取印章
		/// </summary>
		/// <param name="ssealData"></param>
		private static void ReadSealData(byte[] ssealData)
		{
			if (ssealData == null)
			{ 
				return;
			}
			OBVAVANStampDecoder obvavanStampDecoder = new OBVAVANStampDecoder();
            obvavanStampDecoder.Read(ssealData);
            if (stampList != null)
            {
                stampList.Clear();
            }
            stampList = obvavanStampDecoder.GetStampList();
            if (stampList.Count > 0)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.INFORMATION, "readSeal success by OBVAVAN ");
                return;
            }
            XSStampDecoder xsStampDecoder = new XSStampDecoder();
            xsStampDecoder.Read(ssealData);        
            if (stampList != null)
            {
                stampList.Clear();
            }
            stampList = xsStampDecoder.GetStampList();
            if (stampList.Count > 0)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "readSeal success by XianShuang ");
                return;
            }
            // 从印章文件中解析印章信息
            curStamperType = StamperType.TELSANIX;
            if (stampList != null)
            {
                stampList.Clear();
            }
            GGStampDecoder ggStampDecoder = new GGStampDecoder();
            ggStampDecoder.Read(ssealData);
            stampList = ggStampDecoder.GetStampList();
            if (stampList.Count > 0)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "readSeal success by file ");
            }
		}
        /// <summary>
        /// 按设备类型读取印章信息
        /// </summary>
        private static void GetStampData()
        {
            int deviceType = 0;
            List<string> sealList = GetSealDataList(ref deviceType);
            if (sealList == null || sealList.Count == 0)
            {
                return;
            }
            if (deviceType == 1 || deviceType == 0)
            {
                byte[] sealData = Convert.FromBase64String(sealList[0]);
                ReadSealData(sealData);
                return;
            }
            if (deviceType == 2)
            {
                NetCAStampDecoder netcaDecoder = new NetCAStampDecoder();
                netcaDecoder.Read(sealList);
                if (stampList != null)
                {
                    stampList.Clear();
                }
                stampList = netcaDecoder.GetStampList();
            }
            else if (deviceType == 3)
            {
                BJCAStampDecoder bjcaDecoder = new BJCAStampDecoder();
                bjcaDecoder.Read(sealList);
                if (stampList != null)
                {
                    stampList.Clear();
                }
                stampList = bjcaDecoder.GetStampList();
            }
            else if (deviceType == 4)
            {
                SZCAStampDecoder szcaDecoder = new SZCAStampDecoder();
                szcaDecoder.Read(sealList);
                stampList = szcaDecoder.GetStampList();
            }
        }
        /// <summary>
        /// 读取本地印章文件并解析印章
        /// </summary>
        private static void ReadLocalSeal()
        {
            curSealData = GetStampDataFile();
            if (curSealData != null)
            {
                SystemLogger.Log("read seal by SES_CheckSESeal success");
            }
            else
            {
                SystemLogger.Log("read seal by checkBrimeTor");
                curSealData = Getsignseal();
            }
            if (curSealData == null)
            {
                return;
            }
            if (stampList != null)
            {
                stampList.Clear();
            }
            ReadStampsFromSeal("LOCAL");
        }
        /// <summary>
        /// 读取印章信息
        /// </summary>
		public static void Refresh()
		{
            ClearCached();
            try
            {
                if (AppPreferences.Instance.CertType == "UKEY")
                {
                    curSealData = GetUKeySeal();
                    ReadSealData(curSealData);
                }
                else
                {
                    GetStampData();
                    return;
                }
            }
            catch (LocalException ex)
            {
                ClearCached();
                throw ex;
            }
            catch (Exception ex)
            {
                ClearCached();
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR,"读取印章信息失败！" + ex.Message);
                throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
            }
		}
        /// <summary>
        /// 从印章数据中解析出所有印章
        /// </summary>
        /// <param name="source">印章来源</param>
        private static void ReadStampsFromSeal(string source)
        {
            if (curSealData == null)
            {
                return;
            }
            try
            {
                curStamperType = StamperType.LOCAL;
                string[] nameList = GetStampNameList();
                foreach (string stampName in nameList)
                {
                    DateTime beginTime = DateTime.MaxValue;
                    DateTime endTime = DateTime.MaxValue;
                    Image picture = null;
                    byte[] pictureData = null;
                    float width = 0f;
                    float height = 0f;
                    string stampOwner = null;
                    string stampCode = null;
                    string stampType = null;
                    byte[] value = null;
                    value = GetStampInfo(stampName, 1);
                    if (value != null)
                    {
                        string strBegin = Encoding.UTF8.GetString(value);
                        // Times must be exactly 14 digits in the yyyyMMddHHmmss format, or
                        // ParseExact throws and ends the loop.
                        beginTime = DateTime.ParseExact(strBegin, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                    }
                    value = GetStampInfo(stampName, 2);
                    if (value != null)
                    {
                        string strEnd = Encoding.UTF8.GetString(value);
                        endTime = DateTime.ParseExact(strEnd, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                    }
                    value = GetStampInfo(stampName, 3);
                    if (value != null)
                    {
                        pictureData = (byte[])value.Clone();
                        picture = ImageUtil.byteArrayToImage(pictureData);
                    }
                    value = GetStampInfo(stampName, 4);
                    if (value != null)
                    {
                        // float.Parse uses the current culture, so "12.5" fails where the decimal
                        // separator is a comma.
                        width = float.Parse(Encoding.UTF8.GetString(value));
                    }
                    value = GetStampInfo(stampName, 5);
                    if (value != null)
                    {
                        height = float.Parse(Encoding.UTF8.GetString(value));
                    }
                    value = GetStampInfo(stampName, 6);
                    if (value != null)
                    {
                        // The owner is decoded with the platform default encoding, while the other
                        // text fields use UTF-8.
                        stampOwner = Encoding.Default.GetString(value);
                    }
                    value = GetStampInfo(stampName, 7);
                    if (value != null)
                    {
                        stampCode = Encoding.UTF8.GetString(value);
                    }
                    value = GetStampInfo(stampName, 8);
                    if (value != null)
                    {
                        stampType = Encoding.UTF8.GetString(value).Trim();
                    }
                    // The type read from the seal is always overwritten with "OBVAVAN".
                    stampType = "OBVAVAN";
                    OBVAVANStamp stamp = new OBVAVANStamp(stampName, beginTime, endTime, picture, pictureData,
                        width, height, stampOwner, stampCode, stampType, curSealData);
                    stamp.Source = source;
                    stampList.Add(stamp);
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("ReadStampsFromSeal error", e);
            }
        }
        /// <summary>
        /// Reads info type 3 and decodes it as an image. A missing value or undecodable bytes
        /// become ES_INVALID_PARAMETER.
        /// </summary>
        private static Image GetStampImage(string stampName)
        {
            if (curSealData == null)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
            }
            Image picture = null;
            try
            {
                byte[] pictureData = GetStampInfo(stampName, 3);
                using (MemoryStream ms = new MemoryStream(pictureData))
                {
                    picture = Image.FromStream(ms);
                }
            }
            catch (Exception e)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
            return picture;
        }
        /// <summary>
        /// A null info value makes GetString throw, so a missing width is reported as
        /// ES_INVALID_PARAMETER rather than 0.
        /// </summary>
        private static float GetStampWidth(string stampName)
        {
            if (curSealData == null)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
            }
            float width = 0f;
            try
            {
                byte[] value = GetStampInfo(stampName, 4);
                width = float.Parse(Encoding.UTF8.GetString(value));
            }
            catch (Exception e)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
            return width;
        }
        private static float GetStampHeight(string stampName)
        {
            if (curSealData == null)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
            }
            float height = 0f;
            try
            {
                byte[] value = GetStampInfo(stampName, 5);
                height = float.Parse(Encoding.UTF8.GetString(value));
            }
            catch (Exception e)
            {
                throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
            }
            return height;
        }
		/// <summary>
		/// Asks the native library for the seal file with no input data, using a 20 KiB buffer and
		/// one retry at the reported size on ERR_BUFFER_LACK. Other codes return null, and
		/// exceptions become ES_NULL_EXCEPTION.
		/// </summary>
		private static byte[] GetStampDataFile()
		{
			byte[] ssealdata=null;
			try
			{
				int SSealDataLen=1024*20;
				byte[] SSealData=new byte[SSealDataLen];

				int ret=NativeTokenReader.SES_CheckSESeal(null,0,SSealData,out SSealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[SSealDataLen];
					Array.Copy(SSealData, ssealdata, SSealDataLen);
				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[SSealDataLen];
					ret = NativeTokenReader.SES_CheckSESeal(null, 0, SSealData, out  SSealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[SSealDataLen];
						Array.Copy(SSealData, ssealdata, SSealDataLen);
					}
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "读取印章文件失败！");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		/// <summary>
		/// Same pattern as GetStampDataFile, but read through checkBrimeTor.
		/// </summary>
		private static byte[] Getsignseal()
		{

			byte[] ssealdata=null;
			try
			{
				int SSealDataLen=1024*20;
				byte[] SSealData=new byte[SSealDataLen];
				int ret=NativeTokenReader.checkBrimeTor(null,0,SSealData,out SSealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[SSealDataLen];
					Array.Copy(SSealData, ssealdata, SSealDataLen);

				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[SSealDataLen];
					ret = NativeTokenReader.checkBrimeTor(null, 0, SSealData, out SSealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[SSealDataLen];
						Array.Copy(SSealData, ssealdata, SSealDataLen);
					}
				}
			}
			catch(Exception)
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"读取印章文件失败！");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		/// <summary>
		/// Besides the buffer-size retry, ERR_KEY_READ triggers Initialize and one more attempt,
		/// which covers a native session that has not been opened yet.
		/// </summary>
		private static byte[] getStampDataGmx()
		{
			byte[] ssealdata=null;
			try
			{
				int SSealDataLen=1024*20;
				byte[] SSealData=new byte[SSealDataLen];

				int ret=NativeTokenReader.checkGGStamper(null,0,SSealData,out SSealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[SSealDataLen];
					Array.Copy(SSealData, ssealdata, SSealDataLen);

				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[SSealDataLen];
					ret = NativeTokenReader.checkGGStamper(null, 0, SSealData, out SSealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[SSealDataLen];
						Array.Copy(SSealData, ssealdata, SSealDataLen);
					}
				}else if (ret == (int)ErrCode.ERR_KEY_READ)
				{
					Initialize();
					SSealData = new byte[SSealDataLen];
					ret=NativeTokenReader.checkGGStamper(null, 0, SSealData, out SSealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[SSealDataLen];
						Array.Copy(SSealData, ssealdata, SSealDataLen);
					}
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"从印章服务器读取印章信息出错,请检查配置文件是否正确");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		//获取印章数据
		private static byte[] GetOBVAVANSeal()
		{
			byte[] ssealdata=null;
			try
			{
				int ssealDataLen=1024*20;
				byte[] SSealData=new byte[ssealDataLen];

				int ret=NativeTokenReader.checkOBVAVANStamper(null,0,SSealData,out ssealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[ssealDataLen];
					Array.Copy(SSealData, ssealdata, ssealDataLen);

				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[ssealDataLen];
					ret = NativeTokenReader.checkOBVAVANStamper(null, 0, SSealData, out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}
				else if (ret == (int)ErrCode.ERR_KEY_READ)
				{
					Initialize();
					SSealData = new byte[ssealDataLen];
					ret=NativeTokenReader.checkOBVAVANStamper(null, 0, SSealData, out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"从印章服务器读取印章信息出错,请检查配置文件是否正确");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}
		
		/// <summary>
		/// Same handling again, with a larger 50 KiB first buffer for the UKey stamper.
		/// </summary>
		private static byte[] GetSTAR_UKEYSeal()
		{
			byte[] ssealdata=null;
			try
			{
				int ssealDataLen=1024*50;
				byte[] SSealData=new byte[ssealDataLen];
				int ret=NativeTokenReader.checkUKeyStamper(null,0,SSealData,out ssealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[ssealDataLen];
					Array.Copy(SSealData, ssealdata, ssealDataLen);

				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[ssealDataLen];
					ret = NativeTokenReader.checkUKeyStamper(null, 0, SSealData, out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}else if (ret == (int)ErrCode.ERR_KEY_READ)
				{
					Initialize();
					SSealData = new byte[ssealDataLen];
					ret=NativeTokenReader.checkUKeyStamper(null, 0, SSealData, out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"从印章服务器读取印章信息出错,请检查配置文件是否正确");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		//读取印章类型的顺序列表
		private static List<int> GetSealListTypeOrder()
		{
			List<int> types = new List<int>();

			try
			{

				string sealTypeOrder = AppPreferences.Instance.UserType;
				string[] strArray = sealTypeOrder.Split('|');
				foreach (string item in strArray)
				{
					int i = Convert.ToInt32(item);
					types.Add(i);
				}
				return types;

			}
			catch
			{
				return types;
			}
		}

		/// <summary>
		/// Reads the seal from the container at CertIndex. Each preferred type is tried in order,
		/// and the first one whose call returns 0 supplies the data. Only when none matches does it
		/// fall back to type 0, with one retry on ERR_BUFFER_LACK. An empty ContainerList makes the
		/// index throw, which becomes ES_NULL_EXCEPTION.
		/// </summary>
		private static byte[] GetUKeySeal()
		{
			byte[] ssealdata=null;
			try
			{
				int ssealDataLen=1024*50;
				byte[] SSealData=new byte[ssealDataLen];
				string strContainer=ContainerList[CertIndex];
				List<int> desiredOrder=GetSealListTypeOrder();
				int hType=0;
				//是否有类型参数
				bool hasDesiredType=false;
				if(desiredOrder.Count>0)
				{
					foreach(int item in desiredOrder)
					{
						// SSealData is reused across attempts, and each call overwrites
						// ssealDataLen, so the data copied below is from the matching attempt.
						int nRet=NativeTokenReader.checkUKeyStamp_saf(strContainer,strContainer.Length,SSealData,out ssealDataLen, item);
						if(nRet == 0)
						{
							hasDesiredType = true;
							SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.INFORMATION,"GetUKeySealtype" + item);
							break;
						}
					}
				}
				if(hasDesiredType)
				{
					ssealdata = new byte[ssealDataLen];
					Array.Copy(SSealData, ssealdata, ssealDataLen);
					return ssealdata;
				}

				int ret = NativeTokenReader.checkUKeyStamp_saf(strContainer,strContainer.Length,SSealData,out ssealDataLen, hType);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[ssealDataLen];
					Array.Copy(SSealData, ssealdata, ssealDataLen);
					
				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[ssealDataLen];
					ret = NativeTokenReader.checkUKeyStamp_saf(strContainer,strContainer.Length,SSealData,out ssealDataLen, hType);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}
			}
			catch
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"从印章服务器读取印章信息出错,请检查配置文件是否正确");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		/// <summary>
		/// Same three-way handling as getStampDataGmx, for the XS stamper call.
		/// </summary>
		private static byte[] GetXSQuanwei()
		{
			byte[] ssealdata=null;
			try
			{
				int ssealDataLen=1024*20;
				byte[] SSealData=new byte[ssealDataLen];
				int ret=NativeTokenReader.checkXSStamper(null,0,SSealData,out ssealDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					ssealdata = new byte[ssealDataLen];
					Array.Copy(SSealData, ssealdata, ssealDataLen);

				}else if ( ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					SSealData = new byte[ssealDataLen];
					ret = NativeTokenReader.checkXSStamper(null, 0, SSealData,out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}else if ( ret == (int)ErrCode.ERR_KEY_READ)
				{
					Initialize();
					SSealData = new byte[ssealDataLen];
					ret=NativeTokenReader.checkXSStamper(null, 0, SSealData, out ssealDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						ssealdata = new byte[ssealDataLen];
						Array.Copy(SSealData, ssealdata, ssealDataLen);
					}
				}
			}
			catch(Exception e)
			{
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "(XFJK)从印章服务器读取印章信息出错,请检查配置文件是否正确！", e);
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "(XFJK)从印章服务器读取印章信息出错,请检查配置文件是否正确");
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			return ssealdata;
		}

		//按设备类型读取印章数据列表
		private static List<string> GetSealDataList(ref int deviceType)
		{
			byte[] ssealdata = null;
			string tmp = "";
			int ret = 0;
			List<string> tmpStr=new List<string>();
			try
			{
				string strContainer=ContainerList[0];
				deviceType=NativeTokenReader.judgeDeviceCA_GM(strContainer,strContainer.Length);
				SystemLogger.Log("judgeDeviceCA_GM 结果=" + deviceType);
				// A device type of -1 makes the method return null; GetStampData then leaves the
				// stamp list empty.
				if(deviceType==-1)
				{
					return null;
				}
				if (1 == deviceType|| 0 == deviceType)
				{
					ssealdata = GetUKeySeal();
					if (ssealdata != null)
					{
						tmp = Convert.ToBase64String(ssealdata);
					}
					tmpStr.Add(tmp);
					return tmpStr;
				}

				byte[] ssealdataG=null;
				int outDataLen=1;
				int sealCount = NativeTokenReader.getSealCount();
				if(sealCount == 0) sealCount = 1;
				for(int i=0; i < sealCount; i++){
					int ssealDataLen=1024 * 50;
					ssealdataG = new byte[ssealDataLen];
					ret=NativeTokenReader.getSealData_GM(strContainer,strContainer.Length,i,deviceType,ssealdataG,out outDataLen);

					// When the reported length exceeds the 50 KiB buffer, the seal is read again
					// into a buffer of exactly that size.
					if(ssealDataLen < outDataLen)
					{
						ssealdataG = new byte[outDataLen];
						ret=NativeTokenReader.getSealData_GM(strContainer,strContainer.Length,i,deviceType,ssealdataG,out outDataLen);
					}
					// A nonzero ret is logged but does not skip the entry; the entry is still
					// built from the reported length.
					if (ret != 0)
					{
						SystemLogger.Log("getSealData_GM 结果=" + ret);
					}

					if (ssealdataG != null)
					{
						ssealdata = new byte[outDataLen];
						Array.Copy(ssealdataG, ssealdata, outDataLen);
						if (deviceType == 3)
						{
							tmp = System.Text.Encoding.Default.GetString(ssealdata);
						}else
						{
							tmp = Convert.ToBase64String(ssealdata);
						}
						tmpStr.Add(tmp);
					}
				}
				return tmpStr;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader),SystemLogger.LogLevel.ERROR,"协同签名失败", e);
				return null;
			}
		}

		private static void SetSealType(int type)
		{
			BrimeTor.Util.NativeTokenReader.SES_SetSealType(type); 
		}

		public static void Test()
		{
			BrimeTor.Util.NativeTokenReader.test();
		}

		/// <summary>
		/// Queries one piece of information for a named stamp from curSealData, with one retry at
		/// the reported size on ERR_BUFFER_LACK. Other codes return null, which callers treat as
		/// absent.
		/// </summary>
		private static byte[] GetStampInfo(string stampName,int infoType)
		{
			if(curSealData == null)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			byte[]pictureValue = null;
			try
			{
				int valueLen=1024*20;
				byte[] value=new byte[valueLen];

				int ret = NativeTokenReader.getStampInfo(curSealData,curSealData.Length,stampName,stampName.Length,infoType,value,out valueLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					pictureValue = new byte[valueLen];
					Array.Copy(value, pictureValue, valueLen);
				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					value = new byte[valueLen];
					ret = NativeTokenReader.getStampInfo(curSealData,curSealData.Length,stampName,stampName.Length,infoType,value,out valueLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						pictureValue = new byte[valueLen];
						Array.Copy(value, pictureValue, valueLen);
					}
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			return pictureValue;
		}

		/// <summary>
		/// The native call returns the names as one UTF-8 string separated by '|': "A|B" gives
		/// ["A", "B"], and an empty string gives a single empty name. null is returned when the
		/// native status is not OK.
		/// </summary>
		private static string[] GetStampNameList()
		{
			if(curSealData == null)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			string[] namelist = null;
			try
			{
				int nameValueLen=1024*20;
				byte[] nameValue=new byte[nameValueLen];
				int ret = NativeTokenReader.getStampList(curSealData,curSealData.Length,nameValue,out nameValueLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					string tmpStr = Encoding.UTF8.GetString(nameValue, 0, nameValueLen);
					namelist = tmpStr.Split('|');
				}else if ( ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					nameValue = new byte[nameValueLen];
					ret = NativeTokenReader.getStampList(curSealData,curSealData.Length, nameValue, out nameValueLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						string tmpStr = Encoding.UTF8.GetString(nameValue, 0, nameValueLen);
						namelist = tmpStr.Split('|');
					}
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			return namelist;
		}
		/// <summary>
		/// AsnNameString.Get maps the enum to the query text. The ES_NULL_EXCEPTION thrown for an
		/// unmapped name is caught by this method's own catch, so callers see ES_INVALID_PARAMETER
		/// instead.
		/// </summary>
		private static byte[] GetBasicInfo(AsnName name)
		{
			if (curSealData==null)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			byte[] valueinfo = null;
			try
			{
				int valueInfoLen=1024*20;
				byte[] valueInfo=new byte[valueInfoLen];

				string tmpStr = AsnNameString.Get(name);
				if (tmpStr == null)
				{
					throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
				}
				int ret = NativeTokenReader.getBasicInfo(curSealData,curSealData.Length, tmpStr,tmpStr.Length,valueInfo,out valueInfoLen);
				if(ret == (int)ErrCode.ERR_OK)
				{
					valueinfo = new byte[valueInfoLen];
					Array.Copy(valueInfo, valueinfo, valueInfoLen);
				}else if ( ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					valueInfo = new byte[valueInfoLen];
					ret = NativeTokenReader.getBasicInfo(curSealData,curSealData.Length, tmpStr,tmpStr.Length,valueInfo,out valueInfoLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						valueinfo = new byte[valueInfoLen];
						Array.Copy(valueInfo, valueinfo, valueInfoLen);
					}
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			return valueinfo;
		}
		/// <summary>
		/// Reads the trust ID from the device rather than from the certificate. It uses the
		/// retry-and-reinitialize pattern, and any exception is reported as CLIENTINSTALL.
		/// </summary>
		public static string getCertTrustID_obvavan()
		{
			string strTrustId=null;
			try
			{
				int retlen=1024*20;
				byte[] ret=new byte[retlen];
				int nRet=NativeTokenReader.getCertTrustID(ret,out retlen);
				if(nRet == (int)ErrCode.ERR_OK)
				{
					strTrustId = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
				}else if (nRet == (int)ErrCode.ERR_BUFFER_LACK)
				{
					ret = new byte[retlen];
					nRet = NativeTokenReader.getCertTrustID(ret, out retlen);
					if (nRet == (int)ErrCode.ERR_OK)
					{
						strTrustId = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
					}
				}else if (nRet == (int)ErrCode.ERR_KEY_READ)
				{
					Initialize();
					ret = new byte[retlen];
					nRet = NativeTokenReader.getCertTrustID(ret, out retlen);
					if (nRet == (int)ErrCode.ERR_OK)
					{
						strTrustId = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
					}
				}
			}
			catch (Exception)
			{
				throw new LocalException((int)StamperAction.ActionCode.CLIENTINSTALL);
			}
			return strTrustId;
		}

        /// <summary>
        /// Unlike the overload below, it has no null check or catch, so its behavior with no
        /// logged-in certificate depends on CertificateUtil.
        /// </summary>
        public static string getCertTrustID()
        {
            string trustId = CertificateUtil.GetCertOnlyID(UserInfo.cert);
            return trustId;
		}

        /// <summary>
        /// A null certificate or a failure in CertificateUtil returns null instead of throwing.
        /// </summary>
        public static string getCertTrustID(X509Certificate2 cert)
        {
            if (cert == null)
            {
                return null;
            }
            try
            {
                string trustId = CertificateUtil.GetCertOnlyID(cert);
                return trustId;
            }
            catch (Exception e)
            {
                SystemLogger.Log( SystemLogger.LogLevel.ERROR,"GetCertSN error !",e);
                return null;
            }
        }

		/// <summary>
		/// Reads the thumbprint from the native session, not from UserInfo.cert, with one retry on
		/// ERR_BUFFER_LACK.
		/// </summary>
		public static string getCertFingerPrint()
		{
			string strFp = null;
			try
			{
				int retlen=1024*20;
				byte[] ret=new byte[retlen];
				int nRet = NativeTokenReader.getCertFingerPrint(ret, out retlen);
				if(nRet == (int)ErrCode.ERR_OK)
				{
					strFp = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
				}
				else if ( nRet == (int)ErrCode.ERR_BUFFER_LACK)
				{
					ret = new byte[retlen];
					nRet = NativeTokenReader.getCertFingerPrint(ret, out retlen);
					if (nRet == (int)ErrCode.ERR_OK)
					{
						strFp = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
					}	
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			return strFp;
		}
		/// <summary>
		/// Reads the serial number from the native session in the same way as getCertFingerPrint.
		/// </summary>
		public static string getCertSerial()
		{
			string strSerialNum = null;
			try
			{
				int retlen=1024*20;
				byte[] ret=new byte[retlen];

				int nRet = NativeTokenReader.getCertSerial(ret, out retlen);
				if(nRet == (int)ErrCode.ERR_OK)
				{
					strSerialNum = System.Text.Encoding.UTF8.GetString(ret, 0,retlen);
				}
				else if ( nRet == (int)ErrCode.ERR_BUFFER_LACK)
				{
					ret = new byte[retlen];
					nRet = NativeTokenReader.getCertSerial(ret, out retlen);
					if (nRet == (int)ErrCode.ERR_OK)
					{
						strSerialNum = System.Text.Encoding.UTF8.GetString(ret, 0, retlen);
					}
				}
			}
			catch (Exception e)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_INVALID_PARAMETER, e.Message);
			}
			return strSerialNum;
		}

		/// <summary>
		/// Requires a cached seal. A native failure returns -1 rather than throwing.
		/// </summary>
		public static int getBrimeTorVersion()
		{
			if(curSealData==null)
			{
				throw new LocalException((int)StamperAction.ActionCode.ES_NULL_EXCEPTION);
			}
			int nRet = -1;
			int nVersion = 0;
			nRet = NativeTokenReader.getBrimeTorVersion(curSealData, curSealData.Length, out nVersion);
			if (nRet != (int)ErrCode.ERR_OK)
			{
				nVersion = -1;
				return -1;

			}
			return nVersion;
		}

		/// <summary>
		/// Not range-checked: an empty list or a stale CertIndex throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static string GetContainer()
		{
			string containerName = ContainerList[CertIndex];
			return containerName;
		}
		/// <summary>
		/// 获取证书列表
		/// </summary>
		/// <returns></returns>
		public static List<string> GetCertList()
		{
			List<string> certNameList=new List<string>();
            for (int i = 0; i < CertList.Count; i++)
            {
                X509Certificate2 cert = CertList[i];
                string containerName = "#" + ContainerList[i];
                string tmp = CertificateUtil.GetCertUser(cert);
                tmp = tmp + containerName;
                certNameList.Add(tmp);
            }
			return certNameList;
		}

        /// <summary>
        /// X509Certificate2.Equals compares issuer and serial number. A certificate that is not
        /// found silently selects index 0, and CertIndex is updated in either case.
        /// </summary>
        public static string GetContainerByCert(X509Certificate2 cert)
        {
            if (CertList.Count == 0)
            {
                return "";
            }
            int index = 0;
            for (int i = 0; i < CertList.Count; i++)
            {
                X509Certificate2 tmpCert = CertList[i];
                if (tmpCert.Equals(cert))
                {
                    index = i;
                    break;
                }
            }
            CertIndex = index;
            string containerName = ContainerList[index];
            return containerName;
        }
        /// <summary>
        /// 根据容器名找到证书
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static X509Certificate2 GetCertByContainer(string container)
        {
            if (AppPreferences.Instance.CertType == "UKEY")
            {
                Dictionary<string, X509Certificate2> certList = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);
                X509Certificate2 cert = null;
                string containerSN = "";
                foreach(string container1 in certList.Keys)
                {
                    if (container1.Contains(container))
                    {
                        containerSN = container1;
                    }
                }
                if (certList.ContainsKey(containerSN))
                {
                    certList.TryGetValue(containerSN, out cert);
                }
                return cert;
            }
            if (CertList.Count == 0)
            {
                CheckOBVAVAN_Ukey();
            }
            if (CertList.Count == 0)
            {
                return null;
            }
            int index = 0;
            for (int i = 0; i < ContainerList.Count; i++)
            {
                string strContainer = ContainerList[i];
                if (strContainer.Equals(container))
                {
                    index = i;
                    break;
                }
            }
            X509Certificate2 cert1 = CertList[index];
            return cert1;
        }

		/// <summary>
		/// Prefers the logged-in certificate and only looks up CertIndex when none is set.
		/// </summary>
		public static X509Certificate2 GetX509Certificate2()
		{
            if (UserInfo.cert == null)
            {
                return GetX509Certificate2(CertIndex);
            }
            return UserInfo.cert;
		}

		/// <summary>
		/// A negative index is treated as 0. For UKEY, CertList is replaced from the CSP store on
		/// every call, so ContainerList no longer matches it by index. An index past the end
		/// throws, which is caught and returns null.
		/// </summary>
		public static X509Certificate2 GetX509Certificate2(int index)
        {
			try
			{
				if(index<0)
				{
					index=0;
				}
                if (AppPreferences.Instance.CertType == "UKEY")
                {
                    CertList = CSPSigner.GetCertList();
                }
                if (CertList.Count == 0)
                {
                    CheckOBVAVAN_Ukey();
                }
                if(CertList.Count == 0)
				{
                    SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate() return empty");
					return null;
				}

				X509Certificate2 cert = CertList[index];
				return cert;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate() exception", e);
				return null;
			}
		}
		#region Ukey 
		/// <summary>
		/// A native return of 0 is reported as initialized.
		/// </summary>
		public static bool IsUKeyInit()
		{
			int nRet = NativeTokenReader.IsUKeyInit();
			return nRet == 0;
		}

		/// <summary>
		/// Checks slot 0 through the native certificate call; a read or parse failure also counts
		/// as no certificate.
		/// </summary>
		public static bool IsCertExist()
		{
			X509Certificate2 cert = GetCert(0);
			return cert != null;
		}

		/// <summary>
		/// Reads one certificate slot without a buffer-size retry. Anything but ERR_OK, or bytes
		/// that do not parse as a certificate, returns null.
		/// </summary>
		private static X509Certificate2 GetCert(int ikey)
		{
			byte[] cert = null;
			try
			{
				if (ikey < 0)
				{
					ikey = 0;
				}
				int CertDataLen=1024*20;
				byte[] CertData=new byte[CertDataLen];

				int ret=NativeTokenReader.getCert_saf(ikey,CertData,out CertDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					cert = new byte[CertDataLen];
					Array.Copy(CertData, cert, CertDataLen);
				}
		        if (cert == null)
		        {
					SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate() return empty");
		            return null;
		        }
		        X509Certificate2 x509cert = new X509Certificate2(cert);
		        string tmpStr = x509cert.SerialNumber;
		        return x509cert;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate() exception", e);
				return null;
			}
		}

		/// <summary>
		/// Reads certificate 0 through the older native call. On ERR_KEY_READ it initializes with
		/// key type 1 directly, where Initialize() would use 2.
		/// </summary>
		public static X509Certificate2 GetX509Certificate_obvavan()
		{
			byte[] cert = null;
			try
			{
				int certDataLen = 1024*20;
				byte[] certData = new byte[certDataLen];

				int ret = NativeTokenReader.getCert(0, certData, out certDataLen);
				if (ret == (int)ErrCode.ERR_OK)
				{
					cert = new byte[certDataLen];
					Array.Copy(certData, cert, certDataLen);
				}else if (ret == (int)ErrCode.ERR_BUFFER_LACK)
				{
					certData = new byte[certDataLen];
					ret = NativeTokenReader.getCert(0, certData, out certDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						cert = new byte[certDataLen];
						Array.Copy(certData, cert, certDataLen);
					}
				}else if (ret == (int)ErrCode.ERR_KEY_READ)
				{
					NativeTokenReader.Initialize(1);
					certData = new byte[certDataLen];
					ret = NativeTokenReader.getCert(0, certData, out certDataLen);
					if (ret == (int)ErrCode.ERR_OK)
					{
						cert = new byte[certDataLen];
						Array.Copy(certData, cert, certDataLen);
					}
				}
				if (cert == null)
				{
					SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate_obvavan() return empty");
					return null;
				}
				X509Certificate2 x509cert = new X509Certificate2(cert);
				string tmpStr = x509cert.SerialNumber;
				return x509cert;
			}
			catch (Exception e)
			{
				SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, "GetX509Certificate_obvavan() exception", e);
				return null;
			}
		}

        /// <summary>
        /// 读取U盾中的证书，获取U盾中的容器值
        /// </summary>
		public static void CheckOBVAVAN_Ukey()
        {
            if (AppPreferences.Instance.CertType == "UKEY")
            {
                return;
            }
            // OBVAVAN 证书
            const int GWET_RSA_PUBLIC_KEY_FLAG = 0x00000008;
            const int UKEY_FLAG = 0x00100000;
			Initialize();
			int keyType = UKEY_FLAG | GWET_RSA_PUBLIC_KEY_FLAG;
            if (AppPreferences.Instance.CertType == "CAHONG") {
                keyType = UKEY_FLAG;
            }
            NativeTokenReader.setConfig(keyType);

            // The static lists are passed by ref, and GetCertAndContainer clears and refills those
            // same instances.
            GetCertAndContainer(ref ContainerList,ref CertList,"GDCAL");
        }

        /// <summary>
        /// 读取U盾中的证书，获取U盾中的容器值
        /// </summary>
        public static void GetCertAndContainer(ref List<string> containerList,
            ref List<X509Certificate2> certList,string filter)
        {
            byte[] allCert = null;
            byte[] containerNames = null;
            try
            {
                containerList.Clear();
                certList.Clear();
                int allCertDataLen = 1024 * 50;
                byte[] allCertData = new byte[allCertDataLen];

                int containerNameLen = 1024 * 2;
                byte[] containerNameData = new byte[containerNameLen];

                int certCount = 0;
                int[] certLenList = new int[64];
                int ret = NativeTokenReader.getCertAndContainer_saf(certLenList,
                    allCertData, out allCertDataLen,
                    containerNameData, out containerNameLen);

                if (ret == (int)ErrCode.ERR_OK)
                {
                    allCert = new byte[allCertDataLen];
                    containerNames = new byte[containerNameLen];
                    Array.Copy(allCertData, allCert, allCertDataLen);
                    Array.Copy(containerNameData, containerNames, containerNameLen);
                }
                else
                {
                    return;
                }
                // The first zero length marks the end of the list, and its index becomes the
                // certificate count.
                for (int i = 0; i < 64; i++)
                {
                    if (certLenList[i] == 0)
                    {
                        certCount = i;
                        break;
                    }
                }
                int index = 0;
                string[] strsPlit = { "#" };
                // Only the containerNameLen bytes reported by the native call are decoded, and
                // trailing zero padding is removed.
                string containerNameStr = Encoding.Default.GetString(containerNames).TrimEnd('\0');
                string[] tmpList = containerNameStr.Split(strsPlit, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < certCount; i++)
                {
                    try
                    {
                        int certLen = certLenList[i];
                        byte[] tmp = new byte[certLen];
                        Array.Copy(allCertData, index, tmp, 0, certLen);
                        // The offset advances before the certificate is parsed, so a bad
                        // certificate is skipped without shifting the offsets of the ones after
                        // it.
                        index = index + certLen;

                        string tmpStr = tmpList[i];
                        X509Certificate2 cert = new X509Certificate2(tmp);
                        if(CertificateUtil.IsSignKey(cert))
                        {
                            if (string.IsNullOrEmpty(filter))
                            {
                                containerList.Add(tmpStr);
                                certList.Add(cert);
                            }
                            else if (tmpStr.Contains(filter)==false)
                            {
                                containerList.Add(tmpStr);
                                certList.Add(cert);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string tmpStr = ex.Message;
                    }
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log(typeof(TokenReader), SystemLogger.LogLevel.ERROR, e.Message);
            }
        }
        
        /// <summary>
        /// Re-enumerates the key and returns certificate 0 as base64. A missing certificate or any
        /// error returns null.
        /// </summary>
        public static string GetSignCert()
        {
            try
            {
                CheckOBVAVAN_Ukey();
                X509Certificate2 cert = GetX509Certificate2(0);
                string signCert = Convert.ToBase64String(cert.RawData);
                return signCert;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetSignCert error"+e.Message);
                return null;
            }
        }
		/// <summary>
		/// Valid only strictly between NotBefore and NotAfter, compared in local time. No
		/// certificate makes the property access throw, and that exception is not caught.
		/// </summary>
		public static bool IsUKeyCertValid()
		{
            X509Certificate2 cert = GetX509Certificate2(0);
            DateTime notAfter = cert.NotAfter;
            DateTime notBefore = cert.NotBefore;
		    DateTime nowTime = DateTime.Now;
            if (nowTime.CompareTo(notAfter) <0 && nowTime.CompareTo(notBefore) >0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Classifies by public key length in bytes: 135 to 145 gives "UFT 1024", so a 140-byte key
		/// falls there; 60 to 70 gives "WAS 512"; anything else gives "N/A".
		/// </summary>
		private static string GetPublicKeyType(X509Certificate2 cert)
		{
			int num=cert.GetPublicKey().Length;
			if (num >= 135 && num <= 145)
			{
				return "UFT 1024";
			}
			else if (num >= 60 && num <= 70)
			{
				return "WAS 512";
			}else
			{
				return "N/A";
			}
		}

		private static void WriteFile(string path,byte[] data)
		{
			// FileMode.Create overwrites an existing file at the path.
			Stream s0=new FileStream(path,FileMode.Create);
			s0.Write(data,0,data.Length);
			s0.Flush();
			s0.Close();
		}
		#endregion
	}
}
