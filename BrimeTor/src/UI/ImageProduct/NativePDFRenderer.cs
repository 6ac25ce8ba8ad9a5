/*
 * Wraps native document-rendering functions in static methods that take and return IntPtr handles,
 * casting each handle to the pointer type the native call expects. Calls that create an object
 * return IntPtr.Zero when the native result is null, so callers test for zero instead of catching
 * an error. Strings are copied into unmanaged memory for one call and freed right after it
 * returns. A context from NewContext is passed to the calls that take ctx, and release methods
 * such as FreePage, DropPixmap and CloseDocument pair with the calls that create those objects.
 */
using System;
using System.Runtime.InteropServices;

namespace BrimeTor.UI.ImageProduct
{
    public partial class NativePDFRenderer
    {
         /// <summary>
         /// The alloc and locks handles are cast without any check, so whatever the caller passes
         /// reaches the native call unchanged; max_store is passed through as is.
         /// </summary>
         public static IntPtr NewContext(IntPtr alloc, IntPtr locks, uint max_store)
         {
             unsafe
             {
                var ret = fz_new_context((fz_alloc_context_s*)alloc, (fz_locks_context_s*)locks, max_store);
                if (ret == null)
                {
                    return IntPtr.Zero;
                }
                return new IntPtr(ret);   
             }                   
         }

         /// <summary>
         /// Always returns IntPtr.Zero, so a caller can write ctx = FreeContext(ctx) and clear its
         /// stale handle in the same statement.
         /// </summary>
         public static IntPtr FreeContext(IntPtr ctx)
         {
             unsafe
             {
                fz_free_context((fz_context_s*)ctx);                 
             }
             return IntPtr.Zero;
         }

         public static IntPtr OpenFile(IntPtr ctx, string fileName)
         {
             unsafe
             {
                   // The name is copied as UTF-16 to match the char* parameter of the
                   // wide-character open call, so paths outside the ANSI code page pass intact;
                   // the copy is freed before the null check, so it is released on both return
                   // paths.
                   var fname = Marshal.StringToHGlobalUni(fileName);
                var ret = fz_open_file_w((fz_context_s*)ctx, (char*)fname);
                Marshal.FreeHGlobal(fname);
                if (ret == null)
                {
                    return IntPtr.Zero;
                }
                return new IntPtr(ret);               
             }           
         }

         public static IntPtr OpenDocumentStream(IntPtr ctx, string magic, IntPtr stm)
         {
             unsafe
             {
                // Unlike the file name, magic is copied as ANSI because the native call takes an
                // sbyte* (a C char pointer).
                var magicstr = Marshal.StringToHGlobalAnsi(magic);
                var ret = fz_open_document_with_stream((fz_context_s*)ctx, (sbyte*)magicstr, (fz_stream_s*)stm);
                Marshal.FreeHGlobal(magicstr);
                if (ret == null)
                {
                    return IntPtr.Zero;
                }
                return new IntPtr(ret);                
             }          
         }

         /// <summary>
         /// Returns IntPtr.Zero for the same reassign-on-close pattern as FreeContext.
         /// </summary>
         public static IntPtr CloseStream(IntPtr stm)
         {
             unsafe
             {
                fz_close((fz_stream_s*)stm);                 
             }
             return IntPtr.Zero;
         }

         public static IntPtr CloseDocument(IntPtr doc)
         {
             unsafe
             {
                fz_close_document((fz_document_s*)doc);                 
             }
             return IntPtr.Zero;
         }

         /// <summary>
         /// Takes only the document handle; no context is passed, unlike the pixmap and outline
         /// calls.
         /// </summary>
         public static int CountPages(IntPtr doc)
         {
             unsafe
             {
                 return fz_count_pages((fz_document_s*)doc);                 
             }                          
         }

         public static int NeedsPassword(IntPtr doc)
         {
             unsafe
             {
                 return fz_needs_password((fz_document_s*)doc);                 
             }                          
         }

         public static int AuthenticatePassword(IntPtr doc, string password)
         {
             unsafe
             {
                // StringToHGlobalAnsi maps characters outside the current code page to
                // substitutes, so such a password reaches the native call altered; the buffer is
                // freed before the native result is returned unchanged.
                var passwd = Marshal.StringToHGlobalAnsi(password);
                var rt = fz_authenticate_password((fz_document_s*)doc, (sbyte*)passwd);
                Marshal.FreeHGlobal(passwd);
                return rt;                
             }                          
         }

         public static void ClearPixmap(IntPtr ctx, IntPtr pix, int byteValue)
         {
             unsafe
             {
                fz_clear_pixmap_with_value((fz_context_s*)ctx, (fz_pixmap_s*)pix, byteValue);                               
             }                          
         }

         public static IntPtr FindDeviceColorSpace(IntPtr ctx, string colorspace)
         {
             unsafe
             {
                 var color = Marshal.StringToHGlobalAnsi(colorspace);
                 var ret = fz_find_device_colorspace((fz_context_s*)ctx, (sbyte*) color);
                 Marshal.FreeHGlobal(color);
                 if (ret == null)
                 {
                     return IntPtr.Zero;
                 }
                 return new IntPtr(ret);                
             }   
          }

         public static void FreeDevice(IntPtr dev)
         {
             unsafe
             {
                fz_free_device((fz_device_s*)dev);                 
             }                   
         }

         public static void FreePage(IntPtr doc, IntPtr page)
         {
             unsafe
             {
                // The owning document is passed along with the page, so a page is freed through
                // the same document handle it was loaded from.
                fz_free_page((fz_document_s*)doc, (fz_page_s*)page);                 
             }                   
         }

         public static IntPtr LoadPage(IntPtr doc, int pageNumber)
         {
             unsafe
             {
                 // No range check is made here: pageNumber reaches the native call unchanged, and
                 // a null page maps to IntPtr.Zero.
                 var ret = fz_load_page((fz_document_s*)doc, pageNumber);
                 if (ret == null)
                 {
                     return IntPtr.Zero;
                 }
                 return new IntPtr(ret);                
             }          
         }

         public static IntPtr NewDrawDevice(IntPtr ctx, IntPtr pix)
         {
             unsafe
             {
                 var ret = fz_new_draw_device((fz_context_s*)ctx, (fz_pixmap_s*)pix);
                 if (ret == null)
                 {
                     return IntPtr.Zero;
                 }
                 return new IntPtr(ret);                                
             }                                 
         }

         public static IntPtr NewPixmap(IntPtr ctx, IntPtr colorspace, int width, int height)
         {
             unsafe
             {
                var ret = fz_new_pixmap((fz_context_s*)ctx,(fz_colorspace_s*) colorspace, width, height);
                if (ret == null)
                {
                    return IntPtr.Zero;
                }
                return new IntPtr(ret);                                
             }                                 
         }

         public static void DropPixmap(IntPtr ctx, IntPtr pix)
         {
             unsafe
             {
                 fz_drop_pixmap((fz_context_s*)ctx, (fz_pixmap_s*) pix);
             }
         }
         
         public static IntPtr GetSamples(IntPtr ctx, IntPtr pix)
        {
            unsafe
            {
                // The result is a raw native pointer wrapped in IntPtr with no length attached, so
                // its size has to come from the pixmap the caller created.
                var ret = fz_pixmap_samples((fz_context_s*)ctx, (fz_pixmap_s*)pix);
                if (ret == null)
                {
                    return IntPtr.Zero;
                }
                return new IntPtr(ret);   
            }                               
        }

         public static IntPtr NewOutline(IntPtr doc)
         {
             unsafe
             {
                 var ret = fz_load_outline((fz_document_s *)doc);
                 if (ret == null)
                 {
                     return IntPtr.Zero;
                 }
                 return new IntPtr(ret);                
             }          
         }

         public static void FreeOutline(IntPtr ctx, IntPtr outline)
         {
             unsafe
             {
                fz_free_outline((fz_context_s *)ctx, (fz_outline_s *)outline);                 
             }                   
         }

         public static void ExportOutlineToXML(IntPtr ctx, IntPtr stream, IntPtr outline)
         {
             unsafe
             {
                // stream is cast to _iobuf*, the C runtime FILE structure, so it must be a handle
                // such as the one the fopen wrapper below returns.
                fz_print_outline_xml((fz_context_s*)ctx, (_iobuf*)stream, (fz_outline_s*)outline);                 
             }
         }

         public static IntPtr fopen(string filename, string mode)
         {
             unsafe
             {
                 // Both arguments are converted to ANSI and passed to the sbyte* overload of the
                 // same name; both buffers are freed before the result is checked, and a failed
                 // open yields IntPtr.Zero.
                 var fname = Marshal.StringToHGlobalAnsi(filename);
                 var modeptr = Marshal.StringToHGlobalAnsi(mode);
                 var ret = fopen((sbyte*) fname, (sbyte*) modeptr);
                 Marshal.FreeHGlobal(fname);
                 Marshal.FreeHGlobal(modeptr);
                 if (ret == null)
                 {
                     return IntPtr.Zero;
                 }
                 return new IntPtr(ret);                
             }             
         }

         public static int fclose(IntPtr stream)
         {
             unsafe
             {
                 // Returns the C runtime result unchanged; fclose reports 0 on success.
                 return fclose((_iobuf*)stream);                 
             }                          
         }
    }
}
