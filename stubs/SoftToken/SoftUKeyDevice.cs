// Stand-in for the UKey COM component OBVAVANClientUtil creates from CLSID
// 83b5570f-ba5c-42ff-b0db-e9aee92c0922 and drives through InvokeMember. Off Windows
// OBVAVANClientUtil creates this class instead (creating the COM object aborts Mono), and its
// calls are handed to the software token behind NativeTokenReader (stubs/SoftToken). Only the
// methods OBVAVANClientUtil's called members reach: InitDevice, GetUserList, GetSignCertEx,
// Login, Logout.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace BrimeTor.Util
{
    public class SoftUKeyDevice
    {
        private readonly List<string> containers = new List<string>();
        private readonly List<byte[]> certs = new List<byte[]>();

        /// <summary>Reads the token's containers and certificates.</summary>
        public void InitDevice()
        {
            containers.Clear();
            certs.Clear();
            foreach (KeyValuePair<string, byte[]> pair in ReadToken())
            {
                containers.Add(pair.Key);
                certs.Add(pair.Value);
            }
        }

        /// <summary>The token's containers with their certificates (DER), in the token's order; none when it cannot be read.</summary>
        internal static List<KeyValuePair<string, byte[]>> ReadToken()
        {
            List<KeyValuePair<string, byte[]>> token = new List<KeyValuePair<string, byte[]>>();
            int[] lens = new int[64];
            byte[] all = new byte[1024 * 50];
            byte[] names = new byte[1024 * 2];
            int allLen, namesLen;
            if (NativeTokenReader.getCertAndContainer_saf(lens, all, out allLen, names, out namesLen) != 0)
            {
                return token;
            }
            string[] list = Encoding.Default.GetString(names, 0, namesLen).Split('#');
            int pos = 0;
            for (int i = 0; i < list.Length && lens[i] > 0; i++)
            {
                byte[] der = new byte[lens[i]];
                Array.Copy(all, pos, der, 0, der.Length);
                pos += der.Length;
                token.Add(new KeyValuePair<string, byte[]>(list[i], der));
            }
            return token;
        }

        /// <summary>"user(key type),container" entries joined by "|", as OBVAVANClientUtil.InitUkey splits them.</summary>
        public string GetUserList()
        {
            List<string> users = new List<string>();
            for (int i = 0; i < containers.Count; i++)
            {
                X509Certificate2 cert = new X509Certificate2(certs[i]);
                string keyType = cert.GetKeyAlgorithm() == "1.2.840.113549.1.1.1" ? "RSA" : "SM2";
                users.Add(cert.GetNameInfo(X509NameType.SimpleName, false) + "(" + keyType + ")," + containers[i]);
            }
            return string.Join("|", users);
        }

        /// <summary>The container's signing certificate, Base64.</summary>
        public string GetSignCertEx(string container)
        {
            int i = containers.IndexOf(container);
            return i < 0 ? null : Convert.ToBase64String(certs[i]);
        }

        public bool Login(string container, int flags, string pin)
        {
            int retry;
            string name = string.IsNullOrEmpty(container) && containers.Count > 0 ? containers[0] : container;
            return NativeTokenReader.checkUserPin_saf(name, -1, pin, -1, out retry) == 0;
        }

        public void Logout()
        {
            NativeTokenReader.LoginOut(0);
        }
    }
}
