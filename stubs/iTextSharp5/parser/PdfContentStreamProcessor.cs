// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.PdfContentStreamProcessor, which the
// LGPL port lacks (it has only the PdfContentParser tokenizer). Content bytes of a page (from
// ContentByteUtils.GetContentBytesForPage) are handed to PdfPig 0.1.16: one RenderText per
// text-showing operation, with its letters' positions, then one RenderImage per image PdfPig finds
// on the page. Any other content (a form XObject, an appearance stream) is walked with the port's
// tokenizer: each `Do` of an image XObject gives a RenderImage, each `Do` of a form is walked in
// turn with the form's resources; text in such content is not reported.
using System;
using System.Collections.Generic;
using PigLetter = UglyToad.PdfPig.Content.Letter;
using PigImage = UglyToad.PdfPig.Content.IPdfImage;

namespace iTextSharp.text.pdf.parser
{
    public class PdfContentStreamProcessor
    {
        // Forms calling forms deeper than this are taken for a loop.
        private const int MaxFormDepth = 16;

        private readonly IRenderListener renderListener;

        public PdfContentStreamProcessor(IRenderListener renderListener)
        {
            this.renderListener = renderListener;
        }

        public void ProcessContent(byte[] contentBytes, PdfDictionary resources)
        {
            PdfReader reader;
            int page;
            if (PdfPigPages.TryGetPageOf(contentBytes, out reader, out page))
            {
                ProcessPage(reader, page);
            }
            else
            {
                ProcessXObjects(contentBytes, resources, 0);
            }
        }

        private void ProcessPage(PdfReader reader, int pageNum)
        {
            UglyToad.PdfPig.Content.Page page = PdfPigPages.GetPage(reader, pageNum);
            IReadOnlyList<PigLetter> letters = page.Letters;
            UglyToad.PdfPig.Core.TransformationMatrix toUser = PdfPigPages.ToUserSpace(page);
            if (letters.Count > 0)
            {
                renderListener.BeginTextBlock();
                List<PigLetter> run = new List<PigLetter>();
                for (int i = 0; i < letters.Count; i++)
                {
                    if (run.Count > 0 && letters[i].TextSequence != run[0].TextSequence)
                    {
                        renderListener.RenderText(new TextRenderInfo(run, toUser));
                        run = new List<PigLetter>();
                    }
                    run.Add(letters[i]);
                }
                renderListener.RenderText(new TextRenderInfo(run, toUser));
                renderListener.EndTextBlock();
            }
            foreach (PigImage image in page.GetImages())
            {
                PigImage drawn = image;
                renderListener.RenderImage(new ImageRenderInfo(() => FromPdfPig(drawn)));
            }
        }

        private static PdfImageObject FromPdfPig(PigImage image)
        {
            byte[] raw = image.RawMemory.ToArray();
            if (raw.Length > 2 && raw[0] == 0xFF && raw[1] == 0xD8)
            {
                return new PdfImageObject(raw, "jpg");
            }
            if (raw.Length > 4 && ((raw[0] == 0 && raw[1] == 0 && raw[2] == 0 && raw[3] == 0x0C) || (raw[0] == 0xFF && raw[1] == 0x4F)))
            {
                return new PdfImageObject(raw, "jp2");
            }
            byte[] png;
            if (image.TryGetPng(out png))
            {
                return new PdfImageObject(png, "png");
            }
            throw new NotSupportedException("The image could not be decoded.");
        }

        private void ProcessXObjects(byte[] content, PdfDictionary resources, int depth)
        {
            if (content == null || depth > MaxFormDepth)
            {
                return;
            }
            PdfDictionary xobjects = resources == null ? null : resources.GetAsDict(PdfName.Xobject);
            PrTokeniser tokeniser = new PrTokeniser(content);
            PdfContentParser parser = new PdfContentParser(tokeniser);
            List<PdfObject> operands = new List<PdfObject>();
            while (parser.Parse(operands).Count > 0)
            {
                string op = operands[operands.Count - 1].ToString();
                if (op == "BI")
                {
                    SkipInlineImage(content, tokeniser);
                    continue;
                }
                if (op != "Do" || operands.Count < 2 || xobjects == null)
                {
                    continue;
                }
                PdfName name = operands[0] as PdfName;
                PrStream stream = name == null ? null : PdfReader.GetPdfObject(xobjects.Get(name)) as PrStream;
                if (stream == null)
                {
                    continue;
                }
                PdfName subtype = stream.GetAsName(PdfName.Subtype);
                if (PdfName.Image.Equals(subtype))
                {
                    renderListener.RenderImage(new ImageRenderInfo(() => new PdfImageObject(stream)));
                }
                else if (PdfName.Form.Equals(subtype))
                {
                    PdfDictionary formResources = stream.GetAsDict(PdfName.Resources) ?? resources;
                    ProcessXObjects(ContentByteUtils.GetContentBytesFromContentObject(stream), formResources, depth + 1);
                }
            }
        }

        // An inline image (BI ... ID data EI) holds raw bytes the tokenizer must not read: skip to
        // just past the EI that follows white space.
        private static void SkipInlineImage(byte[] content, PrTokeniser tokeniser)
        {
            int pos = tokeniser.FilePointer;
            int id = -1;
            for (int i = pos; i + 2 < content.Length; i++)
            {
                if (content[i] == 'I' && content[i + 1] == 'D' && IsWhite(content[i + 2]) && (i == 0 || IsWhite(content[i - 1])))
                {
                    id = i + 3;
                    break;
                }
            }
            if (id < 0)
            {
                tokeniser.Seek(content.Length);
                return;
            }
            for (int i = id; i + 1 < content.Length; i++)
            {
                if (IsWhite(content[i - 1]) && content[i] == 'E' && content[i + 1] == 'I' && (i + 2 == content.Length || IsWhite(content[i + 2])))
                {
                    tokeniser.Seek(i + 2);
                    return;
                }
            }
            tokeniser.Seek(content.Length);
        }

        private static bool IsWhite(byte b)
        {
            return b == ' ' || b == '\n' || b == '\r' || b == '\t' || b == '\f' || b == 0;
        }
    }
}
