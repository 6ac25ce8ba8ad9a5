/*
 * Decodes a DER-encoded ASN.1 sequence into an OBVAVANStamp by reading eight elements by position:
 * two strings, two UTC times, a hash, a hash-type string and two integers taken as width and
 * height. Any decoding failure is logged and returns null rather than throwing.
 */
using Org.BouncyCastle.Asn1;
using System;
using System.IO;

namespace CalbeDor
{
    class Asn1StampDecoder
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OBVAVANStamp ReadAsn1Stamp(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            // Stays null unless every element decodes, so callers get null on any failure.
            OBVAVANStamp stamp = null;
            try
            {
                Asn1InputStream stream = new Asn1InputStream(new MemoryStream(data));
                Asn1Object obj = stream.ReadObject();
                Asn1Sequence asn1 = obj as Asn1Sequence;

                // A wrong element type or a non-sequence root makes the cast yield null, so the
                // next member access throws and is caught below.
                DerIA5String derType = asn1[0] as DerIA5String;
                string type = derType.GetString();

                DerUtf8String derName = asn1[1] as DerUtf8String;
                string name = derName.GetString();

                DerUtcTime derTime1 = asn1[2] as DerUtcTime;
                DateTime time1 = derTime1.ToDateTime();

                DerUtcTime derTime2 = asn1[3] as DerUtcTime;
                DateTime time2 = derTime2.ToDateTime();

                DerOctetString derHash = asn1[4] as DerOctetString;
                byte[] hash = derHash.GetOctets();

                DerIA5String derHashType = asn1[5] as DerIA5String;
                // Lowercased, so "SHA256" and "sha256" read the same.
                string strHashType = derHashType.GetString().ToLower();


                DerInteger die1 = asn1[6] as DerInteger;
                float width = die1.Value.IntValue;
                DerInteger die2 = asn1[7] as DerInteger;
                float height = die2.Value.IntValue;

                stamp = new OBVAVANStamp(type, name, width, height, hash, time1, time2);
            }
            catch (Exception ex)
            {
                // Errors are swallowed here.
                SystemLogger.Log("ReadAsn1Stamp", ex);
            }
            return stamp;
        }
    }
}
