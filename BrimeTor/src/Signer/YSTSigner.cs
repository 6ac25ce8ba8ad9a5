/*
 * Wraps a NetCACom component to list seals and to sign with a chosen certificate. InitYSTService
 * must run first, because it creates the static netca that GetYSTStamp and Sign use. GetYSTStamp
 * lets the user pick a certificate, stores it in UserInfo and registers the decoded seals and
 * pictures with StampReader under YST. Sign then uses that UserInfo certificate to sign either a
 * scanned-seal hash or GM seal data, and failures come back as LocalException codes -1111, -1112
 * and -1113.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Token;
using BrimeTor.Token.TelsaNix;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using NetCALib;

namespace BrimeTor.Signer
{
    public class YSTSigner
    {
        private static NetCACom netca;

        /// <summary>
        /// 通过NetCA初始化易投组件
        /// </summary>
        /// <returns></returns>
        public static int InitYSTService()
        {
             // Returns 0 when NetCA is installed and its service starts, -1 when it is not
             // installed and -2 when the service does not start; exceptions become LocalException
             // -1111.
             try
            {
                netca = new NetCACom();
                if(!netca.IsNetCAInstall())
                {
                  SystemLogger.Log("NetCA未安装！");
                    return -1;
                }
                if (!netca.StartYSTSerice())
                {
                    SystemLogger.Log("NetCA服务未启动！");
                    return -2;
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw new LocalException(-1111,ex.Message);
            }

        }

        /// <summary>
        /// 读取易投签章并读取易投推荐图片
        /// </summary>
        /// <returns></returns>
        public static List<OBVAVANStamp> GetYSTStamp()
        {
            List<OBVAVANStamp> allList = new List<OBVAVANStamp>();
            try
            {
                //挂载证书
                netca.MountAllYSTCerts();

                //选择证书 
                X509Certificate2 selectedCert = netca.SelectCert();
               

                UserInfo.SetUserCert(selectedCert);

                //获取印章图片和印章数据
                List<byte[]> imageList = netca.GetSealData(selectedCert, "0");//图片ID都为0
                // The same certificate is queried again with ID 2 for the seal structures; the two
                // lists are handled separately and are not paired by index.
                List<byte[]> sealDataList = netca.GetSealData(selectedCert, "2");

                //读取印章数据，将其还原成SES结构 

                NetCAStampDecoder stampDecoder = new NetCAStampDecoder();

                for (int i = 0; i < sealDataList.Count; i++)
                {
                  byte[] sealData = sealDataList[i];
                    // Every blob goes to the same decoder, and GetStampList is read once after all
                    // of them.
                    stampDecoder.Read(sealData);
                }

                List<OBVAVANStamp> stampList = stampDecoder.GetStampList();

                foreach(OBVAVANStamp stamp in stampList)
                {
                    stamp.Source = "EMP";
                    // Only decoded seals get VersionType; the picture entries added below keep
                    // whatever ReadPicture set.
                    stamp.VersionType = "2011";
                }

                //读取图片
                for (int i = 0; i < imageList.Count; i++)
                {
                    byte[] imageData = imageList[i];

                    OBVAVANStamp stamp = stampDecoder.ReadPicture(imageData);
                    stamp.Source = "EMP";
                    stampList.Add(stamp);
                }

                // The combined list of seals and pictures is registered under the YST key before
                // the certificate type is set to SES.
                StampReader.SetStamps("YST", stampList);
                UserInfo.SetCertType("SES");
                allList = stampList;
            }
            catch (Exception ex)
            {
                // Any failure, including one from certificate selection, is wrapped as -1112, and
                // only its message is kept.
                throw new LocalException(-1112, ex.Message);
            }
            return allList;
        }


        
        /// <summary>
        /// 使用证书签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static byte[] Sign(byte[] hash, string sealType,byte[] seSealData)
        {
           

            // Both paths have NetCA sign a SESHashData digest with UserInfo.cert and decode its
            // base64 result; an empty result throws -2101, which the catch below rewraps as -1113,
            // keeping only the message.
            try
            {
                // The same time value goes to GetHash and GetP7SignVal, so both calls see one
                // signing time.
                DateTime cal = DateTime.Now;
                byte[] certbytes = UserInfo.cert.RawData;

                if (sealType == "SCAN")
                {
                    byte[] p7Hash = ScanSigner.GetHash(hash, cal);
                    byte[] indata = TokenReader.SESHashData(p7Hash, UserInfo.cert.RawData);

                    string signatureValue = netca.GetSignValue(UserInfo.cert, indata);

                    if (string.IsNullOrEmpty(signatureValue))
                    {
                        throw new LocalException(-2101, "客户端签名失败");
                    }
                    byte[] finalSignature = Convert.FromBase64String(signatureValue);

                    byte[] out2 = ScanSigner.GetP7SignVal(hash, finalSignature, cal);
                    return out2;

                }
                else
                {

                    if (seSealData == null)
                    {
                        SystemLogger.Log("签章数据为空，无法盖章！");
                        // Missing seal data is not an exception: null is returned and only a log
                        // entry is written.
                        return null;
                    }
                    //GM需要设置签名项
                    byte[] indata = TokenReader.CreateToSignData_GM(seSealData, hash, UserInfo.cert);

                    byte[] sesHash = TokenReader.SESHashData(indata, certbytes);

                    string signatureValue = netca.GetSignValue(UserInfo.cert, sesHash);
                    
                   if (string.IsNullOrEmpty(signatureValue))
                    {
                        throw new LocalException(-2101, "客户端签名失败");
                    }

                    byte[] rValue = Convert.FromBase64String(signatureValue);
                    // Combines the to-be-signed data with the raw signature value returned by
                    // NetCA.
                    byte[] finalSignature = TokenReader.CreateGMSignData(indata, rValue);
                    return finalSignature;
                }
            }
            catch (Exception ex)
            {
                throw new LocalException(-1113, ex.Message);
            }
        }
     
    }
}
