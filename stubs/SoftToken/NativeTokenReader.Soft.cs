// Stand-in for the USB key behind BrimeTor.Util.NativeTokenReader: the native half of that partial
// class (the 13 _xxx natives BrimeTor/src/Util/NativeTokenReader.cs wraps and the 37 statics TokenReader, StampReader and
// GGStampDecoder call), which drove the vendor's key driver. Here it is a software token kept in a
// folder, "SoftToken" under the program's folder (AppPreferences.ProgramFileDir):
//   <container>.p12   PKCS#12 with the container's private key and certificate chain; its password is the PIN
//   <container>.cer   the container's signing certificate (DER), which the key shows without the PIN
//   <container>.seal, <container>.<n>.seal   GM/T 0031 seals (SES_Seal, DER) held for that container, in name order
// Containers are listed in file-name order. The cryptography is BouncyCastle's: PKCS#1 v1.5 for RSA
// keys, SM2 with SM3 (r||s) for SM2 keys, CMS for pkcs7Sign. Kinds of device it does not model
// (Kinggrid GG, XS, other vendors' keys) answer ERR_KEY_READ, the library's "no key read" code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using BcCert = Org.BouncyCastle.X509.X509Certificate;
using BcCertParser = Org.BouncyCastle.X509.X509CertificateParser;

namespace BrimeTor.Util
{
    public partial class NativeTokenReader
    {
        #region soft token

        private const int ERR_OK = (int)TokenReader.ErrCode.ERR_OK;
        private const int ERR_INVALID_PARAMS = (int)TokenReader.ErrCode.ERR_INVALID_PARAMS;
        private const int ERR_KEY_INIT = (int)TokenReader.ErrCode.ERR_KEY_INIT;
        private const int ERR_KEY_LOGIN = (int)TokenReader.ErrCode.ERR_KEY_LOGIN;
        /// <summary>What the library answers when no key (of the kind asked for) is there.</summary>
        private const int ERR_NO_DEVICE = (int)TokenReader.ErrCode.ERR_KEY_READ;
        private const int ERR_PARSE_DATA = (int)TokenReader.ErrCode.ERR_PARSE_DATA;
        private const int ERR_BUFFER_LACK = (int)TokenReader.ErrCode.ERR_BUFFER_LACK;
        private const int ERR_VERIFYSIGN = (int)TokenReader.ErrCode.ERR_VERIFYSIGN;
        private const int ERR_SIGN = (int)TokenReader.ErrCode.ERR_SIGN;
        private const int ERR_HASH = (int)TokenReader.ErrCode.ERR_HASH;
        private const int ERR_INFO_NOTFOUND = (int)TokenReader.ErrCode.ERR_INFO_NOTFOUND;
        private const int ERR_OBJ = (int)TokenReader.ErrCode.ERR_OBJ;
        private const int ERR_DECRYPT = (int)TokenReader.ErrCode.ERR_DECRYPT;

        /// <summary>Wrong PINs allowed before the container locks (counted per process, as the key's counter).</summary>
        private const int MAX_PIN_RETRY = 6;
        /// <summary>Device type judgeDeviceCA_GM reports for a container of this token (read through checkUKeyStamp_saf).</summary>
        private const int SOFT_DEVICE_TYPE = 0;
        private const int NO_DEVICE_TYPE = -1;

        private static readonly object tokenLock = new object();
        private static readonly Dictionary<string, int> pinRetries = new Dictionary<string, int>();
        private static readonly SecureRandom random = new SecureRandom();
        /// <summary>The container whose PIN was checked last; calls that name no container use it.</summary>
        private static string currentContainer;
        /// <summary>The key of that container, open until LoginOut.</summary>
        private static UnlockedKey loggedKey;
        private static int signMethod;
        private static int sealType;
        private static int keyConfig;

        /// <summary>The folder of the software token.</summary>
        private static string TokenFolder
        {
            get { return Path.Combine(AppPreferences.ProgramFileDir ?? AppDomain.CurrentDomain.BaseDirectory, "SoftToken"); }
        }

        private class SoftContainer
        {
            public string Name;
            public string Pkcs12Path;
            public byte[] CertData;
            public List<string> SealPaths;

            public X509Certificate2 Cert
            {
                get { return new X509Certificate2(CertData); }
            }
        }

        private static List<SoftContainer> Containers()
        {
            List<SoftContainer> list = new List<SoftContainer>();
            string folder = TokenFolder;
            if (!Directory.Exists(folder))
            {
                return list;
            }
            string[] files = Directory.GetFiles(folder, "*.p12");
            Array.Sort(files, StringComparer.Ordinal);
            string[] seals = Directory.GetFiles(folder, "*.seal");
            Array.Sort(seals, StringComparer.Ordinal);
            foreach (string p12 in files)
            {
                string name = Path.GetFileNameWithoutExtension(p12);
                string cer = Path.Combine(folder, name + ".cer");
                if (!File.Exists(cer))
                {
                    continue;
                }
                SoftContainer c = new SoftContainer();
                c.Name = name;
                c.Pkcs12Path = p12;
                c.CertData = File.ReadAllBytes(cer);
                c.SealPaths = seals.Where(s => Path.GetFileName(s).StartsWith(name + ".", StringComparison.Ordinal)).ToList();
                list.Add(c);
            }
            return list;
        }

        private static SoftContainer FindContainer(string name)
        {
            List<SoftContainer> list = Containers();
            return list.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>The container named, else the one whose PIN was checked last, else the first.</summary>
        private static SoftContainer CurrentContainer()
        {
            List<SoftContainer> list = Containers();
            SoftContainer c = list.FirstOrDefault(x => x.Name == currentContainer);
            return c ?? list.FirstOrDefault();
        }

        private class UnlockedKey
        {
            public AsymmetricKeyParameter Key;
            public BcCert Cert;
            public BcCert[] Chain;
        }

        /// <summary>
        /// Opens the container's PKCS#12 with the PIN. A wrong PIN counts down the container's
        /// tries; at zero the container is locked (ERR_KEY_INIT) until the process restarts.
        /// </summary>
        private static int Unlock(SoftContainer c, string pin, out UnlockedKey key, out int retry)
        {
            key = null;
            retry = -1;
            if (c == null)
            {
                return ERR_NO_DEVICE;
            }
            lock (tokenLock)
            {
                int left;
                if (!pinRetries.TryGetValue(c.Name, out left))
                {
                    left = MAX_PIN_RETRY;
                }
                if (left <= 0)
                {
                    retry = 0;
                    return ERR_KEY_INIT;
                }
                Pkcs12Store store = new Pkcs12StoreBuilder().Build();
                try
                {
                    using (FileStream fs = File.OpenRead(c.Pkcs12Path))
                    {
                        store.Load(fs, (pin ?? "").ToCharArray());
                    }
                }
                catch (IOException)
                {
                    left--;
                    pinRetries[c.Name] = left;
                    retry = left;
                    return left <= 0 ? ERR_KEY_INIT : ERR_KEY_LOGIN;
                }
                pinRetries[c.Name] = MAX_PIN_RETRY;
                retry = MAX_PIN_RETRY;
                string alias = store.Aliases.FirstOrDefault(a => store.IsKeyEntry(a));
                if (alias == null)
                {
                    return ERR_NO_DEVICE;
                }
                key = new UnlockedKey();
                key.Key = store.GetKey(alias).Key;
                X509CertificateEntry[] chain = store.GetCertificateChain(alias);
                key.Chain = chain == null ? new BcCert[0] : chain.Select(e => e.Certificate).ToArray();
                key.Cert = new BcCertParser().ReadCertificate(c.CertData);
                currentContainer = c.Name;
                loggedKey = key;
                return ERR_OK;
            }
        }

        /// <summary>Unlock for the calls that name no container: the current one, with the caller's PIN.</summary>
        private static int UnlockCurrent(string pin, int pinLen, out UnlockedKey key)
        {
            int retry;
            return Unlock(CurrentContainer(), Sub(pin, pinLen), out key, out retry);
        }

        /// <summary>Copies the result into the caller's buffer, or reports the size it needs (as ESealCrypto does).</summary>
        private static int Put(byte[] src, byte[] dst, out int len)
        {
            return ESealCrypto.Put(src, dst, out len);
        }

        private static string Sub(string s, int len)
        {
            if (s == null)
            {
                return "";
            }
            return len >= 0 && len < s.Length ? s.Substring(0, len) : s;
        }

        private static byte[] Sub(byte[] data, int len)
        {
            return ESealCrypto.Sub(data, len);
        }

        private static IDigest DigestFor(int method)
        {
            if (method == 65538)
            {
                return new Sha1Digest();
            }
            if (method == 65537)
            {
                return new SM3Digest();
            }
            return new Sha256Digest();
        }

        /// <summary>PKCS#1 v1.5 over the digest the sign method names, for SignRaw and VerifyRaw.</summary>
        private static ISigner RsaSignerFor(int method)
        {
            IDigest digest = DigestFor(method);
            DerObjectIdentifier oid = digest is Sha1Digest ? Org.BouncyCastle.Asn1.Oiw.OiwObjectIdentifiers.IdSha1
                : digest is SM3Digest ? GMObjectIdentifiers.sm3 : Org.BouncyCastle.Asn1.Nist.NistObjectIdentifiers.IdSha256;
            return new RsaDigestSigner(digest, oid);
        }

        /// <summary>
        /// Signs as the key's algorithm does: RSA keys give PKCS#1 v1.5 over the digest the sign
        /// method names (SDG_SHA1_RSA, SDG_SM3_RSA, otherwise SHA-256); SM2 keys give SM3withSM2
        /// (default user id) as the 64-byte r||s.
        /// </summary>
        private static byte[] SignRaw(AsymmetricKeyParameter key, byte[] data, int method)
        {
            ISigner signer;
            if (key is ECPrivateKeyParameters)
            {
                signer = new SM2Signer(PlainDsaEncoding.Instance);
                signer.Init(true, new ParametersWithRandom(key, random));
            }
            else
            {
                signer = RsaSignerFor(method);
                signer.Init(true, key);
            }
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        private static bool VerifyRaw(AsymmetricKeyParameter pub, byte[] data, byte[] sign, int method)
        {
            ISigner signer;
            if (pub is ECPublicKeyParameters)
            {
                signer = new SM2Signer(PlainDsaEncoding.Instance);
            }
            else
            {
                signer = RsaSignerFor(method);
            }
            signer.Init(false, pub);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(sign);
        }

        private static string SignatureAlgorithmOf(AsymmetricKeyParameter key)
        {
            return key is ECPrivateKeyParameters ? "SM3WITHSM2" : "SHA256WITHRSA";
        }

        private static byte[] SealOf(SoftContainer c, int index)
        {
            if (c == null || index < 0 || index >= c.SealPaths.Count)
            {
                return null;
            }
            return File.ReadAllBytes(c.SealPaths[index]);
        }

        private static int ReadSeal(SoftContainer c, int index, byte[] buffer, out int len)
        {
            len = 0;
            if (c == null)
            {
                return ERR_NO_DEVICE;
            }
            byte[] seal = SealOf(c, index);
            if (seal == null)
            {
                return ERR_INFO_NOTFOUND;
            }
            return Put(seal, buffer, out len);
        }

        /// <summary>The parts of a GM/T 0031 SES_Seal the stamp queries read.</summary>
        private class SealParts
        {
            public int Version;
            public string Id;
            public string Name;
            public List<byte[]> Certs = new List<byte[]>();
            public DateTime ValidStart;
            public DateTime ValidEnd;
            public string PictureType;
            public byte[] Picture;
            public int Width;
            public int Height;
        }

        private static SealParts ParseSeal(byte[] seal)
        {
            try
            {
                Asn1Sequence sesSeal = Asn1Sequence.GetInstance(seal);
                Asn1Sequence sealInfo = Asn1Sequence.GetInstance(sesSeal[0]);
                Asn1Sequence header = Asn1Sequence.GetInstance(sealInfo[0]);
                Asn1Sequence property = Asn1Sequence.GetInstance(sealInfo[2]);
                Asn1Sequence picture = Asn1Sequence.GetInstance(sealInfo[3]);
                SealParts p = new SealParts();
                p.Version = DerInteger.GetInstance(header[1]).IntValueExact;
                p.Id = DerIA5String.GetInstance(sealInfo[1]).GetString();
                p.Name = DerUtf8String.GetInstance(property[1]).GetString();
                foreach (Asn1Encodable e in Asn1Sequence.GetInstance(property[2]))
                {
                    p.Certs.Add(e is Asn1OctetString ? ((Asn1OctetString)e).GetOctets() : e.GetEncoded());
                }
                p.ValidStart = Asn1UtcTime.GetInstance(property[4]).ToDateTime();
                p.ValidEnd = Asn1UtcTime.GetInstance(property[5]).ToDateTime();
                p.PictureType = DerIA5String.GetInstance(picture[0]).GetString();
                p.Picture = Asn1OctetString.GetInstance(picture[1]).GetOctets();
                p.Width = DerInteger.GetInstance(picture[2]).IntValueExact;
                p.Height = DerInteger.GetInstance(picture[3]).IntValueExact;
                return p;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The running VES hash: SHA-256 whose whole state travels in the caller's buffer
        /// ("VES1", the 8 chaining words, the byte count, the pending partial block), so a state
        /// made in one process can be carried on or compared in another.
        /// </summary>
        private class VesHashState
        {
            public const int Size = 4 + 32 + 8 + 64;
            private static readonly byte[] Magic = Encoding.ASCII.GetBytes("VES1");
            private static readonly uint[] K = {
                0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
                0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
                0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
                0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
                0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
                0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
                0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
                0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2 };

            public uint[] H = { 0x6a09e667, 0xbb67ae85, 0x3c6ef372, 0xa54ff53a, 0x510e527f, 0x9b05688c, 0x1f83d9ab, 0x5be0cd19 };
            public ulong Count;
            public byte[] Pending = new byte[64];

            /// <summary>The VES hash of the whole data (VesSign and VesVerify).</summary>
            public static byte[] Of(byte[] data)
            {
                VesHashState st = new VesHashState();
                st.Update(data, data.Length);
                return st.Final();
            }

            public static VesHashState Read(byte[] s, int len)
            {
                if (s == null || len < Size || s.Length < Size)
                {
                    return null;
                }
                for (int i = 0; i < 4; i++)
                {
                    if (s[i] != Magic[i])
                    {
                        return null;
                    }
                }
                VesHashState st = new VesHashState();
                for (int i = 0; i < 8; i++)
                {
                    st.H[i] = (uint)(s[4 + i * 4] << 24 | s[5 + i * 4] << 16 | s[6 + i * 4] << 8 | s[7 + i * 4]);
                }
                for (int i = 0; i < 8; i++)
                {
                    st.Count = st.Count << 8 | s[36 + i];
                }
                Array.Copy(s, 44, st.Pending, 0, 64);
                return st;
            }

            public byte[] Write()
            {
                byte[] s = new byte[Size];
                Array.Copy(Magic, s, 4);
                for (int i = 0; i < 8; i++)
                {
                    s[4 + i * 4] = (byte)(H[i] >> 24);
                    s[5 + i * 4] = (byte)(H[i] >> 16);
                    s[6 + i * 4] = (byte)(H[i] >> 8);
                    s[7 + i * 4] = (byte)H[i];
                }
                for (int i = 0; i < 8; i++)
                {
                    s[36 + i] = (byte)(Count >> (56 - 8 * i));
                }
                Array.Copy(Pending, 0, s, 44, 64);
                return s;
            }

            public void Update(byte[] data, int len)
            {
                for (int i = 0; i < len; i++)
                {
                    Pending[(int)(Count % 64)] = data[i];
                    Count++;
                    if (Count % 64 == 0)
                    {
                        Block(Pending);
                    }
                }
            }

            public byte[] Final()
            {
                ulong bits = Count * 8;
                int used = (int)(Count % 64);
                byte[] tail = new byte[used < 56 ? 64 : 128];
                Array.Copy(Pending, tail, used);
                tail[used] = 0x80;
                for (int i = 0; i < 8; i++)
                {
                    tail[tail.Length - 1 - i] = (byte)(bits >> (8 * i));
                }
                Block(tail, 0);
                if (tail.Length == 128)
                {
                    Block(tail, 64);
                }
                byte[] hash = new byte[32];
                for (int i = 0; i < 8; i++)
                {
                    hash[i * 4] = (byte)(H[i] >> 24);
                    hash[i * 4 + 1] = (byte)(H[i] >> 16);
                    hash[i * 4 + 2] = (byte)(H[i] >> 8);
                    hash[i * 4 + 3] = (byte)H[i];
                }
                return hash;
            }

            private static uint Ror(uint x, int n)
            {
                return x >> n | x << (32 - n);
            }

            private void Block(byte[] b, int off = 0)
            {
                uint[] w = new uint[64];
                for (int i = 0; i < 16; i++)
                {
                    w[i] = (uint)(b[off + i * 4] << 24 | b[off + i * 4 + 1] << 16 | b[off + i * 4 + 2] << 8 | b[off + i * 4 + 3]);
                }
                for (int i = 16; i < 64; i++)
                {
                    uint s0 = Ror(w[i - 15], 7) ^ Ror(w[i - 15], 18) ^ (w[i - 15] >> 3);
                    uint s1 = Ror(w[i - 2], 17) ^ Ror(w[i - 2], 19) ^ (w[i - 2] >> 10);
                    w[i] = w[i - 16] + s0 + w[i - 7] + s1;
                }
                uint a = H[0], bb = H[1], c = H[2], d = H[3], e = H[4], f = H[5], g = H[6], h = H[7];
                for (int i = 0; i < 64; i++)
                {
                    uint t1 = h + (Ror(e, 6) ^ Ror(e, 11) ^ Ror(e, 25)) + ((e & f) ^ (~e & g)) + K[i] + w[i];
                    uint t2 = (Ror(a, 2) ^ Ror(a, 13) ^ Ror(a, 22)) + ((a & bb) ^ (a & c) ^ (bb & c));
                    h = g; g = f; f = e; e = d + t1; d = c; c = bb; bb = a; a = t1 + t2;
                }
                H[0] += a; H[1] += bb; H[2] += c; H[3] += d; H[4] += e; H[5] += f; H[6] += g; H[7] += h;
            }
        }

        private static SignerInfo FirstSignerInfo(byte[] pkcs7, out SignedData signedData)
        {
            // The first DER object: a signature taken from a PDF's /Contents has zero padding after it.
            ContentInfo ci = ContentInfo.GetInstance(new Asn1InputStream(pkcs7).ReadObject());
            signedData = SignedData.GetInstance(ci.Content);
            return SignerInfo.GetInstance(signedData.SignerInfos[0]);
        }

        #endregion

        #region the 13 natives NativeTokenReader.cs wraps

        private static int _setSignMethod(int method)
        {
            signMethod = method;
            return ERR_OK;
        }

        private static int _setSealType(int type)
        {
            sealType = type;
            return ERR_OK;
        }

        /// <summary>The hash object is the one ESealCrypto's ESeal_CreateHashObj made.</summary>
        private static int _destroyHashObj()
        {
            return ESealCrypto.ESeal_DestoryHashObj();
        }

        /// <summary>The software token needs no client process.</summary>
        private static int _startCertClient()
        {
            return ERR_OK;
        }

        private static void _LoginOut(int caType)
        {
            currentContainer = null;
            loggedKey = null;
        }

        private static int _Initialize(int caType)
        {
            return Containers().Count > 0 ? ERR_OK : ERR_NO_DEVICE;
        }

        private static int _setConfig(int val)
        {
            keyConfig = val;
            return ERR_OK;
        }

        private static int _IsUKeyInit()
        {
            return Containers().Count > 0 ? ERR_OK : ERR_NO_DEVICE;
        }

        /// <summary>Seals of the first container, the one GetSealDataList reads.</summary>
        private static int _getSealCount()
        {
            SoftContainer c = Containers().FirstOrDefault();
            return c == null ? 0 : c.SealPaths.Count;
        }

        private static int _judgeDeviceCA()
        {
            return Containers().Count > 0 ? SOFT_DEVICE_TYPE : NO_DEVICE_TYPE;
        }

        private static int _judgeDeviceCA_GM(string containerName, uint containerNameLen)
        {
            return FindContainer(Sub(containerName, (int)Math.Min(containerNameLen, int.MaxValue))) != null ? SOFT_DEVICE_TYPE : NO_DEVICE_TYPE;
        }

        private static int _getCertCount()
        {
            return Containers().Count;
        }

        /// <summary>Self-test: every container's certificate reads.</summary>
        private static int _test()
        {
            List<SoftContainer> list = Containers();
            if (list.Count == 0)
            {
                return ERR_NO_DEVICE;
            }
            foreach (SoftContainer c in list)
            {
                new BcCertParser().ReadCertificate(c.CertData);
            }
            return ERR_OK;
        }

        #endregion

        #region certificates and PIN

        public static int getCertAndContainer_saf(int[] certLenList, byte[] allCertData, out int allCertDataLen,
            byte[] containerNameData, out int containerNameLen)
        {
            List<SoftContainer> list = Containers();
            allCertDataLen = list.Sum(c => c.CertData.Length);
            // Each name ends with '#', so the caller's split leaves the buffer's unused tail as a piece of its own.
            byte[] names = Encoding.Default.GetBytes(string.Concat(list.Select(c => c.Name + "#")));
            containerNameLen = names.Length;
            if (list.Count == 0)
            {
                return ERR_NO_DEVICE;
            }
            if (certLenList == null || certLenList.Length < list.Count || allCertData == null || allCertData.Length < allCertDataLen
                || containerNameData == null || containerNameData.Length < names.Length)
            {
                return ERR_BUFFER_LACK;
            }
            int pos = 0;
            for (int i = 0; i < list.Count; i++)
            {
                certLenList[i] = list[i].CertData.Length;
                Array.Copy(list[i].CertData, 0, allCertData, pos, list[i].CertData.Length);
                pos += list[i].CertData.Length;
            }
            if (certLenList.Length > list.Count)
            {
                certLenList[list.Count] = 0;
            }
            Array.Copy(names, containerNameData, names.Length);
            return ERR_OK;
        }

        public static int getCert(int index, byte[] certData, out int certDataLen)
        {
            certDataLen = 0;
            List<SoftContainer> list = Containers();
            if (list.Count == 0)
            {
                return ERR_NO_DEVICE;
            }
            if (index < 0 || index >= list.Count)
            {
                return ERR_INVALID_PARAMS;
            }
            return Put(list[index].CertData, certData, out certDataLen);
        }

        public static int getCert_saf(int index, byte[] certData, out int certDataLen)
        {
            return getCert(index, certData, out certDataLen);
        }

        public static int checkUserPin_saf(string container, int containerLen, string pin, int pinLen, out int retryNum)
        {
            UnlockedKey key;
            return Unlock(FindContainer(Sub(container, containerLen)), Sub(pin, pinLen), out key, out retryNum);
        }

        private static int CertText(Func<X509Certificate2, string> read, byte[] buffer, out int len)
        {
            len = 0;
            SoftContainer c = CurrentContainer();
            if (c == null)
            {
                return ERR_NO_DEVICE;
            }
            return Put(Encoding.UTF8.GetBytes(read(c.Cert) ?? ""), buffer, out len);
        }

        public static int getCertTrustID(byte[] buffer, out int len)
        {
            return CertText(CertificateUtil.GetCertOnlyID, buffer, out len);
        }

        public static int getCertFingerPrint(byte[] buffer, out int len)
        {
            return CertText(c => c.Thumbprint, buffer, out len);
        }

        public static int getCertSerial(byte[] buffer, out int len)
        {
            return CertText(c => c.SerialNumber, buffer, out len);
        }

        #endregion

        #region signing and decryption

        public static int SES_SignData(string pin, int pinLen, string container, int containerLen, byte[] cert, int certLen,
            byte[] orgData, int orgDataLen, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            SoftContainer c = FindContainer(Sub(container, containerLen));
            if (c == null && cert != null)
            {
                byte[] der = Sub(cert, certLen);
                c = Containers().FirstOrDefault(x => x.CertData.SequenceEqual(der));
            }
            return SignBase64(c, Sub(pin, pinLen), Sub(orgData, orgDataLen), signData, out signDataLen);
        }

        public static int SES_SignData(string pin, int pinLen, int certIndex, byte[] orgData, int orgDataLen,
            byte[] signData, out int signDataLen)
        {
            List<SoftContainer> list = Containers();
            SoftContainer c = certIndex >= 0 && certIndex < list.Count ? list[certIndex] : null;
            return SignBase64(c, Sub(pin, pinLen), Sub(orgData, orgDataLen), signData, out signDataLen);
        }

        public static int pkcs1Sign(string pin, int pinLen, byte[] orgData, int orgDataLen, byte[] signData, out int signDataLen)
        {
            return SignBase64(CurrentContainer(), Sub(pin, pinLen), Sub(orgData, orgDataLen), signData, out signDataLen);
        }

        /// <summary>The signature as Base64 text, the form the callers decode.</summary>
        private static int SignBase64(SoftContainer c, string pin, byte[] data, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            UnlockedKey key;
            int retry;
            int ret = Unlock(c, pin, out key, out retry);
            if (ret != ERR_OK)
            {
                return ret;
            }
            byte[] sign;
            try
            {
                sign = SignRaw(key.Key, data, signMethod);
            }
            catch (Exception)
            {
                return ERR_SIGN;
            }
            return Put(Encoding.ASCII.GetBytes(Convert.ToBase64String(sign)), signData, out signDataLen);
        }

        /// <summary>signCert and signValue are Base64 (certificate DER, signature as pkcs1Sign gives it).</summary>
        public static int pkcs1Verify(string signCert, int signCertLen, byte[] orgData, int orgDataLen, string signValue, int signValueLen)
        {
            try
            {
                BcCert cert = new BcCertParser().ReadCertificate(Convert.FromBase64String(Sub(signCert, signCertLen)));
                bool ok = VerifyRaw(cert.GetPublicKey(), Sub(orgData, orgDataLen), Convert.FromBase64String(Sub(signValue, signValueLen)), signMethod);
                return ok ? ERR_OK : ERR_VERIFYSIGN;
            }
            catch (Exception)
            {
                return ERR_INVALID_PARAMS;
            }
        }

        /// <summary>A detached CMS SignedData over the data, with the container's certificate chain.</summary>
        public static int pkcs7Sign(string pin, int pinLen, byte[] orgData, int orgDataLen, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            UnlockedKey key;
            int ret = UnlockCurrent(pin, pinLen, out key);
            if (ret != ERR_OK)
            {
                return ret;
            }
            byte[] p7;
            try
            {
                CmsSignedDataGenerator gen = new CmsSignedDataGenerator();
                gen.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder()
                    .Build(new Asn1SignatureFactory(SignatureAlgorithmOf(key.Key), key.Key, random), key.Cert));
                List<BcCert> certs = new List<BcCert> { key.Cert };
                certs.AddRange(key.Chain.Where(x => !x.Equals(key.Cert)));
                gen.AddCertificates(CollectionUtilities.CreateStore(certs));
                p7 = gen.Generate(new CmsProcessableByteArray(Sub(orgData, orgDataLen)), false).GetEncoded();
            }
            catch (Exception)
            {
                return ERR_SIGN;
            }
            return Put(p7, signData, out signDataLen);
        }

        /// <summary>
        /// A GM/T 0031 electronic signature (SES_Signature v1) over the data's SM3 hash, made with
        /// the current container's key and certificate: the same layout TokenReader's
        /// CreateToSignData_GM / CreateGMSignData build.
        /// </summary>
        public static int SES_ElectronicSignature(string pin, int pinLen, int method, byte[] seSealData, int seSealDataLen,
            byte[] orgData, int orgDataLen, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            UnlockedKey key;
            int ret = UnlockCurrent(pin, pinLen, out key);
            if (ret != ERR_OK)
            {
                return ret;
            }
            try
            {
                byte[] data = Sub(orgData, orgDataLen);
                byte[] hash = new byte[32];
                SM3Digest sm3 = new SM3Digest();
                sm3.BlockUpdate(data, 0, data.Length);
                sm3.DoFinal(hash, 0);
                string alg = key.Key is ECPrivateKeyParameters ? GMObjectIdentifiers.sm2sign_with_sm3.Id : key.Cert.SigAlgOid;
                DerSequence toSign = new DerSequence(
                    new DerInteger(1),
                    Asn1Sequence.GetInstance(Sub(seSealData, seSealDataLen)),
                    new DerBitString(Encoding.UTF8.GetBytes(DateTime.UtcNow.ToString("yyyyMMddHHmmss"))),
                    new DerBitString(hash),
                    new DerIA5String(""),
                    new DerOctetString(key.Cert.GetEncoded()),
                    new DerObjectIdentifier(alg));
                byte[] tbs = toSign.GetEncoded();
                byte[] sign = SignRaw(key.Key, tbs, method);
                return Put(new DerSequence(toSign, new DerBitString(sign)).GetEncoded(), signData, out signDataLen);
            }
            catch (Exception)
            {
                return ERR_SIGN;
            }
        }

        /// <summary>
        /// The seal hash: SM3 over Z||M for an SM2 certificate (Z from its public key and the
        /// default user id, as SM2 signing hashes), SM3 over M otherwise.
        /// </summary>
        public static int SES_HashData2(byte[] orgData, int orgDataLen, byte[] certData, int certDataLen, byte[] hashData, out int hashDataLen)
        {
            hashDataLen = 0;
            try
            {
                byte[] data = Sub(orgData, orgDataLen);
                SM3Digest sm3 = ESealCrypto.NewSealHash(Sub(certData, certDataLen));
                sm3.BlockUpdate(data, 0, data.Length);
                byte[] hash = new byte[32];
                sm3.DoFinal(hash, 0);
                return Put(hash, hashData, out hashDataLen);
            }
            catch (Exception)
            {
                return ERR_HASH;
            }
        }

        /// <summary>The cipher text is Base64: RSA PKCS#1 v1.5, or SM2 (C1C3C2) for an SM2 key.</summary>
        public static int SES_DecryptData(string pin, int pinLen, byte[] encData, int encDataLen, byte[] decData, out int decDataLen)
        {
            decDataLen = 0;
            UnlockedKey key;
            int ret = UnlockCurrent(pin, pinLen, out key);
            if (ret != ERR_OK)
            {
                return ret;
            }
            byte[] plain;
            try
            {
                byte[] cipher = Convert.FromBase64String(Encoding.ASCII.GetString(Sub(encData, encDataLen)).Trim());
                if (key.Key is ECPrivateKeyParameters)
                {
                    SM2Engine engine = new SM2Engine(SM2Engine.Mode.C1C3C2);
                    engine.Init(false, key.Key);
                    plain = engine.ProcessBlock(cipher, 0, cipher.Length);
                }
                else
                {
                    Pkcs1Encoding engine = new Pkcs1Encoding(new RsaEngine());
                    engine.Init(false, key.Key);
                    plain = engine.ProcessBlock(cipher, 0, cipher.Length);
                }
            }
            catch (Exception)
            {
                return ERR_DECRYPT;
            }
            return Put(plain, decData, out decDataLen);
        }

        #endregion

        #region seals and stamps

        public static int SES_CheckSESeal(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            SoftContainer c = string.IsNullOrEmpty(container) ? CurrentContainer() : FindContainer(Sub(container, containerLen));
            return ReadSeal(c, 0, sealData, out sealDataLen);
        }

        /// <summary>The product's own key: the same seal as SES_CheckSESeal.</summary>
        public static int checkBrimeTor(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            return SES_CheckSESeal(container, containerLen, sealData, out sealDataLen);
        }

        public static int checkOBVAVANStamper(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            return SES_CheckSESeal(container, containerLen, sealData, out sealDataLen);
        }

        /// <summary>Kinggrid GG keys are not modelled.</summary>
        public static int checkGGStamper(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            sealDataLen = 0;
            return ERR_NO_DEVICE;
        }

        /// <summary>XS keys are not modelled.</summary>
        public static int checkXSStamper(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            sealDataLen = 0;
            return ERR_NO_DEVICE;
        }

        /// <summary>The other vendor's UKey (STAR) is not modelled.</summary>
        public static int checkUKeyStamper(string container, int containerLen, byte[] sealData, out int sealDataLen)
        {
            sealDataLen = 0;
            return ERR_NO_DEVICE;
        }

        /// <summary>The container's seal; this token holds GM/T 0031 seals only, so every seal type is served by it.</summary>
        public static int checkUKeyStamp_saf(string container, int containerLen, byte[] sealData, out int sealDataLen, int type)
        {
            return ReadSeal(FindContainer(Sub(container, containerLen)), 0, sealData, out sealDataLen);
        }

        public static int getSealData_GM(string container, int containerLen, int index, int deviceType, byte[] sealData, out int sealDataLen)
        {
            return ReadSeal(FindContainer(Sub(container, containerLen)), index, sealData, out sealDataLen);
        }

        /// <summary>A GM/T 0031 seal carries one stamp; its name is the seal's name.</summary>
        public static int getStampList(byte[] seal, int sealLen, byte[] nameValue, out int nameValueLen)
        {
            nameValueLen = 0;
            SealParts p = ParseSeal(Sub(seal, sealLen));
            if (p == null)
            {
                return ERR_PARSE_DATA;
            }
            return Put(Encoding.UTF8.GetBytes(p.Name), nameValue, out nameValueLen);
        }

        /// <summary>
        /// Info types: 1 valid from and 2 valid to ("yyyyMMddHHmmss", UTC), 3 picture, 4 width and
        /// 5 height (mm, text), 6 owner (the seal name, system code page), 7 code (the seal id),
        /// 8 picture type.
        /// </summary>
        public static int getStampInfo(byte[] seal, int sealLen, string stampName, int stampNameLen, int infoType, byte[] value, out int valueLen)
        {
            valueLen = 0;
            SealParts p = ParseSeal(Sub(seal, sealLen));
            if (p == null)
            {
                return ERR_PARSE_DATA;
            }
            if (p.Name != Sub(stampName, stampNameLen) && p.Name != stampName)
            {
                return ERR_INFO_NOTFOUND;
            }
            byte[] v;
            switch (infoType)
            {
                case 1: v = Encoding.UTF8.GetBytes(p.ValidStart.ToString("yyyyMMddHHmmss")); break;
                case 2: v = Encoding.UTF8.GetBytes(p.ValidEnd.ToString("yyyyMMddHHmmss")); break;
                case 3: v = p.Picture; break;
                case 4: v = Encoding.UTF8.GetBytes(p.Width.ToString()); break;
                case 5: v = Encoding.UTF8.GetBytes(p.Height.ToString()); break;
                case 6: v = Encoding.Default.GetBytes(p.Name); break;
                case 7: v = Encoding.UTF8.GetBytes(p.Id); break;
                case 8: v = Encoding.UTF8.GetBytes(p.PictureType); break;
                default: return ERR_INFO_NOTFOUND;
            }
            return Put(v, value, out valueLen);
        }

        /// <summary>"SignetTrustID" and "CertUniq" (AsnNameString): trust id and serial of the seal's first certificate.</summary>
        public static int getBasicInfo(byte[] seal, int sealLen, string name, int nameLen, byte[] value, out int valueLen)
        {
            valueLen = 0;
            SealParts p = ParseSeal(Sub(seal, sealLen));
            if (p == null)
            {
                return ERR_PARSE_DATA;
            }
            if (p.Certs.Count == 0)
            {
                return ERR_INFO_NOTFOUND;
            }
            X509Certificate2 cert = new X509Certificate2(p.Certs[0]);
            string n = Sub(name, nameLen);
            string v = n == "SignetTrustID" ? CertificateUtil.GetCertOnlyID(cert) : n == "CertUniq" ? cert.SerialNumber : null;
            if (v == null)
            {
                return ERR_INFO_NOTFOUND;
            }
            return Put(Encoding.UTF8.GetBytes(v), value, out valueLen);
        }

        public static int getBrimeTorVersion(byte[] seal, int sealLen, out int version)
        {
            SealParts p = ParseSeal(Sub(seal, sealLen));
            version = p == null ? 0 : p.Version;
            return p == null ? ERR_PARSE_DATA : ERR_OK;
        }

        /// <summary>Kinggrid GG seals are not modelled.</summary>
        public static int verifyGGStamper(byte[] sealData, int sealDataLen, int signCertIndex, byte[] outData, out int outDataLen)
        {
            outDataLen = 0;
            return ERR_NO_DEVICE;
        }

        /// <summary>The Kinggrid GG hash-signature check; GG is not modelled.</summary>
        public static int pkcs7Verify(string uniqueID, int uniqueIDLen, byte[] hashData, int hashDataLen, byte[] outData, out int outDataLen)
        {
            outDataLen = 0;
            return ERR_NO_DEVICE;
        }

        #endregion

        #region PKCS#7 parts

        public static int GetSignFromPkcs7(byte[] pkcs7, int pkcs7Len, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            try
            {
                SignedData sd;
                SignerInfo si = FirstSignerInfo(Sub(pkcs7, pkcs7Len), out sd);
                return Put(si.EncryptedDigest.GetOctets(), signData, out signDataLen);
            }
            catch (Exception)
            {
                return ERR_OBJ;
            }
        }

        /// <summary>The messageDigest signed attribute.</summary>
        public static int GetHashFromPkcs7(byte[] pkcs7, int pkcs7Len, byte[] hashData, out int hashDataLen)
        {
            hashDataLen = 0;
            try
            {
                SignedData sd;
                SignerInfo si = FirstSignerInfo(Sub(pkcs7, pkcs7Len), out sd);
                if (si.AuthenticatedAttributes == null)
                {
                    return ERR_INFO_NOTFOUND;
                }
                foreach (Asn1Encodable e in si.AuthenticatedAttributes)
                {
                    Org.BouncyCastle.Asn1.Cms.Attribute a = Org.BouncyCastle.Asn1.Cms.Attribute.GetInstance(e);
                    if (a.AttrType.Equals(CmsAttributes.MessageDigest))
                    {
                        return Put(Asn1OctetString.GetInstance(a.AttrValues[0]).GetOctets(), hashData, out hashDataLen);
                    }
                }
                return ERR_INFO_NOTFOUND;
            }
            catch (Exception)
            {
                return ERR_OBJ;
            }
        }

        /// <summary>The same SignedData with the first signer's signature value replaced.</summary>
        public static int ReplaceSignFromPkcs7(byte[] pkcs7, int pkcs7Len, byte[] replaceData, int replaceDataLen, byte[] signData, out int signDataLen)
        {
            signDataLen = 0;
            try
            {
                SignedData sd;
                SignerInfo si = FirstSignerInfo(Sub(pkcs7, pkcs7Len), out sd);
                SignerInfo replaced = new SignerInfo(si.SignerID, si.DigestAlgorithm, si.AuthenticatedAttributes,
                    si.DigestEncryptionAlgorithm, new DerOctetString(Sub(replaceData, replaceDataLen)), si.UnauthenticatedAttributes);
                Asn1EncodableVector infos = new Asn1EncodableVector(replaced);
                for (int i = 1; i < sd.SignerInfos.Count; i++)
                {
                    infos.Add(sd.SignerInfos[i]);
                }
                SignedData nsd = new SignedData(sd.DigestAlgorithms, sd.EncapContentInfo, sd.Certificates, sd.CRLs, new DerSet(infos));
                return Put(new ContentInfo(CmsObjectIdentifiers.SignedData, nsd).GetEncoded(Asn1Encodable.Der), signData, out signDataLen);
            }
            catch (Exception)
            {
                return ERR_OBJ;
            }
        }

        #endregion

        #region VES

        /// <summary>A fresh running hash state (see VesHashState); the RSA size only matters to VesP1Padding.</summary>
        public static int VesInitHash(int rsaBits, byte[] hashData, out int hashDataLen)
        {
            return Put(new VesHashState().Write(), hashData, out hashDataLen);
        }

        /// <summary>Feeds the data into the state held in hashData, in place.</summary>
        public static int VesUpdateHash(byte[] inData, int inDataLen, byte[] hashData, out int hashDataLen)
        {
            hashDataLen = 0;
            VesHashState st = VesHashState.Read(hashData, hashData == null ? 0 : hashData.Length);
            if (st == null || inData == null || inDataLen < 0 || inDataLen > inData.Length)
            {
                return ERR_INVALID_PARAMS;
            }
            st.Update(inData, inDataLen);
            return Put(st.Write(), hashData, out hashDataLen);
        }

        public static int VesFinalHash(byte[] hashData, out int hashDataLen, byte[] inHash, int inHashLen)
        {
            hashDataLen = 0;
            VesHashState st = VesHashState.Read(inHash, inHashLen);
            if (st == null)
            {
                return ERR_INVALID_PARAMS;
            }
            return Put(st.Final(), hashData, out hashDataLen);
        }

        /// <summary>EMSA-PKCS1-v1_5 encoding of the hash (SHA-1 or SHA-256 by its length) for a key of rsaBits.</summary>
        public static int VesP1Padding(int rsaBits, byte[] hashData, int hashDataLen, byte[] outData, out int outDataLen)
        {
            outDataLen = 0;
            byte[] hash = Sub(hashData, hashDataLen);
            DerObjectIdentifier oid = hash.Length == 20 ? Org.BouncyCastle.Asn1.Oiw.OiwObjectIdentifiers.IdSha1
                : hash.Length == 32 ? Org.BouncyCastle.Asn1.Nist.NistObjectIdentifiers.IdSha256 : null;
            if (oid == null)
            {
                return ERR_INVALID_PARAMS;
            }
            byte[] digestInfo = new DigestInfo(new AlgorithmIdentifier(oid, DerNull.Instance), hash).GetEncoded(Asn1Encodable.Der);
            int k = rsaBits / 8;
            if (k < digestInfo.Length + 11)
            {
                return ERR_INVALID_PARAMS;
            }
            byte[] em = new byte[k];
            em[1] = 0x01;
            for (int i = 2; i < k - digestInfo.Length - 1; i++)
            {
                em[i] = 0xFF;
            }
            Array.Copy(digestInfo, 0, em, k - digestInfo.Length, digestInfo.Length);
            return Put(em, outData, out outDataLen);
        }

        /// <summary>
        /// The VES signature value: SEQUENCE { version 1, dataHash (the VES hash of inData),
        /// orgSignature, credCert, signerCert, signature } where signature is made by the key whose
        /// PIN was checked last (SHA-256 for RSA) over the first four fields, so VesVerify needs nothing else.
        /// </summary>
        public static int VesSign(byte[] inData, int inDataLen, byte[] signData, int signDataLen, byte[] credCertData, int credCertDataLen,
            byte[] vesData, out int vesDataLen)
        {
            vesDataLen = 0;
            UnlockedKey key = loggedKey;
            if (key == null)
            {
                return ERR_KEY_LOGIN;
            }
            try
            {
                DerSequence tbs = new DerSequence(new DerInteger(1), new DerOctetString(VesHashState.Of(Sub(inData, inDataLen))),
                    new DerOctetString(Sub(signData, signDataLen)), new DerOctetString(Sub(credCertData, credCertDataLen)));
                byte[] sign = SignRaw(key.Key, tbs.GetEncoded(), 0);
                DerSequence ves = new DerSequence(tbs[0], tbs[1], tbs[2], tbs[3], new DerOctetString(key.Cert.GetEncoded()), new DerOctetString(sign));
                return Put(ves.GetEncoded(), vesData, out vesDataLen);
            }
            catch (Exception)
            {
                return ERR_SIGN;
            }
        }

        public static int VesVerify(byte[] inData, int inDataLen, byte[] hashData, int hashDataLen, byte[] vesData, int vesDataLen)
        {
            try
            {
                Asn1Sequence ves = Asn1Sequence.GetInstance(Sub(vesData, vesDataLen));
                byte[] vesHash = Asn1OctetString.GetInstance(ves[1]).GetOctets();
                if (!VesHashState.Of(Sub(inData, inDataLen)).SequenceEqual(vesHash) || !vesHash.SequenceEqual(Sub(hashData, hashDataLen)))
                {
                    return ERR_VERIFYSIGN;
                }
                DerSequence tbs = new DerSequence(ves[0], ves[1], ves[2], ves[3]);
                BcCert signer = new BcCertParser().ReadCertificate(Asn1OctetString.GetInstance(ves[4]).GetOctets());
                bool ok = VerifyRaw(signer.GetPublicKey(), tbs.GetEncoded(), Asn1OctetString.GetInstance(ves[5]).GetOctets(), 0);
                return ok ? ERR_OK : ERR_VERIFYSIGN;
            }
            catch (Exception)
            {
                return ERR_OBJ;
            }
        }

        #endregion
    }
}
