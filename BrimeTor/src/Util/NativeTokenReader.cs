/*
 * Forwards each public static method to an underscore-prefixed call of the same name, passing
 * arguments through and returning its int result unchanged, so callers inspect status codes
 * themselves. Only judgeDeviceCA_GM changes an argument on the way.
 */
using System.Xml.Serialization;
using System.Security.Authentication;
using System.Net.Sockets;

#pragma warning disable 635
#pragma warning disable 618
#pragma warning disable 219
#pragma warning disable 592

namespace BrimeTor.Util
{
    public partial class NativeTokenReader
    {
        /// <summary>
        /// Public mutable static field shared by all callers; none of these wrappers read or write
        /// it.
        /// </summary>
        public static int errCode;
        public static int SES_SetSignMethod(int signMethod)
        {
            return _setSignMethod(signMethod);
        }
       
        public static int SES_SetSealType(int type)
        {
            return _setSealType(type);
        }

        public static int SES_DestroyHashObj()
        {
            return _destroyHashObj();
        }

        public static int startCertClient()
        {
            return _startCertClient();
        }

        public static void LoginOut(int CAType)
        {
                _LoginOut(CAType);
        }

        public static int Initialize(int CAType)
        {
            return _Initialize(CAType);
        }
       
        public static int setConfig(int val)
        {
            return _setConfig(val);
        }

        public static int IsUKeyInit()
        {
            return _IsUKeyInit();
        }

        public static int getSealCount()
        {
            return _getSealCount();
        }

        public static int judgeDeviceCA()
        {
            return _judgeDeviceCA();
        }

        public static int judgeDeviceCA_GM(string containerName, int containerNameLen)
        { 
            // containerNameLen is cast to uint without a check, so a negative length wraps around:
            // -1 becomes 4294967295. The name string itself is passed as given.
            return _judgeDeviceCA_GM(containerName, (uint)containerNameLen); 
        }

        public static int getCertCount() 
        {return  _getCertCount(); }

        public static int  test()
        {
            return _test();
        }

    }
}
