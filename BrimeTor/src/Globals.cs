/// <summary>
/// Names of the certificate configuration file and of certificate signature algorithms.
/// </summary>
public static class Globals
{
    /// <summary>
    /// Part of the name of the certificate configuration file; files carrying it are not
    /// certificates.
    /// </summary>
    public const string OBVAVAN_CONF = "OBVAVANConfig";

    /// <summary>
    /// The certificate configuration file under AppPreferences.CommonApplicationDir.
    /// </summary>
    public const string OBVAVAN_CONFIG = @"\" + OBVAVAN_CONF + ".xml";

    /// <summary>
    /// Suffix removed from a certificate user id.
    /// </summary>
    public const string SUFFIX_ID = "_ID";

    public const string SIGN_RSA_SHA1 = "RSA-SHA1";

    public const string SIGN_RSA_SHA1_1 = "RSA-SHA1";

    public const string SIGN_SM_SM3_SM2 = "SM3-SM2";
}
