/*
 * Captures an image while iTextSharp parses page content. Text and block events are ignored, and
 * each image event overwrites the image field, so after parsing the field holds the last image
 * rendered.
 */
using System;
using System.Runtime.CompilerServices;
using e5d1OZESgxkHKTAiuF;
using iTextSharp.text.pdf.parser;

public class ImageRenderListener : IRenderListener
{
	public PdfImageObject image;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void BeginTextBlock()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void EndTextBlock()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RenderImage(ImageRenderInfo renderInfo)
	{
		try
		{
			image = renderInfo.GetImage();
		}
		catch (Exception inner)
		{
			// Rethrows any extraction failure as a new exception that keeps the original as its
			// inner exception.
			throw new Exception(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(24896), inner);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RenderText(TextRenderInfo renderInfo)
	{
	}
}
