using System.Runtime.CompilerServices;
using e5d1OZESgxkHKTAiuF;

namespace BrimeTor.UI.Dialog
{
	/// <summary>
	/// Plain holder for one stamp file's data. Its fields are public and start null until a caller
	/// sets them.
	/// </summary>
	public class FileStamp
	{
	    [MethodImpl(MethodImplOptions.NoInlining)]
		public FileStamp()
		{eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();}

		public string TrustID;
		public string Name;
		public string Path;
	}

	/// <summary>
	/// Settings holder with public fields and no checks, so strings start null, numbers at zero and
	/// flags false until assigned.
	/// </summary>
	public class AppPrefs
	{
	    [MethodImpl(MethodImplOptions.NoInlining)]
		public AppPrefs()
		{eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();}

		public string ServerAuthURL;
		public string CloudServerURL;
		public string EnterpriseStampURL;
		public string EventSignURL;
		public string ScanSignURL;
		public string CertChainURL;
		public string UserButton;
		
		public string TsaURL;
		public string TsaUser;
		public string TsaPasswd;
		public string TsaHash;
		/// <summary>
		/// This flag is stored apart from TsaURL, and nothing here keeps the two consistent.
		/// </summary>
		public bool IsTsa;

		public string AppID;
		public string StampType;
		public string FontInfo;
		public bool IsFixedSign;
		public string EventType;
		public string ExtraInfo;
		public bool IsStampEncrypt;
		public bool UseAlphaStamp;
		/// <summary>
		/// No range is enforced here.
		/// </summary>
		public float AlphaStamp;
		public float FileSize;
		public string CertType;
		public string Title;

		public string ExtraStamp;
		public string SealFormat;
		
		public int CrlMode;
		public string VerifyMode;

		public int TLS;
		public int FilePageNum;

		public bool UseCookie;
		public string UserType;

		public string WaterMaskText;
		public string QRCodeText;
		public string QRCodeLocation;
		
		public bool Acro6Layers;

		public string LoginModeV4;
		public string StampMenuV4;

		public int LoginCheck;

		/// <summary>File of the application key RSASigner signs cloud requests with (RSAKeyValue XML, test data); empty: the key built in.</summary>
		public string AppKeyFile;

		/// <summary>
		/// UI texts by name (SELECT_FILE_TITLE: title of the open-file dialog). They are not kept in the
		/// settings file.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public System.Collections.Generic.Dictionary<string, string> Configuration =
			new System.Collections.Generic.Dictionary<string, string> { { "SELECT_FILE_TITLE", "打开PDF文档" } };
	}
}
