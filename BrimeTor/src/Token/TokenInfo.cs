/*
 * Holds a token's certificate and trust details together with its stamps, keyed by stamp ID, plus
 * a string-to-string map wrapper. The full constructor fills the dictionary from a stamp list,
 * while the shorter one leaves it empty with a blank token serial.
 */
using BrimeTor.Util;
using System.Collections.Generic;

namespace BrimeTor.Token
{
    public class TokenInfo : Dictionary<string, OBVAVANStamp>
    {
        /// <summary>
        /// This field is public, so callers can change the version directly despite the private
        /// setter on Version.
        /// </summary>
        public int _version = 1;
        public int Version
        {
            get { return _version; }
            private set { _version = value; }
        }
        public string TrustID { get; private set; }
        public string CertSN { get; private set; }
        public string CertThumbprint { get; private set; }
        public string TokenSN { get; private set; }
        public string StamperName { get; private set; }
        public TokenInfo(int version, string trustID, string certSN, string certThumbprint, string tokenSN, List<OBVAVANStamp> stampList)
        {
            Version = version;
            TrustID = trustID;
            CertSN = certSN;
            CertThumbprint = certThumbprint;
            TokenSN = tokenSN;

            foreach (OBVAVANStamp stamp in stampList)
            {
                // Add throws on a duplicate or null stamp ID, so stamp IDs must be unique; a null
                // stampList fails at the foreach.
                this.Add(stamp.ID, stamp);
            }
        }

        public TokenInfo(int version, string trustId, string certSN, string certThumbprint)
        {
            Version = version;
            TrustID = trustId;
            CertSN = certSN;
            CertThumbprint = certThumbprint;
            TokenSN = "";
        }

    }

    public class Map
    {
        public SerializableDictionary<string, string> Entry;

        public Map()
        {
            Entry = new SerializableDictionary<string, string>();
        }
    }
}
