/*
 * Holds a numeric result code and its message text as two public fields, both set by the
 * constructor.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace OBVAVAN.Util
{
    /// <summary>
    /// 返回错误对象
    /// </summary>
    public struct ErrorResult
    {
        public ErrorResult(int code, string str)
        {
            ResCode = code;
            ResString = str;
        }
        public int ResCode;
        public string ResString;
    }

}
