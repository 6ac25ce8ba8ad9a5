/*
 * Holds three strings: Sid, a Base64 certificate and a Base64 hash, as read/write properties that
 * store values without checking them.
 */
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Util;

namespace BrimeTor.Signer
{
    class VesData
    {
        private string sid;
        private string credCertBase64Str;
        private string phashBase64Str;

        public string Sid
        {
            get { return sid; }
            set { sid = value; }
        }

        public string CredCertBase64Str
        {
            get { return credCertBase64Str; }
            set { credCertBase64Str = value; }
        }

        public string PhashBase64Str
        {
            get { return phashBase64Str; }
            set { phashBase64Str = value; }
        }
    }
}
