/*
 * Plain record pairing certificate and seal IDs with seal size and index.
 */
namespace BrimeTor.Util
{
    public class SealNode
    {
        public string CertID;
        public string SealID;
        public int SealWidth;
        public int SealHeight;
        public int SealIndex;
    }
}
