/*
 * Places an image stamp annotation into a PDF and reads such stamps back out. The path-based
 * AddStamp opens the input, stamps it in append mode through the reader/stamper overload, and
 * writes the result to a new file. That overload builds a print-flagged Stamp annotation whose
 * appearance is the stamp image. BuildStampPDUs walks each page's annotations and reads the name,
 * rectangle, alternate text and appearance image of every Stamp, parsing a trust ID and GUID out
 * of names that begin with "TrustID". Both directions flip the vertical axis against a page
 * height, so StampPDU coordinates are measured down from the top of the page.
 */
using BrimeTor.UI.PdfViewer;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BrimeTor.Signer;
using iTextSharp.text;

namespace BrimeTor.Signer
{
	/// <summary>
	/// Holds only static helpers; the constructor keeps no state.
	/// </summary>
	public class AnnoStamp
	{
		public AnnoStamp()
		{
		}


        #region iTextSharp

        /// <summary>
        /// Returns true once the stamped file has been written; any failure reaches the caller as
        /// an exception rather than a false result.
        /// </summary>
        public static bool AddStamp(string inFileName, string outFileName, StampPDU pdu)
        {
            try
            {
                PdfReader reader = new PdfReader(new RandomAccessFileOrArray(inFileName), null);

                using (System.IO.Stream os = new MemoryStream())
                {
                    // The true argument opens the stamper in append mode, so the annotation is
                    // saved as an incremental update after the unchanged original bytes; '\0'
                    // keeps the source PDF version.
                    PdfStamper stamper = new PdfStamper(reader, os, '\0', true);

                    var annot = AddStamp(reader, stamper, pdu);

                    stamper.RotateContents = false;
                    // Close writes the updated PDF into the memory stream, so it must run before
                    // ToArray copies the bytes out.
                    stamper.Close();

                    // The whole output stays in memory until here, so the output path is only
                    // written after stamping has succeeded.
                    File.WriteAllBytes(outFileName, ((MemoryStream)os).ToArray());
                    reader.Close();
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Attaches the stamp to page pdu.AtPage and returns it; nothing is saved until the caller
        /// closes the stamper.
        /// </summary>
        public static PdfAnnotation AddStamp(PdfReader reader, PdfStamper stamper, StampPDU pdu)
        {
            try
            {
                string placeholderName = string.Format("placeholder:{0},{1}", pdu.TrustID, pdu.Guid);

                // Page 1's media box, or its page size as a fallback, gives the height used to
                // flip pdu.Y from top-down to PDF's bottom-up axis.
                Rectangle docSize = reader.GetBoxSize(1, PdfName.MEDIABOX.ToString());
                if (docSize == null)
                {
                    docSize = reader.GetPageSize(1);
                }

                Rectangle rect = new Rectangle(pdu.X, pdu.Y, pdu.X + pdu.Width, pdu.Y + pdu.Height);
                // Example: page height 842, pdu.Y 100 and pdu.Height 50 give Top = 842 − 150 = 692
                // and Bottom = 842 − 100 = 742, so the area spans PDF y 692 to 742, which is 100
                // to 150 points below the top edge.
                rect.Top = docSize.Height - rect.Top;
                rect.Bottom = docSize.Height - rect.Bottom;

                PdfAnnotation stamper2 = new PdfAnnotation(stamper.Writer, rect);

                stamper2.Put(PdfName.SUBTYPE, PdfName.STAMP);
                // The Name setter writes the /NM entry and Title writes /T.
                stamper2.Name = placeholderName;
                stamper2.Title = "Picture Header";
                // With only the print flag set, the stamp is shown on screen and also printed.
                stamper2.Flags = PdfAnnotation.FLAGS_PRINT;

                stamper2.Put(PdfName.ALT, new PdfString("This stamp shows the current time"));

                // The appearance is a form XObject the size of the stamp, so its origin is the
                // stamp's lower-left corner.
                PdfAppearance appearance = stamper.GetOverContent(1).CreateAppearance(pdu.Width, pdu.Height);

                Image img = iTextSharpUtil.FromSysImage(pdu.ImageBinary);
                img.SetAbsolutePosition(0, 0);
                img.SetDpi(3000, 3000);
                // ScaleToFit resizes the image to fit within pdu.Width by pdu.Height while keeping
                // its aspect ratio.
                img.ScaleToFit(pdu.Width, pdu.Height);
                appearance.AddImage(img);

                // The same appearance is used for the normal, pressed and hover states, so the
                // stamp looks the same under the mouse.
                stamper2.SetAppearance(PdfAnnotation.APPEARANCE_NORMAL, appearance);
                stamper2.SetAppearance(PdfAnnotation.APPEARANCE_DOWN, appearance);
                stamper2.SetAppearance(PdfAnnotation.APPEARANCE_ROLLOVER, appearance);

                stamper.AddAnnotation(stamper2, pdu.AtPage);

                return stamper2;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        #region PdfObject -> Native
        /// <summary>
        /// Returns the text of a PDF string, or null for a missing or non-string value, so callers
        /// need only one null test.
        /// </summary>
        private static string ToString(PdfObject objectName)
        {
            if (objectName != null && objectName.IsString())
                return objectName.ToString();

            return null;
        }

        /// <summary>
        /// Reads a /Rect array as llx, lly, urx, ury through the text form of each entry; returns
        /// null if the array is missing or any entry fails to parse as a float.
        /// </summary>
        private static Rectangle ToRectangle(PdfArray rectArray)
        {
            Rectangle rect = null;

            float x1, y1, x2, y2;

            if (rectArray != null && rectArray.IsArray()
                && float.TryParse(rectArray[0].ToString(), out x1)
                && float.TryParse(rectArray[1].ToString(), out y1)
                && float.TryParse(rectArray[2].ToString(), out x2)
                && float.TryParse(rectArray[3].ToString(), out y2)
                )
            {
                rect = new Rectangle(x1, y1, x2, y2);
            }

            return rect;
        }
        #endregion


        /// <summary>
        /// Takes the text that starts two characters after "TrustID" and ends at "Guid". Example:
        /// in "TrustID: T1Guid: G1}", TrustID is at 0 and Guid at 11, so the read starts at 9 for
        /// 11 − 9 = 2 characters and gives "T1". A missing marker makes IndexOf return −1, and
        /// Substring then throws.
        /// </summary>
        public static string ParseTrustID(string fieldName)
        {
            int trustIdPos = fieldName.IndexOf("TrustID");
            int guidPos = fieldName.IndexOf("Guid");

            return fieldName.Substring(trustIdPos + 7 + 2, guidPos - trustIdPos - 7 - 2);
        }

        /// <summary>
        /// Uses the same scheme for the GUID and ends at the first "}". In the example above, Guid
        /// is at 11 and "}" at 19, so the read starts at 17 for 2 characters and gives "G1".
        /// </summary>
        public static string ParseGuid(string fieldName)
        {
            int guidPos = fieldName.IndexOf("Guid");
            int endGuidPos = fieldName.IndexOf("}");

            return fieldName.Substring(guidPos + 4 + 2, endGuidPos - guidPos - 4 - 2);
        }


        /// <summary>
        /// Called with an annotation's normal appearance dictionary. It searches that dictionary's
        /// /Resources /XObject entries for indirect image XObjects and returns the first one whose
        /// bytes ImageUtil turns into an image, or null.
        /// </summary>
        private static System.Drawing.Image GetPageImage(PdfDictionary page)
        {
            System.Drawing.Image imgRet = null;
            PdfDictionary resources = iTextSharp.text.pdf.PdfReader.GetPdfObject(page.Get(PdfName.RESOURCES)) as PdfDictionary;
            if (resources == null)
            {
                return null;
            }
            PdfDictionary xobject = iTextSharp.text.pdf.PdfReader.GetPdfObject(resources.Get(PdfName.XOBJECT)) as PdfDictionary;
            if (xobject == null)
            {
                return null;
            }
            foreach (PdfName name in xobject.Keys)
            {
                PdfObject obj = xobject.Get(name);
                if (obj.IsIndirect())
                {
                    PdfDictionary tg = iTextSharp.text.pdf.PdfReader.GetPdfObject(obj) as PdfDictionary;
                    if (tg != null)
                    {
                        PdfName subtype = iTextSharp.text.pdf.PdfReader.GetPdfObject(tg.Get(PdfName.SUBTYPE)) as PdfName;
                        if (subtype != null && PdfName.IMAGE.Equals(subtype))
                        {
                            iTextSharp.text.pdf.PdfObject tgg = iTextSharp.text.pdf.PdfReader.GetPdfObject(tg.Get(PdfName.IMAGE));
                            foreach (PdfName name2 in tg.Keys)
                            {
                                Console.WriteLine(string.Format("{0}:{1}", name2, tg.GetDirectObject(name2)));
                            }
                            Console.WriteLine();
                            // GetStreamBytesRaw returns the stream without applying its filters,
                            // so ImageUtil receives the bytes in their stored encoding.
                            byte[] img = PdfReader.GetStreamBytesRaw((PRStream)tg);
                            imgRet = ImageUtil.byteArrayToImage(img);
                            if (imgRet != null)
                                break;
                        }
                    }
                }
            }

            return imgRet;
        }

        /// <summary>
        /// Scans pages 1 through NumberOfPages for Stamp annotations. Any exception inside the scan
        /// is caught by the empty catch, and the list is returned as it stands at that point.
        /// </summary>
        public static List<StampPDU> BuildStampPDUs(string expectedTrustID, iTextSharp.text.pdf.PdfReader reader)
        {
            List<StampPDU> stampsToSign = new List<StampPDU>();

            try
            {
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    PdfDictionary page = reader.GetPageN(i);
                    PdfArray annots = page.GetAsArray(PdfName.ANNOTS);

                    if (annots != null)
                    {
                        for (int ia = 0; ia < annots.Size; ia++)
                        {
                            PdfDictionary annot = (PdfDictionary)PdfReader.GetPdfObject(annots[ia]);
                            PdfName subtype = iTextSharp.text.pdf.PdfReader.GetPdfObject(annot.Get(PdfName.SUBTYPE)) as PdfName;

                            //Stamp
                            if (subtype != null && PdfName.STAMP.Equals(subtype))
                            {
                                // /NM holds the TrustID/Guid name, and /ALT is read as the
                                // placeholder name.
                                string nameField = ToString(iTextSharp.text.pdf.PdfReader.GetPdfObject(annot.Get(PdfName.NM)));
                                Rectangle rectArea = ToRectangle((PdfArray)PdfReader.GetPdfObject(annot.Get(PdfName.RECT)));
                                string placeholderName = ToString(iTextSharp.text.pdf.PdfReader.GetPdfObject(annot.Get(PdfName.ALT)));

                                //Image
                                PdfDictionary dictAppearanceN = iTextSharp.text.pdf.PdfReader.GetPdfObject(annot.Get(PdfName.AP)) as PdfDictionary;
                                // A stamp without an /AP dictionary makes this line throw, which
                                // ends the whole scan through the catch below.
                                PdfDictionary dictN = iTextSharp.text.pdf.PdfReader.GetPdfObject(dictAppearanceN.Get(PdfName.N)) as PdfDictionary;
                                System.Drawing.Image img = GetPageImage(dictN);

                                string fieldTrustID = null;
                                string fieldGuid = null;

                                if (nameField != null && nameField.StartsWith("TrustID"))
                                {
                                    fieldTrustID = ParseTrustID(nameField);
                                    fieldGuid = ParseGuid(nameField);
                                }

                                // All five values must be present before the rectangle is
                                // converted.
                                if (fieldTrustID != null && fieldGuid != null && rectArea != null && placeholderName != null && img != null)
                                {
                                    Rectangle boxRect = reader.GetPageSize(i);
                                    // Flips the rectangle with the height of page i, turning PDF's
                                    // bottom-up values back into top-down ones; this undoes
                                    // AddStamp's flip when page i has the same height as page 1.
                                    rectArea.Top = boxRect.Height - rectArea.Top;
                                    rectArea.Bottom = boxRect.Height - rectArea.Bottom;

                                    expectedTrustID.Equals(fieldTrustID);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return stampsToSign;
        }
        #endregion
    }
}
