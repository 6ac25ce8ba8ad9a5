// Stands in for the signing members the modified iTextSharp 5 library had and the LGPL port
// iTextSharp.LGPLv2.Core 3.8.1 lacks: PdfSignatureAppearance.PreClose(exclusions, lock),
// PreClose2 (one signature shared by several signature fields), PreClose3 (one signature shown on
// several pages), PdfAppearance.CreateAppearance_Acro6Layers, AcroFields.UpdateByteRange and
// AcroFields.ClearSignatureField. Worked out from their callers (PDFSigner, KeyWordUtil, GBVerify,
// GMVerify, TestSignUtil); each hands on to the port's own PreClose, fields and writer. C# 14
// extension members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.util;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Crypto;

public static class Its5Signing
{
    extension(PdfSignatureAppearance appearance)
    {
        // PreClose with a /Lock (all fields, no changes allowed) on an existing signature field
        // when isLock. The callers certify the document (DocMDP) as well when they lock.
        public void PreClose(Dictionary<PdfName, int> exclusionSizes, bool isLock)
        {
            PreCloseShared(appearance, exclusionSizes, null, null, isLock);
        }

        // One signature for every named field: the field chosen by SetVisibleSignature gets the
        // signature as PreClose gives it, each other named signature field gets the same
        // signature dictionary as its value (so it covers the same bytes), keeps its own
        // appearance and is locked against edits like the signed one.
        public void PreClose2(Dictionary<PdfName, int> exclusionSizes, List<string> fields)
        {
            PreCloseShared(appearance, exclusionSizes, fields, null, false);
        }

        // One signature shown on several pages: besides the field of SetVisibleSignature (on its
        // own page), every other page listed gets a signature field of its own at the same
        // rectangle, with the same appearance and the same signature dictionary as its value.
        // Named fields other than the signed one share the signature as in PreClose2.
        public void PreClose3(Dictionary<PdfName, int> exclusionSizes, List<string> fields, List<int> pages, bool isLock)
        {
            PreCloseShared(appearance, exclusionSizes, fields, pages, isLock);
        }
    }

    extension(PdfAppearance)
    {
        // An appearance in Acrobat 6 layers: a blank background layer (n0) and the image layer
        // (n2, scaled by `scale`) inside one form, as PdfSignatureAppearance builds for
        // Acro6Layers.
        public static PdfAppearance CreateAppearance_Acro6Layers(PdfWriter writer, float width, float height, float scale, Image image)
        {
            PdfAppearance app = PdfAppearance.CreateAppearance(writer, width, height);
            PdfTemplate frm = app.CreateTemplate(width, height);
            PdfTemplate n0 = frm.CreateTemplate(width, height);
            n0.SetLiteral("% DSBlank\n");
            PdfTemplate n2 = frm.CreateTemplate(width, height);
            if (image != null)
            {
                n2.AddImage(image);
            }
            frm.AddTemplate(n0, 0, 0);
            frm.AddTemplate(n2, scale, 0, 0, scale, 0, 0);
            app.AddTemplate(frm, 0, 0);
            return app;
        }
    }

    extension(AcroFields fields)
    {
        // Feeds the bytes the signature dictionary's /ByteRange covers, read from the reader's
        // file, into the digest.
        public void UpdateByteRange(IDigest digest, PdfDictionary v)
        {
            PdfArray b = v.GetAsArray(PdfName.Byterange);
            RandomAccessFileOrArray rf = ReaderOf(fields).SafeFile;
            try
            {
                rf.ReOpen();
                byte[] buf = new byte[8192];
                for (int k = 0; k + 1 < b.Size; k += 2)
                {
                    int start = b.GetAsNumber(k).IntValue;
                    int length = b.GetAsNumber(k + 1).IntValue;
                    rf.Seek(start);
                    while (length > 0)
                    {
                        int rd = rf.Read(buf, 0, Math.Min(length, buf.Length));
                        if (rd <= 0)
                        {
                            break;
                        }
                        length -= rd;
                        digest.BlockUpdate(buf, 0, rd);
                    }
                }
            }
            finally
            {
                try
                {
                    rf.Close();
                }
                catch
                {
                }
            }
        }

        // Turns a signed signature field back into a blank one (value and appearance removed,
        // printable) in the stamper these fields belong to. False when it is no signed field.
        public bool ClearSignatureField(string name)
        {
            if (!fields.GetSignatureNames().Contains(name))
            {
                return false;
            }
            AcroFields.Item sig = fields.GetFieldItem(name);
            sig.MarkUsed(fields, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_WIDGET);
            for (int k = 0; k < sig.Size; k++)
            {
                ClearSigDic(sig.GetMerged(k));
                ClearSigDic(sig.GetWidget(k));
                ClearSigDic(sig.GetValue(k));
            }
            return true;
        }
    }

    private static void ClearSigDic(PdfDictionary dic)
    {
        dic.Remove(PdfName.Ap);
        dic.Remove(PdfName.As);
        dic.Remove(PdfName.V);
        dic.Remove(PdfName.Dv);
        dic.Remove(PdfName.Sv);
        dic.Remove(PdfName.Ff);
        dic.Put(PdfName.F, new PdfNumber(PdfAnnotation.FLAGS_PRINT));
    }

    // The port keeps the reader of an AcroFields in an internal field.
    private static PdfReader ReaderOf(AcroFields fields)
    {
        FieldInfo reader = typeof(AcroFields).GetField("Reader", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        return (PdfReader)reader.GetValue(fields);
    }

    private static void PreCloseShared(PdfSignatureAppearance appearance, Dictionary<PdfName, int> exclusionSizes, List<string> fields, List<int> pages, bool isLock)
    {
        PdfStamper stamper = appearance.Stamper;
        PdfWriter writer = stamper.Writer;
        AcroFields af = stamper.AcroFields;
        string mainName = appearance.FieldName;
        bool fieldExists = !(appearance.IsInvisible() || appearance.IsNewField());

        // A new field is made inside the port's PreClose, out of reach: its lock is the DocMDP
        // certification the callers set along with the lock. Fields made here for other pages
        // and an existing field get the /Lock.
        PdfIndirectReference lockRef = null;
        if (isLock && (fieldExists || (pages != null && pages.Count > 0)))
        {
            lockRef = writer.AddToBody(new PdfSigLockDictionary(PdfSigLockDictionary.LockPermissions.NO_CHANGES_ALLOWED)).IndirectReference;
            if (fieldExists)
            {
                AcroFields.Item item = af.GetFieldItem(mainName);
                item.WriteToAll(PdfName.Lock, lockRef, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_MERGED);
                item.MarkUsed(af, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_WIDGET);
            }
        }

        bool shares = (fields != null && fields.Count > 0) || (pages != null && pages.Count > 0);
        if (!shares)
        {
            appearance.PreClose(new NullValueDictionary<PdfName, int>(exclusionSizes));
            return;
        }

        // The port's PreClose takes the next object number of the writer for the signature
        // dictionary before anything else. For a new field that number is reserved here (the
        // object before it is written as null); an existing field shows it in its /V.
        int predicted = 0;
        if (!fieldExists)
        {
            PdfIndirectReference before = writer.PdfIndirectReference;
            writer.AddToBody(PdfNull.Pdfnull, before);
            predicted = before.Number + 1;
        }

        SharingEvent sharing = new SharingEvent(appearance.SignatureEvent, sigDic =>
        {
            PdfIndirectReference sigRef = fieldExists
                ? af.GetFieldItem(mainName).GetWidget(0).Get(PdfName.V) as PdfIndirectReference
                : new SignatureReference(predicted);
            if (fields != null)
            {
                foreach (string name in fields)
                {
                    if (name == mainName)
                    {
                        continue;
                    }
                    ShareWithField(af, name, sigRef);
                }
            }
            if (pages != null)
            {
                foreach (int page in pages)
                {
                    if (page == appearance.Page || page < 1 || page > stamper.Reader.NumberOfPages)
                    {
                        continue;
                    }
                    AddPageField(appearance, stamper, mainName + "_" + page, page, sigRef, lockRef);
                }
            }
        });
        appearance.SignatureEvent = sharing;
        try
        {
            appearance.PreClose(new NullValueDictionary<PdfName, int>(exclusionSizes));
        }
        finally
        {
            appearance.SignatureEvent = sharing.Previous;
        }
    }

    // An existing signature field takes the shared signature as its value and gets locked.
    private static void ShareWithField(AcroFields af, string name, PdfIndirectReference sigRef)
    {
        AcroFields.Item item = af.GetFieldItem(name);
        if (item == null)
        {
            return;
        }
        item.WriteToAll(PdfName.V, sigRef, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_MERGED);
        for (int k = 0; k < item.Size; k++)
        {
            foreach (PdfDictionary widget in new[] { item.GetWidget(k), item.GetMerged(k) })
            {
                PdfNumber f = widget.GetAsNumber(PdfName.F);
                int flags = f == null ? 0 : f.IntValue;
                widget.Put(PdfName.F, new PdfNumber(flags | PdfAnnotation.FLAGS_PRINT | PdfAnnotation.FLAGS_LOCKED));
            }
        }
        item.MarkUsed(af, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_WIDGET);
    }

    // A new signature field on another page, at the rectangle and with the appearance of the
    // signed one.
    private static void AddPageField(PdfSignatureAppearance appearance, PdfStamper stamper, string name, int page, PdfIndirectReference sigRef, PdfIndirectReference lockRef)
    {
        PdfFormField sigField = PdfFormField.CreateSignature(stamper.Writer);
        sigField.FieldName = name;
        sigField.Put(PdfName.V, sigRef);
        sigField.Flags = PdfAnnotation.FLAGS_PRINT | PdfAnnotation.FLAGS_LOCKED;
        sigField.SetWidget(new Rectangle(appearance.PageRect), null);
        sigField.SetAppearance(PdfAnnotation.AppearanceNormal, appearance.GetAppearance());
        if (lockRef != null)
        {
            sigField.Put(PdfName.Lock, lockRef);
        }
        stamper.AddAnnotation(sigField, page);
    }

    private sealed class SharingEvent : PdfSignatureAppearance.ISignatureEvent
    {
        internal readonly PdfSignatureAppearance.ISignatureEvent Previous;
        private readonly Action<PdfDictionary> share;

        internal SharingEvent(PdfSignatureAppearance.ISignatureEvent previous, Action<PdfDictionary> share)
        {
            Previous = previous;
            this.share = share;
        }

        public void GetSignatureDictionary(PdfDictionary sig)
        {
            if (Previous != null)
            {
                Previous.GetSignatureDictionary(sig);
            }
            share(sig);
        }
    }

    // A reference to the object number the signature dictionary is about to be written under
    // (the port makes its own references only internally).
    private sealed class SignatureReference : PdfIndirectReference
    {
        internal SignatureReference(int number)
        {
            this.number = number;
            this.generation = 0;
        }

        public override void ToPdf(PdfWriter writer, Stream os)
        {
            byte[] b = Encoding.ASCII.GetBytes(ToString());
            os.Write(b, 0, b.Length);
        }
    }
}
