/*
 * Static helpers that convert between text, hex, Base64, byte arrays, streams and dates, parse
 * points, colors and number lists, and serialize a stamp object. The methods keep no shared state
 * and mostly stand alone; GetKeyFromFile is the one that calls another helper,
 * StringToBase64String. Several format strings, prefixes and separators come from
 * e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3 with an integer argument. Most parsers let
 * exceptions propagate, while StreamToBytes, FromBase64String and GetNumFromString catch them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

using System.Runtime.CompilerServices;
using System.Text;

public class StringUtil
{

[MethodImpl(MethodImplOptions.NoInlining)]
public static string StringToUnicode(string s)
{
char[] charbuffers = s.ToCharArray();
byte[] buffer;
StringBuilder sb = new StringBuilder();
for (int i = 0; i < charbuffers.Length; i++)
{
    // Encoding.Unicode is UTF-16 little-endian, so buffer[0] is the low byte; passing buffer[1]
    // first puts the high byte first, e.g. 'A' gives buffer {0x41, 0x00} and the arguments 0x00,
    // 0x41.
    buffer = System.Text.Encoding.Unicode.GetBytes(charbuffers[i].ToString());
    sb.Append(string.Format(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(91936), buffer[1], buffer[0]));
}
return (sb.ToString());
}








[MethodImpl(MethodImplOptions.NoInlining)]
public static string UnicodeToString(string srcText)
{
string dst = "";
string src = srcText;
// Input is consumed in 6-character blocks whose first two characters are skipped; integer division
// drops any remainder, so a 13-character input yields two characters and ignores the last one.
int len = srcText.Length / 6;
for (int i = 0; i <= len - 1; i++)
{
    string str = "";
    str = src.Substring(0, 6).Substring(2);
    src = src.Substring(6);
    byte[] bytes = new byte[2];
    // The high byte goes into bytes[1] because Encoding.Unicode decodes little-endian pairs.
    bytes[1] = byte.Parse(int.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber).ToString());
    bytes[0] = byte.Parse(int.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber).ToString());
    dst += System.Text.Encoding.Unicode.GetString(bytes);
}
return dst;
}










[MethodImpl(MethodImplOptions.NoInlining)]
public static string ToUnicodeString(string str)
{
StringBuilder strResult = new StringBuilder();
if (!string.IsNullOrEmpty(str))
{
    for (int i = 0; i < str.Length; i++)
    {
        strResult.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(91970));
        // Each char's UTF-16 code unit is formatted as an int with a format string from e8Z2cyNK3;
        // null or empty input returns an empty string.
        strResult.Append(((int) str[i]).ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(91978)));
    }
}
return strResult.ToString();
}








[MethodImpl(MethodImplOptions.NoInlining)]
public static string ByteToStringUnicode(byte[] data)
{
StringBuilder sb = new StringBuilder();
for (int i = 0; i < data.Length; i++)
{
    // Base-16 conversion gives lowercase hex without a leading zero, e.g. 0x0A becomes "a", so
    // single-digit results get a prefix to keep two characters per byte.
    string str = Convert.ToString(data[i], 0x10);
    if (str.Length < 2)
    {
        str = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(6676) + str;
    }
    sb.Append(str);
}
return sb.ToString();
}



[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] HexStringToByte(string hexStr)
{
int len = hexStr.Length;
// Two hex digits per byte; with an odd length the final Substring(i, 2) runs past the end and
// throws, e.g. length 3 at i = 2.
byte[] bytes = new byte[len / 2];
int n = 0;
for (int i = 0; i < len; i += 2)
{
    string str = hexStr.Substring(i, 2);
    byte b = Convert.ToByte(str, 0x10);
    bytes[n] = b;
    n++;
}
return bytes;
}






[MethodImpl(MethodImplOptions.NoInlining)]
public static string StringToBase64String(string str)
{
byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
return Convert.ToBase64String(bytes);
}



[MethodImpl(MethodImplOptions.NoInlining)]
public static string Base64StringToString(string b64String)
{
byte[] outputb = Convert.FromBase64String(b64String);
return System.Text.Encoding.UTF8.GetString(outputb);
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static Stream StringToStream(string str)
{
byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
Stream stream = new MemoryStream(bytes);
return stream;
}




[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] StreamToBytes(Stream stream)
{
try
{
    // The array is sized from stream.Length, so the stream must support Length; afterwards the
    // position is reset to the start so the caller can read it again. Any exception is logged and
    // null returned.
    byte[] bytes = new byte[stream.Length];
    stream.Read(bytes, 0, bytes.Length);
    stream.Seek(0L, SeekOrigin.Begin);
    return bytes;
}
catch (Exception exp)
{
    SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(91984), exp);
    return null;
}
}






[MethodImpl(MethodImplOptions.NoInlining)]
public static Stream BytesToStream(byte[] bytes)
{
Stream stream = new MemoryStream(bytes);
return stream;
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static string DateTimeToString(DateTime dt)
{
string s = dt.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92016));
return s;
}



[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] FromBase64String(string strData)
{
try
{
    // Malformed or null input returns null instead of throwing, since every exception is caught.
    byte[] data = Convert.FromBase64String(strData);
    return data;
}
catch
{
    return null;
}
}







[MethodImpl(MethodImplOptions.NoInlining)]
public static List<int> GetNumFromString(string text)
{
List<int> list = new List<int>();
// Tokens are comma-separated; one containing the e8Z2cyNK3(4586) text is split on '-' into an
// inclusive range, so parts "3" and "5" add 3, 4, 5. Unparsable tokens are skipped silently, a
// range with small above max adds nothing, and duplicates are kept.
foreach (string str in text.Split(new char[] { ',' }))
{
    try
    {
        if (str.Contains(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(4586)))
        {
            int small = 0;
            int max = 0;
            string[] strs = str.Split(new char[] { '-' });
            small = Convert.ToInt32(strs[0]);
            max = Convert.ToInt32(strs[1]);
            for (int i = small; i <= max; i++)
            {
                list.Add(i);
            }
        }
        else
        {
            list.Add(Convert.ToInt32(str));
        }
    }
    catch
    {
    }
}
return list;
}







[MethodImpl(MethodImplOptions.NoInlining)]
public static Point GetPointFromString(string PointString)
{
// The first and last characters are dropped and the rest read as "x,y", e.g. "(10,20)" gives
// Point(10, 20).
string s = PointString.Substring(1, PointString.Length - 2);
string[] ss = s.Split(new char[] { ',' });
int fx = Convert.ToInt32(ss[0]);
int fy = Convert.ToInt32(ss[1]);
return new Point(fx, fy);
}










[MethodImpl(MethodImplOptions.NoInlining)]
public static Color GetColorFromString(string FontColor, string alpha)
{
string s = FontColor.Substring(1, FontColor.Length - 2);
string[] ss = s.Split(new char[] { ',' });
// Convert.ToByte throws OverflowException for components outside 0 to 255.
int fr = Convert.ToByte(ss[0]);
int fg = Convert.ToByte(ss[1]);
int fb = Convert.ToByte(ss[2]);
// alpha is a fraction from 0 to 1. For example, "0.5" gives 127.5, and Convert.ToInt32 rounds this
// to even, so 128. Parsing uses the invariant culture.
float alphaf = (float) Convert.ToDouble(alpha, CultureInfo.InvariantCulture) * 255f;
int a = Convert.ToInt32(alphaf);
return Color.FromArgb(a, fr, fg, fb);
}







[MethodImpl(MethodImplOptions.NoInlining)]
public static Color GetColorFromString(string FontColor)
{
Color color = Color.Black;
// Strings with the e8Z2cyNK3(47998) prefix are read as three comma-separated components between
// delimiters; others go to ColorTranslator.FromHtml, which accepts "#RRGGBB" forms and known color
// names.
if (FontColor.StartsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(47998)))
{
    string s = FontColor.Substring(1, FontColor.Length - 2);
    string[] ss = s.Split(new char[] { ',' });
    int fr = Convert.ToByte(ss[0]);
    int fg = Convert.ToByte(ss[1]);
    int fb = Convert.ToByte(ss[2]);
    color = Color.FromArgb(fr, fg, fb);
}
else
{
    color = ColorTranslator.FromHtml(FontColor);
}
return color;
}




[MethodImpl(MethodImplOptions.NoInlining)]
public static DateTime StringToDateTime(string dateStr)
{
string dateF14 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92058);
string dateF15 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92094);
string dateF10 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(28930);
string dateF13 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92126);
string dateF = "";
// With the suffix, a 15-character input uses dateF14 and any other length dateF15; otherwise the
// marker selects dateF13, and anything else dateF10. ParseExact throws FormatException when the
// text does not match.
if (dateStr.EndsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92170)))
{
    if (dateStr.Length == 15)
    {
        dateF = dateF14;
    }
    else
    {
        dateF = dateF15;
    }
}
else if (dateStr.Contains(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92176)))
{
    dateF = dateF13;
}
else
{
    dateF = dateF10;
}
// ToUniversalTime treats a result of unspecified kind as local time and converts it to UTC.
return DateTime.ParseExact(dateStr, dateF, DateTimeFormatInfo.InvariantInfo).ToUniversalTime();
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static string OBVAVANStampToString(BrimeTor.Token.OBVAVANStamp seal)
{
if (seal == null)
{
    return null;
}
StringBuilder sb = new StringBuilder();
// Fields are joined with separators from e8Z2cyNK3, values use their default ToString, and the
// image bytes come last as Base64.
sb.Append(seal.ID);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18442));
sb.Append(seal.Name);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18442));
sb.Append(seal.StartTime);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23994));
sb.Append(seal.Width);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92186));
sb.Append(seal.Height);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18442));
sb.Append(seal.EndTime);
sb.Append(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18442));
sb.Append(Convert.ToBase64String(seal.ImageBinary));
return sb.ToString();
}



[MethodImpl(MethodImplOptions.NoInlining)]
public static string GetKeyFromFile(string filePath, iTextSharp.text.pdf.PdfReader reader)
{
int totalCount = reader.NumberOfPages;
// The key depends only on the path and the page count, so the same path and page count always give
// the same Base64 string.
string result = string.Format(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(92192), filePath, totalCount.ToString());
result = StringToBase64String(result);
return result;
}





[MethodImpl(MethodImplOptions.NoInlining)]
public static string ByteToHexString(byte[] inData)
{
if (inData == null)
{
    return "";
}
StringBuilder sb = new StringBuilder();
foreach (byte b in inData)
{
    // PadLeft keeps two digits per byte before uppercasing, e.g. {0x0A, 0xFF} gives "0AFF".
    sb.Append(Convert.ToString(b, 0x10).PadLeft(2, '0'));
}
return sb.ToString().ToUpper();
}




[MethodImpl(MethodImplOptions.NoInlining)]
public static byte[] HexStringToByteArray(string HexString)
{
if (string.IsNullOrEmpty(HexString))
{
    return null;
}
// The length is floored, so an odd trailing digit is ignored, e.g. "ABC" gives {0xAB}; null or
// empty input returns null.
byte[] returnBytes = new byte[HexString.Length / 2];
for (int i = 0; i < returnBytes.Length; i++)
{
    byte b = Convert.ToByte(HexString.Substring(i * 2, 2), 0x10);
    returnBytes[i] = b;
}
return returnBytes;
}






[MethodImpl(MethodImplOptions.NoInlining)]
public static T[] StringToNum<T>(string str)
{
char[] ch = new char[] { ' ' };
string[] strs = str.Split(ch, StringSplitOptions.RemoveEmptyEntries);
List<T> list = new List<T>();
foreach (string stri2 in strs)
{
    // Each space-separated token is parsed as float with the current culture and boxed; unboxing
    // to T only succeeds when T is float, otherwise it throws InvalidCastException.
    object boxed = Convert.ToSingle(stri2);
    T slist = (T) boxed;
    list.Add(slist);
}
return list.ToArray();
}
}
