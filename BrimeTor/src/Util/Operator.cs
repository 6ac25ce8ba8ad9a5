namespace BrimeTor.Util
{
    /// <summary>
    /// Operation codes of the seal service (sealOperator) and the certificate types kept in
    /// UserInfo.
    /// </summary>
    public class Operator
    {
        public const string CERT_TYPE_RSA = "RSA";
        /// <summary>National (SM2) algorithm certificates.</summary>
        public const string CERT_TYPE_NATIONAL = "SM2";

        public const string UploadLogInfo = "2201";
    }
}
