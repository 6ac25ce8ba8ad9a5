/*
 * Opens a PDF through native helper calls and, when the document needs a password, repeats a modal
 * password dialog until a password is accepted or the user cancels. It returns the password
 * entered, or null when none was needed or the dialog was cancelled. The file-based overload works
 * on the open document held inside MupdfLib, which it frees and reopens so that the accepted
 * password is applied, and then builds the outline through PDFRenderer. The byte-array overload
 * creates its own context, stream and document handles and releases them in finally.
 * cancelBtnClick tells the caller whether the dialog was dismissed.
 */
using System;
using System.Windows.Forms;
using BrimeTor.UI.ImageProduct;
using BrimeTor.UI.Dialog;

namespace BrimeTor.Util
{
    public class AuthenticatePassWordUtil
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String initPassWordValue(String filename, out bool cancelBtnClick)
        {
            // Starts null so the first open is tried without a password; it is also the return
            // value, so it stays null when no password is needed.
            String password = null;
            // 0 means no password has been accepted yet; only a nonzero IsPassWordOK result or a
            // cancel ends the loop.
            int ok = 0;
            cancelBtnClick = false;
            try
            {
                // The MupdfLib calls take no document handle, so the open document is shared
                // state: an already open one is freed, with a 100 ms pause, before this file is
                // opened.
                if (MupdfLib.IsPdfFileInit() == 0)
                {
                    MupdfLib.InitPdfFile(filename, password, UserInfo.DefaultDPI);
                }
                else
                {
                    MupdfLib.FreePdfFile();
                    System.Threading.Thread.Sleep(100);
                    MupdfLib.InitPdfFile(filename, password, UserInfo.DefaultDPI);
                }
                // Only a result of 1 shows the dialog; any other value goes straight to the
                // outline step.
                int needPassword = MupdfLib.PdfNeedPassword();
                if (needPassword == 1)
                {
                    //需要密码时弹出密码输入界面
                    while (ok == 0)
                    {
                        PassWdForm pass = new PassWdForm();
                        if (DialogResult.OK == pass.ShowDialog())
                        {
                            password = pass.Password;
                        }
                        else
                        {
                            // Cancel sets the flag, clears the password and leaves the loop; the
                            // file is still reopened below with a null password.
                            cancelBtnClick = true;
                            password = null;
						    pass.Close();
                            break;
                        }
                        // An empty entry shows an error and loops again without calling
                        // IsPassWordOK.
                        if (password.Length == 0)
                        {
                            MessageBox.Show("\x5bc6\x7801\x4e0d\x80fd\x4e3a\x7a7a\xff01", "\x5bc6\x7801\x6821\x9a8c", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            ok = MupdfLib.IsPassWordOK(password);
                            if (ok == 0)
                            {
                                MessageBox.Show("\x5bc6\x7801\x4e0d\x6b63\x786e\xff0c\x8bf7\x91cd\x8bd5\xff01", "\x5bc6\x7801\x6821\x9a8c", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    // Frees the document and opens it again with the password left by the loop,
                    // which is null after a cancel; it reopens only if IsPdfFileInit reports 0
                    // after the free.
                    MupdfLib.FreePdfFile();
                    System.Threading.Thread.Sleep(100);
                    if (MupdfLib.IsPdfFileInit() == 0)
                    {
                        MupdfLib.InitPdfFile(filename, password, UserInfo.DefaultDPI);
                    }
                }
                // When BuildTocXmlDocument returns false, ReBuildXmlDocument is called instead.
                if (!PDFRenderer.BuildTocXmlDocument(""))
                {
                    PDFRenderer.ReBuildXmlDocument();
                }
            }
            catch
            {
                // Any exception frees the shared document; the method still returns whatever
                // password it held at that point, e.g. null if none was entered yet.
                MupdfLib.FreePdfFile();
            }
            return password;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String initPassWordValue(byte[] date, String filename, out bool cancelBtnClick)
        {
            // Handles start at zero so that finally closes only those that were actually created.
            IntPtr ctx = IntPtr.Zero;
            IntPtr steam = IntPtr.Zero;
            IntPtr doc = IntPtr.Zero;
            String password = null;
            int ok = -1;
            cancelBtnClick = false;
            try
            {
                ctx = NativePDFRenderer.NewContext(IntPtr.Zero, IntPtr.Zero, 268435456u);
                steam = NativePDFRenderer.OpenMemory(ctx, date, date.Length);
                doc = NativePDFRenderer.OpenDocumentStream(ctx, ".pdf", steam);
                if (1 == NativePDFRenderer.NeedsPassword(doc))
                {
                    // Tries a null password first; if the native call returns nonzero, no dialog
                    // is shown and null is returned.
                    ok = NativePDFRenderer.AuthenticatePassword(doc, password);
                    //需要密码时弹出密码输入界面
                    while (ok == 0)
                    {
                        PassWdForm pass = new PassWdForm();
                        if (DialogResult.OK == pass.ShowDialog())
                        {
                            password = pass.Password;
                        }
                        else
                        {
                            password = null;
                            cancelBtnClick = true;
                            pass.Close();
                            break;
                        }
                        if (password.Length == 0)
                        {
                            MessageBox.Show("\x5bc6\x7801\x4e0d\x80fd\x4e3a\x7a7a\xff01", "\x5bc6\x7801\x6821\x9a8c", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            ok = NativePDFRenderer.AuthenticatePassword(doc, password);
                            if (ok == 0)
                            {
                                MessageBox.Show("\x5bc6\x7801\x4e0d\x6b63\x786e\xff0c\x8bf7\x91cd\x8bd5\xff01", "\x5bc6\x7801\x6821\x9a8c", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    // Returning from inside try still runs finally, so all handles are closed
                    // before the caller receives the password.
                    return password;
                }
            }
            catch (LocalException ex)
            {
                // A LocalException is rethrown as is; any other exception becomes
                // LocalException(5001), e.g. a null date throws at date.Length and surfaces that
                // way.
                throw ex;
            }
            catch
            {
                throw new LocalException(5001);
            }
            finally
            {
                // Releases the handles in reverse order of creation: document, stream, then
                // context.
                if (doc != IntPtr.Zero)
                {
                    NativePDFRenderer.CloseDocument(doc);
                    doc = IntPtr.Zero;
                }
                if (steam != IntPtr.Zero)
                {
                    NativePDFRenderer.CloseStream(steam);
                    steam = IntPtr.Zero;
                }
                if (ctx != IntPtr.Zero)
                {
                    NativePDFRenderer.FreeContext(ctx);
                    ctx = IntPtr.Zero;
                }
            }
            // Reached only when NeedsPassword did not return 1, so the result is null.
            return password;
        }
    }
}
