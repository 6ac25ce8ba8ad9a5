/*
 * Verifies one PKCS#7 signature field of a PDF and records the results in fields that the
 * properties expose. Verify reads the signature through the AcroFields, then checks the signing
 * date and, in "AATL" mode, certificate trust. It then checks either the embedded seal blocks
 * found between the SEAL_D_CTS markers or the signature over the ByteRange data, and on a lock it
 * also checks revisions. Verify and Verify2 share the verified flag, so only the first successful
 * call does the work and later calls return the cached result.
 */
using BrimeTor.Signer;
using BrimeTor.UI.Dialog;
using BrimeTor.Util.Cryptography;
using iTextSharp.text.io;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Esf;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace BrimeTor.Verifier
{
	class PKCS7Verifier : IVerifier
	{
		private AcroFields fields;

		private String fldName;

		private PdfReader pdfReader;

		private String signCertificateName;

		private String reason;

		private String location;

		private DateTime signDate;

		/// <summary>
		/// Set once a verification finishes; both Verify and Verify2 return pkcs7VerifyResult
		/// without rework while it is true.
		/// </summary>
		private Boolean verified;

		private X509Certificate2 certificate;

		private TimeStampToken timestampToken;

		private Boolean pkcs7VerifyResult;

		/// <summary>
		/// The hash flag reported by pk7.Verify; when set but the main check failed, a second
		/// VerifySign_b64 check is tried.
		/// </summary>
		private Boolean verifyHash;

		private Boolean isTrust;

		private String hashMethod;

		private String signMethod;

		private String hashAlgID;

		private String ocsp;

		private String signAlgID;

		private String signTool;

		private String sealFormat;

		/// <summary>
		/// User-facing message; a null value at the end of Verify means no earlier branch chose a
		/// message yet.
		/// </summary>
		private String verifyResultString;

		/// <summary>
		/// Markers that bracket hex-encoded seal blocks inside the /Contents value; GetContentsCts
		/// splits on them.
		/// </summary>
		public static string CONTENTS_CTS_BEGIN = "##SEAL_D_CTS_BEGIN";
		public static string CONTENTS_CTS_END = "##SEAL_D_CTS_END";

        /// <summary>
        /// afield defaults to null, but every verification path reads this.fields, so callers must
        /// supply it before verifying.
        /// </summary>
        public PKCS7Verifier(PdfReader oPdfReader, String fieldname, AcroFields afield = null)
		{
			this.ocsp = "";
			this.fields = afield;
			this.fldName = fieldname;
			this.pdfReader = oPdfReader;
		}

		public Boolean IsXSStamp()
		{
			try
			{
				// Any failure, such as null fields or a missing dictionary, falls to the catch and
				// counts as "not an XS stamp".
				PdfDictionary dict = this.fields.GetSignatureDictionary(this.fldName);
				PdfString contents = dict.GetAsString(new PdfName(PdfSignature3.CONTENTS_CTS_SEALINFO));
				return contents != null;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		private Boolean IsSDStamp()
		{
			try
			{
				PdfDictionary dict = this.fields.GetSignatureDictionary(this.fldName);
				// A missing /SubFilter makes sedType null, its ToString throws, and the catch
				// returns false.
				PdfName sedType = dict.GetAsName(PdfName.SUBFILTER);
				string type = sedType.ToString();
				return type.Equals("/ETSI.SEAL_D_CTS");
			}
			catch (Exception e)
			{
				return false;
			}
		}

		public Boolean Verify2()
		{
			if (this.verified)
			{
				return this.pkcs7VerifyResult;
			}

			// A null pk7 returns before verified is set, so a later call tries again.
			PdfPKCS7 pk7 = this.fields.VerifyPKCS7(fldName);
			if (pk7 == null)
			{
				verifyResultString = "无法验证，签章信息已被修改。";
				return false;
			}
			this.signDate = pk7.SignDate;
			this.signCertificateName = GetSignerName(GetSubjectDNFromSubject(pk7.SigningCertificate.SubjectDN));
			this.reason = pk7.Reason;
			this.location = pk7.Location;
			this.pkcs7VerifyResult = pk7.Verify();
			this.verified = true;
			return this.pkcs7VerifyResult;
		}

		public Boolean Verify()
		{
			if (this.verified)
			{
				return this.pkcs7VerifyResult;
			}

			// Start time for the duration written to the debug log at the end.
			DateTime bzjtime1 = DateTime.Now;
			PdfDictionary dict = this.fields.GetSignatureDictionary(this.fldName);

			PdfPKCS7 pk7 = this.fields.VerifyPKCS7(fldName);
			if (pk7 == null)
			{
				verifyResultString = "无法验证，签章信息已被修改。";
				return false;
			}

			sealFormat = "";

			this.signDate = pk7.SignDate;
			signCertificateName = GetSignerName(GetSubjectDNFromSubject(pk7.SigningCertificate.SubjectDN));

			this.reason = pk7.Reason;
			this.location = pk7.Location;

			byte[] signCert = pk7.SigningCertificate.GetEncoded();
			certificate = new X509Certificate2(signCert);
			isTrust = CertificateUtil.IsTrustCert(certificate);//验证证书可用性
			GetPkcs7Info(pk7, certificate);

			timestampToken = pk7.TimeStampToken;
			// The imprint check runs inside an empty catch, so a failing timestamp never changes
			// the result here.
			if (timestampToken != null)
			{
				try
				{
					byte[] timestampEncoded = timestampToken.GetEncoded();
					pk7.VerifyTimestampImprint();
				}
				catch
				{
				}
			}

			bool hashFlag = false;
			bool signFlag = false;
			// Failures are checked in order and the first one sets the message; the final block
			// keeps it because it is no longer null.
			if (!PDFSigner.CheckSignDate(certificate, signDate))
			{
				pkcs7VerifyResult = false;
				verifyResultString = "签名时文档时间不在证书有效期内。";
			}
			else if (AppPreferences.Instance.VerifyMode.Contains("AATL") && !isTrust)
			{
				pkcs7VerifyResult = false;
				verifyResultString = "证书链不可信。";
			}
			else
			{
				// Seal blocks found in /Contents switch verification to verifyObvavanCts instead
				// of the ByteRange check below.
				List<byte[]> list = GetContentsCts(dict);
				this.pkcs7VerifyResult = false;
				SignaturePermissions permissions = null;
				permissions = new SignaturePermissions(dict, permissions);
				// When form fill-in is not permitted, signing is disabled globally through
				// PDFSigner.IsAllowedSign.
				if (!permissions.FillInAllowed)
				{
					PDFSigner.IsAllowedSign = false;
				}
				if (list.Count == 0)
				{
					byte[] data = null;
					// Only without signed attributes is the raw ByteRange data passed; SD stamps
					// hash it with SHA256 first. Otherwise data stays null.
					if (pk7.IsSigAttrEmpty())//文档hash
					{
						data = GetData(dict);
						if (IsSDStamp())
						{
							data = HashUtil.ComputeHash("SHA256", data);
						}
					}
					this.pkcs7VerifyResult = pk7.Verify(data, ref hashFlag, ref signFlag);
					this.verifyHash = hashFlag;
					if (!this.pkcs7VerifyResult && this.verifyHash)
					{
						this.pkcs7VerifyResult = pk7.VerifySign_b64();
					}
					if (this.pkcs7VerifyResult)
					{
						if (!permissions.FillInAllowed)
						{
							// A locking signature must cover the newest revision: revision 2 of 3
							// total gives false, 3 of 3 gives true.
							int ss = fields.GetRevision(fldName);
							int tr = fields.TotalRevisions;
							pkcs7VerifyResult = ss >= tr;
						}
					}
					// In "Test" mode a failed XS stamp returns true at once, leaving
					// pkcs7VerifyResult false and verified unset.
					if (AppPreferences.Instance.VerifyMode.Contains("Test") && !this.pkcs7VerifyResult && IsXSStamp())
					{
						return true;
					}
				}
				else
				{
					this.pkcs7VerifyResult = pk7.verifyObvavanCts(list);
				}
			}

			DateTime bzjtime2 = DateTime.Now;
			var bjztime = bzjtime2 - bzjtime1;
			SystemLogger.DebugLog("verify time:" + bjztime.ToString());


			this.verified = true;
			if (pkcs7VerifyResult)
			{
				verifyResultString = isTrust ? "签章验证成功。" : "签章验证成功, 但所检验证书是不可信的。";
			}
			else if (verifyResultString == null)
			{
				// signFlag chooses between "signature info was modified" and "document was
				// modified".
				verifyResultString = signFlag ? "验章失败，签章信息已被修改。" : "验章失败，文档已被修改。";
			}

			return pkcs7VerifyResult;
		}

		/// <summary>
		/// Reads every span listed in /ByteRange, joined into one array, straight from the reader's
		/// file. Any error gives null, and the stream is closed in every case.
		/// </summary>
		private byte[] GetData(PdfDictionary dict)
		{

			Stream rg = null;
			try
			{
				PdfArray array = dict.GetAsArray(PdfName.BYTERANGE);
				RandomAccessFileOrArray raf = pdfReader.SafeFile;
				rg = new RASInputStream(new RandomAccessSourceFactory().CreateRanged(raf.CreateSourceView(),
					PdfSignature3.AsLongArray(array)));
				int length = (int)rg.Length;
				byte[] range = new byte[length];
				rg.Read(range, 0, length);
				return range;
			}
			catch
			{
				return null;
			}
			finally
			{
				if (rg != null)
				{
					rg.Close();
					rg = null;
				}
			}
		}

		/// <summary>
		/// Builds a display object from the PKCS#7 data alone; no signature, date or trust check
		/// runs here.
		/// </summary>
		public static VerifySignObject GetVerifyObjByPkcs7(PdfPKCS7 pk7)
		{
			DateTime signDate = pk7.SignDate;
			String signCertificateName = GetSignerName(GetSubjectDNFromSubject(pk7.SigningCertificate.SubjectDN));
			String reason = pk7.Reason;
			String location = pk7.Location;

			TimeStampToken timestampToken = pk7.TimeStampToken;

			VerifySignObject verifyObj = new VerifySignObject(
				pk7.Version, "MC Office", signDate, signCertificateName, false, true,
				reason, location, timestampToken, null);

			return verifyObj;
		}

		/// <summary>
		/// Scans the decoded /Contents text for BEGIN…END pairs and turns the hex between them into
		/// bytes. If a marker is missing, IndexOf gives -1, the length becomes negative and the
		/// loop stops; any span shorter than 20 characters also ends the scan.
		/// </summary>
		private List<byte[]> GetContentsCts(PdfDictionary dict)
		{
			PdfString signValue = dict.GetAsString(PdfName.CONTENTS);
			var value = signValue.GetOriginalBytes();
			var v1 = StringUtil.ByteToStringUnicode(value);
			var begin = StringUtil.ByteToStringUnicode(Encoding.Default.GetBytes(CONTENTS_CTS_BEGIN));
			var end = StringUtil.ByteToStringUnicode(Encoding.Default.GetBytes(CONTENTS_CTS_END));
			var nextIndex = 0;
			List<byte[]> list = new List<byte[]>();

			while (nextIndex < v1.Length)
			{
				var beginIndex = v1.IndexOf(begin, nextIndex) + begin.Length;
				var endIndex = v1.IndexOf(end, nextIndex);
				var signLength = endIndex - beginIndex;
				if (signLength < 20)
				{
					break;
				}
				var signStr = v1.Substring(beginIndex, signLength);
				var bytes = StringUtil.HexStringToByte(signStr);
				list.Add(bytes);
				// Resume after this END marker so the next search finds the following pair.
				nextIndex = endIndex + end.Length;
			}
			return list;

		}

		/// <summary>
		/// Plain first-match byte search: searching {1,2,3,2,3} for {2,3} returns 1. Null, empty or
		/// too-long inputs return -1.
		/// </summary>
		private int IndexOf(byte[] outerArray, byte[] smallerArray)
		{
			if (outerArray == null || smallerArray == null ||
				outerArray.Length == 0 || smallerArray.Length == 0 || outerArray.Length < smallerArray.Length)
				return -1;

			for (int i = 0; i < outerArray.Length - smallerArray.Length + 1; i++)
			{
				if (outerArray[i] == smallerArray[0])
				{
					int next = 1; //Because we already know the first one is a match
					for (; next < smallerArray.Length; next++)
						if (outerArray[i + next] != smallerArray[next]) break;

					if (next == smallerArray.Length)
						return i;//Found   
				}
			}
			return -1; //Not found   
		}

		/// <summary>
		/// The signer's name from its subject: the CN, else the O, else the serial number, else "User".
		/// </summary>
		private static string GetSignerName(Dictionary<string, string> subject)
		{
			if (subject.ContainsKey(PdfPKCS7.Signerutilities_CN))
			{
				return subject[PdfPKCS7.Signerutilities_CN];
			}
			else if (subject.ContainsKey(PdfPKCS7.Signerutilities_O))
			{
				return subject[PdfPKCS7.Signerutilities_O];
			}
			else if (subject.ContainsKey(PdfPKCS7.Signerutilities_SERIALNUMBER))
			{
				return subject[PdfPKCS7.Signerutilities_SERIALNUMBER];
			}
			else return "User";
		}

		/// <summary>
		/// Splits the subject on ',' and then '=', so "CN=Test,O=Org" gives {CN: Test, O: Org}. The
		/// first value for a repeated key is kept. A part without '=' throws, and the catch returns
		/// whatever was collected so far.
		/// </summary>
		public static Dictionary<String, String> GetSubjectDNFromSubject(X509Name val)
		{
			Dictionary<String, String> dn = new Dictionary<string, string>();

			try
			{
				String[] namelist = val.ToString().Split(',');
				for (int n = 0; n < namelist.Length; n++)
				{
					var a_dn = namelist[n].Split('=')[0];
					var a_value = namelist[n].Split('=')[1];
					if (!dn.ContainsKey(a_dn))
					{
						dn.Add(a_dn, a_value);
					}
				}
			}
			catch
			{
				//do nothing;
			}

			return dn;
		}

		private void GetPkcs7Info(PdfPKCS7 pk, X509Certificate2 certificate)
		{
			try
			{
				// Field-name substrings are tested in this order, so a name holding both "CNCA"
				// and "_XSSTAMP" gets the CTS tool; all remaining names fall to SEAL_C_CTS.
				if (fldName.Contains("OBVAVAN") || fldName.Contains("WJCA") || fldName.Contains("FJCAA") || fldName.Contains("CNCA"))
				{
					signTool = "/ETSI._SEAL/CTS";
				}
				else if (fldName.Contains("_XSSTAMP"))
				{
					signTool = "/ETSI.XSSTAMP";
				}
				else if (fldName.StartsWith("SD_SEAL"))
				{
					signTool = "/ETSI.SEAL_D_CTS";
				}
				else
				{
					signTool = "/ETSI.SEAL_C_CTS";
				}


				hashMethod = pk.GetHashAlgorithm();
				signMethod = pk.GetEncryptionAlgorithm();
				hashAlgID = pk.DigestAlgorithmOid;
				signAlgID = pk.DigestEncryptionAlgorithmOid;
				// The OCSP URL comes from the certificate's own extension first, with a lookup on
				// the .NET certificate as fallback. An exception anywhere leaves the later fields
				// unset.
				ocsp = iTextSharp.text.pdf.security.CertificateUtil.GetOCSPURL(pk.SigningCertificate);
				if (string.IsNullOrEmpty(ocsp))
				{
					ocsp = CertificateUtil.GetOcspByCert(certificate);
				}
			}
			catch
			{

			}
		}


		public string SigncertificateName
		{
			get { return signCertificateName; }
			set { signCertificateName = value; }
		}

		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		public string Location
		{
			get { return location; }
			set { location = value; }
		}

		public DateTime SignDate
		{
			get { return signDate; }
			set { signDate = value; }
		}

		public bool Verified
		{
			get { return verified; }
			set { verified = value; }
		}

		public X509Certificate2 SignCert
		{
			get { return certificate; }
			set { certificate = value; }
		}

		public TimeStampToken TimeStamp
		{
			get { return timestampToken; }
			set { timestampToken = value; }
		}

		public bool VerifyResult
		{
			get { return pkcs7VerifyResult; }
			set { pkcs7VerifyResult = value; }
		}

		/// <summary>
		/// Read-only; set only by the non-seal branch of Verify.
		/// </summary>
		public bool VerifyHash
		{
			get { return verifyHash; }
		}

		public String HashMethod
		{
			get { return hashMethod; }
			set { hashMethod = value; }
		}

		public String SignMethod
		{
			get { return signMethod; }
			set { signMethod = value; }
		}

		public String SignTool
		{
			get { return signTool; }
			set { signTool = value; }
		}

		public String HashAlgID
		{
			get { return hashAlgID; }
			set { hashAlgID = value; }
		}

		public String SignAlgID
		{
			get { return signAlgID; }
			set { signAlgID = value; }
		}

		public String Ocsp
		{
			get { return ocsp; }
			set { ocsp = value; }
		}

		public string VerifyResultString
		{
			get { return this.verifyResultString; }
		}

		public Boolean IsTrust
		{
			get { return isTrust; }
		}

		/// <summary>
		/// Verify sets this to an empty string; it stays null before verification.
		/// </summary>
		public string SealFormat
		{
			get { return sealFormat; }
		}

		public SealInfoDo SealInfo
		{
			// Always null in this verifier.
			get { return null; }
		}
	}
}
