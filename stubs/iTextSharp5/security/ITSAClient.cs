// Stands in for iTextSharp 5's iTextSharp.text.pdf.security.ITSAClient (the port only has the 4.x
// ITsaClient with another shape): an RFC 3161 time-stamp client.
using Org.BouncyCastle.Crypto;

namespace iTextSharp.text.pdf.security
{
    public interface ITSAClient
    {
        // The digest the imprint sent to GetTimeStampToken must be made with.
        IDigest GetMessageDigest();

        // The encoded time-stamp token (a CMS ContentInfo) over imprint.
        byte[] GetTimeStampToken(byte[] imprint);
    }
}
