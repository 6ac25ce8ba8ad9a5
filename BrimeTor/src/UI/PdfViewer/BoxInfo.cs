/*
 * Holds a rectangle given by position and size, plus one of two payloads, each with a key: a
 * signature name and text, or a url, box type and bytes.
 */
using System.Windows.Forms;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
namespace BrimeTor.UI.PdfViewer
{
	public class BoxInfo
	{
		public int x;

		public int y;

		public int width;

		public int height;

		public string signatureName;

		public string key;

		public string text;

		public string url;

		public string boxType;

		public byte[] data;

		/// <summary>
		/// Leaves url, boxType and data null.
		/// </summary>
		public BoxInfo(int _x, int _y, int _width, int _height, string _signatureName, string _key, string _text)
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
			signatureName = _signatureName;
			key = _key;
			text = _text;
		}
		/// <summary>
		/// Leaves signatureName and text null; the byte array is kept by reference, not copied.
		/// </summary>
		public BoxInfo(int _x, int _y, int _width, int _height, string _url, string _boxType, string _key, byte[] _data)
		{
			x = _x;
			y = _y;
			width = _width;
			height = _height;
			url = _url;
			boxType = _boxType;
			key = _key;
			data = _data;
		}
	}
}
