using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using BrimeTor.Common;
using BrimeTor.Signer;
using BrimeTor.Token.TelsaNix;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using BrimeTor.Verifier;
using iTextSharp.text;
using iTextSharp.text.exceptions;
using iTextSharp.text.io;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using iTextSharp.text.pdf.security;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;
using Font = System.Drawing.Font;

/// <summary>
/// itextsharp类帮助类
/// </summary>
public class iTextSharpUtil
{

    #region PDF数据读取

    /// <summary>
    /// 创建一个iTextSharp的Reader
    /// </summary>
    /// <param name="filename">文件名</param>
    /// <returns>返回已经把密码绑定的Reader</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static PdfReader GetReader(string filename, string password)
    {
        // PDFSigner.CreatePDFReader builds the reader and applies the password. The caller owns
        // the returned reader and closes it; GetVerifySignObjectFromPDF, for example, does so in
        // its finally block.
        return PDFSigner.CreatePDFReader(filename, password);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static PdfReader GetReader(byte[] data, string password)
    {
        // In-memory counterpart of the path overload. AddAttachments also calls it with a null
        // password to reopen its own first-pass output.
        return PDFSigner.CreatePDFReader(data, password);
    }

    /// <summary>
    /// 得到Adobe阅读器的支持路径
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetAdobeReaderPath()

    {
        // A missing Adobe or Acrobat Reader key makes OpenSubKey return null and the chain throw,
        // which the catch turns into an empty path.
        Microsoft.Win32.RegistryKey key;
        // Starting from an empty string means every path that finds no usable install, including
        // the swallowed exception, returns "" rather than null.
        string value = string.Empty;
        try
        {
            // 检索 adobe 阅读器的注册表信息
            key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", false).OpenSubKey("Adobe", false).OpenSubKey("Acrobat Reader", false);
            // When the "Acrobat Reader" key exists but has no version subkeys, value is still
            // empty and that empty string is returned without any file check.
            if (key != null)   // 说明注册表中有支持
            {
                string[] strKey = key.GetSubKeyNames();

                // The last name in the array returned by GetSubKeyNames is taken as the version to
                // use.
                if (strKey != null && strKey.Length > 0)
                {
                    // 得到最大的版本号
                    value = key.OpenSubKey(strKey[strKey.Length - 1]).OpenSubKey("InstallPath").GetValue("") as string;
                    // The relative executable path is appended exactly as written, with no
                    // separator inserted. For example, an InstallPath of "C:\R\" gives
                    // "C:\R\Reader/AcroRd32.exe". A null InstallPath gives just
                    // "Reader/AcroRd32.exe", which the File.Exists check below then rejects.
                    value += "Reader/AcroRd32.exe";
                    key.Close();

                    // 验证下是否有这个文件
                    if (!File.Exists(value))
                    {
                        return string.Empty;
                    }
                }
                // Reached either after the file check passes or when no version subkey exists.
                return value;
            }
        }
        catch
        { }
        return value;
    }

    /// <summary>
    /// 取得文档页数
    /// </summary>
    /// <param name="filepath">文档路径名</param>
    /// <param name="userPassword">密码</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetPDFPageCount(string filepath, string userPassword = "")
    {
        int PageCount = 0;
        // The reader is declared outside the try so that the try block can assign it in either
        // password branch.
        PdfReader Reader = null;
        try
        {
            DateTime dt1 = DateTime.Now;
            // The password is turned into bytes with ASCIIEncoding, so any non-ASCII character
            // becomes '?'. An empty or null password opens the file without one.
            if (!string.IsNullOrEmpty(userPassword))
            {
                System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
                Reader = new PdfReader(filepath, Encoding.GetBytes(userPassword));
            }
            else
                Reader = new PdfReader(filepath);

            // The count is read before Close, because the reader cannot be queried after it is
            // closed.
            PageCount = Reader.NumberOfPages;
            Reader.Close();
        }
        catch
        {
            // Every failure, including a wrong password or a missing file, is reported as 3001.
            throw new LocalException(3001);
        }
        return PageCount;
    }

    /// <summary>
    /// Same steps as the path overload, but the PDF is parsed from the byte array. Any parse or
    /// password failure is again turned into LocalException 3001.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetPDFPageCount(byte[] data, string filepath, string userPassword = "")
    {
        int PageCount = 0;
        PdfReader Reader = null;
        try
        {
            DateTime dt1 = DateTime.Now;
            if (!string.IsNullOrEmpty(userPassword))
            {
                System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
                Reader = new PdfReader(data, Encoding.GetBytes(userPassword));
            }
            else
                Reader = new PdfReader(data);

            PageCount = Reader.NumberOfPages;
            Reader.Close();
        }
        catch (Exception ex)
        {
            throw new LocalException(3001);
        }
        return PageCount;
    }

    /// <summary>
    /// 得到pdf文档的页面高度
    /// 采用CropBox和Rotate
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Size GetPDFPageSize(string filepath, int pageNumber, string userPassword)
    {
        // Despite its name, MediaBox holds the result in whole points as a System.Drawing.Size. It
        // stays 0x0 when the page number is out of range.
        Size MediaBox = new Size();
        PdfReader pdfReader = null;
        // Unlike GetPDFPageCount, there is no try/catch here. A wrong password or an unreadable
        // file throws iTextSharp's own exception to the caller, and the reader is not reached for
        // Close.
        if (!string.IsNullOrEmpty(userPassword))
        {
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            pdfReader = new PdfReader(filepath, Encoding.GetBytes(userPassword));
        }
        else
            pdfReader = new PdfReader(filepath);

        int nCountPage = pdfReader.NumberOfPages;
        // A page number outside 1..NumberOfPages returns an empty Size of 0x0 rather than
        // throwing.
        if ((pageNumber >= 1) & (pageNumber <= nCountPage))
        {
            // The rotated page size supplies both the Rotation used to turn the crop box and the
            // fallback size when no crop box is set.
            Rectangle pageSize = pdfReader.GetPageSizeWithRotation(pageNumber);
            // GetBoxSize can return null for the "crop" box, and that case is handled by the
            // fallback branch below.
            Rectangle cropBoxSize = pdfReader.GetBoxSize(pageNumber, "crop");
            if (cropBoxSize != null)
            {
                // Rotates the crop box once per 90 degrees of page rotation, so an odd count swaps
                // width and height. For example, Rotate 270 gives three turns and a 595x842 box
                // becomes 842x595, which matches GetPageSizeWithRotation.
                for (int rt = pageSize.Rotation; rt > 0; rt -= 90)
                {
                    cropBoxSize = cropBoxSize.Rotate();
                }

                // Floor truncates the point size, so 595.92 becomes 595.
                MediaBox.Height = (int)Math.Floor(cropBoxSize.Height);
                MediaBox.Width = (int)Math.Floor(cropBoxSize.Width);
            }
            else
            {
                // The fallback needs no rotation loop, because GetPageSizeWithRotation already
                // swaps width and height for 90 and 270 degrees.
                MediaBox.Height = (int)Math.Floor(pageSize.Height);
                MediaBox.Width = (int)Math.Floor(pageSize.Width);
            }
        }
        // Closed only on the normal path, after the size has been copied out.
        pdfReader.Close();
        return MediaBox;
    }

    /// <summary>
    /// Same computation as the path overload, on a reader the caller already holds. The reader is
    /// not closed here, so it stays usable for later calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Size GetPDFPageSize(PdfReader oPdfReader, int pageNumber)
    {
        Size MediaBox = new Size();

        int nCountPage = oPdfReader.NumberOfPages;
        if ((pageNumber >= 1) & (pageNumber <= nCountPage))
        {
            Rectangle pageSize = oPdfReader.GetPageSizeWithRotation(pageNumber);
            Rectangle cropBoxSize = oPdfReader.GetBoxSize(pageNumber, "crop");
            if (cropBoxSize != null)
            {
                for (int rt = pageSize.Rotation; rt > 0; rt -= 90)
                {
                    cropBoxSize = cropBoxSize.Rotate();
                }

                MediaBox.Height = (int)Math.Floor(cropBoxSize.Height);
                MediaBox.Width = (int)Math.Floor(cropBoxSize.Width);
            }
            else
            {
                MediaBox.Height = (int)Math.Floor(pageSize.Height);
                MediaBox.Width = (int)Math.Floor(pageSize.Width);
            }
        }
        return MediaBox;
    }

    /// <summary>
    /// 得到pdf文档的页面高度
    /// 采用CropBox和Rotate
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Size GetPDFPageSize(byte[] data, string filepath, int pageNumber, string userPassword)
    {
        // Byte-array version of the path overload. It rotates the crop box the same way and closes
        // its own reader at the end.
        Size MediaBox = new Size();
        PdfReader pdfReader = null;
        if (!string.IsNullOrEmpty(userPassword))
        {
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            pdfReader = new PdfReader(data, Encoding.GetBytes(userPassword));
        }
        else
            pdfReader = new PdfReader(data);

        int nCountPage = pdfReader.NumberOfPages;
        if ((pageNumber >= 1) & (pageNumber <= nCountPage))
        {
            Rectangle pageSize = pdfReader.GetPageSizeWithRotation(pageNumber);
            Rectangle cropBoxSize = pdfReader.GetBoxSize(pageNumber, "crop");
            if (cropBoxSize != null)
            {
                for (int rt = pageSize.Rotation; rt > 0; rt -= 90)
                {
                    cropBoxSize = cropBoxSize.Rotate();
                }

                MediaBox.Height = (int)Math.Floor(cropBoxSize.Height);
                MediaBox.Width = (int)Math.Floor(cropBoxSize.Width);
            }
            else
            {
                MediaBox.Height = (int)Math.Floor(pageSize.Height);
                MediaBox.Width = (int)Math.Floor(pageSize.Width);
            }
        }
        pdfReader.Close();
        return MediaBox;
    }

    /// <summary>
    /// 得到pdf文档各页面的尺寸
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<Size> GetPDFPageSizes(string filepath, string userPassword)
    {
        // The list has one entry per page in page order, so index 0 holds page 1.
        List<Size> pageSizesList = new List<Size>();

        PdfReader pdfReader = null;
        if (!string.IsNullOrEmpty(userPassword))
        {
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            pdfReader = new PdfReader(filepath, Encoding.GetBytes(userPassword));
        }
        else
            pdfReader = new PdfReader(filepath);

        int nCountPage = pdfReader.NumberOfPages;
        // Page numbers in iTextSharp start at 1, so the loop runs from 1 through NumberOfPages
        // inclusive.
        for (int i = 1; i <= nCountPage; i ++)                
        {
            Size item = new Size();
            // Uses the plain page size, ignoring both rotation and the crop box, so results can
            // differ from GetPDFPageSize for the same page.
            Rectangle pageSize = pdfReader.GetPageSize(i);
            // Floor drops fractional points, e.g. 841.89 becomes 841. Width and height are not
            // swapped for rotated pages.
            item.Height = (int)Math.Floor(pageSize.Height);
            item.Width = (int)Math.Floor(pageSize.Width);
            pageSizesList.Add(item);
        }
        pdfReader.Close();
        return pageSizesList;
    }

    /// <summary>
    /// 得到pdf文档各页面的尺寸
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<Size> GetPDFPageSizes(byte[] data, string filepath, string userPassword)
    {
        // Byte-array version of GetPDFPageSizes, with the same unrotated, uncropped sizes per
        // page.
        List<Size> pageSizesList = new List<Size>();

        PdfReader pdfReader = null;
        if (!string.IsNullOrEmpty(userPassword))
        {
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            pdfReader = new PdfReader(data, Encoding.GetBytes(userPassword));
        }
        else
            pdfReader = new PdfReader(data);

        int nCountPage = pdfReader.NumberOfPages;
        for (int i = 1; i <= nCountPage; i ++)                
        {
            Size item = new Size();
            Rectangle pageSize = pdfReader.GetPageSize(i);
            item.Height = (int)Math.Floor(pageSize.Height);
            item.Width = (int)Math.Floor(pageSize.Width);
            pageSizesList.Add(item);
        }
        pdfReader.Close();
        return pageSizesList;
    }

    /// <summary>
    /// 从PDF中取得所有签章信息
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<VerifySignObject> GetVerifySignObjectFromPDF(string FileName, string userPassword)
    {
        // The reader is created before the try, so an open or password failure throws to the
        // caller instead of returning null, and the finally block does not run for it.
        PdfReader reader = GetReader(FileName, userPassword);
        try
        {
            List<VerifySignObject> objList = new List<VerifySignObject>();
            int numPages = reader.NumberOfPages;
            List<string> names = new List<string>();
            AcroFields af = reader.AcroFields;
            // The list holds every signature field name that AcroFields reports, and one
            // VerifySignObject is built per name.
            names = af.GetSignatureNames().ToList();
            for (int k = 0; k < names.Count; ++k)
            {
                DateTime dt1 = DateTime.Now;
                string name = names[k].ToString();
                // GetRevision gives the signature's revision number, which later becomes
                // VerifySignObject.Revision and drives the revision helpers in this class.
                int RevisionNo = af.GetRevision(name);
                PdfDictionary dic = af.GetSignatureDictionary(name);
                // The SubFilter name selects the verifier. A signature dictionary without
                // SubFilter makes ToString throw, and the outer catch then returns null for the
                // whole document.
                PdfName subfilter = dic.GetAsName(PdfName.SUBFILTER);
                string sub = subfilter.ToString();
                // The verifier gets the shared reader and AcroFields, so it reads the signature
                // from the same open document.
                IVerifier verifier = VerifierFactory.NewInstance(sub, reader, name, af);
                string sErrMsg = "";
                bool ef = false;
                // A verifier that throws counts as failed, but its result properties are still
                // read below.
                try
                {
                    // ef is true when verification fails. The negation turns Verify's success flag
                    // into that failure flag.
                    ef = !verifier.Verify();
                }
                catch (Exception ee)
                {
                    ef = true;
                }
                // These properties are read even when Verify threw, so they hold whatever the
                // verifier had set before the failure.
                sErrMsg = verifier.VerifyResultString;
                DateTime myDate = verifier.SignDate;
                string issue = verifier.SigncertificateName;
                string reason = verifier.Reason;
                string location = verifier.Location;

                bool IsTrust = verifier.IsTrust;

                // A non-empty verification message replaces the signer's reason in the displayed
                // object.
                reason = (sErrMsg == string.Empty) ? reason : sErrMsg;

                // This constructor receives the verifier's TimeStamp and SignCert directly. The
                // _Ep variant instead passes a timestamp certificate it extracts itself.
                VerifySignObject osRes = new VerifySignObject(RevisionNo, name, myDate, issue, ef, IsTrust, reason, location, verifier.TimeStamp, verifier.SignCert);

                // The verifier itself is handed over so the object can copy further signature
                // details from it.
                osRes.SetSignInfo(verifier);
                objList.Add(osRes);
            }
            // A PDF without signatures yields an empty list, which differs from the null returned
            // on failure.
            return objList;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("加载签章信息出错", ee);
            // Any failure returns null, not an empty list, so callers must test for null.
            return null;
        }
        finally
        {
            // The reader is closed on every path, including a normal return.
            reader.Close();
            reader = null;
        }

    }

    /// <summary>
    /// Byte-array version of GetVerifySignObjectFromPDF. It uses the same per-signature steps and
    /// the same null-on-failure and close-in-finally rules.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<VerifySignObject> GetVerifySignObjectFromPDF(byte[] data, string userPassword)
    {
        PdfReader reader = GetReader(data, userPassword);
        try
        {
            List<VerifySignObject> objList = new List<VerifySignObject>();
            int numPages = reader.NumberOfPages;
            List<string> names = new List<string>();
            AcroFields af = reader.AcroFields;
            names = af.GetSignatureNames().ToList();
            for (int k = 0; k < names.Count; ++k)
            {
                DateTime dt1 = DateTime.Now;
                string name = names[k].ToString();
                int RevisionNo = af.GetRevision(name);
                PdfDictionary dic = af.GetSignatureDictionary(name);
                PdfName subfilter = dic.GetAsName(PdfName.SUBFILTER);
                string sub = subfilter.ToString();
                IVerifier verifier = VerifierFactory.NewInstance(sub, reader, name, af);
                string sErrMsg = "";
                bool ef = false;
                try
                {
                    ef = !verifier.Verify();
                }
                catch (Exception ee)
                {
                    ef = true;
                }
                sErrMsg = verifier.VerifyResultString;
                DateTime myDate = verifier.SignDate;
                string issue = verifier.SigncertificateName;
                string reason = verifier.Reason;
                string location = verifier.Location;

                bool IsTrust = verifier.IsTrust;

                reason = (sErrMsg == string.Empty) ? reason : sErrMsg;

                VerifySignObject osRes = new VerifySignObject(RevisionNo, name, myDate, issue, ef, IsTrust, reason, location, verifier.TimeStamp, verifier.SignCert);

                osRes.SetSignInfo(verifier);
                objList.Add(osRes);
            }
            return objList;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("加载签章信息出错", ee);
            return null;
        }
        finally
        {
            reader.Close();
            reader = null;
        }
    }

    /// <summary>
    /// Builds objects for the signatures listed in DicSignatureInfo rather than for every field in
    /// the PDF. The caller's reader is used and left open.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<VerifySignObject> GetVerifySignObjectFromPDF_Ep(PdfReader oPdfReader, Dictionary<string, string> DicSignatureInfo)
    {
        // Entries that fail are skipped, so the list may be shorter than the dictionary and is
        // empty when every entry fails.
        List<VerifySignObject> objList = new List<VerifySignObject>();

        AcroFields af = null;
        // With a null reader, af stays null, every entry below throws and is skipped, and the
        // result is an empty list.
        if (oPdfReader != null)
        {
            af = oPdfReader.AcroFields;
        }

        // An entry that fails in any way is silently left out of the result.
        foreach (KeyValuePair<string, string> kp in DicSignatureInfo)
        {
            try
            {
                // Each value holds one or more field names joined by "$" (StampReader writes "$A$B$").
                // Only the first name is looked up in the PDF, and every name gets an object with
                // that field's revision and verification result. For example, "$A$B$" yields two
                // objects, both carrying A's revision.
                string[] delimiter = { "$" };
                // A value that is empty or holds only "$" splits to an empty array, so
                // signNames[0] throws and that entry is dropped by the outer catch.
                string[] signNames = kp.Value.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                string sigName = signNames[0];
                int revision = af.GetRevision(sigName);
                PdfDictionary dic = af.GetSignatureDictionary(sigName);
                PdfName subfilter = dic.GetAsName(PdfName.SUBFILTER);
                string subFilter = subfilter.ToString();
                // Only the first split name is verified, and its verifier result is shared by
                // every name from the same entry.
                IVerifier verifier = VerifierFactory.NewInstance(subFilter, oPdfReader, sigName, af);
                string sErrMsg = "";
                bool ef = false;
                try
                {
                    ef = !verifier.Verify();
                }
                catch (Exception ee)
                {
                    String ss = ee.Message;
                    ef = true;
                }
                sErrMsg = verifier.VerifyResultString;
                DateTime myDate = verifier.SignDate;
                string issue = verifier.SigncertificateName;
                string reason = verifier.Reason;
                string location = verifier.Location;

                bool IsTrust = verifier.IsTrust;

                // An empty algorithm name is filled with a fixed label before the objects are
                // built.
                if (null != verifier.SignCert && string.IsNullOrEmpty(verifier.SignCert.SignatureAlgorithm.FriendlyName))
                {
                    verifier.SignCert.SignatureAlgorithm.FriendlyName = "SHA256withRSA";
                }

                reason = (sErrMsg == string.Empty) ? reason : sErrMsg;

                // Each name from the split becomes its own object. FieldName differs per object,
                // while revision and verification data are shared.
                for (int i = 0; i < signNames.Length; i++)
                {
                    // The timestamp certificate is decoded again for every name in the entry and
                    // comes out the same each time.
                    X509Certificate2 tsCert = null;
                    if (null != verifier.TimeStamp)
                    {
                        // GetEncoded yields the DER timestamp token, which is a CMS SignedData
                        // structure that SignedCms can decode.
                        byte[] bSign = verifier.TimeStamp.GetEncoded();
                        System.Security.Cryptography.Pkcs.SignedCms signedCms = new System.Security.Cryptography.Pkcs.SignedCms();
                        // The timestamp certificate is the first certificate in the timestamp
                        // token's CMS bag. When the bag is empty it stays null.
                        signedCms.Decode(bSign);
                        if (signedCms.Certificates.Count > 0)
                        {
                            tsCert = signedCms.Certificates[0];
                        }
                    }

                    // This constructor takes both the timestamp token and its first certificate,
                    // in addition to the signer's certificate.
                    VerifySignObject osRes = new VerifySignObject(revision, signNames[i], myDate, issue, ef, IsTrust, reason, location, verifier.TimeStamp, tsCert, verifier.SignCert);

                    osRes.SetSignInfo(verifier);
                    objList.Add(osRes);
                }
            }
            catch
            {
            }
        }
        // Sorts by revision in ascending order. List.Sort is not stable, so names split from one
        // entry, which share a revision, may change their relative order.
        objList.Sort((VerifySignObject a, VerifySignObject b) =>
        {
            // The comparator orders by revision only. For example, revisions 3, 1, 2 come out as
            // 1, 2, 3.
            if (a.Revision > b.Revision)
            {
                return 1;
            }
            else if (a.Revision < b.Revision)
            {
                return -1;
            }
            return 0;
        });
        return objList;
    }

    /// <summary>
    /// 提取PDF中的附件到本地
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ExtractAttachments(PdfReader reader, string FileName)
    {
        // Returns the decoded bytes of the embedded file whose display name equals FileName, or
        // null when none matches or the catalog cannot be read.
        byte[] buf = null;
        try
        {
            // A document without a Names or EmbeddedFiles entry throws here, and the catch turns
            // that into null.
            PdfDictionary p = reader.Catalog;
            PdfDictionary Namesp = p.GetAsDict(PdfName.NAMES);
            PdfDictionary dic = Namesp.GetAsDict(PdfName.EMBEDDEDFILES);
            // Only the top-level Names array of the EmbeddedFiles tree is read. A tree held in
            // Kids nodes has no such array here, so array.Size throws and the result is null.
            PdfArray array = dic.GetAsArray(PdfName.NAMES);
            // The name-tree array alternates name strings and file specifications. GetAsDict
            // returns null for the strings, so only the specifications are examined.
            for (int i = 0; i < array.Size; i++)
            {
                PdfDictionary pdfDic = array.GetAsDict(i);
                if (pdfDic != null)
                {
                    // EF is the file specification's embedded-file dictionary, and its F entry
                    // refers to the stream that holds the attachment's data.
                    PdfDictionary EF = pdfDic.GetAsDict(PdfName.EF);
                    PdfName F = PdfName.F;
                    string realName = "";
                    // The UF (Unicode) name is preferred. Otherwise F is decoded with the system
                    // ANSI code page.
                    if (pdfDic.GetAsString(PdfName.UF) != null)
                        realName = pdfDic.GetAsString(PdfName.UF).ToUnicodeString();
                    else
                    {
                        realName = Encoding.Default.GetString(pdfDic.GetAsString(PdfName.F).GetBytes());//修改中文乱码问题
                    }
                    // The comparison is exact and case-sensitive. The loop does not stop, so when
                    // names repeat, the last match wins.
                    if (realName == FileName)
                    {
                        // GetStreamBytes applies the stream's filters, so the buffer holds the
                        // decoded file content rather than the compressed stream data.
                        PRStream prs = (PRStream)PdfReader.GetPdfObject(EF.GetAsIndirectObject(F));
                        buf = PdfReader.GetStreamBytes(prs);
                    }
                }
            }
        }
        catch
        {
            buf = null;
        }
        // Null means no match or a read failure; an empty array would mean a matching but empty
        // attachment.
        return buf;
    }

    /// <summary>
    /// 提取PDF中的附件到本地
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ExtractAttachments(string PdfFileName, string Password, string FileName)
    {
        // The path and password arguments are not used. The attachment is read from the document
        // currently open in PDFSigner.pdfReader.
        byte[] buf = ExtractAttachments(PDFSigner.pdfReader, FileName);
        return buf;
    }

    /// <summary>
    /// 提取PDF中的附件到本地
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ExtractAttachments(byte[] data, string PdfFileName, string Password, string FileName)
    {

        // As in the overload above, only FileName is used and the data comes from
        // PDFSigner.pdfReader.
        byte[] buf = ExtractAttachments(PDFSigner.pdfReader, FileName);
        return buf;
    }

    /// <summary>
    /// 向PDF中增加附件
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AddAttachments(string PdfFileName, string Password, string NewPdfFilename, string[] FileNames)
    {
        // retVal stays true unless the catch runs. NewPdfFilename is written only on success.
        bool retVal = true;
        try
        {
            PdfReader reader = GetReader(PdfFileName, Password);
            MemoryStream memoryStream = new MemoryStream();
            // The char argument is the PDF header version passed to PdfStamper for the first pass.
            PdfStamper pdfStamper = new PdfStamper(reader, memoryStream, '9');

            for (int i = 0; i < FileNames.Length; i++)
            {
                FileInfo file = new FileInfo(FileNames[i]);
                // FileEmbedded reads the file from disk by its full path. A missing or unreadable
                // file throws, which ends the whole call with false and writes nothing.
                PdfFileSpecification fileSpec = PdfFileSpecification.FileEmbedded(pdfStamper.Writer, file.FullName, "", null);
                // The name is written both as ANSI-code-page bytes and as Unicode, so readers that
                // look at either field see it.
                fileSpec.MultiByteFileName = Encoding.Default.GetBytes(file.Name);
                fileSpec.SetUnicodeFileName(file.Name, true);
                // AddFileAttachment places the specification in the document's EmbeddedFiles name
                // tree, where GetAttachments and ExtractAttachments look for it.
                pdfStamper.Writer.AddFileAttachment(fileSpec);
            }

            // These defaults stay unused when the source is not encrypted; the second pass below
            // runs only for encrypted input.
            int encryptType = 0;
            byte[] userPassword = null;
            byte[] onePassword = null;
            int permission = 0;

            // Encryption type, user password and permissions are captured before the stamper is
            // closed, while its reader is still usable.
            bool isEncryp = pdfStamper.Reader.IsEncrypted();
            if (isEncryp)
            {
                // Is128Key decides between the two standard-encryption constants, and anything not
                // reported as 128-bit gets the 40-bit constant.
                if (pdfStamper.Reader.Is128Key())
                    encryptType = PdfWriter.STANDARD_ENCRYPTION_128;
                else
                    encryptType = PdfWriter.STANDARD_ENCRYPTION_40;

                // The user password is recovered from the open document. The owner password comes
                // from the viewer's current M_Password, so both must belong to this file.
                userPassword = pdfStamper.Reader.ComputeUserPassword();
                onePassword = Encoding.ASCII.GetBytes(PdfViewControl.Instance.M_Password);
                // The permission bits are read as an int so they can be passed back unchanged to
                // SetEncryption.
                permission = (int)pdfStamper.Reader.Permissions;
            }

            // Closing the stamper finishes writing into memoryStream. The source reader is closed
            // right after, since the captured values are all that the second pass needs.
            pdfStamper.Close();
            reader.Close();

            if (isEncryp)
            {
                //加密
                byte[] tempData = memoryStream.ToArray();
                // Second pass: the bytes with attachments added are stamped again to reapply the
                // captured encryption type, passwords and permissions.
                reader = GetReader(tempData, null);
                memoryStream = new MemoryStream();
                pdfStamper = new PdfStamper(reader, memoryStream, '9');
                // SetEncryption must be called before the stamper is closed so that the written
                // output is encrypted.
                pdfStamper.Writer.SetEncryption(userPassword, onePassword, permission, encryptType);
                pdfStamper.Close();
                reader.Close();

                //读取
                FileStream file = new FileStream(NewPdfFilename, FileMode.Create, FileAccess.Write);
                tempData = memoryStream.ToArray();
                file.Write(tempData, 0, tempData.Length);
                file.Flush();
                file.Close();
            }
            else
            {
                //写文件
                FileStream file = new FileStream(NewPdfFilename, FileMode.Create, FileAccess.Write);
                byte[] tempData = memoryStream.ToArray();
                file.Write(tempData, 0, tempData.Length);
                file.Flush();
                file.Close();
            }
        }
        catch (Exception ee)
        {
            // Any failure, from reading the source to writing the output, is logged and reported
            // as false.
            SystemLogger.Log(SystemLogger.LogLevel.INFO, "添加附件失败！" + ee.Message + "  C#Call3.2");
            retVal = false;
        }
        return retVal;
    }

    /// <summary>
    /// Same two-pass flow as the path overload, but the result goes to outData instead of a file.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AddAttachments(byte[] data, string Password, out byte[] outData, string[] FileNames)
    {
        bool retVal = true;
        try
        {
            PdfReader reader = GetReader(data, Password);
            MemoryStream memoryStream = new MemoryStream();
            PdfStamper pdfStamper = new PdfStamper(reader, memoryStream, '9');

            for (int i = 0; i < FileNames.Length; i++)
            {
                FileInfo file = new FileInfo(FileNames[i]);
                PdfFileSpecification fileSpec = PdfFileSpecification.FileEmbedded(pdfStamper.Writer, file.FullName, "", null);
                fileSpec.MultiByteFileName = Encoding.Default.GetBytes(file.Name);
                fileSpec.SetUnicodeFileName(file.Name, true);
                pdfStamper.Writer.AddFileAttachment(fileSpec);
            }

            int encryptType = 0;
            byte[] userPassword = null;
            byte[] onePassword = null;
            int permission = 0;

            bool isEncryp = pdfStamper.Reader.IsEncrypted();
            if (isEncryp)
            {
                if (pdfStamper.Reader.Is128Key())
                    encryptType = PdfWriter.STANDARD_ENCRYPTION_128;
                else
                    encryptType = PdfWriter.STANDARD_ENCRYPTION_40;

                userPassword = pdfStamper.Reader.ComputeUserPassword();
                onePassword = Encoding.ASCII.GetBytes(PdfViewControl.Instance.M_Password);
                permission = (int)pdfStamper.Reader.Permissions;
            }

            pdfStamper.Close();
            reader.Close();

            if (isEncryp)
            {
                //加密
                byte[] tempData = memoryStream.ToArray();
                reader = GetReader(tempData, null);
                memoryStream = new MemoryStream();
                pdfStamper = new PdfStamper(reader, memoryStream, '9');
                pdfStamper.Writer.SetEncryption(userPassword, onePassword, permission, encryptType);
                pdfStamper.Close();
                reader.Close();
                // outData receives the re-encrypted bytes from the second stamper.
                outData = memoryStream.ToArray();
            }
            else
                outData = memoryStream.ToArray();

            // Disposing after ToArray is fine, because ToArray has already copied the bytes.
            memoryStream.Dispose();
        }
        catch
        {
            // The out parameter must be assigned on every path, so a failure yields null alongside
            // false.
            outData = null;
            retVal = false;
        }

        return retVal;
    }

    /// <summary>
    /// 删除PDF中的附件
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool DeleteAttachments(string PdfFileName, string Password, string NewPdfFilename, string[] FileNames)
    {
        // Deletes attachments by name and writes the result to NewPdfFilename. Names are matched
        // exactly against FileNames through IsContain.
        bool retVal = true;
        try
        {
            PdfReader reader = GetReader(PdfFileName, Password);
            PdfDictionary p = reader.Catalog;
            // GetPdfObject resolves an indirect reference, so a Names entry stored as an object
            // reference is still read as a dictionary.
            PdfDictionary Namesp = (PdfDictionary)PdfReader.GetPdfObject(p.Get(PdfName.NAMES));
            // When the document has no Names or EmbeddedFiles entry, no output file is created,
            // yet the method still returns true.
            if (Namesp != null)
            {
                PdfDictionary dic = (PdfDictionary)PdfReader.GetPdfObject(Namesp.Get(PdfName.EMBEDDEDFILES));
                if (dic != null)
                {
                    var array = dic.GetAsArray(PdfName.NAMES);
                    Trace.WriteLine("PdfName.NAMES:" + array.Size);
                    // Example of the index handling: in [n0,d0,n1,d1], a match at i=1 removes d0
                    // then n0, and i becomes -1. The loop's i++ brings it to 0, where n1 now sits;
                    // n1 is a string, so GetAsDict skips it, and d1 is checked next at i=1.
                    for (int i = 0; i < array.Size; i++)
                    {
                        PdfDictionary pdfDic = array.GetAsDict(i);
                        if (pdfDic != null)
                        {
                            string realName = "";
                            if (pdfDic.GetAsString(PdfName.UF) != null)
                                realName = pdfDic.GetAsString(PdfName.UF).ToUnicodeString();
                            else
                            {
                                realName = Encoding.Default.GetString(pdfDic.GetAsString(PdfName.F).GetBytes());//修改中文乱码问题
                            }
                            // The name used for matching is the UF name when present, otherwise
                            // the F name decoded with the ANSI code page, as in
                            // ExtractAttachments.
                            if (IsContain(realName, FileNames))
                            {
                                Trace.WriteLine("realName:" + realName);
                                // Removing an item and its name shifts the later entries in the
                                // array left by two.
                                array.Remove(i);
                                array.Remove(i - 1);
                                i -= 2;
                            }
                        }
                    }
                    // Drops objects that are no longer referenced, so the removed attachment
                    // streams are not written to the output.
                    reader.RemoveUnusedObjects();
                    // The output stream is opened only after every removal has been made on the
                    // reader's in-memory objects.
                    FileStream fs = new FileStream(NewPdfFilename, FileMode.Create, FileAccess.ReadWrite);
                    // The stamper writes the reader's changed objects, so the shortened
                    // EmbeddedFiles array reaches the output.
                    PdfStamper pdfStamper = new PdfStamper(reader, fs);
                    if (pdfStamper.Reader.IsEncrypted())
                    {
                        int encryptType = 0;
                        if (pdfStamper.Reader.Is128Key())
                            encryptType = PdfWriter.STANDARD_ENCRYPTION_128;
                        else
                            encryptType = PdfWriter.STANDARD_ENCRYPTION_40;
                        // Re-encrypts using the same rule as AddAttachments: the recovered user
                        // password, the viewer's M_Password as owner password, and the original
                        // permissions.
                        pdfStamper.Writer.SetEncryption(pdfStamper.Reader.ComputeUserPassword(), Encoding.ASCII.GetBytes(PdfViewControl.Instance.M_Password), (int)pdfStamper.Reader.Permissions, encryptType);
                    }
                    pdfStamper.Close();
                }
            }
            reader.Close();
        }
        catch
        {
            retVal = false;
        }
        return retVal;
    }

    /// <summary>
    /// 删除PDF中的附件
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool DeleteAttachments(byte[] data, string Password, out byte[] outData, string[] FileNames)
    {
        // Byte-array version of DeleteAttachments. It applies the same removal loop, and the
        // result is returned through outData.
        bool retVal = true;
        try
        {
            PdfReader reader = GetReader(data, Password);
            PdfDictionary p = reader.Catalog;
            PdfDictionary Namesp = (PdfDictionary)PdfReader.GetPdfObject(p.Get(PdfName.NAMES));

            // When the document has no Names or EmbeddedFiles entry, outData stays null while the
            // method still returns true.
            outData = null;
            if (Namesp != null)
            {
                PdfDictionary dic = (PdfDictionary)PdfReader.GetPdfObject(Namesp.Get(PdfName.EMBEDDEDFILES));
                if (dic != null)
                {
                    var array = dic.GetAsArray(PdfName.NAMES);
                    Trace.WriteLine("PdfName.NAMES:" + array.Size);
                    for (int i = 0; i < array.Size; i++)
                    {
                        PdfDictionary pdfDic = array.GetAsDict(i);
                        if (pdfDic != null)
                        {
                            string realName = "";
                            if (pdfDic.GetAsString(PdfName.UF) != null)
                                realName = pdfDic.GetAsString(PdfName.UF).ToUnicodeString();
                            else
                            {
                                realName = Encoding.Default.GetString(pdfDic.GetAsString(PdfName.F).GetBytes());//修改中文乱码问题
                            }
                            if (IsContain(realName, FileNames))
                            {
                                Trace.WriteLine("realName:" + realName);
                                array.Remove(i);
                                array.Remove(i - 1);
                                i -= 2;
                            }
                        }
                    }
                    reader.RemoveUnusedObjects();
                    MemoryStream fs = new MemoryStream();
                    PdfStamper pdfStamper = new PdfStamper(reader, fs);
                    if (pdfStamper.Reader.IsEncrypted())
                    {
                        int encryptType = 0;
                        if (pdfStamper.Reader.Is128Key())
                            encryptType = PdfWriter.STANDARD_ENCRYPTION_128;
                        else
                            encryptType = PdfWriter.STANDARD_ENCRYPTION_40;
                        pdfStamper.Writer.SetEncryption(pdfStamper.Reader.ComputeUserPassword(), Encoding.ASCII.GetBytes(PdfViewControl.Instance.M_Password), (int)pdfStamper.Reader.Permissions, encryptType);
                    }
                    pdfStamper.Close();
                    // ToArray is read after the stamper is closed, once all output has been
                    // written into the stream.
                    outData = fs.ToArray();
                    fs.Dispose();
                }
            }
            reader.Close();
        }
        catch
        {
            outData = null;
            retVal = false;
        }

        return retVal;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsContain(string Name, string[] FileNames)
    {
        // Matching is exact, ordinal and case-sensitive. A null FileNames array throws, and the
        // calling methods turn that into false.
        bool retVal = false;
        for (int i = 0; i < FileNames.Length; i++)
        {
            if (FileNames[i] == Name)
                return true;
        }
        return retVal;
    }

    /// <summary>
    /// 取得PDF的所有附件名称
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Collections.Generic.List<string> GetAttachments(PdfReader reader)
    {
        // Names are collected in the order they appear in the EmbeddedFiles array, and duplicates
        // are kept.
        System.Collections.Generic.List<string> arrFileNames = new System.Collections.Generic.List<string>();

        PdfDictionary p = reader.Catalog;
        PdfDictionary Namesp = p.GetAsDict(PdfName.NAMES);
        // A missing level in the catalog gives an empty list, not null.
        if (Namesp == null) return arrFileNames;

        PdfDictionary dic = Namesp.GetAsDict(PdfName.EMBEDDEDFILES);
        if (dic == null) return arrFileNames;

        PdfArray array = dic.GetAsArray(PdfName.NAMES);
        // A name tree stored only in Kids nodes has no top-level Names array, so it also yields an
        // empty list here.
        if (array == null) return arrFileNames;

        for (int i = 0; i < array.Size; i++)
        {
            // Only the dictionary entries of the alternating name/specification array are turned
            // into names.
            PdfDictionary pdfDic = array.GetAsDict(i);
            if (pdfDic != null)
            {
                PdfDictionary EF = pdfDic.GetAsDict(PdfName.EF);
                string realName = "";
                if (pdfDic.GetAsString(PdfName.UF) != null)
                    realName = pdfDic.GetAsString(PdfName.UF).ToUnicodeString();
                else
                {
                    realName = Encoding.Default.GetString(pdfDic.GetAsString(PdfName.F).GetBytes());//修改中文乱码问题
                }
                Trace.WriteLine("realName:" + realName);
                // The UF-or-F choice above matches ExtractAttachments and DeleteAttachments, so
                // the names listed here can be passed straight back to those methods.
                arrFileNames.Add(realName);
            }
        }

        return arrFileNames;
    }

    /// <summary>
    /// 取得当前文档的所有附件名称
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Collections.Generic.List<string> GetAttachments(string FileName, string userPassword)
    {
        // Both arguments are ignored; the names come from the document currently open in
        // PDFSigner.pdfReader.
        System.Collections.Generic.List<string> list = GetAttachments(PDFSigner.pdfReader);
        return list;
    }

    /// <summary>
    /// 取得当前文档的所有附件名称
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Collections.Generic.List<string> GetAttachments(byte[] data, string FileName, string userPassword)
    {
        // Like the string overload, this reads the attachment names from PDFSigner.pdfReader.
        System.Collections.Generic.List<string> list = GetAttachments(PDFSigner.pdfReader);
        return list;
    }

    /// <summary>
    /// 在界面上显示PDF的书签
    /// 注意：参数是我们界面上的一个树形控件！
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool BuildBookmarkTreeFromPDF(string FileName, TreeNodeCollection TreeNodes, string userPassword)
    {
        // The tree is cleared first, so a later failure leaves it empty rather than showing an old
        // outline.
        TreeNodes.Clear();
        PdfReader reader = GetReader(FileName, userPassword);
        int numPages = reader.NumberOfPages;
        IList<Dictionary<String, Object>> arlist = new List<Dictionary<String, Object>>();
        // GetBookmark produces nested title, action and page dictionaries, which ToIts5Bookmarks
        // returns as a list of string-keyed dictionaries.
        arlist = SimpleBookmark.GetBookmark(reader).ToIts5Bookmarks();
        // The reader can be closed before the tree is built, because the outline has already been
        // copied into the dictionaries.
        reader.Close();
        // Returns false when the PDF has no outline; the tree has already been cleared.
        if (arlist == null) return false;

        TreeNode topNode = new TreeNode();
        // A single root node holds all outline entries as children.
        topNode = TreeNodes.Add("全部书签");
        // Fills the tree under the single root node added above.
        FillTreeRecursive(arlist, topNode);

        return true;
    }


    /// <summary>
    /// 在界面上显示PDF的书签
    /// 注意：参数是我们界面上的一个树形控件！
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool BuildBookmarkTreeFromPDF(byte[] data, string FileName, TreeNodeCollection TreeNodes, string userPassword)
    {
        // Byte-array version of BuildBookmarkTreeFromPDF, with the same clear, read and fill
        // steps.
        TreeNodes.Clear();
        PdfReader reader = GetReader(data, userPassword);
        int numPages = reader.NumberOfPages;
        IList<Dictionary<String, Object>> arlist = new List<Dictionary<String, Object>>();
        arlist = SimpleBookmark.GetBookmark(reader).ToIts5Bookmarks();
        if (arlist == null) return false;

        TreeNode topNode = new TreeNode();
        topNode = TreeNodes.Add("全部书签");
        FillTreeRecursive(arlist, topNode);

        return true;
    }

    /// <summary>
    /// 递归用的
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void FillTreeRecursive(IList<Dictionary<String, Object>> arList, TreeNode treeNodes)
    {
        // Depth-first: each entry's node is added before its Kids are processed, so the tree keeps
        // the outline's order and nesting.
        IEnumerator<Dictionary<String, Object>> key = arList.GetEnumerator();

        while (key.MoveNext())
        {
            Dictionary<String, Object> cr = key.Current;
            // The Title key is read through the dictionary indexer, so a bookmark entry without it
            // throws KeyNotFoundException.
            TreeNode CHILD = new TreeNode(cr["Title"] as String);

            // default() is used to create the outline record, and it is stored in Tag.
            iTextOutline outline = default(iTextOutline);
            outline.Title = cr["Title"] as String;
            // "Action" and "Page" may be missing from a bookmark, in which case these fields are
            // null.
            outline.Action = cr["Action"] as String;
            outline.Page = cr["Page"] as String;
            // The outline record is stored in Tag so that selection handlers can read Page and
            // Action back from the node.
            CHILD.Tag = outline;

            treeNodes.Nodes.Add(CHILD);
            // Leaf entries have no Kids key, which ends the recursion for that branch.
            if (cr.ContainsKey("Kids"))
            {
                // Kids must be a List of dictionaries, as SimpleBookmark produces, or the cast
                // throws.
                IList<Dictionary<String, Object>> l2 = (List<Dictionary<String, Object>>)cr["Kids"];
                // Recursion depth equals the nesting depth of the outline.
                FillTreeRecursive(l2, CHILD);
            }
        }
    }

    /// <summary>
    /// 判断文档是否被加密了
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsEncrypted(string pdfFileName)
    {
        // Returns true for any encrypted file and false for a plain one. Failures other than a bad
        // password become LocalException 4000.
        bool bIsEncrypted = false;
        PdfReader reader = null;
        try
        {
            // Opening without a password is the test itself: a file that needs a user password
            // fails here with BadPasswordException.
            reader = new PdfReader(pdfFileName);
            bIsEncrypted = reader.IsEncrypted();
        }
        catch (BadPasswordException bp)
        {
            // A BadPasswordException means the file needs a password to open, so it counts as
            // encrypted. Files encrypted with only an owner password open here and report through
            // IsEncrypted.
            return true;
        }
        catch
        {
            throw new LocalException(4000);//打开文档出错
        }
        finally
        {
            // The finally block runs after the early return in the BadPasswordException catch too,
            // but the reader is null there because the constructor failed.
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }
        return bIsEncrypted;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsEncrypted(byte[] data)
    {
        // Byte-array version of IsEncrypted, with the same true-on-bad-password and
        // 4000-on-other-errors rules.
        bool bIsEncrypted = false;

        try
        {
            PdfReader reader = new PdfReader(data);
            bIsEncrypted = reader.IsEncrypted();
            reader.Close();
        }
        catch (BadPasswordException bp)
        {
            return true;
        }
        catch
        {
            throw new LocalException(4000);//打开文档出错
        }
        return bIsEncrypted;
    }

    /// <summary>
    /// 判断文档是否有XFA格式
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool XfaPresent(string pdfFileName, string userPassword)
    {
        bool xfaPresent = false;
        try
        {
            // 得到阅读对象
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            // A null password makes GetBytes throw, and that is reported as no XFA.
            PdfReader Reader = new PdfReader(pdfFileName, Encoding.GetBytes(userPassword));
            // 设置pdf的这边信息
            AcroFields af = Reader.AcroFields;
            // Xfa gives the form's XFA wrapper. XfaPresent reports whether the AcroForm carries an
            // XFA entry.
            XfaForm Xfa = af.Xfa;
            xfaPresent = Xfa.XfaPresent;
            Reader.Close();
        }
        catch
        {
            // Any failure, including a wrong password, is reported as no XFA.
            xfaPresent = false;
        }
        return xfaPresent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool XfaPresent(byte[] data, string userPassword)
    {
        // Byte-array version of XfaPresent. Every failure is again reported as false.
        bool xfaPresent = false;
        try
        {
            // 得到阅读对象
            System.Text.ASCIIEncoding Encoding = new System.Text.ASCIIEncoding();
            PdfReader Reader = new PdfReader(data, Encoding.GetBytes(userPassword));
            // 设置pdf的这边信息
            AcroFields af = Reader.AcroFields;
            XfaForm Xfa = af.Xfa;
            xfaPresent = Xfa.XfaPresent;
            Reader.Close();
        }
        catch
        {
            xfaPresent = false;
        }
        return xfaPresent;
    }

    //0  密码错误
    //1  普通密码
    //2 拥有者密码
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int CheckPassword(string pdfFileName, string Password)
    {
        // The return value is 0, 1 or 2, as listed in the comments above the method.
        int nPriority = 0;
        nPriority = 0;
        PdfReader Reader = null;
        try
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // A null Password makes GetBytes throw, which the catch also reports as 0.
            Reader = new PdfReader(pdfFileName, encoding.GetBytes(Password));
            // An unencrypted file, or one opened with the owner password, has full permissions and
            // yields 2.
            if (Reader.IsOpenedWithFullPermissions) // 拥有者权限
                nPriority = 2;
            else
                nPriority = 1;    //普通用户                             
            // Returning from inside the try still runs the finally block, so the reader is closed
            // after the level has been computed.
            return nPriority;
        }
        catch
        {
            // Any exception, not only a wrong password, yields 0.
            return 0; //密码错误.
        }
        finally
        {
            if (Reader != null)
            {
                Reader.Close();
                Reader = null;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int CheckPassword(byte[] pdfData, string Password)
    {
        // Byte-array version of CheckPassword, with the same 0/1/2 results and the same close in
        // finally.
        int nPriority = 0;
        nPriority = 0;
        PdfReader Reader = null;
        try
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            Reader = new PdfReader(pdfData, encoding.GetBytes(Password));
            if (Reader.IsOpenedWithFullPermissions) // 拥有者权限
                nPriority = 2;
            else
                nPriority = 1;    //普通用户                             
            return nPriority;
        }
        catch
        {
            return 0; //密码错误.
        }
        finally
        {
            if (Reader != null)
            {
                Reader.Close();
                Reader = null;
            }
        }
    }
    #endregion

    #region 图片相关

    /// <summary>
    /// Image转换为iTextSharp的imagee,注意只能转换为Png
    /// </summary>
    /// <param name="sysImage">Image对象</param>
    /// <returns>iTextSharp-Image</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Image FromSysImage(System.Drawing.Image sysImage)
    {
        // A null sysImage makes Clone throw, and the catch turns that into a null result.
        Image itextImage = null;
        try
        {
            // The conversion works on a clone, which is disposed afterwards, so the caller's image
            // is left untouched.
            System.Drawing.Image objImage = (System.Drawing.Image)sysImage.Clone();
            // GetInstance with an ImageFormat encodes the bitmap to PNG first, so transparency is
            // carried into the iTextSharp image.
            itextImage = iTextSharp.text.Image.GetInstance(objImage, System.Drawing.Imaging.ImageFormat.Png);
            objImage.Dispose();
        }
        catch
        {
        }
        // Null is returned when the conversion fails.
        return itextImage;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Image FromSysImage(byte[] imageBinary)
    {
        // Bytes that iTextSharp cannot recognize as an image, including an empty array, give null
        // instead of an exception.
        Image itextImage = null;
        try
        {
            itextImage = iTextSharp.text.Image.GetInstance(imageBinary);
        }
        catch
        {
        }
        return itextImage;
    }

    /// <summary>
    /// 创建字图片
    /// </summary>
    /// <param name="text">水印字</param>
    /// <param name="width">文字宽度</param>
    /// <param name="height">文字高度</param>
    /// <param name="zoom">放大比率</param>
    /// <returns>水印图片</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static System.Drawing.Image CreateImage(string text, float width, float height, float zoom)
    {
        //创建一个缩放后的上下文
        Bitmap cxt = new Bitmap((int)(width * zoom), (int)(height * zoom));
        // 创建Graphics对象
        Graphics g = Graphics.FromImage(cxt);
        // 撑握高质量
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        // The bitmap size above is truncated toward zero after scaling, e.g. width 33.5 at zoom
        // 2.5 gives 83 pixels.
        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        // 清除画面
        g.Clear(ColorTranslator.FromHtml("#ffffff"));

        // The system default font family is used for the text, so the result depends on the
        // machine's settings.
        string fName = SystemFonts.DefaultFont.Name;
        Font font = null;
        try
        {
            // The bitmap and font are both scaled by zoom. For example, 100x20 at zoom 2 gives a
            // 200x40 bitmap and 20pt text. Bold is attempted first and regular is used if the font
            // throws.
            font = new Font(fName, 10f * zoom, FontStyle.Bold, GraphicsUnit.Point);
        }
        catch
        {
            font = new Font(fName, 10f * zoom, FontStyle.Regular, GraphicsUnit.Point);
        }
        // 绘制文本
        g.DrawString(text, font, Brushes.Black, new System.Drawing.PointF(0F, 0F));
        // The caller owns the returned bitmap. Text that is wider or taller than the bitmap is
        // clipped, because it is drawn once from the top-left corner without wrapping.
        return cxt;
    }

    #endregion

    #region PDF加删
    /// <summary>
    /// 笔迹
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool AddWaterMark(byte[] inData, ref byte[] outData, StampBox box, bool underContent, int type)
    {
        // Places the image from box on the current page, or on every page, and returns the new PDF
        // bytes in outData. Exceptions propagate to the caller.
        PdfReader reader = null;
        PdfStamper stamper = null;
        try
        {
            // The viewer's current password is used, so inData must be the document the viewer has
            // open or one with the same password.
            reader = PDFSigner.CreatePDFReader(inData, PdfViewControl.Instance.M_Password);
            int PageCount = reader.NumberOfPages;
            // Page 1's rotated size is used for placement on every page.
            Rectangle pagesize = reader.GetPageSizeWithRotation(1);
            float w = pagesize.Width;
            float h = pagesize.Height;

            MemoryStream ms = new MemoryStream();
            stamper = new PdfStamper(reader, ms);
            PdfContentByte content = null;

            // The image passes through a byte array so that iTextSharp decodes it from encoded
            // data rather than from the System.Drawing object.
            byte[] imgData = ImageUtil.ImageToBytes(box.Image);
            Image img = Image.GetInstance(imgData);
            float zoom = PdfViewControl.Instance.Current_ZoomLevel;
            // Screen size is divided by the view zoom to get PDF units. For example, a 150-pixel
            // box at zoom 1.5 becomes 100 units.
            img.ScaleToFit(box.Width / zoom, box.Height / zoom);
            img.GrayFill = 100;
            float Y = h / 2;
            float X = w / 3;
            // Each view rotation maps the on-screen box back to page coordinates with a different
            // swap of X/Y and width/height.
            if (BrimeTor.UI.MainForm.RotaDegree == 270 || BrimeTor.UI.MainForm.RotaDegree == -90)
            {
                // 270-degree view example: h=842, w=595 and PDU (X=100, Y=50, W=80, H=40) give Y =
                // 842-80-100 = 662 and X = 595-40-50 = 505.
                Y = h - box.PDU.Width - box.PDU.X;
                X = w - box.PDU.Height - box.PDU.Y;
            }
            else if (BrimeTor.UI.MainForm.RotaDegree == -270 || BrimeTor.UI.MainForm.RotaDegree == 90)
            {
                // 90-degree view: the screen X and Y are used directly as PDF Y and X, with no
                // flip.
                Y = box.PDU.X;
                X = box.PDU.Y;
            }
            else if (BrimeTor.UI.MainForm.RotaDegree == -180 || BrimeTor.UI.MainForm.RotaDegree == 180)
            {
                // 180-degree view: Y is kept and X is mirrored. With the numbers above, X =
                // 595-80-100 = 415.
                Y = box.PDU.Y;
                X = w - box.PDU.Width - box.PDU.X;
            }
            else
            {
                // In the unrotated view, the screen Y (top-down) is flipped to PDF Y (bottom-up).
                // For example, h=842, Y=100 and Height=50 give 692.
                Y = h - box.PDU.Y - box.PDU.Height;
                X = box.PDU.X;
            }

            // The position is the image's lower-left corner in page units.
            img.SetAbsolutePosition(X, Y);

            // The mark is added only to the current page unless multi-page marking is enabled, and
            // type 2 always uses the current page.
            if (!UserPreference.MultWaterMask || type == 2)
            {
                // The viewer's current page number is passed straight to the stamper as a page
                // number starting at 1.
                int CurrentPage = PdfViewControl.Instance.Current_PageNum;
                if (underContent)
                {
                    // Under-content draws beneath the existing page content, so opaque content can
                    // hide the mark. Over-content draws on top of it.
                    content = stamper.GetUnderContent(CurrentPage);
                }
                else
                {
                    content = stamper.GetOverContent(CurrentPage);
                }
                content.AddImage(img);
            }
            else
            {
                // The same image object at the same position is added to every page, so pages of
                // other sizes get it at identical coordinates.
                for (int i = 1; i <= PageCount; i++)
                {
                    if (underContent)
                    {
                        content = stamper.GetUnderContent(i);
                    }
                    else
                    {
                        content = stamper.GetOverContent(i);
                    }
                    content.AddImage(img);
                }
            }

            if (stamper != null)
            {
                stamper.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }

            // ToArray is read after the stamper is closed; MemoryStream.ToArray still works on a
            // closed stream.
            outData = ms.ToArray();

            return true;
        }
        catch (Exception ee)
        {
            throw ee;
        }
        finally
        {
            if (stamper != null)
            {
                stamper.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }
        }
    }

    /// <summary>
    /// 指定文档添加水印
    /// </summary>
    /// <param name="inFile">输入的文件</param>
    /// <param name="outFile">输出的文件</param>
    /// <param name="text">显示的水印文字</param>
    /// <param name="X">横轴坐标</param>
    /// <param name="Y">纵轴坐标</param>
    /// <param name="rota">旋转角度</param>
    /// <param name="fontSize">文字大小</param>
    /// <param name="fontColor">文字颜色</param>
    /// <param name="Opacity">文字透明度 0-1</param>
    /// <param name="listPage">添加水印的页位置</param>
    /// <param name="underContent">是否放置在原文本下 false不放置底下 true放置在底下</param>
    /// <param name="style">水印style 平铺or单张</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddWaterMask(string inFile, string outFile, string text, float[] X, float[] Y, float rota, float fontSize, System.Drawing.Color fontColor, float Opacity, System.Collections.Generic.List<int> listPage, bool underContent, string style)
    {
        // Converts the System.Drawing color to a BaseColor from its R, G and B values. The color's
        // alpha is not carried over, and transparency comes only from Opacity.
        PdfReader reader = null;
        try
        {
            int R = fontColor.R;
            int G = fontColor.G;
            int B = fontColor.B;
            BaseColor basecol = new BaseColor(R, G, B);

            // The document is opened with an empty password, so an encrypted input leads to the
            // password errors handled by the worker.
            reader = PDFSigner.CreatePDFReader(inFile, "");
            int ret = AddWaterMask(reader, outFile, text, X, Y, rota, fontSize, basecol, Opacity, listPage, underContent, style);
            return ret;
        }
        catch (LocalException le)
        {//删除文件时候会抛去异常
            throw le;
        }
        catch (Exception ex)
        {
            // Any other failure, such as an unreadable input, becomes -1.
            return -1;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
            // GC.Collect runs after the reader is closed, on every path.
            GC.Collect();
        }
    }



    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddWaterMask(string inFile, string outFile, string text, float[] X, float[] Y, float rota, float fontSize, System.Drawing.Color fontColor, float Opacity, int pageNum, bool allPage, bool underContent)
    {
        PdfReader reader = null;
        try
        {
            int R = fontColor.R;
            int G = fontColor.G;
            int B = fontColor.B;
            BaseColor basecol = new BaseColor(R, G, B);
            reader = PDFSigner.CreatePDFReader(inFile, "");
            int PageCount = reader.NumberOfPages;
            List<int> listPage = new List<int>();

            // With allPage set, pages 1 through PageCount are all listed. Otherwise only pageNum
            // is listed, and the worker skips it silently if it is out of range.
            if (allPage)
            {
                for (int i = 1; i <= PageCount; i++)
                {
                    listPage.Add(i);
                }
            }
            else
            {
                listPage.Add(pageNum);
            }

            // Passing "" as style means equal-length X and Y arrays are drawn as paired points
            // rather than tiled.
            int ret = AddWaterMask(reader, outFile, text, X, Y, rota, fontSize, basecol, Opacity, listPage, underContent, "");
            reader.Close();
            reader = null;
            return ret;
        }
        catch
        {
            // This catch has no exception type, so it also turns the worker's LocalException for a
            // signed document into -1.
            return -1;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
            GC.Collect();
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int AddWaterMask(PdfReader reader, string outFile, string text, float[] X, float[] Y, float rota, float fontSize, BaseColor fontColor, float Opacity, System.Collections.Generic.List<int> listPage, bool underContent, string style)
    {
        // Shared worker for the public AddWaterMask overloads. It writes outFile from the caller's
        // reader and returns 0 or -1, or throws LocalException 2008 or 2007.
        PdfStamper stamper = null;

        KeyWordUtil.InitResource();

        try
        {
            AcroFields af = reader.AcroFields;
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            // Documents that already carry signatures are refused, because changing the content
            // would break those signatures.
            if (names.Count > 0)
            {
                SystemLogger.Log("该文档含有电子签章不可编辑");
                throw new LocalException(2008, "该文档含有电子签章不可编辑");//该文档含有正签章不可编辑
            }

            // FileMode.Create truncates an existing outFile even when a later step fails.
            FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            stamper = new PdfStamper(reader, fs);
            PdfContentByte content = null;
            // The font is resolved by file name. Identity-H encoding allows CJK text.
            BaseFont font = BaseFont.CreateFont("STZHONGS.ttf", "Identity-H", false);
            ICollection<string> fontList = FontFactory.RegisteredFonts;
            int count = fontList.Count;
           
            // One graphics state holding the fill opacity (0 to 1) is reused on every page.
            PdfGState state = new PdfGState();
            state.FillOpacity = Opacity;
            for (int j = 0; j < listPage.Count; j++)
            {
                int i = listPage[j];
                // Page numbers outside 1..NumberOfPages are skipped without error.
                if (i <= reader.NumberOfPages && i >= 1)
                {
                    Rectangle pagesize = reader.GetPageSizeWithRotation(i);
                    float w = pagesize.Width;
                    float h = pagesize.Height;

                    if (underContent)
                    {
                        content = stamper.GetUnderContent(i);
                    }
                    else
                    {
                        content = stamper.GetOverContent(i);
                    }
                    // Font, color and opacity are set after BeginText, inside the page's text
                    // object, so they apply to every copy drawn before EndText.
                    content.BeginText();
                    content.SetFontAndSize(font, fontSize);
                    content.SetColorFill(fontColor);
                    content.SetGState(state);

                    // Points of unequal counts, as the whole-page styles pass them, are tiled.
                    if (style != "tile" && X.Length == Y.Length)
                    {
                        // set text matrix and show text
                        // 设置水印文字及坐标等 
                        for (int k = Math.Max(X.Length, Y.Length), s = 0; s < k; s++)//根据最大数目遍历
                        {
                            // X and Y are fractions of the page size. For example, 0.5 on a width
                            // of 595 gives 297.5.
                            float tmpx = X[s] * w;
                            // Each point is taken as a fraction of the current page's rotated
                            // size, so one X, Y list adapts to pages of different sizes.
                            float tmpy = Y[s] * h;

                            // ALIGN_CENTER centers the text on the point, and rota is the rotation
                            // angle in degrees.
                            content.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text, tmpx, tmpy, rota);//显示字体及坐标和旋转角度
                        }
                    }
                    else
                    {
                        //平铺
                        int len_x = X.Length;
                        int len_y = Y.Length;
                        // Tiling draws every X with every Y. For example, X = {0.25, 0.75} and Y =
                        // {0.5} give two copies, at 0.25w and 0.75w, both at 0.5h.
                        for (int ii = 0; ii < len_y; ii++)
                        {
                            for (int jj = 0; jj < len_x; jj++)
                            {
                                float tmpx = X[jj] * w;
                                float tmpy = Y[ii] * h;
                                content.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text, tmpx, tmpy, rota);//显示字体及坐标和旋转角度
                            }
                        }
                    }
                    content.EndText();
                }
            }

            stamper.Close();
            fs.Close(); // the LGPL port's PdfStamper.Close leaves the output stream open
            stamper = null;
            return 0;
        }
        catch (BadPasswordException e)
        {
            // A password failure while stamping becomes LocalException 2007.
            throw new LocalException(2007);//添加水印时出错
        }
        catch (LocalException le)
        {
            throw le;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("PDF转换器添加水印时出错", ex);
            return -1;
        }
        finally
        {
            // The stamper is still non-null here only when an exception happened before the normal
            // close. The reader belongs to the public caller, which closes it.
            if (stamper != null)
            {
                stamper.Close();
            }
            stamper = null;
        }
    }

    /// <summary>
    ///  给PDF所有页面添加文字水印
    /// </summary>
    /// <param name="inFile">原文件</param>
    /// <param name="outFile">输出文件</param>
    /// <returns>0:成功，-1:失败，-3:已签章文档不能编辑</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddWaterMask(string inFile, string outFile, string text)
    {
        // A null or empty output path returns -1 before any file is opened.
        if (string.IsNullOrEmpty(outFile))
        {
            return -1;
        }

        PdfReader reader = null;
        PdfStamper stamper = null;
        try
        {
            reader = PDFSigner.CreatePDFReader(inFile, "");
            AcroFields af = reader.AcroFields;
            int pagecount = reader.NumberOfPages;
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            if (names.Count > 0)
            {
                SystemLogger.Log("该文档含有电子签章不可编辑");
                // Returns -3 before the output file is created, so a signed document leaves no
                // output behind.
                return -3;
            }

            KeyWordUtil.InitResource();

            // The output file is created here and filled when the stamper closes.
            FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            stamper = new PdfStamper(reader, fs);
            PdfContentByte content = null;
            BaseFont font = BaseFont.CreateFont("STZHONGS.ttf", "Identity-H", false);
            PdfGState state = new PdfGState();
            state.FillOpacity = 0.1F;

            // Fixed grid of 5 columns by 6 rows, giving 30 copies per page at 10% opacity, rotated
            // 30 degrees.
            float[] fpweight_ = { 0.1F, 0.3F, 0.5F, 0.7F, 0.9F };
            float[] fpHight_ = { 0.1F, 0.26F, 0.42F, 0.58F, 0.74F, 0.9F };
            float rotation = 30F;

            for (int i = 1; i <= pagecount; i++)
            {
                Rectangle pagesize = reader.GetPageSizeWithRotation(i);
                float w = pagesize.Width;
                float h = pagesize.Height;
                content = stamper.GetOverContent(i);
                // Each page gets its own over-content layer with font size 15 and the shared 10%
                // opacity state.
                content.SetFontAndSize(font, 15);
                content.SaveState();
                content.SetGState(state);
                content.BeginText();

                //按比例位置平铺
                for (int row = 0; row < fpHight_.Length; row++)
                {
                    for (int col = 0; col < fpweight_.Length; col++)
                    {
                        // Example: on a 595x842 page, column 0.5 and row 0.26 place a copy
                        // centered at (297.5, 218.92).
                        float tmpx = fpweight_[col] * w;
                        float tmpy = fpHight_[row] * h;
                        content.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text, tmpx, tmpy, rotation);
                    }
                }
                content.EndText();
            }
            // The output file is written when the stamper is closed in finally, after this return
            // value is set.
            return 0;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("PDF转换器添加添加水印时出错", ee);
            return -1;
        }
        finally
        {
            if (stamper != null)
            {
                stamper.Close();
                stamper = null;
            }
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddWaterMask_old(PdfReader pdfReader, string outFile, string text)
    {
        // Works on a reader the caller supplies and does not close it. Only the stamper is closed
        // here.
        if (string.IsNullOrEmpty(outFile))
        {
            return -1;
        }

        PdfStamper stamper = null;
        try
        {
            AcroFields af = pdfReader.AcroFields;
            int pagecount = pdfReader.NumberOfPages;
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            if (names.Count > 0)
            {
                SystemLogger.Log("该文档含有电子签章不可编辑");
                return -3;
            }

            KeyWordUtil.InitResource();

            FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            stamper = new PdfStamper(pdfReader, fs);
            PdfContentByte content = null;
            BaseFont font = BaseFont.CreateFont("STZHONGS.ttf", "Identity-H", false);
            PdfGState state = new PdfGState();
            state.FillOpacity = 0.1F;

            float fontSize = 15;
            // The WinForms label supplies width and height values that are used as page-unit steps
            // between copies. They come from the label's Size, not from the PDF font.
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            label2.Font = new System.Drawing.Font(SystemFonts.DefaultFont.Name, fontSize);
            label2.Text = text;
            int width = label2.Size.Width;
            int heigth = label2.Size.Height;
            int x_start = -5;
            float rotation = 30F;

            for (int i = 1; i <= pagecount; i++)
            {
                Rectangle pagesize = pdfReader.GetPageSizeWithRotation(i);
                content = stamper.GetOverContent(i);
                content.SetFontAndSize(font, fontSize);
                content.SaveState();
                content.SetGState(state);
                content.BeginText();
                //横向递增平铺
                for (int index_y = x_start + heigth; index_y < pagesize.Height; index_y += heigth * 5)  //纵向重复
                {
                    for (int index_x = x_start + width; index_x < pagesize.Width + width; index_x += width)
                    {
                        content.ShowTextAligned(PdfContentByte.ALIGN_CENTER,
                                                    text, index_x - width, index_y - heigth, rotation);
                    }
                }
                content.EndText();
            }
            // The output is written when the finally block closes the stamper.
            return 0;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("PDF转换器添加添加水印时出错", ee);
            return -1;
        }
        finally
        {
            if (stamper != null)
            {
                stamper.Close();
                stamper = null;
            }
        }
    }

    /// <summary>
    /// 判断是否存在水印
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasWaterMask(string filePath, string watermarkText)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            return false;
        }

        try
        {
            // The file is opened with an empty password, so an encrypted input fails and is logged
            // as false.
            PdfReader reader = PDFSigner.CreatePDFReader(filePath, "");

            int totalPages = reader.NumberOfPages;
            for (int i = 1; i <= totalPages; i++)
            {
                // GetPageN gives the page dictionary, whose ANNOTS array lists the page's
                // annotations.
                PdfDictionary pdfDict = reader.GetPageN(i);
                PdfArray annotsArray = pdfDict.GetAsArray(PdfName.ANNOTS);
                if (annotsArray != null)
                {
                    for (int j = 0; j < annotsArray.Size; j++)
                    {
                        PdfDictionary annot = annotsArray.GetAsDict(j);
                        // Only /Watermark annotations are detected. Text drawn into page content
                        // by the AddWaterMask methods is not an annotation and is not found here.
                        if (PdfName.WATERMARK.Equals(annot.GetAsName(PdfName.SUBTYPE)))
                        {
                            // Returns at the first watermark annotation found on any page.
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("检查水印时出现异常", ee);
            return false;
        }
    }

    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddQRCode(string inFile, string outFile, iTextSharp.text.Image image, System.Collections.Generic.List<int> listPage, float X, float Y, string LocationMode)
    {
        // Draws the same image on each listed page and writes outFile. Returns 0 on success, -5
        // for a signed document and -1 for other failures, or throws 2007 on a password error.
        PdfReader reader = null;
        PdfStamper stamper = null;

        // Only top-left mode takes X and Y as fractions, clamped to 0..1. The other modes treat
        // them as absolute offsets in points.
        if (LocationMode == "左上角")
        {
            X = X < 0 ? 0 : X;
            X = X > 1 ? 1 : X;

            Y = Y < 0 ? 0 : Y;
            Y = Y > 1 ? 1 : Y;
        }

        try
        {
            reader = PDFSigner.CreatePDFReader(inFile, "");

            AcroFields af = reader.AcroFields;
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            if (names.Count > 0)
            {
                SystemLogger.Log("该文档含有电子签章不可编辑");
                return -5;
            }

            // The output file is created only after the signature check, so a -5 result leaves no
            // file.
            FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            stamper = new PdfStamper(reader, fs);
            for (int i = 0; i < listPage.Count; i++)
            {
                int j = listPage[i];
                Rectangle pagesize = reader.GetPageSizeWithRotation(j);
                float w = pagesize.Width;
                float h = pagesize.Height;
                image.GrayFill = 100;
                float tmpY = Y;
                float tmpX = X;
                // A LocationMode that matches no case keeps the raw X and Y as absolute
                // coordinates from the bottom-left corner.
                switch (LocationMode)
                {
                    case ("左上角"):
                        // Example: X=0.1, Y=0.2 on a 595x842 page gives (59.5, 168.4).
                        tmpY = Y * h;
                        tmpX = X * w;
                        break;
                    case ("右上角"):
                        // Top-right: Y is the gap from the top edge to the image's top. For
                        // example, 842 - (10 + 50) = 782 for a 50-point-high image.
                        tmpY = pagesize.Height - (Y + image.Height);
                        // Right edge minus image width minus X. For example, 595 - (100 + 10) =
                        // 485.
                        tmpX = pagesize.Width - (image.Width + X);
                        break;
                    case ("右下角"):
                        // Bottom-right: Y is measured from the bottom edge, and X as in top-right.
                        tmpY = Y;
                        tmpX = pagesize.Width - (image.Width + X);
                        break;
                    case ("左下角"):
                        tmpY = Y;
                        tmpX = X;
                        break;
                    case ("左下角2"):
                        // This mode uses the top-edge Y rule of top-right together with the
                        // left-edge X, so the image sits measured down from the top.
                        tmpY = pagesize.Height - (Y + image.Height);
                        tmpX = X;
                        break;
                }

                // The single image object is repositioned before each AddImage, and each page
                // receives it at that page's computed position.
                image.SetAbsolutePosition(tmpX, tmpY);
                PdfContentByte content = stamper.GetOverContent(j);
                content.AddImage(image);
            }
            stamper.Close();
            stamper = null;
            // The port's PdfStamper.Close leaves the output stream open (iText 5 closed it).
            fs.Close();
            // 0 is returned only after the stamper and the file stream have both been closed.
            return 0;
        }
        catch (BadPasswordException e)
        {
            throw new LocalException(2007);//添加水印时出错
        }
        catch (Exception ex)
        {
            SystemLogger.Log("添加添加水印时出错", ex);
            return -1;
        }
        finally
        {
            if (stamper != null)
            {
                stamper.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }
            stamper = null;
            reader = null;
            // Both objects are set to null and GC.Collect runs on every exit path.
            GC.Collect();
        }
    }


    /// <summary>
    ///  给PDF指定页面添加二维码
    /// </summary>
    /// <param name="inFile">原文件</param>
    /// <param name="img">图片图像</param>
    /// <param name="size">设置图像边长(正方)</param>
    /// <param name="listPage">设置图像插入的页</param>
    /// <param name="X">X坐标</param>
    /// <param name="Y">Y坐标</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddQRCode(string inFile, System.Drawing.Image img, float size, System.Collections.Generic.List<int> listPage, float X, float Y)
    {
        try
        {
            // The image is encoded to bytes and rebuilt as an iTextSharp image so that it can be
            // scaled and positioned in PDF units.
            byte[] data = ImageUtil.ImageToBytes(img);
            Image image = Image.GetInstance(data);

            // The tick count makes the temporary name unique. The input file is overwritten only
            // when stamping succeeded.
            string tempFile = AppPreferences.TempFolder + DateTime.UtcNow.Ticks + "_temp.pdf";
            // ScaleToFit keeps the aspect ratio inside a size-by-size square, so a non-square
            // image comes out smaller on one side.
            image.ScaleToFit(size, size);

            // Top-left mode means X and Y are fractions of the page, clamped to 0..1 by the called
            // overload.
            int retVal = AddQRCode(inFile, tempFile, image, listPage, X, Y, "左上角");

            if (retVal == 0)
            {
                // Copy with overwrite replaces the original input with the stamped result.
                System.IO.File.Copy(tempFile, inFile, true);
            }
            return retVal;
        }
        catch (LocalException le)
        {
            // LocalException, such as 2007 for a password error, is passed through to the caller.
            // Everything else becomes -1.
            throw le;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("添加二维码时发生异常", ex);
            return -1;
        }
    }


    /// <summary>
    ///添加源端签名二维码
    /// </summary>
    /// <param name="inFile">原文件</param>
    /// <param name="outFile">输出文件</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddQRCode(string inFile, string outFile)
    {
        try
        {
            // The certificate on the current token supplies the signer name for the QR text.
            X509Certificate2 x509Cert = BrimeTor.Token.TokenReader.GetX509Certificate2();
            string signatureuserna = CertificateUtil.GetCertUser(x509Cert);
            // The local time at the moment of this call is embedded in the QR code, formatted with
            // the application's long date-time format.
            string signaturedatetime = DateTime.Now.ToString(BrimeTor.Common.Const.DateTimeLongFormatString);
            StringBuilder sb = new StringBuilder();
            sb.Append("签名人：");
            sb.Append(signatureuserna);
            // The two labeled lines are joined with a space and a newline, so the QR payload is
            // two lines of text.
            sb.Append(" \n");
            sb.Append("签名时间：");
            sb.Append(signaturedatetime);
            string svsn = sb.ToString();
            System.IO.Stream qrstream = new System.IO.MemoryStream();
            int ErrorCorrectionLevel = 2;
            float ratio = 2;
            iTextSharp.text.Image image = ImageUtil.GetQRCodeImage(svsn, ratio, ErrorCorrectionLevel, ref qrstream);

            List<int> qrpagelist = new List<int>();
            qrpagelist.Add(1);
            float qrx = 10f;
            float qry = 10f;
            // A location value that matches none of the switch cases in the main AddQRCode makes
            // 10, 10 an absolute offset from the bottom-left corner.
            string qrlocation = BrimeTor.UI.Dialog.AppPreferences.Instance.QRCodeLocation;

            // Places a single QR code on page 1, 10 points in from the corner chosen in
            // preferences.
            int retVal = AddQRCode(inFile, outFile, image, qrpagelist, qrx, qry, qrlocation);
            return retVal;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("添加二维码时发生异常", ex);
            return -1;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int AddQRCode(string inFile, string outFile, iTextSharp.text.Image image, System.Collections.Generic.List<BrimeTor.Util.QRCodeInfo> listQRCodeInfo)
    {
        // Places one image per QRCodeInfo entry, each on its own page and position. Returns 0 or
        // -111, or throws LocalException -2008 for a signed document and 2007 for a password
        // error.
        PdfReader reader = null;
        PdfStamper stamper = null;
        try
        {
            reader = PDFSigner.CreatePDFReader(inFile, "");

            AcroFields af = reader.AcroFields;
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            if (names.Count > 0)
            {
                SystemLogger.Log("该文档含有电子签章不可编辑");
                throw new LocalException(-2008, "该文档含有电子签章不可编辑");//该文档含有正签章不可编辑
            }

            FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write);
            stamper = new PdfStamper(reader, fs);

            foreach (var info in listQRCodeInfo)
            {
                // PageIdx is used as a page number starting at 1, both for the page size and for
                // the over-content layer.
                int idx = info.PageIdx;
                Rectangle pagesize = reader.GetPageSizeWithRotation(idx);
                image.GrayFill = 100;
                float tmpY = info.RY;
                // LX is used unchanged as the X of the image's lower-left corner.
                float tmpX = info.LX;

                // RY is measured from the top of the page and is converted to a bottom-up PDF Y.
                // For example, h=842 and RY=100 give 742 for the image's lower-left corner.
                tmpY = pagesize.Height - tmpY;
                image.SetAbsolutePosition(tmpX, tmpY);
                PdfContentByte content = stamper.GetOverContent(idx);
                content.AddImage(image);
            }
            stamper.Close();
            stamper = null;
            return 0;
        }
        catch (BadPasswordException e)
        {
            throw new LocalException(2007);//添加水印时出错
        }
        catch (LocalException le)
        {
            // The -2008 thrown above is passed through here rather than being caught by the
            // general handler below.
            throw le;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("添加添加水印时出错", ex);
            return -111;
        }
        finally
        {
            if (stamper != null)
            {
                stamper.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }
            stamper = null;
            reader = null;
            GC.Collect();
        }
    }


    /// <summary>
    /// 跳转到带有signatureName的页面，这个signatureName应该是存在的
    /// </summary>
    /// <param name="signatureName">域名，一般这个signatureName应该是存在的</param>
    /// <param name="bufferMode">是否存在于缓存里!是发送过来的！正在发送的不在本地保存</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void JumpToSignaturePage(string signatureName, bool bufferMode)
    {
        try
        {
            // Works on the document the viewer has open, not on a file given by the caller.
            PdfReader reader = null;
            reader = PDFSigner.pdfReader;

            System.Collections.Generic.List<string> names = reader.AcroFields.GetSignatureNames().ToList();
            // A document without signatures returns at once and the view stays where it is.
            if (names.Count == 0) return;

            IList<FieldPosition> loc;
            loc = reader.AcroFields.GetFieldPositionList(signatureName);
            // Uses the page of the field's first widget. An unknown name makes this throw, and the
            // error is swallowed.
            int page = loc[0].page;
            // The viewer moves to the page before the box is focused, so the page's view exists
            // when FouceBox is called.
            PdfViewControl.Instance.GotoPage(page);
            // BookView is indexed from zero while page numbers start at 1.
            BookView.Instance[page - 1].FouceBox(signatureName);
        }
        catch { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasSignature(string file, string password)
    {
        try
        {
            // Any failure, including a wrong password, reports false.
            PdfReader reader = PDFSigner.CreatePDFReader(file, password);
            if (reader != null)
            {
                System.Collections.Generic.List<string> names = reader.AcroFields.GetSignatureNames().ToList();
                if (names != null && names.Count > 0)
                    return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasSignature(byte[] data, string password)
    {
        // Unlike the path overload, this has no try/catch, so a wrong password or bad data throws
        // to the caller.
        PdfReader reader = PDFSigner.CreatePDFReader(data, password);
        if (reader != null)
        {
            System.Collections.Generic.List<string> names = reader.AcroFields.GetSignatureNames().ToList();
            if (names != null && names.Count > 0)
                return true;
        }

        return false;
    }


    /// <summary>
    /// 错误的，不再使用，.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasSignature()
    {
        // Checks that the viewer has a file name before using PDFSigner.pdfReader. An empty name
        // returns false without touching the reader.
        if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
        {
            return false;
        }
        try
        {
            PdfReader reader = PDFSigner.pdfReader;
            if (reader != null)
            {
                System.Collections.Generic.List<string> names = reader.AcroFields.GetSignatureNames().ToList();
                if (names != null && names.Count > 0)
                    return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 根据远程http文件地址，下载远程文件
    /// </summary>
    /// <param name="httpFile">远程文件的http地址</param>
    /// <returns>返回byte数组</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] DownLoadHttpFile(string httpFile)
    {
        if (httpFile == null)
        {
            return null;
        }
        byte[] fileBytes = null;

        // The prefix test is case-insensitive and also matches "https". Local paths fall through
        // to null.
        if (httpFile.StartsWith("http", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                if (AppPreferences.Instance.UseCookie)
                {
                    // When cookie use is enabled, the cookies for this URL are fetched first and
                    // sent with the download.
                    String cookies = DownLoadFile.GetCookies(httpFile);
                    bool success = DownLoadFile.HttpDownloadFile(out fileBytes, httpFile, cookies);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Without cookies, the file is downloaded directly.
                else if (!DownLoadFile.HttpDownloadFile(out fileBytes, httpFile))
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("http文件下载失败", e);
                return null;
            }
            // A download that reports success but yields no bytes is treated the same as a
            // failure.
            if (fileBytes == null || fileBytes.Length <= 0)
            {
                return null;
            }
            return fileBytes;
        }
        // Paths not starting with "http" return null.
        return null;
    }

    /// <summary>
    /// 提取图片,传笔迹名字
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static PdfImageObject extractImage(PdfReader reader, string signatureName)
    {
        try
        {
            BrimeTor.Token.ImageRenderListener listener = new BrimeTor.Token.ImageRenderListener();
            // GetMerged(0) combines the field and first widget dictionaries, which carry the
            // appearance entry.
            PdfDictionary ff = reader.AcroFields.GetFieldItem(signatureName).GetMerged(0);
            PdfDictionary dctionary = ff.GetAsDict(PdfName.AP);
            // N is the normal appearance stream, the one that is drawn when the field is shown.
            PdfStream apStream = dctionary.GetAsStream(PdfName.N);
            // The form's resources are needed so that XObject names in the stream resolve to the
            // image objects.
            PdfDictionary formRes = apStream.GetAsDict(PdfName.RESOURCES);
            PdfContentStreamProcessor processor = new PdfContentStreamProcessor(listener);
            var content = ContentByteUtils.GetContentBytesFromContentObject(apStream);
            // Processing the appearance stream calls the listener for each image that is drawn,
            // and the listener keeps the result in its image field.
            processor.ProcessContent(content, formRes);
            return listener.image;
        }
        catch (Exception e)
        {
            string errormsg = e.Message;
            // A missing field, appearance or stream at any step returns null rather than throwing.
            return null;
        }
    }


    #region PDF操作 对文档进行裁剪
    /// <summary>
    /// 分割指定页的PDF文档
    /// </summary>
    /// <param name="inputStream">分割来源</param>
    /// <param name="outputStream">分割目标</param>
    /// <param name="fromPage">起始页</param>
    /// <param name="toPage">结束页</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SplitPDF(FileStream inputStream, FileStream outputStream, int fromPage, int toPage)
    {
        Document document = new iTextSharp.text.Document();
        try
        {
            // The reader reads the whole input stream. A fromPage below 1 fails later at the page
            // lookup, and that failure is only logged.
            PdfReader reader = new PdfReader(inputStream);
            int n = reader.NumberOfPages;
            // If fromPage is after toPage, only toPage is copied. toPage is limited to the page
            // count.
            if (fromPage > toPage)
                fromPage = toPage;
            if (toPage > n)
                toPage = n;
            // The writer is bound to the output stream before Open, as iTextSharp requires for a
            // Document.
            PdfWriter writer = PdfWriter.GetInstance(document, outputStream);

            document.Open();


            PdfContentByte cb = writer.DirectContent;
            for (; fromPage <= toPage; fromPage++)
            {
                // The page size must be set before NewPage so that the new page takes the source
                // page's size.
                document.SetPageSize(reader.GetPageSize(fromPage));
                document.NewPage();

                // Importing turns the source page into a template that can be drawn onto the new
                // page.
                PdfImportedPage page1 = writer.GetImportedPage(reader, fromPage);

                // Each page is placed at the origin on a new page of the source page's size.
                cb.AddTemplate(page1, 0, 0);
            }

            outputStream.Flush();

            // Closing the document writes the PDF trailer into outputStream.
            document.Close();

            outputStream.Close();

            writer.Close();
        }
        catch (Exception ee)
        {
            // Errors are logged and not rethrown, so the caller cannot tell a failed split from a
            // successful one through the method itself.
            SystemLogger.Log("分割文档发生异常", ee);
        }
        finally
        {
            // Document.Close is called here only when the try did not already close it.
            if (document.IsOpen())
            {
                document.Close();
            }

            try
            {
                if (outputStream != null)
                {
                    outputStream.Close();
                }
            }
            catch
            {
            }
        }
    }
    #endregion

    #region #撤销签名

    /// <summary>
    /// 撤销某个签名
    /// </summary>
    /// <param name="fieldName">指定的签名FieldName，很关键</param>
    /// <param name="OutFile">生成的文件</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool RemoveStamp(string fieldName, string OutFile)
    {
        FileStream fs = null;
        // log holds the success text unless a catch replaces it, and the finally block uploads
        // whichever text it holds.
        string log = "文档撤销成功";
        try
        {
            byte[] outdata = null;
            // The ref overload leaves outdata null when there is nothing to roll back to, which
            // this method reports as false.
            RemoveStamp(fieldName, ref outdata);
            if (outdata == null)
            {
                return false;
            }
            else
            {
                // The viewer's file is closed first, since OutFile may be the open document.
                PdfViewControl.Instance.CloseFile(false);
                // FileMode.Create truncates OutFile before the rolled-back bytes are written.
                fs = new FileStream(OutFile, FileMode.Create, FileAccess.Write);
                fs.Write(outdata, 0, outdata.Length);
                outdata = null;
                return true;
            }
        }
        catch (LocalException le)
        {
            // A LocalException logs its Issue text, while other exceptions log their Message.
            log = le.Error.Issue;
            throw le;
        }
        catch (OutOfMemoryException oe)
        {
            log = oe.Message;
            throw oe;
        }
        catch (Exception ex)
        {
            log = ex.Message;
            SystemLogger.Log("撤销文档失败", ex);
            throw ex;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
            //上传日志
            if (UserInfo.IsUploadLog())
            {
                // The log upload runs on success and failure alike, after the stream is closed.
                string handletype = UpdateLogUtil.Ondelsealanddel; ;
                UpdateLogUtil.UploadLogInf(handletype, log);
            }
            GC.Collect();
        }
    }

    /// <summary>
    /// 撤销某个签名,修改后的文档放置在OutData
    /// </summary>
    /// <param name="fieldName">指定的签名FieldName，很关键</param>
    /// <param name="outData">修改后文档</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RemoveStamp(string fieldName, ref byte[] outData)
    {
        // Rolls back a signature in the document the viewer has open.
        RemoveStamp(PDFSigner.pdfReader, fieldName, ref outData);
    }

    /// <summary>
    /// 撤销某个签名,修改后的文档放置在OutData
    /// </summary>
    /// <param name="fieldName">指定的签名FieldName，很关键</param>
    /// <param name="outData">修改后文档</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RemoveStamp(PdfReader reader, string fieldName, ref byte[] outData)
    {
        try
        {
            AcroFields af = reader.AcroFields;

            PdfDictionary dic = af.GetSignatureDictionary(fieldName);
            PdfName subfilter = dic.GetAsName(PdfName.SUBFILTER);
            // A signature without SubFilter makes ToString throw, which is logged and rethrown as
            // a general failure.
            string sub = subfilter.ToString();

            // GM and GB signatures take seal data from their own decoders. Other signatures use
            // the current user's certificate and a fixed 42x42 seal size.
            if (sub == BrimeTor.Common.SignType.GM_TRUST || sub == BrimeTor.Common.SignType.GM_TIME)
            {
                // The decoded seal and hash data go into the static LogInfoVo fields for the
                // removal log, and the signature is not changed here.
                GMVerify gmvy = new GMVerify(reader, fieldName, af);
                GMSignDecoder gi = gmvy.GetGMSignInfo();
                BrimeTor.Util.LogInfoVo.SealID = gi.GetSealID();
                BrimeTor.Util.LogInfoVo.SealName = gi.GetSealName();
                BrimeTor.Util.LogInfoVo.sealWidth = gi.GetSealWidth();
                BrimeTor.Util.LogInfoVo.sealHeight = gi.GetSealHeight();
                BrimeTor.Util.LogInfoVo.FileHash = StringUtil.ByteToStringUnicode(gi.GetHashData());
            }
            else if (sub == BrimeTor.Common.SignType.GB_TRUST || sub == BrimeTor.Common.SignType.GB_TIME)
            {
                GBVerify gbvy = new GBVerify(reader, fieldName, af);
                GBSignDecoder gi = gbvy.GetGBSignInfo();
                BrimeTor.Util.LogInfoVo.SealID = gi.GetSealID();
                BrimeTor.Util.LogInfoVo.SealName = gi.GetSealName();
                BrimeTor.Util.LogInfoVo.sealWidth = gi.GetSealWidth();
                BrimeTor.Util.LogInfoVo.sealHeight = gi.GetSealHeight();
                BrimeTor.Util.LogInfoVo.FileHash = StringUtil.ByteToStringUnicode(gi.GetHashData());
            }
            else
            {
                // VerifyPKCS7 parses the signature's PKCS#7 data. Its authenticated digest
                // attribute supplies the hash that is logged.
                PdfPKCS7 pkcs7 = af.VerifyPKCS7(fieldName);
                byte[] bDigestAttrBase64 = Convert.FromBase64String(pkcs7.GetDigestAttrBase64());
                BrimeTor.Util.LogInfoVo.FileHash = StringUtil.ByteToStringUnicode(bDigestAttrBase64);

                // The seal ID and name come from the current user's certificate in UserInfo, not
                // from the signature being removed.
                BrimeTor.Util.LogInfoVo.SealID = CertificateUtil.GetCertTrustId(BrimeTor.Util.UserInfo.cert);
                BrimeTor.Util.LogInfoVo.SealName = CertificateUtil.GetCertUser(BrimeTor.Util.UserInfo.cert);
                BrimeTor.Util.LogInfoVo.sealWidth = 42;
                BrimeTor.Util.LogInfoVo.sealHeight = 42;
                // When a PKCS#7 signature fails and the checksig data entry is present, every
                // signature field is removed instead of reverting a revision.
                bool bVal = pkcs7.Verify();
                if (!bVal)
                {
                    // The entry name comes from VerifyConst.DIGSIGN_CHECKSIG_DATA. Its presence,
                    // together with the failed check, leads to stripping all signature fields.
                    PdfString pstring = dic.GetAsString(new PdfName(BrimeTor.Verifier.VerifyConst.DIGSIGN_CHECKSIG_DATA));
                    if (pstring != null)
                    {
                        RemoveOnlyStamp(reader, ref outData);
                        return;
                    }
                }
            }
            // Reverting means keeping the document as it stood at the previous signature's
            // revision. For example, with signatures at revisions 1, 2 and 3, removing 3 keeps the
            // revision-2 bytes.
            string preFieldName = GetPreFieldName(reader, fieldName);

            if (string.IsNullOrEmpty(preFieldName))
            {
                // When no previous field is found, outData is left unchanged.
                return;
            }
            else
            {
                // When the target is the first signature, GetPreFieldName returns the field
                // itself, and all signature fields are stripped instead.
                if (IsFirstSignature(reader, preFieldName) && fieldName.Equals(preFieldName))
                {
                    RemoveOnlyStamp(reader, ref outData);
                    return;
                }
                else
                {
                    // ExtractRevision returns the file bytes up to the end of that signature's
                    // revision, dropping every later update.
                    Stream inStm = af.ExtractRevision(preFieldName);
                    // The LGPL port's revision stream reports no length, so it is read to its end.
                    byte[] data = RandomAccessFileOrArray.InputStreamToArray(inStm);
                    // outData receives the earlier revision's bytes, and everything signed after
                    // that revision is gone from it.
                    outData = data;
                    data = null;
                    inStm.Close();
                    inStm = null;
                }
            }
        }
        catch (LocalException le)
        {//需要弹出提示框用户框
            SystemLogger.Log("撤销签名时候出现异常", le);
            throw le;
        }
        catch (Exception ex)
        {//不需要弹出提示框
            SystemLogger.Log("撤销签名时候出现异常", ex);
            throw ex;
        }
        finally
        {
            GC.Collect();
        }


    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetPreFieldName(PdfReader reader, string fieldName)
    {
        // The field list comes from StampReader. A failure returns null, which RemoveStamp treats
        // like an empty name and leaves outData unchanged.
        try
        {
            return GetPreFieldName(fieldName, BrimeTor.Token.StampReader.GetVerifySignObjectFromPDF(reader));
        }
        catch (Exception ee)
        {
            SystemLogger.Log("获取签章链表文件时出现异常", ee);
            return null;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetPreFieldName(string fieldName, System.Collections.Generic.List<VerifySignObject> listFieldNames)
    {
        // The list is expected in ascending revision order, as GetVerifySignObjectFromPDF_Ep sorts
        // it, because the walk below moves toward lower indexes.
        int verifyRevision = -1;
        int verifyIndex = -1;
        for (int i = 0; i < listFieldNames.Count; i++)
        {
            VerifySignObject vso = listFieldNames[i];
            if (vso.FieldName == fieldName)
            {
                verifyRevision = vso.Revision;
                verifyIndex = i;
                break;
            }
        }

        // A field at revision 1, or first in the list, returns itself. An unknown field leaves the
        // index at -1, skips the loop and returns "".
        if (verifyRevision == 1 || verifyIndex == 0)
        {
            return fieldName;
        }

        string prevFieldName = "";
        // Example with [(A,1),(B,2),(C,2),(D,3)]: asking for C starts at revision 2, skips B (also
        // 2) and returns A. Asking for D returns C.
        while (verifyIndex > 0)
        {
            verifyIndex--;
            verifyIndex = verifyIndex < 0 ? 0 : verifyIndex;

            VerifySignObject vso = listFieldNames[verifyIndex];
            // Walks back past entries with the same revision, which come from split names, to the
            // nearest strictly lower revision.
            if (vso.Revision < verifyRevision)
            {
                prevFieldName = vso.FieldName;
                break;
            }
        }
        // "" when no entry with a lower revision lies before the field.
        return prevFieldName;
    }





    /// <summary>
    /// 撤销整个印章数据
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RemoveOnlyStamp(PdfReader reader, ref byte[] outData)
    {
        try
        {

            // Removes all signature fields and returns the result in outData. Exceptions are
            // logged and rethrown.
            MemoryStream fs = new MemoryStream();
            PdfStamper pdfStamper = new PdfStamper(reader, fs);
            // The stamper's AcroFields is used so that the removals are written into the stamper's
            // output rather than only into the reader.
            AcroFields af = pdfStamper.AcroFields;
            // The names are copied into a list first, so removing fields does not change the
            // collection being enumerated.
            System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();
            foreach (string field in names)
            {
                // Removes every signature field, not just one.
                af.RemoveField(field);
            }
            pdfStamper.Close();
            // ToArray after Close gives the complete output document.
            outData = fs.ToArray();
            fs = null;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("撤销文档时出现异常", ee);
            throw ee;
        }
    }
    #endregion

    /// <summary>
    /// 取得当前文档的签名域名称列表
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> GetSignatureList()
    {
        // Reads the shared document directly with no try/catch, so a null or closed
        // PDFSigner.pdfReader throws to the caller.
        PdfReader reader = PDFSigner.pdfReader;
        AcroFields af = reader.AcroFields;
        System.Collections.Generic.List<string> names = af.GetSignatureNames().ToList();

        return names;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsFirstSignature(PdfReader reader, string fieldName)
    {
        try
        {
            // The list comes from StampReader, and a field counts as first only when its revision
            // is exactly 1.
            List<VerifySignObject> listVerify = BrimeTor.Token.StampReader.GetVerifySignObjectFromPDF(reader);
            int verifyRevision = -1;
            foreach (VerifySignObject vso in listVerify)
            {
                if (vso.FieldName == fieldName)
                {
                    verifyRevision = vso.Revision;
                    break;
                }
            }
            // A field that is not found keeps revision -1 and is therefore not first.
            bool bEqu = 1 == verifyRevision;
            return bEqu;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsLastSignature(string filedName)
    {
        try
        {
            // The list is built once from the open document and cached in VerifySigner.listVerify.
            // Later calls reuse it until something resets that field.
            List<VerifySignObject> listVerify = VerifySigner.listVerify;
            if (listVerify == null)
            {
                listVerify = GetVerifySignObjectFromPDF_Ep(PDFSigner.pdfReader, BrimeTor.Token.StampReader.DicSignatureInfo);
                VerifySigner.listVerify = listVerify;
            }

            int verifyRevision = -1;
            // Starting at 0 means an empty list gives a maximum of 0, while an unknown field keeps
            // -1, so the result is false.
            int maxRevision = 0;
            foreach (VerifySignObject vso in listVerify)
            {
                if (vso.FieldName == filedName)
                {
                    verifyRevision = vso.Revision;
                }
                // The last signature is the one whose revision equals the highest revision in the
                // list.
                maxRevision = Math.Max(maxRevision, vso.Revision);
            }

            // Example: revisions 1, 2, 3 with the field at 3 give true, and the field at 2 gives
            // false.
            bool bEqu = maxRevision == verifyRevision;
            return bEqu;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 获取最后一个签名
    /// </summary>
    /// <param name="reader"></param>
    /// <returns>最后一个签名</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetLastSignature(PdfReader reader)
    {
        try
        {
            // "" means no field matched, while null means reading the signatures failed.
            string sigName = GetLastSignatureFieldName(reader);
            return sigName;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("获取文档最后一个域时出现异常", ee);
            return null;
        }
    }

    #region 批量盖章，用于专门给模板盖章
    /// <summary>
    /// 二进制流版本的盖章函数，用于给模板类盖章
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PdfPagesSigned(string InFile, string passwd, string pin, List<StampPDU> stamps, string OutFile)
    {
        // Refuses to sign when the last verification found the document modified. This state is
        // global and comes from VerifySign.
        if (VerifySign.VerifyResult == VerifyResultModel.Modified)
        {
            throw new LocalException(1000, "文档已经被修改，不能进行盖章");//该文档已经被修改，不能进行盖章
        }
        SignerPDU pdu = new SignerPDU();
        // Serial number and thumbprint come from the token currently selected in the viewer, so
        // every stamp in the list is signed with that one certificate.
        pdu.SerialNo = PdfViewControl.CurrentTokenInfo.CertSN;
        pdu.Thumbprint = PdfViewControl.CurrentTokenInfo.CertThumbprint;
        pdu.Reason = "";
        pdu.OrgDocName = InFile;
        pdu.SignedDocName = OutFile;

        SigningController ctl = SigningController.getInstance();
        // The controller is a shared instance, so this call replaces whatever document it held
        // before.
        ctl.openForSigning(InFile, passwd);

        MemoryStream ms = null;
        // Every stamp but the last is signed and the output is reopened, so each signature covers
        // the earlier ones. The last stamp is signed separately. An empty list throws at Count -
        // 1.
        for (int i = 0; i < stamps.Count - 1; i++)
        {
            pdu.Stamp = stamps[i];
            // Each stamp's TrustID must match the token's TrustID. On a mismatch the method stops,
            // and nothing is written to OutFile.
            if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
            {
                throw new LocalException(3007);//签章信息和令牌不持有人不统一！
            }
            ms = new MemoryStream();
            ctl.performSigning(pdu, ms, pin);
            // Reopening the signed bytes makes the next stamp an incremental signature over the
            // previous one.
            ctl.openForSigning(ms.ToArray(), passwd);
        }
        pdu.Stamp = stamps[stamps.Count - 1];
        if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
        {
            throw new LocalException(3007);//签章信息和令牌不持有人不统一！
        }
        ms = new MemoryStream();
        ctl.performSigning(pdu, ms, pin);
        byte[] pdfData = ms.ToArray();

        //保存转换文件，重新装载
        PdfViewControl.Instance.CloseFile(false);
        FileStream fs = new FileStream(pdu.SignedDocName, FileMode.Create, FileAccess.Write);
        fs.Write(pdfData, 0, pdfData.Length);
        fs.Flush();
        fs.Close();
        pdfData = null;
    }

    /// <summary>
    /// Runs the same stamp sequence as the file overload, starting from pdfData in memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PdfPagesSigned(byte[] pdfData, string passwd, string pin, List<StampPDU> stamps)
    {
        if (VerifySign.VerifyResult == VerifyResultModel.Modified)
        {
            throw new LocalException(1000, "文档已经被修改，不能进行盖章");//该文档已经被修改，不能进行盖章
        }
        SignerPDU pdu = new SignerPDU();
        pdu.SerialNo = PdfViewControl.CurrentTokenInfo.CertSN;
        pdu.Thumbprint = PdfViewControl.CurrentTokenInfo.CertThumbprint;
        pdu.Reason = "";

        SigningController ctl = SigningController.getInstance();
        ctl.openForSigning(pdfData, passwd);

        MemoryStream ms = null;
        for (int i = 0; i < stamps.Count - 1; i++)
        {
            pdu.Stamp = stamps[i];
            if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
            {
                throw new LocalException(3007);//签章信息和令牌不持有人不统一！
            }
            ms = new MemoryStream();
            ctl.performSigning(pdu, ms, pin);
            ctl.openForSigning(ms.ToArray(), passwd);
        }
        pdu.Stamp = stamps[stamps.Count - 1];
        if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
        {
            throw new LocalException(3007);//签章信息和令牌不持有人不统一！
        }
        ms = new MemoryStream();
        ctl.performSigning(pdu, ms, pin);
    }

    /// <summary>
    /// Same sequence as the other overloads, with the final signed bytes returned through outData.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PdfPagesSigned(byte[] pdfData, string passwd, string pin, List<StampPDU> stamps, ref byte[] outData)
    {
        if (VerifySign.VerifyResult == VerifyResultModel.Modified)
        {
            throw new LocalException(1000, "文档已经被修改，不能进行盖章");//该文档已经被修改，不能进行盖章
        }
        SignerPDU pdu = new SignerPDU();
        pdu.SerialNo = PdfViewControl.CurrentTokenInfo.CertSN;
        pdu.Thumbprint = PdfViewControl.CurrentTokenInfo.CertThumbprint;
        pdu.Reason = "";

        SigningController ctl = SigningController.getInstance();
        ctl.openForSigning(pdfData, passwd);

        MemoryStream ms = null;
        for (int i = 0; i < stamps.Count - 1; i++)
        {
            pdu.Stamp = stamps[i];
            if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
            {
                throw new LocalException(3007);//签章信息和令牌不持有人不统一！
            }
            ms = new MemoryStream();
            ctl.performSigning(pdu, ms, pin);
            ctl.openForSigning(ms.ToArray(), passwd);
        }
        pdu.Stamp = stamps[stamps.Count - 1];
        if (pdu.Stamp.TrustID != PdfViewControl.CurrentTokenInfo.TrustID)
        {
            throw new LocalException(3007);//签章信息和令牌不持有人不统一！
        }
        ms = new MemoryStream();
        ctl.performSigning(pdu, ms, pin);
        outData = ms.ToArray();
    }
    #endregion


    #region 批量文档签章

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool DeleteAllTempFiles()
    {
        // Deletes only the files directly inside the temp folder and leaves subfolders alone.
        // Returns false when the folder does not exist.
        string tempFolder = AppPreferences.TempFolder;// 取得临时路径
        if (Directory.Exists(tempFolder))
        {
            DirectoryInfo TempDirectory = new DirectoryInfo(tempFolder);
            FileInfo[] files = TempDirectory.GetFiles();
            try
            {
                foreach (FileInfo f in files)
                {
                    // The first file that cannot be deleted stops the loop and is rethrown, and
                    // the files deleted before it stay deleted.
                    File.Delete(f.FullName); // 清除临时文件                
                }
                return true;
            }
            catch (Exception ee)
            {
                throw ee;//清除临时文件出错
            }
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 批量文件签章
    /// </summary>
    /// <param name="listFiles">列表文件</param>
    /// <param name="pin">印章标识</param>
    /// <param name="stamp">印章</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<OutputFile> BatchFilesSign(List<InputFile> listFiles, string pin, BrimeTor.Token.OBVAVANStamp stamp)
    {
        // Returns one OutputFile per input, in input order: code 0 with the output path on
        // success, or the error code and message with the input path on failure.
        List<OutputFile> outWatch = new List<OutputFile>();

        // Declared outside the loop so the catch blocks can report which file failed.
        string inputFileName = "";
        for (int i = 0; i < listFiles.Count; i++)
        {
            try
            {
                InputFile inputFile = listFiles[i];
                byte[] FileData = null;
                inputFileName = inputFile.InputFilePath;

                // Loads the file from disk or a URL and converts non-PDF input to PDF in memory
                // before signing.
                GetPDFData(inputFile.InputFilePath, ref FileData);
                for (int j = 0; j < inputFile.ListLocation.Count; j++)
                {
                    Location location = inputFile.ListLocation[j];
                    // Each location signs the output of the previous one, so signatures stack in
                    // order.
                    FileData = SignFileWithPosition(FileData, "", pin, stamp, location.PageIdx, location.x, location.y);
                }
                string fileName = GetFileName(inputFile.InputFilePath);
                string outFilePath = AppPreferences.TempFolder + fileName;

                // The output keeps the input file name in the temp folder, with the PDF extension
                // constant replaced by ".pdf".
                outFilePath = outFilePath.Replace(BrimeTor.Common.Const.PDFFILE_EXTENSION, ".pdf");
                // WriteAllBytes overwrites any earlier output with the same file name in the temp
                // folder.
                System.IO.File.WriteAllBytes(outFilePath, FileData);
                OutputFile outFile = new OutputFile(outFilePath, 0, "");
                outWatch.Add(outFile);
            }
            catch (LocalException ee)
            {
                // A LocalException reports its own ID and Issue. Other exceptions report -1 with
                // their message.
                OutputFile outError = new OutputFile(inputFileName, ee.Error.ID, ee.Error.Issue);
                outWatch.Add(outError);
            }
            catch (Exception ee)
            {
                OutputFile outError = new OutputFile(inputFileName, -1, ee.Message);
                outWatch.Add(outError);
            }
        }
        GC.Collect();
        return outWatch;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFileName(string FilePath)
    {
        // With no separator, the index is -1 and the whole path is used as the name.
        int nPos = FilePath.LastIndexOfAny(new char[2] { '/', '\\' });
        // Example: "C:\docs\a.pdf" gives "a.pdf", and surrounding spaces are trimmed.
        string strFileName = FilePath.Substring(nPos + 1).Trim();
        return strFileName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyFile(string file, string passwd)
    {
        bool retVal;
        // If opening the file throws, the exception reaches the caller before any verification is
        // attempted.
        PdfReader reader = PDFSigner.CreatePDFReader(file, passwd);
        retVal = VerifyFile(reader);
        if (reader != null)
        {
            reader.Close();
            reader = null;
        }
        return retVal;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyFile(PdfReader reader)
    {
        try
        {
            // A document without signatures passes as true. Verification stops at the first
            // signature that fails.
            System.Collections.Generic.List<String> names = reader.AcroFields.GetSignatureNames().ToList();
            VerifySigner verifySigner = new VerifySigner();
            foreach (String name in names)
            {
                bool res = verifySigner.VerifySignature(reader, name);
                if (!res)
                {
                    return false;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("验签出错", ex);
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool SignFileWithPosition(string inFilePath, string pin, BrimeTor.Token.OBVAVANStamp stamp, int atPage, float x, float y)
    {
        // Delegates to PDFSigner.SignFileWithPosition_X, which signs the file at inFilePath. The
        // byte overload below reads the result back from that same path.
        return PDFSigner.SignFileWithPosition_X(inFilePath, pin, atPage, x, y, stamp, 1);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] SignFileWithPosition(byte[] InData, string password, string pin, BrimeTor.Token.OBVAVANStamp stamp, int atPage, int x, int y)
    {
        byte[] backData = null;

        // A single fixed temporary path is shared and overwritten by every call.
        string savePath = AppPreferences.TempFolder + "temp.pdf";
        // The input is written to disk because the signing call works on a file path.
        System.IO.File.WriteAllBytes(savePath, InData);

        // The integer coordinates are converted to float for the path-based signing call.
        bool retVal = SignFileWithPosition(savePath, pin, stamp, atPage, Convert.ToSingle(x), Convert.ToSingle(y));
        if (retVal)
        {
            backData = System.IO.File.ReadAllBytes(savePath);
        }
        // Null is returned when signing reports failure.
        return backData;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool SignFileByFieldName(string filePath, string pin, string fieldName, int stampIndex)
    {
        // Delegates to PDFSigner, which signs the existing field named fieldName with the stamp at
        // stampIndex.
        bool signRet = PDFSigner.SignFileWithFieldName(filePath, pin, fieldName, stampIndex);
        return signRet;
    }

    /// <summary>
    /// 读取指定URL的流文件
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetFileStream(string file, ref byte[] data)
    {
        try
        {
            // The case-insensitive "http" prefix selects a download; anything else is read as a
            // local file path.
            if (file.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                if (!BrimeTor.Util.DownLoadFile.HttpDownloadFile(out data, file))
                {
                    throw new LocalException(-1001, "http下载，没有该文件");//http下载，没有该文件
                }

                if (data == null || data.Length <= 0)
                {
                    throw new LocalException(-1002, "指定的文件URL地址为空文件或者无法下载");
                }
            }
            else//从本地文件读取
            {
                BinaryReader reader = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read));
                // The length is cast to int, which limits files to int.MaxValue bytes.
                data = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
            }
            // 0 is the only return value; every failure throws instead.
            return 0;
        }
        catch (Exception ee)
        {
            SystemLogger.Log("获取文件流失败", SystemLogger.LogLevel.ERROR, ee);
            // Every failure, including the LocalExceptions thrown above, is rethrown as -1003.
            throw new LocalException(-1003, "Internet下载失败！");
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void GetPDFData(string filePath, ref byte[] FileData)
    {
        // Extracts the file name the same way as GetFileName, so the extension check looks only at
        // the last path segment.
        int nPos = filePath.LastIndexOfAny(new char[2] { '/', '\\' });
        string strFileName = filePath.Substring(nPos + 1).Trim();

        // Download or read failures surface from GetFileStream as LocalException -1003.
        GetFileStream(filePath, ref FileData);


        // Files whose names do not end in the PDF extension are converted to PDF in memory.
        if (!strFileName.EndsWith(BrimeTor.Common.Const.PDFFILE_EXTENSION, StringComparison.CurrentCultureIgnoreCase))
        {
            BrimeTor.Util.FileConvertUtil.ConvertToPDF(strFileName, ref FileData);
        }
    }

    #endregion


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetLastSignatureFieldName(PdfReader reader)
    {
        // Returns "" when no signature's revision equals the signature count.
        string LastSigName = string.Empty;
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        AcroFields af = reader.AcroFields;
        names = af.GetSignatureNames().ToList();
        for (int k = 0; k < names.Count; ++k)
        {
            string name = names[k].ToString();
            // The last signature is the one whose revision equals the number of signatures. For
            // example, with 3 signatures it is the one at revision 3.
            if (af.GetRevision(name).Equals(names.Count))
            {
                LastSigName = name;
                break;
            }
        }
        return LastSigName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetFirstSignatureFieldName(PdfReader reader)
    {
        // Returns the signature at revision 1, or "" when none has that revision.
        string FirstSigName = string.Empty;
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        AcroFields af = reader.AcroFields;
        names = af.GetSignatureNames().ToList();
        for (int k = 0; k < names.Count; ++k)
        {
            string name = names[k].ToString();
            if (af.GetRevision(name).Equals(1))
            {
                FirstSigName = name;
                break;
            }
        }
        return FirstSigName;
    }

    /// <summary>
    /// 获取签名内容
    /// </summary>
    /// <param name="reader">pdf阅读器</param>
    /// <param name="fieldname">签名域名</param>
    /// <returns>签名内容，返回空表示失败</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] GetSignatureExtras(PdfReader reader, string fieldname)
    {
        // Null is returned when the field has no signature dictionary.
        byte[] contents = null;
        try
        {
            PdfDictionary v = reader.AcroFields.GetSignatureDictionary(fieldname);
            if (v != null)
            {
                // A missing ByteRange gives null here, and the size check then throws
                // NullReferenceException, which is rethrown.
                PdfArray vv = v.GetAsArray(PdfName.BYTERANGE);
                // A ByteRange needs four numbers: two offset/length pairs around /Contents.
                if (4 != vv.Size)
                {
                    throw new LocalException(7000, "签名时候签章域被破坏了");
                }
                long[] range = new long[2];
                // Takes the second pair, the bytes after /Contents. For example, [0,1000,3000,500]
                // gives bytes 3000..3499.
                range[0] = vv.AsLongArray()[2];
                range[1] = vv.AsLongArray()[3];
                // The range is passed as {offset, length}, the form GetBytesFromReaderByRange
                // reads.
                contents = GetBytesFromReaderByRange(reader, range);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return contents;
    }

    /// <summary>
    /// 提取签名词典中的签名内容
    /// </summary>
    /// <param name="fieldname">签名名称</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] GetSignature(PdfReader reader, string fieldname)
    {
        // Null is returned when the field has no signature dictionary. A dictionary without
        // Contents throws on str.
        byte[] contents = null;
        try
        {
            PdfDictionary v = reader.AcroFields.GetSignatureDictionary(fieldname);
            if (v != null)
            {
                PdfString str = v.GetAsString(PdfName.CONTENTS);
                // Raw bytes of /Contents, including any trailing padding.
                contents = str.GetOriginalBytes();
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return contents;
    }


    /// <summary>
    /// 从PDF文档中剪切指定范围的数据
    /// </summary>
    /// <param name="reader">pdf阅读器</param>
    /// <param name="range">剪切范围</param>
    /// <returns>剪切出来的文件，失败返回空</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] GetBytesFromReaderByRange(PdfReader reader, long[] range)
    {
        // range[0] is the byte offset and range[1] the length within the reader's file.
        byte[] newContents = null;
        try
        {
            // SafeFile is the reader's underlying file source, so offsets count from the start of
            // the PDF bytes.
            RandomAccessFileOrArray raf = reader.SafeFile;
            // Reads only the given offset/length pair from the reader's underlying file.
            RASInputStream rasInputStream = new RASInputStream(new RandomAccessSourceFactory().CreateRanged(raf.CreateSourceView(), range));
            // The buffer is sized to the ranged stream's length, which equals the requested
            // length.
            newContents = new byte[rasInputStream.Length];
            rasInputStream.Seek(0, SeekOrigin.Begin);
            // A single Read fills the whole buffer from the start of the range.
            rasInputStream.Read(newContents, 0, newContents.Length);
            rasInputStream.Close();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return newContents;
    }

}
