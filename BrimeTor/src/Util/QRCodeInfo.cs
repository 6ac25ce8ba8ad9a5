/*
 * Holds a QR code's page index and two corner points; two codes count as equal when only their LX
 * and LY values match exactly.
 */
using System.Runtime.CompilerServices;

namespace BrimeTor.Util
{
	/// <summary>
	/// 二维码信息。
	/// </summary>
	public class QRCodeInfo
	{
		public int PageIdx;
		public float LX;
		public float LY;
		public float RX;
		public float RY;

		/// <summary>
		/// 比较二维码图片的左下角坐标是否相同。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool EqualXY(QRCodeInfo info)
		{
			if (this.LX == info.LX && this.LY == info.LY)
				return true;

			return false;
		}
	}
}
