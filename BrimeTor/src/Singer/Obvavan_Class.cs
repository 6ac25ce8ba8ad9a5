/*
 * Wraps a native certificate and signing SDK in obvavan_api.dll behind one lazily created shared
 * object. Callers get the object from getInstance, whose first call runs the private constructor:
 * it selects device type 11, initializes the SDK and logs in, calling OBVAVAN_Finalize if
 * initialization or login fails. Most instance methods pass their arguments unchanged to the
 * matching native declaration and return its integer status, which the constructor treats as
 * success when it is 0. Net_VerifyCertbyCACert instead inspects a certificate in managed code with
 * X509Certificate2, and the finalizer shuts the SDK down when an instance is collected.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using NetCALib;
namespace Singer
{
    /// <summary>
    /// Holds the P/Invoke declarations together with instance wrappers over them; the constructor
    /// is private, so getInstance is the only way to obtain an instance.
    /// </summary>
    public class Obvavan_Class
    {
        ///声明调用SDK接口
        [DllImport("LastDevType.dll", EntryPoint = "GetLastDevice", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLastDevice();

        /// <summary>
        /// These declarations use default marshalling, so string arguments cross as ANSI strings
        /// and each buffer or string length is a separate argument from the caller; this one takes
        /// a long, marshalled as a 64-bit value.
        /// </summary>
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_SetDeviceType(long type);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Initialize();

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_isLogin(int loginType);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Finalize();

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Login(int type, string pin, int pinLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Logout();

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_GetCertificateInfo")]
        public static extern int OBVAVAN_GetCertificateInfo(byte[] cert, long certLen, long infoType, byte[] info1, out int info2);

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_OpenPkcs7Envelope")]
        public static extern int OBVAVAN_OpenPkcs7Envelope(string keyLabel, int keyLabelLen, int keyLabelType, byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_OpkiOpenEnvelope(string keyLabel, int keyLabelLen, int keyLabelType, byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_SealPkcs7Envelope(byte[] cert, int certLen, int type, byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_OpkiSealEnvelope(byte[] cert, int certLen, byte[] inData, int inDataLen, int type, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_ReadLabel")]
        public static extern int OBVAVAN_ReadLabel(string labelName, int LabelNameLen, int type, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Pkcs7Sign(string label, int labelNameLen, int type, byte[] signCert, int signCertLen, byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_OpkiSignData(string label, int labelNameLen, int type, byte[] signCert, int signCertLen, byte[] inData, int inDataLen, int algoType, int signType, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_Pkcs7Verify")]
        public static extern int OBVAVAN_Pkcs7Verify(byte[] signCert, int signCertLen, byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_OpkiVerifyData")]
        public static extern int OBVAVAN_OpkiVerifyData(byte[] signCert, int signCertLen, byte[] srcData, int srcDataLen, byte[] sigData, int sigDataLen, int algoType, int signType);
        //声明调用BASE64的接口
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Base64Encode(byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_Base64Decode(string inData, int inDataLen, byte[] outData, out int outDataLen);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_GenRandom(int randLen, byte[] rand);

        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_WriteFile(string fileName, int type, string inData, int inDataLen);
        // CRL验证
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_VerifyCrl(byte[] crlData, int crlDataLen, byte[] caCertData, int caCertDataLen);

        // 证书验证
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_VerifyCert(byte[] certData, int certDataLen, byte[] caCertData, int caCertDataLen);

        // CRL吊销验证
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_CheckCertByCrl(byte[] certData, int certDataLen, byte[] crlData, int crlDataLen);

        // 查询OID相关信息
        [DllImport("obvavan_api.dll")]
        public static extern int OBVAVAN_GetInfoByOID(byte[] cert, int certLen, int type, byte[] oidVal, int oidValLen, int infoNum, byte[] info, out int infoLen);

        [DllImport("obvavan_api.dll", EntryPoint = "OBVAVAN_ReadFile")]
        public static extern int OBVAVAN_ReadFile(int isOnlyGetFileSize, string filePath, int dataIsEncoded, byte[] outData, out int outDataLen);

        //包装类中调用SDK接口
        public int setDeviceType(long type)
        {
            // The wrappers from here on return the native status code as is and leave checking it
            // to the caller.
            return OBVAVAN_SetDeviceType(type);
        }

        public int initialize()
        {
            return OBVAVAN_Initialize();
        }

        public int isLogin(int loginType)
        {
            return OBVAVAN_isLogin(loginType);
        }

        public int finalize()
        {
            // Returns 0 without calling into the SDK; the native OBVAVAN_Finalize runs only on the
            // constructor's failure paths and from the finalizer.
            return 0;
        }

        public int login(int type, string pin, int pinLen)
        {
            // pinLen is passed separately from pin; the constructor's own login passes 6 for its
            // PIN.
            return OBVAVAN_Login(type, pin, pinLen);
        }

        public int logout()
        {
            return OBVAVAN_Logout();
        }

        /// <summary>
        /// Gets its result from userCert alone: it looks for an extension whose OID matches a
        /// stored string and compares that extension's formatted text with another stored string,
        /// returning 0 on a match and -1 otherwise.
        /// </summary>
        public static int Net_VerifyCertbyCACert(byte[] userCert, int userCertLen, byte[] caCert, int caCertLen)
        {
            // Starting at -1 means a certificate with no matching extension also returns -1.
            int rtn = -1;
            try
            {
                X509Certificate2 userCert_X = new X509Certificate2(userCert);
                X509ExtensionEnumerator extensions = userCert_X.Extensions.GetEnumerator();
                while (extensions.MoveNext())
                {
                    X509Extension ext = extensions.Current;
                    // Only the first extension with this OID decides the result, because both
                    // branches below break out of the loop.
                    if (ext.Oid.Value.Equals(QRCode.getString(4704)))
                    {
                        string v = "";
                        // Format(false) gives the single-line text form of the extension; every
                        // occurrence of the stored substring is removed before the comparison.
                        v = ext.Format(false).Replace(QRCode.getString(4888), "");

                        // An exact string equality, so any other text in the cleaned value yields
                        // -1.
                        if (v == QRCode.getString(4904))
                        {
                            rtn = 0;
                            break;
                        }
                        else
                        {
                            rtn = -1;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, for example bytes that do not parse as a certificate, turns into
                // -1 rather than reaching the caller.
                rtn = -1;
                e.ToString();
                return rtn;
            }
            return rtn;
        }
        /// <summary>
        /// Instance form of the static check, so callers holding the singleton can reach it the
        /// same way as the SDK calls.
        /// </summary>
        public int net_VerifyCertbyCACert(byte[] userCert, int userCertLen, byte[] caCert, int caCertLen)
        {
            return Net_VerifyCertbyCACert(userCert, userCertLen, caCert, caCertLen);
        }

        public int openPkcs7Envelope(string keyLabel, int keyLabelLen, int keyLabelType, byte[] inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            // outData is the caller's buffer handed straight to the native call, and outDataLen
            // comes back through the out parameter; the same pattern holds for the envelope, sign,
            // label and Base64 wrappers below.
            return OBVAVAN_OpenPkcs7Envelope(keyLabel, keyLabelLen, keyLabelType, inData, inDataLen, outData, out outDataLen);
        }

        public int opkiOpenEnvelope(string keyLabel, int keyLabelLen, int keyLabelType, byte[] inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_OpkiOpenEnvelope(keyLabel, keyLabelLen, keyLabelType, inData, inDataLen, outData, out outDataLen);
        }

        public int sealPkcs7Envelope(byte[] cert, int certLen, int type, byte[] inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_SealPkcs7Envelope(cert, certLen, type, inData, inDataLen, outData, out outDataLen);
        }

        public int opkiSealEnvelope(byte[] cert, int certLen, byte[] inData, int inDataLen, int type, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_OpkiSealEnvelope(cert, certLen, inData, inDataLen, type, outData, out outDataLen);
        }

        public int readLabel(string labelName, int LabelNameLen, int type, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_ReadLabel(labelName, LabelNameLen, type, outData, out outDataLen);
        }

        public int pkcs7Sign(string label, int labelNameLen, int type, byte[] signCert, int signCertLen, byte[] inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_Pkcs7Sign(label, labelNameLen, type, signCert, signCertLen, inData, inDataLen, outData, out outDataLen);
        }

        public int opkiSignData(string label, int labelNameLen, int type, byte[] signCert, int signCertLen, byte[] inData, int inDataLen, int algoType, int signType, byte[] outData, out int outDataLen)
        {
            // algoType and signType are passed through unchanged; the verify wrapper below takes
            // the same pair, together with the detached signature as separate bytes.
            return OBVAVAN_OpkiSignData(label, labelNameLen, type, signCert, signCertLen, inData, inDataLen, algoType, signType, outData, out outDataLen);
        }

        public int opkiVerifyData(byte[] signCert, int signCertLen, byte[] srcData, int srcDataLen, byte[] sigData, int sigDataLen, int algoType, int signType)
        {
            return OBVAVAN_OpkiVerifyData(signCert, signCertLen, srcData, srcDataLen, sigData, sigDataLen, algoType, signType);
        }

        public int base64Encode(byte[] inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_Base64Encode(inData, inDataLen, outData, out outDataLen);
        }

        /// <summary>
        /// Unlike base64Encode, the input here is a string, marshalled as ANSI, with its length
        /// given separately.
        /// </summary>
        public int base64Decode(string inData, int inDataLen, byte[] outData, out int outDataLen)
        {
            return OBVAVAN_Base64Decode(inData, inDataLen, outData, out outDataLen);
        }

        public int genRandom(int randLen, byte[] rand)
        {
            return OBVAVAN_GenRandom(randLen, rand);
        }
        // 证书验证
        public int verifyCert(byte[] certData, int certDataLen, byte[] caCertData, int caCertDataLen)
        {
            // Calls the native SDK check, unlike net_VerifyCertbyCACert, which stays in managed
            // code.
            return OBVAVAN_VerifyCert(certData, certDataLen, caCertData, caCertDataLen);
        }

        // 查询OID相关信息
        public int getInfoByOID(byte[] cert, int certLen, int type, byte[] oidVal, int oidValLen, int infoNum, byte[] info, out int infoLen)
        {
            return OBVAVAN_GetInfoByOID(cert, certLen, type, oidVal, oidValLen, infoNum, info, out infoLen);
        }

        private Obvavan_Class()
        {
            // Datas.Call runs before any SDK call here, as it also does in the static constructor.
            Datas.Call();
            //设置sd初始化类型
            int rtn = -1;
            // Setup runs in the order SetDeviceType, Initialize, Login, and each step runs only if
            // the previous one returned 0.
            rtn = OBVAVAN_SetDeviceType(11);

            if (rtn != 0)
                return;
            rtn = OBVAVAN_Initialize();
            if (rtn != 0)
            {
                OBVAVAN_Finalize();
                return;
            }
            // Logs in with type 2 and a PIN read from QRCode.getString, with its length given as
            // 6.
            rtn = OBVAVAN_Login(2, QRCode.getString(5026), 6);
            if (rtn != 0)
            {
                // Failures never throw: the constructor returns normally and getInstance still
                // stores and returns the object.
                OBVAVAN_Finalize();
                return;
            }
        }

        static Obvavan_Class()
        {
            // Runs once before the class is first used, including calls to static members such as
            // Net_VerifyCertbyCACert, so Datas.Call precedes them.
            Datas.Call();
        }

        //析构函数
        ~Obvavan_Class()
        {
            // Runs when the garbage collector finalizes an instance; the shared object stays
            // referenced from the static field, so it is not collected while that reference
            // remains.
            OBVAVAN_Finalize();
        }

        //获取单例接口
        private static Obvavan_Class instance;

        /// <summary>
        /// Builds the instance on the first call that finds the field null; later calls return the
        /// same object without repeating the device setup and login.
        /// </summary>
        public static Obvavan_Class getInstance()
        {
            if (instance == null)
            {
                instance = new Obvavan_Class();
            }
            return instance;
        }
    }
}
