// Stand-in for ESealCrypto.dll, the vendor's e-seal crypto library that CertificateUtil imported
// (its externs now forward here): certificate signature checks, GM/T 0031 electronic signature
// verification and parts, the SM3 seal hash object and the GM certificate extensions. The work is
// done with BouncyCastle. Return codes are the library's: 0 for success, otherwise the error codes
// TokenReader.ErrCode names.
using System;
using System.Text;
using BrimeTor.Token;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

public static class ESealCrypto
{
    private const int OK = (int)TokenReader.ErrCode.ERR_OK;
    /// <summary>ESeal_GetInfoFromSignature: the signer certificate.</summary>
    private const int INFO_SIGN_CERT = 101;

    private static SM3Digest hashObj;

    /// <summary>
    /// An SM3 digest ready for the data: for an SM2 certificate it has already taken Z (the
    /// default user id "1234567812345678", the curve and the public key), as SM2 signing hashes.
    /// </summary>
    internal static SM3Digest NewSealHash(byte[] certDer)
    {
        SM3Digest sm3 = new SM3Digest();
        ECPublicKeyParameters ec = new X509CertificateParser().ReadCertificate(certDer).GetPublicKey() as ECPublicKeyParameters;
        if (ec == null)
        {
            return sm3;
        }
        byte[] id = Encoding.ASCII.GetBytes("1234567812345678");
        int bits = id.Length * 8;
        sm3.Update((byte)(bits >> 8));
        sm3.Update((byte)bits);
        sm3.BlockUpdate(id, 0, id.Length);
        Org.BouncyCastle.Math.EC.ECPoint q = ec.Q.Normalize();
        foreach (Org.BouncyCastle.Math.BigInteger v in new[] { ec.Parameters.Curve.A.ToBigInteger(), ec.Parameters.Curve.B.ToBigInteger(),
            ec.Parameters.G.AffineXCoord.ToBigInteger(), ec.Parameters.G.AffineYCoord.ToBigInteger(),
            q.AffineXCoord.ToBigInteger(), q.AffineYCoord.ToBigInteger() })
        {
            byte[] b = Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(32, v);
            sm3.BlockUpdate(b, 0, b.Length);
        }
        byte[] z = new byte[32];
        sm3.DoFinal(z, 0);
        sm3.BlockUpdate(z, 0, z.Length);
        return sm3;
    }

    /// <summary>The first len bytes of a (buffer, length) argument; all of it when len is out of range.</summary>
    internal static byte[] Sub(byte[] data, int len)
    {
        if (data == null)
        {
            return new byte[0];
        }
        if (len < 0 || len >= data.Length)
        {
            return data;
        }
        byte[] r = new byte[len];
        Array.Copy(data, r, len);
        return r;
    }

    /// <summary>Copies the result into the caller's buffer, or reports the size it needs.</summary>
    internal static int Put(byte[] src, byte[] dst, out int len)
    {
        len = src.Length;
        if (dst == null || dst.Length < src.Length)
        {
            return (int)TokenReader.ErrCode.ERR_BUFFER_LACK;
        }
        Array.Copy(src, dst, src.Length);
        return OK;
    }

    /// <summary>Whether caCert's key verifies userCert's signature (pass the same certificate twice for a root).</summary>
    public static int ESeal_VerifyCertificateSign_SM2(byte[] userCert, int userCertLen, byte[] caCert, int caCertLen)
    {
        try
        {
            X509Certificate user = new X509CertificateParser().ReadCertificate(Sub(userCert, userCertLen));
            X509Certificate ca = new X509CertificateParser().ReadCertificate(Sub(caCert, caCertLen));
            user.Verify(ca.GetPublicKey());
            return OK;
        }
        catch (Exception)
        {
            return (int)TokenReader.ErrCode.ERR_VERIFYCERT;
        }
    }

    /// <summary>
    /// The parts of a GM/T 0031 electronic signature: GM layout SEQUENCE { toSign { version,
    /// seal, time, hash, property, cert, algorithm }, signature }, or GB layout SEQUENCE { toSign
    /// { version 4, seal, time, hash, property }, cert, algorithm, signature }.
    /// </summary>
    private static void ReadSignature(byte[] ses, out Asn1Sequence toSign, out byte[] cert, out string alg, out byte[] sign)
    {
        Asn1Sequence s = Asn1Sequence.GetInstance(ses);
        toSign = Asn1Sequence.GetInstance(s[0]);
        if (s.Count >= 4)
        {
            cert = Asn1OctetString.GetInstance(s[1]).GetOctets();
            alg = DerObjectIdentifier.GetInstance(s[2]).Id;
            sign = DerBitString.GetInstance(s[3]).GetBytes();
        }
        else
        {
            cert = Asn1OctetString.GetInstance(toSign[5]).GetOctets();
            alg = DerObjectIdentifier.GetInstance(toSign[6]).Id;
            sign = DerBitString.GetInstance(s[1]).GetBytes();
        }
    }

    /// <summary>Checks that the signature is over this data hash and that its signer's key verifies it.</summary>
    public static int VerifyElectronicSignature_SM2(byte[] orgDataHash, int orgDataLenth, byte[] sesSignature, int sesSignatureLenth)
    {
        try
        {
            Asn1Sequence toSign;
            byte[] cert, sign;
            string alg;
            ReadSignature(Sub(sesSignature, sesSignatureLenth), out toSign, out cert, out alg, out sign);
            byte[] hash = DerBitString.GetInstance(toSign[3]).GetBytes();
            if (!Org.BouncyCastle.Utilities.Arrays.AreEqual(hash, Sub(orgDataHash, orgDataLenth)))
            {
                return (int)TokenReader.ErrCode.ERR_DATA_INTEGRITY;
            }
            AsymmetricKeyParameter pub = new X509CertificateParser().ReadCertificate(cert).GetPublicKey();
            byte[] tbs = toSign.GetEncoded(Asn1Encodable.Der);
            ISigner signer;
            if (pub is ECPublicKeyParameters)
            {
                signer = new SM2Signer(sign.Length == 64 ? (IDsaEncoding)PlainDsaEncoding.Instance : StandardDsaEncoding.Instance);
            }
            else
            {
                signer = SignerUtilities.GetSigner(alg);
            }
            signer.Init(false, pub);
            signer.BlockUpdate(tbs, 0, tbs.Length);
            return signer.VerifySignature(sign) ? OK : (int)TokenReader.ErrCode.ERR_VERIFYSIGN;
        }
        catch (Exception)
        {
            return (int)TokenReader.ErrCode.ERR_PARSE_DATA;
        }
    }

    public static int ESeal_GetInfoFromSignature(byte[] sesSignature, int sesSignatureLenth, int id, byte[] outData, out int outDataLen)
    {
        outDataLen = 0;
        if (id != INFO_SIGN_CERT)
        {
            return (int)TokenReader.ErrCode.ERR_INFO_NOTFOUND;
        }
        try
        {
            Asn1Sequence toSign;
            byte[] cert, sign;
            string alg;
            ReadSignature(Sub(sesSignature, sesSignatureLenth), out toSign, out cert, out alg, out sign);
            return Put(cert, outData, out outDataLen);
        }
        catch (Exception)
        {
            return (int)TokenReader.ErrCode.ERR_PARSE_DATA;
        }
    }

    /// <summary>Starts the seal hash (SM3, with Z for an SM2 certificate); only the SM3 algorithm id is served.</summary>
    public static int ESeal_CreateHashObj(byte[] cert, int certLen, string puID, int puIDLen)
    {
        try
        {
            hashObj = NewSealHash(Sub(cert, certLen));
            return OK;
        }
        catch (Exception)
        {
            hashObj = null;
            return (int)TokenReader.ErrCode.ERR_INVALID_PARAMS;
        }
    }

    public static int ESeal_HashUpdate(byte[] partData, int partDataLen)
    {
        if (hashObj == null)
        {
            return (int)TokenReader.ErrCode.ERR_HASH;
        }
        hashObj.BlockUpdate(partData, 0, partDataLen);
        return OK;
    }

    public static int ESeal_HashFinal(byte[] outData, out int outDataLen)
    {
        outDataLen = 0;
        if (hashObj == null)
        {
            return (int)TokenReader.ErrCode.ERR_HASH;
        }
        byte[] hash = new byte[hashObj.GetDigestSize()];
        hashObj.DoFinal(hash, 0);
        return Put(hash, outData, out outDataLen);
    }

    public static int ESeal_DestoryHashObj()
    {
        hashObj = null;
        return OK;
    }

    /// <summary>
    /// The raw value of a GM certificate extension: nid 1 is 1.2.156.10197.1.503, 2 is
    /// 1.2.156.10197.1.501, 3 is 1.2.156.10197.1.502.
    /// </summary>
    public static int ESeal_GetCertInfoExt(byte[] inData, int in_len, int nid, byte[] outData, out int out_len)
    {
        out_len = 0;
        string oid = nid == 1 ? "1.2.156.10197.1.503" : nid == 2 ? "1.2.156.10197.1.501" : nid == 3 ? "1.2.156.10197.1.502" : null;
        if (oid == null)
        {
            return (int)TokenReader.ErrCode.ERR_INVALID_PARAMS;
        }
        try
        {
            X509Certificate cert = new X509CertificateParser().ReadCertificate(Sub(inData, in_len));
            Asn1OctetString ext = cert.GetExtensionValue(new DerObjectIdentifier(oid));
            if (ext == null)
            {
                return (int)TokenReader.ErrCode.ERR_INFO_NOTFOUND;
            }
            return Put(ext.GetOctets(), outData, out out_len);
        }
        catch (Exception)
        {
            return (int)TokenReader.ErrCode.ERR_PARSE_DATA;
        }
    }
}
