// Stands in for the local signing service on 127.0.0.1:7506 that BrimeTor.Util.OBVAVANWebUtil posts
// {"OpType":n,...} JSON to, the middleware in front of a USB key. Its "key" is the software token(s)
// given on the command line (PKCS#12 + PIN): 5 lists the certificates, 6 returns one container's
// certificate, 7 logs a container in with its PIN (base64), 15/17 sign data/a file with the
// logged-in container's key, 28 reads the container's seal data, 38 logs out, 43 sets the data
// formats, 57 hashes (SM3 with the SM2 Z value when a public key is given). Replies are
// {ExceptionDetail, Detail, Result, ErrorCode}; ErrorCode 0 is success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;

namespace StandInServers
{
    public class LocalSigningService
    {
        // ErrorCode values of this stand-in (the client only tests for 0).
        private const int Success = 0;
        private const int ErrGeneral = 1;
        private const int ErrNoContainer = 2;
        private const int ErrPinIncorrect = 3;
        private const int ErrPinLocked = 4;
        private const int ErrNotLoggedIn = 5;
        private const int ErrBadData = 6;
        private const int ErrUnknownOp = 7;
        private const int MaxPinTries = 5;

        private readonly TestMaterial material;
        private readonly object sync = new object();
        private readonly HashSet<TokenEntry> loggedIn = new HashSet<TokenEntry>();
        private readonly Dictionary<TokenEntry, int> triesLeft = new Dictionary<TokenEntry, int>();
        /// <summary>OpType 43: InDataType 1 = text (UTF-8), 2 = base64; ReturnType 1 = hex, 2 = base64.</summary>
        private int inDataType = 2;
        private int returnType = 2;

        public LocalSigningService(TestMaterial material)
        {
            this.material = material;
        }

        public Reply Handle(Request req)
        {
            JObject o;
            try
            {
                o = JObject.Parse(req.BodyText);
            }
            catch (Exception ex)
            {
                return Answer(ErrBadData, "request is not JSON: " + ex.Message, null);
            }
            int op = (int?)o["OpType"] ?? -1;
            lock (sync)
            {
                switch (op)
                {
                    case 5:
                        return Answer(Success, material.Tokens.Count + " certificate(s)", material.Tokens.Select(t => t.CertBase64).ToList());
                    case 6:
                        return WithContainer(o, t => Answer(Success, t.Container, new { UserCert = t.CertBase64 }));
                    case 7:
                        return WithContainer(o, t => Login(t, (string)o["Pin"]));
                    case 15:
                        return WithLogin(o, t => SignBytes(t, DecodeIn((string)o["InData"])));
                    case 17:
                        return WithLogin(o, t =>
                        {
                            string path = (string)o["FilePath"];
                            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                            {
                                return Answer(ErrBadData, "no file " + path, null);
                            }
                            return SignBytes(t, File.ReadAllBytes(path));
                        });
                    case 28:
                        return WithContainer(o, t => ReadSeal(t, o));
                    case 38:
                        int n = loggedIn.Count;
                        loggedIn.Clear();
                        return Answer(Success, n + " container(s) logged out", null);
                    case 43:
                        returnType = (int?)o["ReturnType"] ?? returnType;
                        inDataType = (int?)o["InDataType"] ?? inDataType;
                        return Answer(Success, "ReturnType=" + returnType + " InDataType=" + inDataType, null);
                    case 57:
                        return Hash(o);
                    default:
                        return Answer(ErrUnknownOp, "unknown OpType " + op, null);
                }
            }
        }

        private Reply WithContainer(JObject o, Func<TokenEntry, Reply> then)
        {
            string container = (string)o["Container"];
            TokenEntry t = string.IsNullOrEmpty(container) && material.Tokens.Count == 1 ? material.Tokens[0] : material.FindToken(container);
            if (t == null)
            {
                return Answer(ErrNoContainer, "no container " + container, null);
            }
            return then(t);
        }

        private Reply WithLogin(JObject o, Func<TokenEntry, Reply> then)
        {
            return WithContainer(o, t => loggedIn.Contains(t) ? then(t) : Answer(ErrNotLoggedIn, "container " + t.Container + " is not logged in", null));
        }

        private Reply Login(TokenEntry t, string pinBase64)
        {
            int left;
            if (!triesLeft.TryGetValue(t, out left))
            {
                left = MaxPinTries;
            }
            if (left <= 0)
            {
                return Answer(ErrPinLocked, "PIN locked", null);
            }
            byte[] pin = TestMaterial.FromBase64OrNull(pinBase64);
            if (pin != null && Encoding.UTF8.GetString(pin) == t.Pin)
            {
                triesLeft[t] = MaxPinTries;
                loggedIn.Add(t);
                return Answer(Success, "logged in " + t.Container, null);
            }
            triesLeft[t] = left - 1;
            return Answer(ErrPinIncorrect, "PIN incorrect, " + (left - 1) + " tries left", null);
        }

        private byte[] DecodeIn(string inData)
        {
            if (inData == null)
            {
                return null;
            }
            return inDataType == 2 ? TestMaterial.FromBase64OrNull(inData) : Encoding.UTF8.GetBytes(inData);
        }

        private string EncodeOut(byte[] data)
        {
            return returnType == 1 ? Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(data).ToUpperInvariant() : Convert.ToBase64String(data);
        }

        private Reply SignBytes(TokenEntry t, byte[] data)
        {
            if (data == null)
            {
                return Answer(ErrBadData, "InData is not in the set format (InDataType " + inDataType + ")", null);
            }
            byte[] sig = TestMaterial.Sign(t.Key, data);
            return Answer(Success, t.IsSm2 ? "SM3withSM2" : "SHA256withRSA", new { Sign = EncodeOut(sig) });
        }

        private Reply ReadSeal(TokenEntry t, JObject o)
        {
            List<byte[]> seals = material.SealsOf(t);
            if (seals.Count == 0)
            {
                return Answer(ErrBadData, "container " + t.Container + " holds no seal", null);
            }
            int offset = (int?)o["Offset"] ?? 0;
            byte[] seal = seals[0];
            if (offset < 0 || offset > seal.Length)
            {
                return Answer(ErrBadData, "offset " + offset + " past the seal's " + seal.Length + " bytes", null);
            }
            return Answer(Success, seal.Length + " bytes", new { ReadData = Convert.ToBase64String(seal, offset, seal.Length - offset) });
        }

        /// <summary>OpType 57: InType 1 = InData base64, else text; AlgType 1 SHA-1, 2 SM3, 3 SHA-256.</summary>
        private Reply Hash(JObject o)
        {
            int inType = (int?)o["InType"] ?? 1;
            int algType = (int?)o["AlgType"] ?? 2;
            string inData = (string)o["InData"];
            byte[] data = inType == 1 ? TestMaterial.FromBase64OrNull(inData) : Encoding.UTF8.GetBytes(inData ?? "");
            if (data == null)
            {
                return Answer(ErrBadData, "InData is not base64", null);
            }
            IDigest digest = algType == 1 ? (IDigest)new Sha1Digest() : algType == 3 ? (IDigest)new Sha256Digest() : new SM3Digest();
            string pub = (string)o["PublicKey"];
            if (algType == 2 && !string.IsNullOrEmpty(pub))
            {
                byte[] z = SM2Z(TestMaterial.FromBase64OrNull(pub));
                if (z == null)
                {
                    return Answer(ErrBadData, "PublicKey is not an SM2 public key", null);
                }
                digest.BlockUpdate(z, 0, z.Length);
            }
            digest.BlockUpdate(data, 0, data.Length);
            byte[] h = new byte[digest.GetDigestSize()];
            digest.DoFinal(h, 0);
            return Answer(Success, digest.AlgorithmName, new { HashValue = Convert.ToBase64String(h) });
        }

        /// <summary>Z = SM3(ENTL‖ID‖a‖b‖xG‖yG‖xA‖yA) with the default ID, for a key given as X‖Y, 04‖X‖Y or SubjectPublicKeyInfo.</summary>
        private static byte[] SM2Z(byte[] key)
        {
            if (key == null)
            {
                return null;
            }
            X9ECParameters p = GMNamedCurves.GetByName("sm2p256v1");
            byte[] xy;
            if (key.Length == 64)
            {
                xy = key;
            }
            else if (key.Length == 65 && key[0] == 4)
            {
                xy = Arrays.CopyOfRange(key, 1, 65);
            }
            else
            {
                try
                {
                    ECPublicKeyParameters k = (ECPublicKeyParameters)PublicKeyFactory.CreateKey(key);
                    xy = Arrays.CopyOfRange(k.Q.GetEncoded(false), 1, 65);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            byte[] id = Encoding.ASCII.GetBytes("1234567812345678");
            SM3Digest d = new SM3Digest();
            d.Update((byte)(id.Length * 8 >> 8));
            d.Update((byte)(id.Length * 8));
            d.BlockUpdate(id, 0, id.Length);
            foreach (byte[] part in new[] { p.Curve.A.GetEncoded(), p.Curve.B.GetEncoded(), p.G.AffineXCoord.GetEncoded(), p.G.AffineYCoord.GetEncoded(), xy })
            {
                d.BlockUpdate(part, 0, part.Length);
            }
            byte[] z = new byte[32];
            d.DoFinal(z, 0);
            return z;
        }

        private static Reply Answer(int code, string detail, object result)
        {
            return Reply.Json(new { ExceptionDetail = code == Success ? "" : detail, Detail = detail, Result = result, ErrorCode = code });
        }
    }
}
