/*
 * Converts Office documents to PDF by driving Word, Excel or PowerPoint through COM interop, and
 * adds small helpers that check extensions, test whether a file can be opened, measure sizes and
 * delete files. ConvertToPDF writes the caller's bytes to a temp file, calls Convert2PDF, reads
 * the PDF back into the same array, and deletes both files. Convert2PDF picks a converter from the
 * source extension. Each converter opens its own Office application, exports, and then, in
 * finally, closes the document, quits the application and forces garbage collection so the
 * finalizers of the released COM wrappers run. Convert2PDF2 is a separate route: it prints the
 * file with the shell "print" verb while the XPS Document Writer is the default printer, then
 * polls for the target file.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using BrimeTor.UI.Dialog;
using System.Runtime.InteropServices;
using System.Management;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Threading;


namespace BrimeTor.Util
{
    /// <summary>
    /// 文件转换,office文档转换成pdf
    /// </summary>
    public class FileConvertUtil
    {
        /// <summary>
        /// Route chosen in Convert2PDF. The ALT values run the fallback method first and the
        /// interop converter second. The extension mapping in Convert2PDF assigns only FILE_DOC,
        /// FILE_XLS, FILE_PPT and FILE_RTF.
        /// </summary>
        private enum EFileType
        {
            FILE_DOC = 0,
            FILE_XLS = 1,
            FILE_PPT = 2,
            FILE_RTF = 3,
            FILE_DOC_ALT = 4,
            FILE_XLS_ALT = 5,
            FILE_PPT_ALT = 6
        }

        #region 设置系统默认的打印机

        /// <summary>
        /// Win32 call that makes the named printer the system default; CheckPrinterReady uses it to
        /// switch to the XPS writer. SetLastError lets a failure code be read afterwards with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("Winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string printerName);

        #endregion

        #region 判断文件是否为pdf文档

        /// <summary>
        /// Checks only the lowercased extension, so "a.PDF" gives true. The file need not exist,
        /// but a null or malformed path makes FileInfo throw.
        /// </summary>
        public static bool IsPdf(string sourcePath)
        {
            FileInfo file = new FileInfo(sourcePath);
            string extension = file.Extension.ToLower();
            if (extension == ".pdf")
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 判断文件是否被占用

        /// <summary>
        /// Any exception while opening for read and write counts as "open", including a denied
        /// access or a missing directory, so true does not prove that another process holds the
        /// file.
        /// </summary>
        public static bool IsFileOpen(string filename)
        {
            try
            {
                // FileMode.OpenOrCreate creates an empty file when the path does not exist; the
                // method then returns false.
                FileStream fs = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                fs.Close();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
        #endregion

        #region 获取文件大小
        /// <summary>
        /// 获取指定路径文件大小
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="unit">单位,KB,MB</param>
        /// <returns></returns>
        public static float GetFileSize(string filePath, string unit = FSizeUnit.MB)
        {
            // -1 is the result for a unit other than "byte", "kb"/"k" or "mb"/"m" and for any
            // exception, including a null unit or a missing file. A file of 1,572,864 bytes gives
            // 1536 in KB and 1.5 in MB.
            float size = -1;
            try
            {
                unit = unit.ToLower();
                FileInfo fileInfo = new FileInfo(filePath);
                // FSizeUnit.BYTE is compared with the lowercased unit, so it matches only when
                // that constant is itself lowercase.
                if (unit.Equals(FSizeUnit.BYTE))
                {
                    // FileInfo.Length throws FileNotFoundException for a missing file, and the
                    // catch turns that into -1.
                    size = fileInfo.Length;
                }
                else if (unit.Equals("kb") || unit.Equals("k"))
                {
                    size = (float)fileInfo.Length / 1024;
                }
                else if (unit.Equals("mb") || unit.Equals("m"))
                {
                    size = (float)fileInfo.Length / 1024 / 1024;
                }
                return size;
            }
            catch
            {
                return -1;
            }
        }
        #endregion

        #region 删除文件

        /// <summary>
        /// Returns false both for a path that does not exist and for a delete that throws; only the
        /// second case is logged.
        /// </summary>
        public static bool DeleteFile(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }
                File.Delete(filePath);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("文件删除失败:", ex);
                return false;
            }
        }
        #endregion

        #region 将office文档转换成pdf

        /// <summary>
        /// 将office文件转换成pdf
        /// </summary>
        /// <param name="data">office文件二进制数据</param>        
        /// <returns>0成功</returns>
        public static int ConvertToPDF(string fileName, ref byte[] data)
        {
            // Both paths start empty so the finally block can test them even when an exception
            // comes before they are set; File.Exists returns false for an empty string.
            string sourcePath = "";
            string targetPath = "";
            // Every failure here, including the LocalException thrown in the else branch, is
            // caught and rethrown as the same -1004 LocalException, so callers see one error code.
            try
            {
                //1写入临时文件夹
                sourcePath = AppPreferences.TempFolder + Path.DirectorySeparatorChar + DateTime.Now.Ticks
                    + ".officefile." + fileName;
                // The ticks and ".officefile." come before the caller's name, which keeps the
                // caller's extension last because Convert2PDF picks the converter from it. For
                // example, "report.docx" becomes "<ticks>.officefile.report.docx".
                BinaryWriter bw = new BinaryWriter(new FileStream(sourcePath, FileMode.OpenOrCreate, FileAccess.Write));
                bw.Write(data);
                bw.Close();
                //2转换成pdf文件
                FileInfo info = new FileInfo(sourcePath);
                // For "<ticks>.officefile.report.docx" the PDF name is
                // "<ticks>.officefile.report.pdf".
                string strFileName = info.Name.Replace(info.Extension, ".pdf");
                targetPath = AppPreferences.TempFolder + strFileName;
                // Convert2PDF reports a failed conversion as false instead of throwing, so that
                // case is turned into a LocalException explicitly.
                if (FileConvertUtil.Convert2PDF(sourcePath, targetPath))
                {
                    //转换成功写入pdf
                    BinaryReader br = new BinaryReader(new FileStream(targetPath, FileMode.Open, FileAccess.Read));
                    // The array is replaced, not filled in place, which is why data is passed by
                    // ref. The int cast limits the size that can be read to int.MaxValue bytes.
                    data = br.ReadBytes((int)br.BaseStream.Length);
                    br.Close();
                }
                else
                {
                    //文件格式错误，无法正常转换
                    throw new LocalException(-1004, XErrCode.Msgs[(int)XErrCode.ERR_FILECONVERTERROR]);
                }
            }
            catch (Exception)
            {
                //文件格式错误，无法正常转换
                throw new LocalException(-1004, XErrCode.Msgs[(int)XErrCode.ERR_FILECONVERTERROR]);
            }
            finally
            {
                // Both temp files are removed whether or not the conversion succeeded. Delete
                // errors are swallowed so they cannot replace the result or the LocalException
                // already on its way out.
                if (File.Exists(sourcePath))
                {
                    try
                    {
                        File.Delete(sourcePath);
                    }
                    catch
                    {
                    }
                }
                if (File.Exists(targetPath))
                {
                    try
                    {
                        File.Delete(targetPath);
                    }
                    catch
                    { }
                }
            }
            // Reached only on success, because every failure leaves by exception, so 0 is the only
            // value this method returns.
            return 0;
        }
        #endregion

        /// <summary>
        /// 当前系统是否允许office2PDF选项
        /// </summary>
        /// <param name="fileUrl"></param>
        /// <returns></returns>
        public static bool IsSupportedFormat(string fileUrl)
        {
            // The extension test is case-insensitive here, as is the extension match in
            // Convert2PDF.
            if (fileUrl.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".doc", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".docx", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".xls", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".xlsx", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".ppt", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".pptx", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".dot", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".xlt", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".pot", StringComparison.CurrentCultureIgnoreCase)
                || fileUrl.EndsWith(".rtf", StringComparison.CurrentCultureIgnoreCase))
            {
                // A ".pdf" name passes this test; given to Convert2PDF, it would take the default
                // Word route.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the XPS Document Writer is already the default printer, or when it is
        /// installed and this method makes it the default. A new PrintDocument reports the current
        /// default printer's name. Returns false when that printer is not among the installed
        /// printers.
        /// </summary>
        private static bool CheckPrinterReady()
        {
            PrintDocument pd = new PrintDocument();
            string defaultName = pd.PrinterSettings.PrinterName;

            if (defaultName == "Microsoft XPS Document Writer")
                return true;

            // Printer names are compared exactly, with case.
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                if (printerName == "Microsoft XPS Document Writer")
                {
                    if (defaultName != "Microsoft XPS Document Writer")
                    {
                        // The 100 ms pause comes before Convert2PDF2 starts the print job that
                        // relies on the new default printer.
                        SetDefaultPrinter(printerName);//设置系统默认打印机  
                        Thread.Sleep(100);

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prints the source through the shell verb of its registered application and then waits
        /// for a file at targetPath; targetPath itself is not passed to the print job. Any
        /// exception, including the LocalException from the printer check, is caught and returned
        /// as false.
        /// </summary>
        public static bool Convert2PDF2(string sourcePath, string targetPath)
        {
            try
            {
                // Any nonzero status from CSCPrintClass for the XPS writer ends the attempt with
                // false before the default printer is changed.
                int status = CSCPrintClass.GetPrinterStatus("Microsoft XPS Document Writer");

                Trace.WriteLine(status.ToString());

                if (status != 0)
                    return false;


                // The LocalException thrown here is caught by this method's own catch, so the
                // caller gets false and not the exception.
                if (!FileConvertUtil.CheckPrinterReady())
                {
                    throw new LocalException(5000, XErrCode.Msgs[(int)XErrCode.ERR_XPS_PRINT_ERROR]);
                }

                // With UseShellExecute, the document path as FileName lets Windows open it with
                // whatever application is registered for the extension.
                ProcessWrapper wrapper = new ProcessWrapper(new ProcessStartInfo(sourcePath));
                string printerName = "Microsoft XPS Document Writer";
                TimeSpan waitTime = TimeSpan.FromSeconds(300);
                // If printerName is the printer name, 
                // the document is printed on that printer.
                wrapper.StartInfo.Verb = "print";
                wrapper.StartInfo.UseShellExecute = true;
                wrapper.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The printer name is wrapped in double quotes because it contains spaces.
                wrapper.StartInfo.Arguments = @"""" + printerName + @"""";

                wrapper.Start();
                // Waits at most 300 seconds. Process.Start can return null when the shell reuses
                // an existing process; WaitForExit then throws and the outer catch returns false.
                wrapper.WaitForExit(waitTime);

                // A process still running after the wait is killed, and the attempt counts as
                // failed.
                if (!wrapper.HasExited)
                {
                    wrapper.Kill();
                    return false;
                }

                // Ten rounds of up to about 61 seconds each, so the wait for the file can reach
                // roughly 610 seconds. An exception in one round is swallowed and the next round
                // starts.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        if (ShengOccurredFiles(targetPath))
                        {
                            return true;

                        }
                    }
                    catch (Exception ex)
                    {
                   
                    }
                }


                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Polls once a second and returns true as soon as the file exists, which may be at once.
        /// The limit is checked after the increment, so false comes after the 61st one-second
        /// sleep. A file that is still being written also counts as present.
        /// </summary>
        private static bool ShengOccurredFiles(string file) {

            int count = 0;

            while (!File.Exists(file))
            {
                Thread.Sleep(1000);
                count++;
                if (count > 60)//最大等待分钟
                {
                    return false;
                }
            }      
            return true;
        }

        #region 将rtf文件转换成pdf,使用Microsoft.Office.Interop.Word
        /// <summary>
        /// Opens the RTF in a new Word instance and saves it with the PDF format through SaveAs.
        /// The document is closed before Word quits. The second collect-and-wait pass handles
        /// objects whose finalizers ran in the first pass.
        /// </summary>
        public static bool Rtf2PDF(string sourcePath, string targetPath)
        {
            object missing = System.Reflection.Missing.Value;
            // Word is created before the try, so a failure to start it throws to the caller;
            // Convert2PDF catches that and returns false.
            Microsoft.Office.Interop.Word.ApplicationClass application = new Microsoft.Office.Interop.Word.ApplicationClass();
            Microsoft.Office.Interop.Word.Document document = null;
            // Interop parameters are passed by ref as object, so the paths are held in object
            // locals.
            object source = sourcePath;
            object target = targetPath;
            try
            {
                document = application.Documents.Open(ref source, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing);

                object format = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF;
                if (document != null)
                    document.SaveAs(ref target, ref format, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (document != null)
                {
                    document.Close(ref missing, ref missing, ref missing);
                    document = null;
                }
                if (application != null)
                {
                    application.Quit(ref missing, ref missing, ref missing);
                    application = null;
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        #endregion

        #region 将doc/docx,dot/dotx文件转换成pdf,使用Microsoft.Office.Interop.Word
        /// <summary>
        /// Exports the whole document through ExportAsFixedFormat, optimised for print, with
        /// document properties, Word bookmarks and structure tags, bitmaps for fonts that cannot be
        /// embedded, and no PDF/A. The result is true once the export call returns and false on any
        /// exception.
        /// </summary>
        private static bool PrintableFileToPDF(string sourcePath, string targetPath)
        {
            bool result;
            object missing = System.Reflection.Missing.Value;
            // Created outside the try, as in Rtf2PDF, so a failure to start Word reaches
            // Convert2PDF's own catch.
            Microsoft.Office.Interop.Word.ApplicationClass wordApplication = new Microsoft.Office.Interop.Word.ApplicationClass();
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                object object_sourcePath = sourcePath;
                string string_targetPath = targetPath;
                Microsoft.Office.Interop.Word.WdExportFormat wdExportFormat = Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF;
                bool bool_OpenAfterExport = false;
                Microsoft.Office.Interop.Word.WdExportOptimizeFor wdExportOptimizeFor = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
                Microsoft.Office.Interop.Word.WdExportRange range = Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument;
                // from and to are not used, because the range is the whole document.
                int from = 0;
                int to = 0;
                Microsoft.Office.Interop.Word.WdExportItem wdExportItem = Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent;
                bool includeDocProps = true;
                bool keepIRM = true;
                Microsoft.Office.Interop.Word.WdExportCreateBookmarks wdExportCreateBookmarks = Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks;
                bool docStructureTags = true;
                bool bitmapMissingFonts = true;
                bool useISO19005_1 = false;
                document = wordApplication.Documents.Open(ref object_sourcePath,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing);
                if (document != null)
                    document.ExportAsFixedFormat(string_targetPath, wdExportFormat, bool_OpenAfterExport,
                        wdExportOptimizeFor, range, from, to, wdExportItem,
                        includeDocProps, keepIRM, wdExportCreateBookmarks, docStructureTags,
                        bitmapMissingFonts, useISO19005_1, ref missing);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                object doNotSaveChanges;
                if (document != null)
                {
                    doNotSaveChanges = true;
                    document.Close(ref doNotSaveChanges, ref missing, ref missing);
                    document = null;
                }
                if (wordApplication != null)
                {
                    wordApplication.Quit(ref missing, ref missing, ref missing);
                    wordApplication = null;
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }
        #endregion

        #region 将xls/xlsx xlt/xltx 文件转换成pdf

        /// <summary>
        /// Exports with xlTypePDF at standard quality; the two booleans after quality are
        /// IncludeDocProperties true and IgnorePrintAreas false, so defined print areas are kept.
        /// Unlike the Word converters, Excel is created inside the try, so a failure to start it
        /// returns false.
        /// </summary>
        private static bool SpreadSheetToPDF(string sourcePath, string targetPath)
        {
            object m = System.Reflection.Missing.Value;
            bool result;
            Microsoft.Office.Interop.Excel.ApplicationClass exlApp = null;
            Microsoft.Office.Interop.Excel.Workbook exlDoc = null;
            try
            {
                exlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
                object objectPath = targetPath;
                exlDoc = exlApp.Workbooks.Open(sourcePath
                    , m, m, m, m, m, m, m, m, m, m, m, m, m, m);
                exlDoc.ExportAsFixedFormat(
                Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF,
                objectPath,
                Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard,
                true,
                false,
                m, m, m, m);
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }
            finally
            {
                if (exlDoc != null)
                {
                    // SaveChanges is true, so Excel saves the workbook back to its source if it
                    // considers it changed.
                    exlDoc.Close(true, m, m);
                    exlDoc = null;
                }
                if (exlApp != null)
                {
                    exlApp.Quit();
                    exlApp = null;
                }
                // A single collect-and-wait pass here, where the Word and PowerPoint converters
                // run two.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }
        #endregion

        #region 将ppt/pptx/pot/potx/pps/ppsx文件转换成pdf

        /// <summary>
        /// Opens the file read-only (msoTrue), not as an untitled copy (msoFalse) and without a
        /// window (msoFalse), then saves it as PDF with TrueType fonts embedded (msoTrue).
        /// </summary>
        private static bool PresentationToPDF(string sourcePath, string targetPath)
        {
            object m = System.Reflection.Missing.Value;
            bool result;
            Microsoft.Office.Interop.PowerPoint.ApplicationClass ppApp = null;
            Microsoft.Office.Interop.PowerPoint.Presentation ppDoc = null;
            try
            {
                ppApp = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                ppDoc = ppApp.Presentations.Open(sourcePath, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                ppDoc.SaveAs(targetPath, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPDF, Microsoft.Office.Core.MsoTriState.msoTrue);
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (ppDoc != null)
                {
                    ppDoc.Close();
                    ppDoc = null;
                }
                if (ppApp != null)
                {
                    ppApp.Quit();
                    ppApp = null;
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }
        #endregion

        #region 备用转换方式

        /// <summary>
        /// 文字文档的备用转换方式,当前不进行转换
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        private static bool PrintableFileToPDF2(string sourcePath, string targetPath)
        {
            // Returns false without touching any file, so in Convert2PDF a failed Word conversion
            // stays false.
            bool result = false;
            return result;
        }

        /// <summary>
        /// 表格文档的备用转换方式,当前不进行转换
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        private static bool SpreadSheetToPDF2(string sourcePath, string targetPath)
        {
            // Returns false, so a failed Excel conversion stays false.
            bool result = false;
            return result;
        }

        /// <summary>
        /// 演示文档的备用转换方式,当前不进行转换
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        private static bool PresentationToPDF2(string sourcePath, string targetPath)
        {
            // Returns false, so a failed PowerPoint conversion stays false.
            bool result = false;
            return result;
        }

        #endregion

        #region  将OFFICE文档转换为PDF
        /// <summary>
        /// Chooses a converter from the extension in any letter case. Any other extension keeps
        /// the default FILE_DOC and goes to Word.
        /// </summary>
        public static bool Convert2PDF(string sourcePath, string targetPath)
        {
            // Every EFileType value has a case below, and each case sets bOk.
            bool bOk = false;
            EFileType fileType = EFileType.FILE_DOC;
            FileInfo file = new FileInfo(sourcePath);
            // ToLower makes ".DOCX" match. Extension is the text from the last dot, so "a.tar.doc"
            // gives ".doc".
            string extension = file.Extension.ToLower();
            if (extension == ".doc" || extension == ".docx")
            {
                fileType = EFileType.FILE_DOC;
            }
            else if (extension == ".xls" || extension == ".xlsx")
            {
                fileType = EFileType.FILE_XLS;
            }
            else if (extension == ".ppt" || extension == ".pptx")
            {
                fileType = EFileType.FILE_PPT;
            }
            else if (extension == ".dot")
            {
                fileType = EFileType.FILE_DOC;
            }
            else if (extension == ".xlt")
            {
                fileType = EFileType.FILE_XLS;
            }
            else if (extension == ".pot")
            {
                fileType = EFileType.FILE_PPT;
            }
            else if (extension == ".rtf")
            {
                fileType = EFileType.FILE_RTF;
            }
            // t1 and t2 only time the conversion for the trace output.
            DateTime t1 = DateTime.Now;
            switch (fileType)
            {
                // Each primary call has its own try, so an exception thrown before the converter's
                // own try, such as a failure to start Word, still falls through to the fallback
                // and then to false.
                case EFileType.FILE_DOC:

                    try
                    {
                        bOk = PrintableFileToPDF(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {

                            bOk = PrintableFileToPDF2(sourcePath, targetPath);

                        }
                        catch
                        {
                            bOk = false;
                        }
                    }

                    break;

                case EFileType.FILE_XLS:

                    try
                    {
                        bOk = SpreadSheetToPDF(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {
                            bOk = SpreadSheetToPDF2(sourcePath, targetPath);
                        }
                        catch
                        {
                            bOk = false;
                        }
                    }

                    break;

                case EFileType.FILE_PPT:


                    try
                    {
                        bOk = PresentationToPDF(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {
                            bOk = PresentationToPDF2(sourcePath, targetPath);
                        }
                        catch
                        {
                            bOk = false;
                        }
                    }

                    break;

                // The ALT cases reverse the order: the fallback runs first, and the interop
                // converter runs only if the fallback returns false or throws.
                case EFileType.FILE_DOC_ALT:
                    try
                    {
                        bOk = PrintableFileToPDF2(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {
                            bOk = PrintableFileToPDF(sourcePath, targetPath);
                        }
                        catch
                        {
                            bOk = false;
                        }
                    }
                    break;

                case EFileType.FILE_XLS_ALT:
                    try
                    {
                        bOk = SpreadSheetToPDF2(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {
                            bOk = SpreadSheetToPDF(sourcePath, targetPath);
                        }
                        catch
                        {
                            bOk = false;
                        }
                    }
                    break;

                case EFileType.FILE_PPT_ALT:
                    try
                    {
                        bOk = PresentationToPDF2(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }

                    if (!bOk)
                    {
                        try
                        {
                            bOk = PresentationToPDF(sourcePath, targetPath);
                        }
                        catch
                        {
                            bOk = false;
                        }
                    }

                    break;

                // RTF has no fallback; the result of Rtf2PDF is returned as it is.
                case EFileType.FILE_RTF:
                    try
                    {
                        bOk = Rtf2PDF(sourcePath, targetPath);
                    }
                    catch
                    {
                        bOk = false;
                    }
                    break;
            }
            DateTime t2 = DateTime.Now;
            Trace.WriteLine("耗时:" + (t2 - t1));
            return bOk;
        }
        #endregion       
    }
}
