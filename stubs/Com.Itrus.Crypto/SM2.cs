// Stand-in for the vendor library Com.Itrus.Crypto.SM2 that SM2CertUtil verifies SM2 signatures
// with: the members it calls, over BouncyCastle's SM2. The signature is r||s (64 bytes), the public
// key X||Y (64 bytes). Verify is the standard SM2 check (e = SM3(Z||M), default user id
// "1234567812345678"); Verify_NZT is the same check with no Z (e = SM3(M)).
using System;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;

namespace Com.Itrus.Crypto
{
    public class SM2
    {
        private static readonly SM2 instance = new SM2();
        private readonly ECDomainParameters domain;

        private SM2()
        {
            X9ECParameters p = GMNamedCurves.GetByName("sm2p256v1");
            domain = new ECDomainParameters(p.Curve, p.G, p.N, p.H);
        }

        public static SM2 Instance
        {
            get { return instance; }
        }

        private ECPublicKeyParameters PublicKey(byte[] pub)
        {
            byte[] x = new byte[32];
            byte[] y = new byte[32];
            Array.Copy(pub, pub.Length - 64, x, 0, 32);
            Array.Copy(pub, pub.Length - 32, y, 0, 32);
            ECPoint q = domain.Curve.CreatePoint(new BigInteger(1, x), new BigInteger(1, y));
            return new ECPublicKeyParameters(q, domain);
        }

        public bool Verify(byte[] source, byte[] sign, byte[] pub)
        {
            try
            {
                SM2Signer signer = new SM2Signer(PlainDsaEncoding.Instance);
                signer.Init(false, PublicKey(pub));
                signer.BlockUpdate(source, 0, source.Length);
                return signer.VerifySignature(sign);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Verify_NZT(byte[] source, byte[] sign, byte[] pub)
        {
            try
            {
                if (sign == null || sign.Length != 64)
                {
                    return false;
                }
                ECPublicKeyParameters key = PublicKey(pub);
                BigInteger n = domain.N;
                BigInteger r = new BigInteger(1, sign, 0, 32);
                BigInteger s = new BigInteger(1, sign, 32, 32);
                if (r.SignValue <= 0 || r.CompareTo(n) >= 0 || s.SignValue <= 0 || s.CompareTo(n) >= 0)
                {
                    return false;
                }
                BigInteger t = r.Add(s).Mod(n);
                if (t.SignValue == 0)
                {
                    return false;
                }
                SM3Digest sm3 = new SM3Digest();
                sm3.BlockUpdate(source, 0, source.Length);
                byte[] e = new byte[32];
                sm3.DoFinal(e, 0);
                ECPoint p = ECAlgorithms.SumOfTwoMultiplies(domain.G, s, key.Q, t).Normalize();
                if (p.IsInfinity)
                {
                    return false;
                }
                BigInteger check = new BigInteger(1, e).Add(p.AffineXCoord.ToBigInteger()).Mod(n);
                return check.Equals(r);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
