// Stand-in for NetCALib.NetCACom, the NetCA client's COM library YSTSigner drives for the
// "YST" (e-bidding) certificates and seals. The NetCA client is not installed here, and this
// stand-in says so: IsNetCAInstall is false, the service does not start, and no certificate,
// seal or signature is ever given. Only the members YSTSigner calls.
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace NetCALib
{
    public class NetCACom
    {
        public bool IsNetCAInstall()
        {
            return false;
        }

        public bool StartYSTSerice()
        {
            return false;
        }

        /// <summary>No YST certificate is there to mount.</summary>
        public void MountAllYSTCerts()
        {
        }

        public X509Certificate2 SelectCert()
        {
            return null;
        }

        public List<byte[]> GetSealData(X509Certificate2 cert, string type)
        {
            return new List<byte[]>();
        }

        public string GetSignValue(X509Certificate2 cert, byte[] data)
        {
            return null;
        }
    }
}
