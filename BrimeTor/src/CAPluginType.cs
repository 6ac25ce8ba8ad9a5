/*
 * Plain data types for placing signatures and stamps. rectF holds four float corner coordinates,
 * and signatureInfo and signatureInfo2 record a rectF position together with a page number and
 * page size. signatureInfo also derives whole-number width and height from the rectangle.
 * StampData rescales its size from millimetres to points when it is built.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct rectF
{
	public float lx;

	public float ly;

	public float rx;

	public float ry;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public rectF(float llx, float lly, float urx, float ury)
	{
		lx = llx;
		ly = lly;
		rx = urx;
		ry = ury;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public rectF(float llx, float lly, int width, int height)
	{
		lx = llx;
		ly = lly;
		// The far corner is the near corner plus the size, e.g. llx 10 and width 50 give rx 60.
		rx = lx + width;
		ry = ly + height;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public bool Equal(rectF _rect)
	{
		// Compares all four coordinates with exact float equality and no tolerance.
		return lx == _rect.lx && ly == _rect.ly && rx == _rect.rx && ry == _rect.ry;
	}
}
public struct signatureInfo
{
	public string signatureName;

	public rectF pos;

	public int atPage;

	public int width;

	public int height;

	public int DPI;

	public byte[] imgData;

	public float pageWidth;

	public float pageHeight;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public signatureInfo(rectF pt, int page, byte[] img, string name, int dpi, float _pageWidth, float _pageHeight)
	{
		pos = pt;
		atPage = page;
		// Rounds the span up to a whole number, e.g. lx 10 and rx 60.5 give a width of 51.
		width = (int)Math.Ceiling(pt.rx - pt.lx);
		// Takes ly minus ry, the reverse of the width order, e.g. ly 700.2 and ry 650 give a
		// height of 51.
		height = (int)Math.Ceiling(pt.ly - pt.ry);
		DPI = dpi;
		signatureName = name;
		imgData = img;
		pageWidth = _pageWidth;
		pageHeight = _pageHeight;
	}
}
public struct signatureInfo2
{
	public string signatureName;

	public rectF pos;

	public int atPage;

	public float pageWidth;

	public float pageHeight;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public signatureInfo2(rectF pt, int page, string name, float _pageWidth, float _pageHeight)
	{
		pos = pt;
		atPage = page;
		signatureName = name;
		pageWidth = _pageWidth;
		pageHeight = _pageHeight;
	}
}
public struct StampData
{
	public string TrustID;

	public string StampID;

	public float Width;

	public float Height;

	public string StampName;

	public string CertName;

	public string Source;

	public byte[] ImageBinary;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public StampData(string trustId, string ID, float width, float height, string stampName, string certName, byte[] ImageData, string source)
	{
		TrustID = trustId;
		StampID = ID;
		// Multiplies by 72/25.4 to turn millimetres into points, e.g. a width of 20 becomes about
		// 56.69.
		Width = (float)(width * 72f / 25.4);
		Height = (float)(height * 72f / 25.4);
		StampName = stampName;
		CertName = certName;
		ImageBinary = ImageData;
		Source = source;
	}
}
