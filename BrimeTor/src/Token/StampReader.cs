/*
 * Keeps separate static stamp lists per source (personal token, shared cloud list, certificate,
 * custom files, text and time stamps, and a working local list) and fills them from certificates,
 * native token calls, web services, saved files or rendered text. GetStamps picks a loader by
 * stamp type, then applies alpha and sorting before handing the list to the UI. Several loaders
 * write stampListOfLocal first and then copy into a source list, so a load must finish before
 * GetStampList or the source list is read. The PDF half reads the signature fields of the open
 * document through iTextSharp, groups them by signed byte range in shared dictionaries, draws
 * boxes in the viewer, verifies signatures and extracts appearance images. StampChangedEvent tells
 * listeners that the local list has been replaced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BrimeTor.Util;
using System.Drawing;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using iTextSharp.text.pdf.security;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using BrimeTor.Token.TelsaNix;
using System.ComponentModel;
using System.Security.Cryptography;
using System.IO;
using BrimeTor.UI;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Verifier;
using BrimeTor.EventAssist.LinkNode;

namespace BrimeTor.Token
{
    /// <summary>
    /// 读取印章
    /// </summary>
    public static class StampReader
    {
        /// <summary>
        /// 个人印章数据缓存，已登录可得到
        /// </summary>
        static List<OBVAVANStamp> stampListOfPersonalToken = new List<OBVAVANStamp>();

        /// <summary>
        /// 本地印章数据列表
        /// </summary>
        static List<OBVAVANStamp> stampListOfLocal = new List<OBVAVANStamp>();

        /// <summary>
        /// 单位印章数据缓存，已登录可得到
        /// </summary>
        static List<OBVAVANStamp> stampListOfCloud = new List<OBVAVANStamp>();

        /// <summary>
        /// 电脑证书印章数据缓存，已登录可得到
        /// </summary>
        static List<OBVAVANStamp> stampListOfCertification = new List<OBVAVANStamp>();
        /// <summary>
        /// 文字制章及时间印章
        /// </summary>
        static List<OBVAVANStamp> stampListOffEnterpriseStamp = new List<OBVAVANStamp>();

        /// <summary>
        /// 用户自定义印章
        /// </summary>
        static List<OBVAVANStamp> stampListOfCustom = new List<OBVAVANStamp>();

        /// <summary>
        /// Within this class only StampEventType.Update is raised: by LoadStampListFromCert,
        /// LoadSignatureImg and UpdateStampBox, each after a null check on the event.
        /// </summary>
        public delegate void StampChangedEventHandler(StampEventType type);

        /// <summary>
        /// Raised on the calling thread right after stampListOfLocal is refilled, so a handler can
        /// read the new list through GetStampList at once.
        /// </summary>
        public static event StampChangedEventHandler StampChangedEvent;

        /// <summary>
        /// Filled only when fixed-sign mode is on. It holds the first widget position of each blank
        /// signature field and is cleared at the start of each such pass in iTextAddBox.
        /// </summary>
        public static List<iTextSharp.text.pdf.FieldPosition> listBlankPositon =
            new List<iTextSharp.text.pdf.FieldPosition>();

        /// <summary>
        /// Maps every widget position of every signed field to that field's name. iTextAddBox
        /// clears it and refills it on each pass.
        /// </summary>
        public static Dictionary<iTextSharp.text.pdf.FieldPosition, string> DicSignaturePos =
            new Dictionary<iTextSharp.text.pdf.FieldPosition, string>();

        /// <summary>
        /// Key is the concatenated ByteRange from GetSignRange and the value is one field name or
        /// several joined with '$'. iTextAddBox clears and refills this instance, while
        /// GetVerifySignObjectFromPDF and ResetDicSignatureInfo assign a new dictionary, so any
        /// reference kept to the old instance stops seeing updates.
        /// </summary>
        public static Dictionary<string, string> DicSignatureInfo = new Dictionary<string, string>();

        /// <summary>
        /// Stays null until iTextAddBox has run once. HasSpecialSignature iterates it.
        /// </summary>
        public static List<LinkNodeInfo> listLinkNode;

        /// <summary>
        /// 封签列表
        /// </summary>
        public static Dictionary<string, X509Certificate2> DicSealCert = new Dictionary<string, X509Certificate2>();
        /// <summary>
        /// 检查StampChangedEvent是否有事件为空
        /// </summary>
        /// <returns></returns>
        public static bool IsStampChangedEventNull()
        {
            return StampChangedEvent == null;
        }

        /// <summary>
        /// 加载图片／Debug
        /// </summary>

        private static void LoadDefaultStamp()
        {
            // Image.FromFile throws if seal.png is missing from the start-up folder, and that
            // happens before the local list is touched.
            string fileImg = System.Windows.Forms.Application.StartupPath + @"\seal.png";
            Image image = Image.FromFile(fileImg);

            // The old list is emptied and then a new instance is assigned, so code still holding
            // the previous list object sees it empty instead of seeing the new stamp.
            if (stampListOfLocal != null)
            {
                stampListOfLocal.Clear();
            }
            stampListOfLocal = new List<OBVAVANStamp>();

            string id = "Default";
            byte[] bytes = ImageUtil.ImageToBytes(image);
            // These sizes go to the stamp unconverted as millimetres, and the validity window
            // opens and closes at the same moment.
            float widthMM = 50;
            float heightMM = 50;
            string userInfo = "测试员";
            OBVAVANStamp s1 = new OBVAVANStamp(id, userInfo, widthMM, heightMM, bytes, DateTime.Now, DateTime.Now);
            stampListOfLocal.Add(s1);
        }

        /// <summary>
        /// 通过证书制作图片印章
        /// </summary>
        /// <param name="cert"></param>

        public static void LoadStampListFromCert(X509Certificate2 cert)
        {
            // A null certificate returns before the local list is cleared and before listeners are
            // told, so the previous stamps stay.
            if (cert == null)
            {
                return;
            }

            int zoomRate = 3; //为了防止输出图片不清晰启用高清印章
            float widthMM = 150;
            float heightMM = 66;

            // Groups[1] is the CN value. If the subject does not match, it is an empty string and
            // the stamp is drawn without a name.
            Match matchstr = Regex.Match(cert.Subject, @"(?:^|,)\s*CN=([^,]+)");
            // For a subject such as "CN=Name, O=Org" the first group holds "Name". The regex stops
            // at the first comma, so a CN that itself holds an escaped comma is cut short.
            string user = matchstr.Groups[1].Value;

            var len = (Encoding.Default.GetByteCount(user));
            // Encoding.Default counts bytes in the system ANSI code page. On a double-byte code
            // page, 21 bytes is roughly ten CJK characters. Longer names are split after the first
            // 10 characters and the height grows to 82.
            if (len < 22)
            {
                // The name is wrapped in the marker text, and that exact string is later both
                // drawn onto the bitmap and stored as the stamp's user name.
                user = "<ds:X509SubjectName>" + user + "</ds:X509SubjectName>";
            }
            else//姓名较长的用两行显示
            {
                string user1, user2;
                // This assumes the Encoding.Default byte count reaching 22 implies at least 10
                // characters. That holds when each character takes at most 2 bytes.
                user1 = user.Substring(0, 10);
                // Substring(10) takes all the remaining characters, so a very long name still gets
                // only two marker blocks, and the second may run past the bitmap width.
                user2 = user.Substring(10);
                user = "<ds:X509SubjectName>" + user1 + "</ds:X509SubjectName>"
                + user2 + "</ds:X509SubjectName>";
                // At zoom 3 this makes the bitmap 246 pixels high, and the stored height becomes
                // 82*25.4/72, about 28.9 mm.
                heightMM = 82;
            }

            //时间
            string userTime = "日期：" + DateTime.Now.ToString() + "</ds:X509SubjectName>";

            // The name block comes first and the date block second. DateTime.Now.ToString uses the
            // current culture's format, so the drawn date differs between machines.
            string userInfo = user + userTime;


            // With the default sizes this is 450 by 198 pixels. Drawing at three times the stored
            // size keeps the text sharp when the stamp is scaled down onto a page.
            Bitmap image = new Bitmap((int)(widthMM * zoomRate), (int)(heightMM * zoomRate));
            Graphics g = Graphics.FromImage(image);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // The background is opaque white, so this stamp shows no transparency unless
            // GetBitMapByAlpha later converts it.
            g.Clear(ColorTranslator.FromHtml("#FFFFFF"));

            string defaultFontName = SystemFonts.DefaultFont.Name;
            Font f = null;
            try
            {
                // The 10-point size is tripled to 30 points so that the text matches the 3x
                // bitmap.
                f = new System.Drawing.Font("宋体", 10f * zoomRate,
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point);
            }
            catch
            {
                f = new System.Drawing.Font(defaultFontName, 10f * zoomRate,
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point);
            }
           

            // DrawString from a point does not wrap, so text wider than the bitmap is clipped at
            // the right edge.
            g.DrawString(userInfo, f, Brushes.Black, new PointF(0, 0));


            //加入本地列表
            if (stampListOfLocal != null)
            {
                // The list is cleared in place instead of being replaced, so callers that already
                // hold GetStampList's result see the new single stamp.
                stampListOfLocal.Clear();
            }
            else
            {
                stampListOfLocal = new List<OBVAVANStamp>();
            }

            // GetHashCode is not stable across sessions, so this ID only identifies the stamp
            // within the current process.
            string certid = cert.GetHashCode().ToString();
            // The bitmap is encoded before the Graphics object is disposed further down, and
            // everything drawn above is already on the bitmap.
            byte[] bytes = ImageUtil.ImageToBytes(image);
            string userName = user;
            // widthMM and heightMM act as point counts here. 150 gives about 52.9 mm and 66 gives
            // about 23.3 mm. The bitmap itself was drawn at zoomRate times those values.
            float width_MM = (float)(widthMM * 25.4d / 72d);
            float height_MM = (float)(heightMM * 25.4d / 72d);
            // The stamp takes its validity window from the certificate, unlike the other local
            // stamps, which use the current time.
            OBVAVANStamp stamp = new OBVAVANStamp(certid, userName, width_MM, height_MM, bytes, cert.NotBefore, cert.NotAfter);
            stampListOfLocal.Add(stamp);

            // Listeners run synchronously here, before the Graphics object is released.
            if (StampChangedEvent != null)
            {
                StampChangedEvent(StampEventType.Update);
            }

            g.Dispose();
            g = null;
        }

        /// <summary>
        /// 字体属性串解码，结构为 fontname|Fontsize|B/I/None
        /// </summary>
        /// <param name="fontInfo"></param>
        /// <returns>0:字体 1:字号 2:样式（粗体、斜体Bold/Italic/None）</returns>
        public static string[] DecodeFontInfo(string fontInfo)
        {
            // A new default array is built on each call, so a caller may change the result without
            // affecting later calls. For example, "黑体|12|Bold" gives those three parts, while
            // "黑体|12" gives the defaults.
            string[] defArray = new string[3] { "宋体", "10.0", "None" };
            try
            {
                if (string.IsNullOrEmpty(fontInfo))
                {
                    return defArray;
                }
                // Only the part count is checked, so "a||b" splits into three parts with an empty
                // size and is returned as is. Parsing that size later is left to the caller.
                string[] a = fontInfo.Split('|');
                if (a.Length != 3)
                {
                    return defArray;
                }

                return a;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("解析字体信息失败", ex);
                return defArray;
            }
        }
        /// <summary>
        /// 获取文字印章列表
        /// </summary>
        /// <returns></returns>

        private static List<OBVAVANStamp> GetStampsByMultilineString()
        {
            // The live shared list is returned. GetStamps hands it straight back for "文字制章", so
            // the alpha refresh and the sort that follow act on the shared list itself.
            return stampListOffEnterpriseStamp;
        }
        /// <summary>
        /// 发个http请求，提交文字
        /// </summary>
        /// <param name="text"></param>

        public static void GetTextStampByHttp(string text)
        {
            try
            {
                string http_content = "GoldSeal/Analytics";
                // The text is sent as Base64 of its UTF-8 bytes, so any characters survive the
                // form-style POST.
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                string str = Convert.ToBase64String(bytes);

                // The path is relative. HttpClient.GetHttp supplies the server base, and nothing
                // from the response is returned to the caller.
                string responseText = HttpClient.GetHttp(http_content, str, "POST");//不用拿返回值

                bool bStatus = responseText.Contains("success");//正常返回success
            }
            catch (Exception ex)
            {
                // Network and server errors are logged only, and the caller gets no signal of
                // failure.
                SystemLogger.Log("发送文字印章请求失败", ex);
            }
        }
        /// <summary>
        /// 排版 传字串，字号，宽度／高度
        /// 算法中文：字宽等于字号*1.34，宽度除以字宽取整为每行字数
        /// </summary>
        /// <returns></returns>
        public static String TextTypesetting(string text, float FontSize, int width, int height)
        {
            try
            {
                var builder = new StringBuilder();

                // Each character is taken as FontSize*1.34 wide. For example, size 10 and width
                // 200 give 200/13.4 = 14 characters per line. The final line takes whatever
                // remains.
                float textsize = (float)(FontSize * 1.34);
                // Integer truncation rounds down, so a line never holds more characters than the
                // width allows under this estimate.
                int linch = (int)(width / textsize);
                int start = 0;
                int end = 0;
                while (end < text.Length)
                {
                    // If width is smaller than one character, linch is 0 and the loop never
                    // advances. An empty text returns an empty string.
                    builder.Append(text.Substring(start, linch));
                    builder.Append("\r\n");
                    end += linch;
                    start = end;
                    // When fewer characters remain than a full line holds, linch shrinks to the
                    // remainder so that Substring stays in range. For example, "abcdefghij" with 4
                    // per line gives "abcd", "efgh", "ij", each followed by "\r\n".
                    int lremain = text.Length - start;
                    if (lremain < linch)
                        linch = lremain;
                }

                // Every line, including the last one, ends with "\r\n", so the result always ends
                // with a line break unless the text is empty.
                return builder.ToString();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("文字排版失败", ex);
                // On any exception, including a null text, the unformatted original text is
                // returned.
                return text;
            }
        }

        private static int GetLen(string a)
        {
            int count = 0;

            Encoding code = Encoding.UTF8;
            // A null string throws here, and GetStampRectangle catches that and returns an empty
            // rectangle.
            int bytecount = code.GetBytes(a).Length;
            // This estimates display width. UTF-8 uses 3 bytes for a CJK character and 1 for
            // ASCII, so each CJK character adds 1 to the count. For example, "ab中文" gives (8-4)/2
            // = 2, so the result is 6.
            count = (bytecount - a.Length) / 2;
            // Integer division drops half units. A two-byte character such as "é" adds (2-1)/2 =
            // 0, while a surrogate pair (4 bytes, length 2) adds 1 and counts as 3.
            int length = a.Length + count;
            return length;
        }

        private static System.Drawing.Rectangle GetStampRectangle(string text, float FontSize, string FontFamily)
        {
            try
            {
                int x, y;
                // Only the horizontal DPI feeds the zoom factor. The vertical value is read but
                // not used for scaling.
                ImageUtil.SystemDpi(out x, out y);
                float zoomRate = ImageUtil.Scaling(x);//根据DPI放大倍数
                // The returned rectangle includes this DPI factor, whereas GetStampByText
                // multiplies its drawing font only by its own 3x factor.
                float fontsize = FontSize * zoomRate;

                float wordWidth = 1.34f; //中文系数
                float widthSpace = 1.5f; //中文行间距系数
                // The 1.35 factor matters only in the multi-line branch, because the single-line
                // branch overrides wordWidth with 0.7.
                if (fontsize < 10.5f)
                {
                    wordWidth = 1.35f;
                }
                float width = 0.0f;
                float height = 0.0f;
                // Only "\r\n" starts a new line here. Text that contains a bare "\n" is measured
                // as a single line.
                if (text.IndexOf("\r\n") == -1) //单行文字
                {
                    // A single line uses 0.7 per half-width unit. The +1 adds one unit of padding.
                    // For example, 6 units at font size 10 give a width of 7*10*0.7 = 49.
                    int nLen = GetLen(text) + 1;
                    wordWidth = 0.7f;
                    // The check is a substring match on the family name, so any family name that
                    // contains "隶书" gets the wider factors.
                    if (FontFamily.Contains("隶书")) //隶书则加宽
                    {
                        wordWidth = 0.75f;
                        widthSpace = 1.6f;
                    }

                    width = (float)(nLen * fontsize * wordWidth);
                    // For example, font size 10 gives a height of 15, or 16 for "隶书".
                    height = (float)(fontsize * widthSpace);
                }
                else  //多行文字
                {
                    string[] strlsit = { "\r\n" };
                    // RemoveEmptyEntries drops blank lines, so "ab\r\n\r\ncd" counts as 2 rows,
                    // and a trailing "\r\n" such as TextTypesetting adds does not create an extra
                    // row.
                    string[] array = text.Split(strlsit, StringSplitOptions.RemoveEmptyEntries);
                    int rowCount = array.Length;
                    int colCount = 0;
                    foreach (string item in array)
                    {
                        // Multi-line width uses the longest line's character count, with no
                        // half-width adjustment.
                        colCount = colCount > item.Length ? colCount : item.Length;// max(colCont,item.Length)
                    }
                    colCount = colCount + 1;

                    // For example, lines "abc" and "abcde" at font size 12 with zoom 1 give
                    // colCount 6, a width of 6*12*1.34+1 = 97.48 and a height of 2*12*1.5+1 = 37.
                    // Both are truncated to whole pixels below.
                    width = (float)(colCount * fontsize * wordWidth) + 1;
                    height = (float)(rowCount * fontsize * widthSpace) + 1;
                }

                System.Drawing.Rectangle myRectangle = new Rectangle(0, 0, (int)width, (int)height);
                return myRectangle;

            }
            catch (Exception ex)
            {
                SystemLogger.Log("计算印章大小失败", ex);
                // The caller then builds a zero-size Bitmap, which throws ArgumentException, so
                // GetStampByText returns null.
                return new Rectangle(0, 0, 0, 0);

            }
        }

        /// <summary>
        /// 根据当前时间加载图片印章
        /// </summary>
        public static OBVAVANStamp GetStampByDateTime()
        {
            //时戳服务是否启用
            string http_content = AppPreferences.Instance.TsaURL;
            // With TSA on, the time comes from the configured TSA URL, otherwise from the local
            // clock. Either way it is stored in the shared UserInfo.TimeSeal_DateTime.
            if (AppPreferences.Instance.IsTsa == true)
            {
                BrimeTor.Util.UserInfo.TimeSeal_DateTime =
                                BrimeTor.Util.TimeUtil.GetDateTimeFromTsa
                                (http_content, "", "");
            }
            else
            {
                BrimeTor.Util.UserInfo.TimeSeal_DateTime = DateTime.Now;
            }

            // This format stays in effect when the fourth font entry matches none of the four
            // named display formats.
            string stampDataTime = BrimeTor.Util.UserInfo.TimeSeal_DateTime.ToString("yyyy年MM月dd日");//日期

            if (BrimeTor.Util.UserInfo.ListFontInfo == null)
            {
                // This early return happens after TimeSeal_DateTime has already been updated
                // above.
                return null;
            }
            // ListFontInfo is read at indexes 0 to 3, so it needs at least four entries, or an
            // IndexOutOfRangeException reaches the caller.
            string FontName = BrimeTor.Util.UserInfo.ListFontInfo[0];
            string FontSize = BrimeTor.Util.UserInfo.ListFontInfo[1];
            string FontColor = BrimeTor.Util.UserInfo.ListFontInfo[2];
            string showScale = BrimeTor.Util.UserInfo.ListFontInfo[3];
            switch (showScale)
            {
                case "第一种显示格式":
                    stampDataTime = BrimeTor.Util.UserInfo.TimeSeal_DateTime.ToString("yyyy-MM-dd");
                    break;
                case "第二种显示格式":
                    stampDataTime = BrimeTor.Util.UserInfo.TimeSeal_DateTime.ToString("yyyy年MM月dd日");
                    break;
                case "第三种显示格式":
                    stampDataTime = BrimeTor.Util.UserInfo.TimeSeal_DateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case "第四种显示格式":
                    stampDataTime = BrimeTor.Util.UserInfo.TimeSeal_DateTime.ToString("HH:mm:ss");
                    break;
                default:
                    break;
            }
            // The stored colour string is normalised through a Color to HTML form, so
            // GetStampByText's ColorTranslator.FromHtml always receives a value it can parse.
            Color cFontColor = StringUtil.GetColorFromString(FontColor);
            FontColor = System.Drawing.ColorTranslator.ToHtml(cFontColor);

            OBVAVANStamp stamp = GetStampByText(stampDataTime, FontName, FontSize, FontColor, "TimeStamp");

            // The same object is already in stampListOffEnterpriseStamp, so the list entry takes
            // this tick-based ID as well. If GetStampByText returned null, this line throws
            // NullReferenceException to the caller.
            stamp.ID = "TimeStamp" + System.DateTime.Now.Ticks.ToString();
            return stamp;
        }

        /// <summary>
        /// 根据文字加载图片印章
        /// </summary>
        /// <param name="text"></param>
        public static OBVAVANStamp GetStampByText(string text, string FontSize, string FontFamily, string FontColor, string SaveMode)
        {
            //加入字体类型，大小
            Graphics g = null;
            try
            {
                // These values are reassigned before use: two hold the layout size in pixels and 3
                // is the supersampling factor, and the stamp size is computed from them.
                float defaultWidthMM = 3;
                float defaultHeightMM = 150;
                float defaultWidthPixel = 22;
                float defaultHeightPixel = 14;
                string defaultFontName = "宋体";

                FontStyle defaultFontStyle = FontStyle.Regular;

                //加载默认属性
                if ((string.IsNullOrEmpty(FontSize) == true) || (string.IsNullOrEmpty(FontFamily) == true))
                {
                    // When either font argument is empty, both the family and the size come from
                    // the preference string, so a single supplied value is ignored. For example,
                    // FontSize "12" with an empty family still uses the preference size.
                    string[] fontInfo = DecodeFontInfo(AppPreferences.Instance.FontInfo);
                    // A Bold style is applied only here, from the stored preference. A
                    // caller-supplied font is always Regular.
                    if (fontInfo != null && fontInfo.Length == 3)
                    {
                        defaultFontName = fontInfo[0];
                        // The size part is parsed as a double. A non-numeric value throws and the
                        // outer catch returns null.
                        defaultHeightPixel = (float)Convert.ToDouble(fontInfo[1]);

                        if (fontInfo[2].Equals("Bold"))
                        {
                            defaultFontStyle = FontStyle.Bold;
                        }
                    }

                }
                else
                {
                    defaultHeightPixel = (float)Convert.ToDouble(FontSize);
                    defaultFontName = FontFamily;
                }
                // The text is measured with the resolved size and family, so the measured box and
                // the drawn font come from the same values.
                Rectangle myRectangle = GetStampRectangle(text, defaultHeightPixel, defaultFontName);
                // The variable names do not match their use. defaultHeightMM holds the rectangle
                // width in pixels, defaultWidthPixel holds the height, and defaultWidthMM (3) is
                // the supersampling factor applied to both the bitmap and the font size.
                defaultHeightMM = myRectangle.Width;
                defaultWidthPixel = myRectangle.Height;


                // The bitmap is drawn at 3x. For example, a 100x30 layout rectangle becomes a
                // 300x90 image, while the stamp's size below is computed from the 1x values.
                Bitmap image = new Bitmap((int)(defaultHeightMM * defaultWidthMM), (int)(defaultWidthPixel * defaultWidthMM));
                // The Graphics object is kept in the outer variable so the finally block can
                // release it on every exit path.
                g = Graphics.FromImage(image);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The background is opaque white. Transparency is added later only when the alpha
                // preference is on.
                g.Clear(ColorTranslator.FromHtml("#FFFFFF"));


                //设置字体并画字
                string defaultName = SystemFonts.DefaultFont.Name;
                Font f = null;
                try
                {
                    // The font is scaled by the same factor as the bitmap. For example, size 10 is
                    // drawn at 30 points onto the 3x canvas.
                    f = new System.Drawing.Font(defaultFontName, defaultHeightPixel * defaultWidthMM, defaultFontStyle, System.Drawing.GraphicsUnit.Point);
                }
                catch
                {
                    f = new System.Drawing.Font(defaultName, defaultHeightPixel * defaultWidthMM, defaultFontStyle, System.Drawing.GraphicsUnit.Point);
                }

                Color c = Color.Black;
                // An empty colour draws in black. A string that ColorTranslator.FromHtml cannot
                // parse throws, and the method returns null.
                if (!string.IsNullOrEmpty(FontColor))
                {
                    c = ColorTranslator.FromHtml(FontColor);
                }

                SolidBrush b = new SolidBrush(c);

                g.DrawString(text, f, b, new PointF(0, 0));


                // The MD5 is taken over the caller's raw FontSize, FontFamily and FontColor, not
                // over the defaults resolved above. So the same text with empty font arguments
                // always gives the same ID, even after the preference font changes. This ID is
                // used to remove duplicates in TempMode.
                MD5 md5Hash = MD5.Create();
                string source = text + FontSize + FontFamily + FontColor;
                // The hash covers the UTF-8 bytes of the four joined strings, so the same text and
                // arguments always give the same ID in any session.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    // "x2" writes each byte as two lowercase hex digits, so the ID is always 32
                    // characters long.
                    sb.Append(data[i].ToString("x2"));
                }
                string MD5HashId = sb.ToString();


                byte[] bytes = ImageUtil.ImageToBytes(image);

                // Pixels are treated as points: 25.4/72 mm each. For example, a width of 100 gives
                // about 35.3 mm.
                float width_MM = (float)(defaultHeightMM * 25.4d / 72d);
                float height_MM = (float)(defaultWidthPixel * 25.4d / 72d);
                // The validity window runs from one day before to one day after creation.
                OBVAVANStamp stamp = new OBVAVANStamp
                (MD5HashId, text, width_MM, height_MM,
                bytes, DateTime.Now.AddDays(-1d), DateTime.Now.AddDays(1d)
                );



                // Three modes are recognised: "TempMode", "SaveMode" and "TimeStamp". Any other
                // value, including the empty string used by GetStampByCert, returns the stamp
                // without storing it anywhere.
                if (SaveMode == "TempMode")
                {
                    //去重
                    var chk = false;
                    // A duplicate is found by the MD5 ID. In that case the newly rendered stamp is
                    // still returned, but it is neither stored nor given a Source.
                    foreach (var item in stampListOffEnterpriseStamp)
                    {
                        if (item.ID == MD5HashId)
                        {
                            chk = true;
                            break;
                        }
                    }

                    if (chk == false)
                    {
                        stampListOffEnterpriseStamp.Add(stamp);
                        stamp.Source = "文字制章";//标记此印章来源
                    }
                }
                else if (SaveMode == "SaveMode")
                {
                    // StampFolder is joined by plain concatenation below, so it has to end with a
                    // directory separator.
                    var savePath = AppPreferences.StampFolder;
                    //证书唯一串作为路径
                    var certOnlyID = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                    // Without a current certificate ID the rendered stamp is discarded and null is
                    // returned before anything is written.
                    if (string.IsNullOrEmpty(certOnlyID))
                    {
                        return null;
                    }
                    // The StringBuilder used for the hash is reused. For example, certificate ID
                    // "X" and hash "ab…" give StampFolder + "X\ab….png".
                    sb.Clear();
                    sb.Append(savePath);
                    sb.Append(certOnlyID);
                    sb.Append(@"\");
                    sb.Append(stamp.ID);
                    sb.Append(@".png");
                    string pngName = sb.ToString();

                    //印章序列化
                    string text1 = StringUtil.OBVAVANStampToString(stamp);
                    // The serialized stamp text is Base64-encoded over its UTF-8 bytes, and
                    // GetStampListOnlyImageFile reverses exactly these steps.
                    string result = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text1));

                    // The ".png" file holds Base64 of the serialized stamp, not image data.
                    System.IO.Directory.CreateDirectory(savePath + certOnlyID);
                    // WriteAllText overwrites a file with the same ID, so saving the same text and
                    // font again keeps one file, while the in-memory custom list below gains
                    // another entry.
                    System.IO.File.WriteAllText(pngName, result);

                    stamp.Source = "用户自定义"; //印章来源
                    // The stamp goes into the custom list only after the file write succeeds,
                    // because a write failure jumps to the catch first.
                    stampListOfCustom.Add(stamp);
                }
                else if (SaveMode == "TimeStamp")
                {
                    // Time stamps are always appended. Each call produces a distinct entry once
                    // GetStampByDateTime renames its ID.
                    stampListOffEnterpriseStamp.Add(stamp);
                    stamp.Source = "时间印章"; //标记印章来源
                }

                return stamp;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("生成文字印章失败", ex);
                return null;
            }
            finally
            {
                // This runs on every path, including the early null return when no certificate ID
                // exists and any exception.
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
            }
        }
        /// <summary>
        /// 根据自定义属性添加到印章列表
        /// </summary>
        /// <param name="text"></param>
        public static OBVAVANStamp GetStampByText(string text,string SaveMode)
        {
            //加入类型，色号
            OBVAVANStamp stamp = GetStampByText(text,"", "", "",SaveMode);
            // Empty font and colour arguments make the five-argument overload use the preference
            // font and black, and the MD5 ID then depends only on the text.
            return stamp;
        }
        /// <summary>
        /// 根据证书生成印章图片
        /// </summary>
        /// <param name="cert"></param>

        public static OBVAVANStamp GetStampByCert(X509Certificate2 cert)
        {
            if (cert == null)
            {
                return null;
            }

            // The certificate's user text is rendered with the preference font. The empty save
            // mode keeps it out of every list, so the caller decides where it goes.
            string userInfo = CertificateUtil.GetCertUser(cert);
            OBVAVANStamp stamp = GetStampByText(userInfo, "");
            return stamp;
        }

        /// <summary>
        /// 根据数据签名图片，针对签批
        /// </summary>
        public static void LoadSignatureImg(Byte[] data, string timestamp)
        {
            // A null buffer returns before the local list is cleared or listeners are told, so the
            // previous stamps stay.
            if (data == null)
            {
                return;
            }

            // The decoded image is used for its size and, in the timestamp branch, is redrawn. The
            // first branch stores the original bytes unchanged.
            Bitmap image = (Bitmap)ImageUtil.byteArrayToImage(data);

            // The same list instance is kept when it exists, so holders of GetStampList's result
            // see the new stamp.
            if (stampListOfLocal != null)
            {
                stampListOfLocal.Clear();
            }
            else
            {
                stampListOfLocal = new List<OBVAVANStamp>();
            }


            // Without a timestamp, the handwriting is stored as is and its size comes from the
            // image's own DPI. For example, 300 pixels at 96 DPI gives 300*25.4/96, about 79.4 mm.
            if (timestamp == null)//第一次
            {
                // Arrays do not override GetHashCode, so this ID follows the array instance and
                // not its contents. The same bytes passed in a new array get a different ID.
                string certid = data.GetHashCode().ToString();
                string userName = "手写签批";

                float width = image.Width;
                float height = image.Height;
                float width_MM = (float)(width * 25.4d / image.HorizontalResolution);
                float height_MM = (float)(height * 25.4d / image.VerticalResolution);

                // The validity window opens and closes at creation time.
                OBVAVANStamp stamp = new OBVAVANStamp(certid, userName, width_MM, height_MM, data, DateTime.Now, DateTime.Now);
                stampListOfLocal.Add(stamp);
            }
            else
            {
                int ImageRes = 96;//分辨率
                int RatioMagnification = 3;//放大倍数
                //显示出来印章的时候才要画时间
                int imageHeight = (int)(image.Height * ImageRes / image.VerticalResolution);
                int imageWidth = (int)(image.Width * ImageRes / image.HorizontalResolution);
                // The canvas adds 300 px to the right of the signature for the time text. Its
                // height is fixed at 77 px, so taller handwriting is clipped.
                int imageWidthTimeNew = imageWidth + 300;
                int imageHeightTimeNew = 77;

                // For example, a 300 by 60 signature gives a 600 by 77 canvas at 1x, stored as
                // 1800 by 231 pixels.
                Bitmap imagenew = new Bitmap(imageWidthTimeNew * RatioMagnification, imageHeightTimeNew * RatioMagnification);

                // The canvas DPI is fixed at 96 so that the millimetre size further down is
                // computed from the 1x pixel counts.
                imagenew.SetResolution(ImageRes, ImageRes);

                Graphics g = Graphics.FromImage(imagenew);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Alpha 0 makes the background fully transparent, so only the strokes and the time
                // text cover the page.
                g.Clear(Color.FromArgb(0, 255, 0, 0)); //透明背景

                string defaultFontName = SystemFonts.DefaultFont.Name;
                Font f2 = null;
                // 11 points is tripled to 33 points for the 3x canvas.
                float fontSize = 11f;
                try
                {
                    f2 = new System.Drawing.Font("宋体", fontSize * RatioMagnification, FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                }
                catch
                {
                    f2 = new System.Drawing.Font(defaultFontName, fontSize * RatioMagnification, FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                }

                // Dividing the source DPI by 3 makes DrawImage render the image 3x larger. That
                // matches the 3x canvas, so the handwriting stays at its 96 DPI size.
                image.SetResolution(image.HorizontalResolution / RatioMagnification, image.VerticalResolution / RatioMagnification);

                // A full-width space precedes the label. The timestamp string is formatted by
                // TimeUtil.GetTimeString.
                string signTime = "　签批时间: " + TimeUtil.GetTimeString(timestamp); //前面加空格
                g.DrawImage(image, new PointF(0, 0));
                // The time text sits 20 px right of the image and 16 px above its bottom edge,
                // both multiplied by 3.
                g.DrawString(signTime, f2, Brushes.Black, new PointF((imageWidth + 20) * RatioMagnification, (imageHeight - 16) * RatioMagnification));
                g.Dispose();

                // As in the first branch, the ID comes from the array instance and not from the
                // image contents.
                string certid = data.GetHashCode().ToString();
                string userName = "手写签批";
                float width = imageWidthTimeNew;
                float height = imageHeightTimeNew;
                // This uses the 1x size at 96 DPI. For example, 77 px gives about 20.4 mm, while
                // the stored bitmap is three times larger.
                float width_MM = (float)(width * 25.4d / imagenew.HorizontalResolution);
                // With a canvas 600 pixels wide at 96 DPI, the stored width is 600*25.4/96, about
                // 158.8 mm.
                float height_MM = (float)(height * 25.4d / imagenew.VerticalResolution);

                byte[] bytes = ImageUtil.ImageToBytes(imagenew);
                OBVAVANStamp stamp = new OBVAVANStamp(certid, userName, width_MM, height_MM, bytes, DateTime.Now, DateTime.Now);
                // Only this timestamped branch sets a Source. The first branch leaves it unset.
                stamp.Source = "权用证书";
                stampListOfLocal.Add(stamp);
            }

            // Listeners are notified for both branches after the list holds the single new stamp.
            if (StampChangedEvent != null)
            {
                StampChangedEvent(StampEventType.Update);
            }
        }


        /// <summary>
        /// 刷新印章
        /// </summary>
        public static void UpdateStampBox()
        {
            //刷新盒子大小
            if (StampChangedEvent != null)
            {
                // This fires the same notification as a list reload, even though no stamp data
                // changed.
                StampChangedEvent(StampEventType.Update);
            }
        }


        /// <summary>
        /// 加载水印图片
        /// </summary>
        /// <param name="filePath"></param>
        public static void LoadWaterMaskImg(string filePath)
        {
            try
            {
                if (filePath == null) //签章控件测试调用
                {
                    return;
                }

                // The whole file is read into memory, the image is decoded only to learn its pixel
                // size, and the raw bytes are passed on.
                byte[] bytes = File.ReadAllBytes(filePath);
                MemoryStream ms = new MemoryStream(bytes);
                Image photo = Image.FromStream(ms);
                int width = photo.Width;
                int height = photo.Height;
                // The image is disposed before its stream, because an Image created from a stream
                // needs that stream open for its whole lifetime.
                photo.Dispose();
                photo = null;
                ms.Dispose();

                // The overspread preference is read on each call, so a change takes effect on the
                // next watermark.
                bool IsOverSpread = UserPreference.IsOverSpread;

                // Failures from the viewer are caught below and logged like file errors.
                PdfViewControl.Instance.AddWaterMaskImg(width, height, bytes, IsOverSpread);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载水印图片失败", ex);
            }
        }

        /// <summary>
        /// 加载水印图片(第二个参数为缩放比例)
        /// </summary>
        /// <param name="filePath"></param>
        public static void LoadWaterMaskImg(string filePath, float zoomLevel)
        {
            try
            {
                if (filePath == null) //签章控件测试调用
                {
                    return;
                }

                byte[] bytes = File.ReadAllBytes(filePath);
                MemoryStream ms = new MemoryStream(bytes);
                Image photo = Image.FromStream(ms);
                // Only the reported size is scaled and the bytes stay unchanged. For example, 400
                // pixels at zoomLevel 0.5 gives 200, with fractions truncated.
                int width = (int)(photo.Width * zoomLevel);
                int height = (int)(photo.Height * zoomLevel);
                photo.Dispose();
                photo = null;
                ms.Dispose();

                bool IsOverSpread = UserPreference.IsOverSpread;

                PdfViewControl.Instance.AddWaterMaskImg(width, height, bytes, IsOverSpread);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载水印图片失败", ex);
            }
        }

        /// <summary>
        /// 加载防伪码图片
        /// </summary>
        /// <param name="filePath"></param>
        public static void LoadQRCodeImg(string filePath)
        {
            try
            {
                if (filePath == null) //签章控件测试调用
                {
                    return;
                }

                byte[] bytes = File.ReadAllBytes(filePath);
                MemoryStream ms = new MemoryStream(bytes);
                Image photo = Image.FromStream(ms);
                int width = photo.Width;
                int height = photo.Height;

                // The code is always placed at position 100,100, whatever the image size.
                int PosX = 100;
                int PosY = 100;



                photo.Dispose();
                photo = null;
                ms.Dispose();

                // Any exception, including a missing file, is swallowed with no log entry.
                PdfViewControl.Instance.AddQRCodeImg(PosX, PosY, width, height, bytes);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 加载平铺水印图片
        /// </summary>
        /// <param name="filePath"></param>
        public static void LoadAllWaterMaskImg(string filePath)
        {
            try
            {
                if (filePath == null) //签章控件测试调用
                {
                    return;
                }

                byte[] bytes = File.ReadAllBytes(filePath);
                MemoryStream ms = new MemoryStream(bytes);
                Image photo = Image.FromStream(ms);
                int width = photo.Width;
                int height = photo.Height;

                // Unlike LoadWaterMaskImg, this passes a fixed origin and does not read the
                // overspread preference. Errors are swallowed without logging.
                int PosX = 100;
                int PosY = 100;


                PdfViewControl.Instance.AddAllWaterMaskImg(PosX, PosY, width, height, bytes);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取当前印章列表
        /// </summary>
        public static List<OBVAVANStamp> GetStampList()
        {
            // The shared live list is returned. Most loaders clear and refill this same instance,
            // while LoadDefaultStamp replaces it with a new one.
            return stampListOfLocal;
        }


        /// <summary>
        /// 获取印章列表
        /// </summary>
        /// <returns></returns>
        public static bool GetStampData()
        {
            // The decimal string of this number serves as the request ID both for the native call
            // and for the seal service.
            int requestId = Guid.NewGuid().GetHashCode();
            // This folds a negative hash to positive. int.MinValue stays negative, because
            // negating it overflows back to itself.
            requestId = (requestId < 0) ? -requestId : requestId;
            string requestId1 = requestId.ToString();
            byte[] requestId_data = System.Text.Encoding.UTF8.GetBytes(requestId1);

            try
            {
                //第一步：获取用户证书
                byte[] wsaQuery = null;
                byte[] respones_data = null;

                // The native call fills wsaQuery with the certificate bytes and respones_data with
                // the response ID. A result of -1 returns false without any exception.
                int result = BrimeTor.Signer.CSPSigner.GetCertDataFromOss(requestId_data, ref wsaQuery, ref  respones_data);
                if (-1 == result)
                {
                    return false;
                }

                string responseId = System.Convert.ToBase64String(respones_data);
                string certbase64 = System.Convert.ToBase64String(wsaQuery);

                // If the native call leaves either array null, ToBase64String throws before this
                // check runs. Only arrays that are allocated but empty reach the "" test.
                if (certbase64.Equals("") || responseId.Equals(""))
                {
                    return false;
                }

                //第二步：相关数据存储到相应静态字段中存储
                System.Security.Cryptography.X509Certificates.X509Certificate2 pCert = new System.Security.Cryptography.X509Certificates.X509Certificate2();
                // Encoding to Base64 and decoding again gives back the same certificate bytes that
                // the native call returned.
                byte[] certData = System.Convert.FromBase64String(certbase64);
                pCert.Import(certData);
                // The global user certificate is replaced before the seals are fetched, so a later
                // failure still leaves the new certificate in place.
                BrimeTor.Util.UserInfo.SetUserCert(pCert);


                //第三步：加载印章
                string[] stampItems = DigitalSeal(requestId1, responseId, certbase64);
                // The local list is cleared only after the certificate is set and the seals have
                // been fetched. A failure earlier in the method keeps the previous stamps.
                if (stampListOfLocal != null)
                {
                    stampListOfLocal.Clear();
                }

                for (int i = 0; i < stampItems.Length; i++)
                {
                    // Each item is Base64 for an ASN.1 seal. An item that is not valid Base64
                    // throws FormatException, which becomes LocalException 2000, and the list may
                    // then be partly filled.
                    byte[] stampTmpM = System.Convert.FromBase64String(stampItems[i]);
                    AddStampTempToStampList(stampTmpM, ref stampListOfLocal);
                }
            }
            catch (LocalException ex)
            {
                // Besides the two false returns for native failure and empty data, every failure
                // reaches the caller as a LocalException.
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取印章数据失败", SystemLogger.LogLevel.ERROR, ex);
                // Error details go only to the log. The caller receives code 2000 with a fixed
                // message.
                LocalException le = new LocalException(2000, "获取印章数据失败");
                throw le;
            }

            return true;

        }
        /// <summary>
        /// 获取打包的person-ca证书并保存为p7b文件
        /// </summary>
        public static void GetCertChainData()
        {
            //第一步：获取打包的证书数据
            try
            {
                // The number is folded to non-negative in the same way as in GetStampData and then
                // signed below.
                int requestId = Guid.NewGuid().GetHashCode();
                requestId = (requestId < 0) ? -requestId : requestId;
                string requestId1 = requestId.ToString();

                // The decimal request ID is signed with the client key, and the signature is sent
                // beside it to the chain service.
                BrimeTor.Signer.RSASigner rsaSigner = new BrimeTor.Signer.RSASigner();
                //对requestid进行加签
                string signData = rsaSigner.SignData(requestId1);

                //调用接口获取打包的p7b证书
                string[] certVector = GetPersonCAP7bFromCloud(requestId1, signData);

                // Existing p7b files are deleted only when the server returned at least one
                // certificate. A failed response returns null from GetPersonCAP7bFromCloud, so
                // .Length throws here first and the outer catch logs it. In that case nothing is
                // deleted.
                if (certVector.Length != 0)
                {
                    //删除盖章客户端证书目录下所有是p7b证书文件
                    CertificateUtil.DeleteOBVAVAN_P7bFile();
                }

                // CertFolder is joined by plain concatenation, so it has to end with a separator.
                string filePath = BrimeTor.UI.Dialog.AppPreferences.CertFolder;
                for (int i = 0; i < certVector.Length; i++)
                {
                    //base64解码出person-ca数据
                    byte[] cert = System.Convert.FromBase64String(certVector[i]);

                    //解析出p7b里面证书持有者，准备以它为p7b证书文件名
                    string username = CertificateUtil.GetUserNameFromP7b(cert);
                    string pathx = filePath + username + ".p7b";
                    // The file name comes from the certificate holder inside the downloaded p7b.
                    // This check keeps the write directly inside CertFolder.
                    if (!IsFileDirectlyInFolder(filePath, pathx))
                    {
                        SystemLogger.Log("证书文件名无效:" + username);
                        continue;
                    }

                    // Writing overwrites any file of the same name left in the folder.
                    System.IO.File.WriteAllBytes(pathx, cert);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including service, decoding and file errors, is only logged, so
                // the caller cannot tell whether any file was written.
                SystemLogger.Log("获取证书链失败", SystemLogger.LogLevel.ERROR, ex);
            }
        }

        private static bool IsFileDirectlyInFolder(string folder, string path)
        {
            // Adding "_.p7b" to the folder gives a file path, so GetDirectoryName returns the
            // folder itself whether or not it ends in a separator. The candidate path is accepted
            // only when it resolves to that same directory. A user name containing "..\" or a
            // subfolder is therefore rejected.
            string expectedDir = Path.GetDirectoryName(Path.GetFullPath(folder + "_.p7b"));
            string actualDir = Path.GetDirectoryName(Path.GetFullPath(path));
            // The comparison ignores case, like Windows paths. For example, folder "C:\certs\"
            // with path "C:\certs\..\x.p7b" resolves to "C:\" and is rejected.
            return string.Equals(expectedDir, actualDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 盖章时获取盖章证书，这里不需要登录
        /// </summary>
        public static bool GetOssOutWard()
        {
            // This follows the same native certificate fetch as GetStampData, but it draws a stamp
            // from the certificate instead of downloading seals.
            int requestId = Guid.NewGuid().GetHashCode();
            requestId = (requestId < 0) ? -requestId : requestId;
            string requestId1 = requestId.ToString();
            byte[] requestId_data = System.Text.Encoding.UTF8.GetBytes(requestId1);

            try
            {
                //第一步：获取用户证书
                byte[] wsaQuery = null;
                byte[] respones_data = null;

                int result = BrimeTor.Signer.CSPSigner.GetCertDataFromOss(requestId_data, ref wsaQuery, ref respones_data);
                if (-1 == result)
                {
                    return false;
                }

                // A null array from the native call throws here, and the bare catch turns that
                // into false.
                string responseId = System.Convert.ToBase64String(respones_data);
                string certbase64 = System.Convert.ToBase64String(wsaQuery);

                if (certbase64.Equals("") || responseId.Equals(""))
                {
                    return false;
                }

                //第二步：相关数据存储到相应静态字段中存储
                System.Security.Cryptography.X509Certificates.X509Certificate2 pCert = new System.Security.Cryptography.X509Certificates.X509Certificate2();
                byte[] cert = System.Convert.FromBase64String(certbase64);
                pCert.Import(cert);
                // The certificate is stored globally first, because GetTokenInfo below reads it
                // back from UserInfo.
                BrimeTor.Util.UserInfo.SetUserCert(pCert);

                // This clears the local list, adds the drawn certificate stamp and fires the
                // Update event before the stamp is placed.
                StampReader.LoadStampListFromCert(pCert);
                TokenInfo info = StampReader.GetTokenInfo();
                List<OBVAVANStamp> stampList = StampReader.GetStampList();
                // This depends on LoadStampListFromCert having just put exactly one stamp into
                // stampListOfLocal.
                OBVAVANStamp stamp = stampList[0];
                // The stamp goes straight onto the open document without the user picking it.
                BrimeTor.UI.PdfViewer.PdfViewControl.Instance.AppendStamp(info, stamp);

                //盖完章移动焦点位置到指定页
                PdfViewControl.Instance.FitToScreen();
                // Fitting the page and moving focus come after placing the stamp, so the viewer
                // shows the page with the new stamp.
                BookContainer.Instance.Focus();

                return true;
            }
            catch
            {
                // Every failure, including viewer errors, gives false with no log entry.
                return false;
            }

        }

        /// <summary>
        /// 获取当前证书的Token信息
        /// </summary>
        public static TokenInfo GetTokenInfo()
        {
            X509Certificate2 signCert = BrimeTor.Util.UserInfo.cert;
            if (signCert == null)
            {
                return null;
            }

            // The token's user name field holds the certificate's unique ID from CertificateUtil,
            // not the subject name.
            string username = CertificateUtil.GetCertOnlyID(signCert);
            // The serial number comes as a hex string and the thumbprint as the SHA-1 hex from
            // X509Certificate2.
            TokenInfo tokenInfo = new TokenInfo(signCert.Version, username, signCert.GetSerialNumberString(), signCert.Thumbprint);
            return tokenInfo;
        }

        /// <summary>
        /// 根据证书获取Token信息
        /// </summary>
        /// <param name="cert"></param>
        public static TokenInfo GetTokenInfo(X509Certificate2 cert)
        {
            // Unlike the parameterless overload, a null certificate is logged here before null is
            // returned.
            if (cert == null)
            {
                SystemLogger.Log("数字证书为空");
                return null;
            }

            string username = CertificateUtil.GetCertOnlyID(cert);
            TokenInfo tokenInfo = new TokenInfo(cert.Version, username, cert.GetSerialNumberString(), cert.Thumbprint);
            return tokenInfo;
        }

        /// <summary>
        /// 获取数字印章
        /// </summary>
        /// <param name="requestId">请求ID 随机数</param>
        /// <param name="responseId">响应ID 由请求ID解密得到</param>
        /// <param name="cert"> 证书BASE64 解密 转证书</param>
        /// <returns></returns>
        private static string[] DigitalSeal(string requestId, string responseId, string cert)
        {
            BrimeTor.TSAService.TSAService ts = new BrimeTor.TSAService.TSAService();
            // The service URL is read from preferences on each call, so a settings change applies
            // on the next load.
            ts.Url = AppPreferences.Instance.CloudServerURL;

            // The request is a template whose marker words are replaced below. The values are
            // inserted as raw text with no XML escaping.
            string text = @"<?xml version=""1.0"" encoding=""GBK""?>" +
                                   @"<Map>" +
                                   @"<InfoId>5001</InfoId>" +
                                   @"<Entry>" +
                                   @"<MemberId#>YOUR_MEMBER_ID</MemberId#>" +
                                   @"<ccustid#>request_id</ccustid#>" + //请求id
                                   @"<policyno#>cert</policyno#>" +    //证书
                                   @"<sname#>response_id</sname#>" + //响应id
                                   @"</Entry>" +
                                   @"</Map>" +
                                   @"";
            // The replacements run one after another over the whole text. The "cert" step would
            // also rewrite any "cert" that an earlier value inserted, and any "cert" in the
            // template. The request id is numeric, so it is unaffected.
            text = text.Replace("request_id", requestId);
            text = text.Replace("cert", cert);
            text = text.Replace("response_id", responseId);


            BrimeTor.Signer.RSASigner rsaSigner = new BrimeTor.Signer.RSASigner();
            // The signature is computed over the exact text sent, after all replacements, and
            // travels beside it.
            string reqSignData = rsaSigner.SignData(text);

            // The operation code is passed as the literal shown together with the request and its
            // signature.
            string sealResult = ts.sealOperator("2134", text, reqSignData);
            // The raw reply is normalised by TokenReader.sealResultFormat into the Map XML that
            // the serializer below expects.
            string mapXmlStr = TokenReader.sealResultFormat(sealResult);

            Dictionary<string, string> entry = ObjectXMLSerializer<Map>.LoadString(mapXmlStr).Entry;
            // A reply without respCode throws KeyNotFoundException, which GetStampData turns into
            // LocalException 2000.
            string respCode = entry["respCode"].ToString();
            if (!respCode.Equals("0000"))
            {
                String rspdesc = "数字印章Webservice接口调用成功,但接口返回错误码,具体错误请看应用日志";
                LocalException le = new LocalException(8101, rspdesc);
                throw le;
            }
            else
            {
                // A successful reply must carry "images". A missing key throws in the same way as
                // a missing respCode.
                string images = entry["images"].ToString();
                //分割多个印章数据
                string[] imagestmp = images.Split(new char[2] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);
                // Splitting on '%' with empty entries removed means "A%%B" gives two items, "A"
                // and "B", and a doubled separator leaves no gaps.
                int sealCount = imagestmp.Length;
                string[] seals = new string[sealCount];
                for (int i = 0; i < sealCount; i++)
                {
                    string item = imagestmp[i];
                    // Each item is decrypted with the client key. The plain result is the Base64
                    // seal that GetStampData decodes next.
                    string tempData = rsaSigner.DecryptDataOSS(item);
                    seals[i] = tempData;
                }
                return seals;
            }
        }

        private static string[] GetPersonCAP7bFromCloud(string requestId, string sign)
        {
            BrimeTor.certChainService.certChainService certchainService = new BrimeTor.certChainService.certChainService();
            // The chain service URL is a separate preference from the seal service URL.
            certchainService.Url = AppPreferences.Instance.CertChainURL;

            string text = @"<?xml version=""1.0"" encoding=""GBK""?>" +
                                   @"<Map>" +
                                   @"<InfoId>5003</InfoId>" +
                                   @"<Entry>" +
                                   @"<MemberId#>YOUR_MEMBER_ID</MemberId#>" +
                                   @"<ccustid#>request_id</ccustid#>" + //请求id
                                   @"<sname#>sign</sname#>" + //签名
                                   @"</Entry>" +
                                   @"</Map>" +
                                   @"";

            // "request_id" is replaced before "sign". Each replacement also rewrites any later
            // occurrence of its marker in the text, including inside values already inserted.
            text = text.Replace("request_id", requestId);
            text = text.Replace("sign", sign);


            //加签
            BrimeTor.Signer.RSASigner rsaSigner = new BrimeTor.Signer.RSASigner();
            rsaSigner.SignData(text);

            // The chain operator receives only the operation code and the request text.
            string sealResult = certchainService.certChainOperator("2135", text);

            // The reply is normalised with certResultFormat, not with the seal formatter used by
            // DigitalSeal.
            string mapXmlStr = TokenReader.certResultFormat(sealResult);
            Dictionary<string, string> entry = ObjectXMLSerializer<Map>.LoadString(mapXmlStr).Entry;
            string respCode = entry["respCode"].ToString();

            if (!respCode.Equals("0000"))
            {
                // A non-success code returns null here instead of throwing, unlike DigitalSeal.
                return null;
            }
            else
            {
                // "p7bCert" holds '%'-separated encrypted items. Each item decrypts to the Base64
                // of one p7b bundle.
                string images = entry["p7bCert"].ToString();
                //分割多个证书数据
                string[] imagestmp = images.Split(new char[2] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);
                int sealCount = imagestmp.Length;
                string[] seals = new string[sealCount];
                for (int i = 0; i < sealCount; i++)
                {
                    string item = imagestmp[i];
                    string tempData = rsaSigner.DecryptDataOSS(item);
                    seals[i] = tempData;
                }
                return seals;
            }
        }

        //印章数据解析后加入列表
        private static void AddStampTempToStampList(byte[] data, ref List<OBVAVANStamp> stampList)
        {
            // A null buffer is skipped silently. Decoder exceptions reach the caller, which in
            // GetStampData and GetStampDataFormEnterpriseSvr means LocalException 2000.
            if (data != null)
            {
                OBVAVANStampDecoder StampDecoder = new OBVAVANStampDecoder();
                OBVAVANStamp newStamp = StampDecoder.ReadAsn1Seal(data);
                // The decoded stamp is appended to whatever list the caller passed, which may be
                // the shared local or cloud list.
                stampList.Add(newStamp);
            }
        }

        /// <summary>
        /// 新方式获取印章数据
        /// 方便大批量初始化，少创建非托管对象
        /// </summary>
        /// <param name="data"></param>
        private static string[] NewGetAllStamp(byte[] data)
        {
            if (data == null)
            {
                // Code 1004 is raised before any native call when no data is given.
                throw new LocalException(1004);
            }
            string[] stampInfoStrs = null;
            try
            {
                // This is a 20 KB first guess. On BUFFER_NOT_ENOUGH the native call is expected to
                // return the required length in size. The buffer is then reallocated to that
                // length and the call is retried once. If the retry also fails, the method returns
                // null.
                int size = 1024 * 20;
                byte[] stampInfoTemp = new byte[size];
                //返回各印章之间使用“|”分隔
                int result = NativeTokenReader.getStampList(data, data.Length, stampInfoTemp, out size);
                if (result == (int)StampHelper.obvavanTF_Result.obvavanTF_SUCCESS)
                {
                    // Only the first size bytes are decoded, so unused buffer space does not
                    // appear. For example, "A|B" splits into two entries.
                    string strstampInfo = Encoding.UTF8.GetString(stampInfoTemp, 0, size);
                    stampInfoStrs = strstampInfo.Split('|');
                }
                else if (result == (int)StampHelper.obvavanTF_Result.obvavanTF_ERR_INTERNAL_BUFFER_NOT_ENOUGH)
                {
                    //当数据长度大于设置长度时，则重设数据长度再次读取
                    stampInfoTemp = new byte[size];

                    int result1 = NativeTokenReader.getStampList(data, data.Length, stampInfoTemp, out size);
                    if (result1 == (int)StampHelper.obvavanTF_Result.obvavanTF_SUCCESS)
                    {
                        string strstampInfo = Encoding.UTF8.GetString(stampInfoTemp, 0, size);
                        stampInfoStrs = strstampInfo.Split('|');
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the native call, becomes LocalException 1000
                // carrying the original message.
                throw new LocalException(1000, ex.Message);
            }

            // Any result code other than success or buffer-too-small returns null without
            // throwing.
            return stampInfoStrs;
        }

        private static byte[] NewGetStampInfoByIndex(byte[] data, string userName, int index)
        {
            if (data == null)
            {
                throw new LocalException(1004);
            }
            byte[] stampInfo = null;
            try
            {
                // As in NewGetAllStamp, a 20 KB first attempt is retried once with the size the
                // native call reports.
                int size = 1024 * 20;
                byte[] stampInfoTemp = new byte[size];
                // The length passed here is userName.Length, which counts UTF-16 characters, not
                // bytes.
                int result = NativeTokenReader.getStampInfo(data, data.Length, userName, userName.Length, index, stampInfoTemp, out size);
                if (result == (int)StampHelper.obvavanTF_Result.obvavanTF_SUCCESS)
                {
                    stampInfo = new byte[size];
                    // Exactly size bytes are copied, so the result carries no unused buffer space.
                    System.Array.Copy(stampInfoTemp, stampInfo, size);
                }
                else if (result == (int)StampHelper.obvavanTF_Result.obvavanTF_ERR_INTERNAL_BUFFER_NOT_ENOUGH)
                {
                    //当数据长度大于设置长度时，则重设数据长度再次读取
                    stampInfoTemp = new byte[size];
                    int result1 = NativeTokenReader.getStampInfo(data, data.Length, userName, userName.Length, index, stampInfoTemp, out size);
                    if (result1 == (int)StampHelper.obvavanTF_Result.obvavanTF_SUCCESS)
                    {
                        stampInfo = new byte[size];
                        System.Array.Copy(stampInfoTemp, stampInfo, size);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new LocalException(1000, ex.Message);
            }
            // Null here means the native call failed for any reason other than an exception.
            return stampInfo;
        }

        //签章数据处理
        public static void iTextAddBox(bool bufferMode, bool addBox)
        {
            try
            {
                // The shared reader from PDFSigner is used. If it is null, the exception is caught
                // and logged, and no boxes are drawn.
                PdfReader reader = BrimeTor.Signer.PDFSigner.pdfReader;
                // GetSignatureNames lists only fields that carry a signature, while blank
                // signature fields are read separately below.
                List<string> signNameList = reader.AcroFields.GetSignatureNames().ToList();
                bool isFixedSign = AppPreferences.Instance.IsFixedSign;
                if (isFixedSign)
                {
                    List<string> blankSignNameList = reader.AcroFields.GetBlankSignatureNames().ToList(); //获取空签名域
                    // The blank positions are cleared only in fixed-sign mode, so otherwise the
                    // previous pass's positions stay.
                    listBlankPositon.Clear();
                    for (int i = 0; i < blankSignNameList.Count; i++)
                    {
                        string item = blankSignNameList[i];
                        IList<FieldPosition> myBlankSignaturePositionList = reader.AcroFields.GetFieldPositionList(item);

                        // Only the first widget position of each blank field is recorded and
                        // boxed.
                        listBlankPositon.Add(myBlankSignaturePositionList[0]);

                        // The box takes the left, top, width and height of the first widget,
                        // truncated to whole units.
                        iTextSharp.text.Rectangle position = myBlankSignaturePositionList[0].position;
                        // PDF pages are numbered from 1 and BookView pages from 0, which is why
                        // the index is page minus one.
                        int pageNum = myBlankSignaturePositionList[0].page;
                        if (addBox)
                        {
                            // Blank-field boxes use the raw PDF coordinates. Signed-field boxes
                            // below are first passed through ConvertCoordinate.
                            BookView.Instance[pageNum - 1].AddBlankSigntureBox((int)position.Left, (int)position.Top, (int)position.Width, (int)position.Height, item);
                        }
                    }
                }

                // Both dictionaries are cleared in place at the start, so a failure partway leaves
                // them partly filled.
                DicSignatureInfo.Clear();
                AcroFields af = reader.AcroFields;
                DicSignaturePos.Clear();

                for (int k = 0; k < signNameList.Count; k++)
                {
                    //获取签名属性
                    string item = signNameList[k];
                    // GetSignRange throws for a field without a ByteRange, and the outer catch
                    // then ends the whole pass.
                    string singRange = GetSignRange(af, item);
                    // Fields with the same signed byte range are stored under one key. The value
                    // grows as name1$name2$, then name1$name2$$name3$, because each merge wraps
                    // the new name in its own pair of '$'. Anything that parses these values must
                    // accept that shape.
                    if (!DicSignatureInfo.ContainsKey(singRange))
                    {
                        DicSignatureInfo.Add(singRange, item);
                    }
                    else //相同签名范围的签名域合并记录
                    {
                        string str = "";
                        DicSignatureInfo.TryGetValue(singRange, out str);
                        // For example, adding "C" to an existing "A$B$" gives "A$B$$C$".
                        str = str + "$" + item + "$";
                        DicSignatureInfo.Remove(singRange);
                        DicSignatureInfo.Add(singRange, str); //signname = $name1$name2$
                    }

                    //获得签名域
                    IList<FieldPosition> signaturePositionList = af.GetFieldPositionList(item);
                    // A field with widgets on several pages gets one position entry and one box
                    // per widget.
                    for (int j = 0; j < signaturePositionList.Count; j++)
                    {
                        // Dictionary.Add throws if a FieldPosition object is already a key. The
                        // outer catch would then abandon the remaining fields.
                        DicSignaturePos.Add(signaturePositionList[j], item);
                        if (addBox)
                        {
                            iTextSharp.text.Rectangle postion = signaturePositionList[j].position;
                            int pagenum = signaturePositionList[j].page;
                            // Signed-field boxes are converted to viewer coordinates by
                            // PDFSigner.ConvertCoordinate before drawing.
                            postion = BrimeTor.Signer.PDFSigner.ConvertCoordinate(reader, pagenum, postion);

                            // Each box gets a fresh GUID, so calling this again creates boxes with
                            // new IDs.
                            string boxid = System.Guid.NewGuid().ToString();

                            // The empty last argument means no failure mark, unlike
                            // iTextAddBoxByName for an invalid signature.
                            BookView.Instance[pagenum - 1].SetBoxInfo((int)postion.Left, (int)postion.Top, (int)postion.Width, (int)postion.Height, item, boxid, "");
                        }
                    }
                }

                // The URL scan treats the document as unsigned when it has no signature fields.
                bool isSignHttp = (signNameList.Count > 0) ? false : true;
                // listLinkNode is rebuilt on each pass, and HasSpecialSignature reads it
                // afterwards.
                listLinkNode = MergeSignUtil.GetURLFromPDF(reader, isSignHttp);
                BookContainer.Instance.Focus();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("添加签章框失败", ex);
            }
        }


        public static List<Verifier.VerifySignObject> GetVerifySignObjectFromPDF(PdfReader reader, List<string> fieldNames)
        {
            try
            {
                AcroFields af = reader.AcroFields;
                // The grouping is the same as in iTextAddBox, but only over the given names.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                foreach (var signature_name in fieldNames)
                {
                    string singInfo = GetSignRange(af, signature_name);
                    if (!dic.ContainsKey(singInfo))
                    {
                        dic.Add(singInfo, signature_name);
                    }
                    else //相同签名范围的签名域合并记录
                    {
                        string tempName = "";
                        dic.TryGetValue(singInfo, out tempName);

                        tempName = tempName + "$" + signature_name + "$";
                        dic.Remove(singInfo);
                        dic.Add(singInfo, tempName); //signname = $name1$name2$
                    }
                }

                // A copy replaces the shared dictionary, so later edits to the local dictionary do
                // not touch it.
                DicSignatureInfo = new Dictionary<string, string>(dic);

                // The local grouping is passed on, and one verification object per revision comes
                // back from the helper.
                List<Verifier.VerifySignObject> list = iTextSharpUtil.GetVerifySignObjectFromPDF_Ep(reader, dic);//生成不同修订版本印章
                return list;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取签名验证信息失败", ex);
                // Any failure, including a field without a ByteRange, gives null, so callers have
                // to check for it.
                return null;
            }
        }
        public static List<Verifier.VerifySignObject> GetVerifySignObjectFromPDF(PdfReader reader)
        {
            // This overload checks every signed field in the document.
            List<string> fieldsName = reader.AcroFields.GetSignatureNames().ToList();

            return GetVerifySignObjectFromPDF(reader, fieldsName);
        }
        /// <summary>
        /// 重置签名域信息字典
        /// 此函数使用场景：签批时，需要往PDF里面判断是否已经存在其签名域，如果存在则修改其签名域的图片而不是重新添加一个签名域
        /// </summary>
        /// <param name="reader"></param>
        public static void ResetDicSignatureInfo(PdfReader reader)
        {
            try
            {
                List<string> signNameList = reader.AcroFields.GetSignatureNames().ToList();
                AcroFields af = reader.AcroFields;

                // The result matches the grouping GetVerifySignObjectFromPDF builds, but no
                // verification runs here.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                foreach (var signature_name in signNameList)
                {
                    string singInfo = GetSignRange(af, signature_name);
                    if (!dic.ContainsKey(singInfo))
                    {
                        dic.Add(singInfo, signature_name);
                    }
                    else
                    {
                        string tempName = "";
                        dic.TryGetValue(singInfo, out tempName);

                        tempName = tempName + "$" + signature_name + "$";
                        dic.Remove(singInfo);
                        dic.Add(singInfo, tempName); //signname = $name1$name2$
                    }
                }
                DicSignatureInfo = new Dictionary<string, string>(dic);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("重置签名域信息失败", ex);
                // On failure the shared dictionary keeps its previous contents, because it is
                // replaced only after grouping succeeds.
                return;
            }
        }

        public static DateTime GetSignDate(AcroFields af, string fieldname)
        {
            // The current time is the fallback for every failure path.
            DateTime singTime = DateTime.Now;
            try
            {
                // An unknown field name gives a null dictionary, and the exception on the next
                // line is caught.
                PdfDictionary v = af.GetSignatureDictionary(fieldname);
                // If the signature dictionary has no /M entry, ToString on null throws. The catch
                // then returns the current time instead of a sign date.
                string singtimeStr = v.GetAsString(PdfName.M).ToString();
                if (singtimeStr != null)
                {
                    // PdfDate.Decode parses the PDF date string form, such as "D:YYYYMMDDHHmmSS"
                    // with an optional offset.
                    singTime = PdfDate.Decode(singtimeStr.ToString());
                }
            }
            catch
            {
                // On failure the thread pauses for one millisecond before the current time is
                // returned.
                System.Threading.Thread.Sleep(1);
                return singTime;
            }

            return singTime;
        }

        /// <summary>
        /// 获取签名域的签名范围，用于比较不同的签名域是否对应着相同的签名
        /// </summary>
        /// <param name="af"></param>
        /// <param name="fieldname"></param>
        public static string GetSignRange(AcroFields af, string fieldname)
        {
            // The key is the ByteRange numbers concatenated with no separator, so two fields that
            // cover the same bytes give the same key. Callers rely on this to merge fields that
            // belong to one signature.
            PdfDictionary v = af.GetSignatureDictionary(fieldname);

            // A field without a signature dictionary or without a ByteRange throws
            // NullReferenceException to the caller, and nothing here catches it.
            PdfArray pa = v.GetAsArray(PdfName.BYTERANGE);
            long[] range = pa.AsLongArray();

            StringBuilder sb = new StringBuilder();
            for (int n = 0; n < range.Length; n++)
            {
                long item = range[n];
                // For example, ByteRange [0, 100, 200, 50] gives the key "010020050".
                sb.Append(item);
            }
            string singatureRnage = sb.ToString();
            return singatureRnage;
        }

        /// <summary>
        /// 从签名域获取签名证书
        /// </summary>
        /// <param name="af"></param>
        /// <param name="fieldname"></param>
        public static X509Certificate2 GetSignCert(AcroFields af, string fieldname)
        {
            try
            {
                X509Certificate2 cert = null;

                PdfDictionary v = af.GetSignatureDictionary(fieldname);
                //签名类型如： PDF_PKI / PDF_GMSealSign / PDF_GMDigSign
                PdfName subfilter = v.GetAsName(PdfName.SUBFILTER);
                // The Contents string holds the encoded signature container. Its original bytes
                // are passed to the matching decoder.
                PdfString contents = v.GetAsString(PdfName.CONTENTS);
                byte[] contentData = contents.GetOriginalBytes();

                //国密签名解码方式与普通不同
                string sfilter = subfilter.ToString();
                // The SubFilter name picks the decoder: two names go to GMSignDecoder, one to
                // GBSignDecoder, and anything else to PdfPKCS7.
                if (sfilter == "PDF_GMSealSign" || sfilter == "PDF_GMDigSign")
                {
                    GMSignDecoder gmdocer = new GMSignDecoder();
                    gmdocer.Decode_GMSign(contentData);
                    cert = gmdocer.GetSignCert();
                }
                else if (sfilter == "PDF_SHSealSign")
                {
                    GBSignDecoder gdocer = new GBSignDecoder();
                    gdocer.Decode_GBSign(contentData);
                    cert = gdocer.GetSignCert();
                }
                else
                {
                    //普通方式签名PDF_PKI   
                    PdfPKCS7 pkcs7 = new PdfPKCS7(contentData, subfilter);
                    // The signer's certificate is taken from the PKCS#7 data in its DER encoding
                    // and wrapped as an X509Certificate2.
                    byte[] tbs = pkcs7.SigningCertificate.GetEncoded();
                    cert = new X509Certificate2(tbs);
                }
                return cert;
            }
            catch
            {
                // Every failure, including an unknown field or a missing SubFilter, gives null.
                return null;
            }
        }

        //根据签名域添加签章框
        public static void iTextAddBoxByName(string signatureName, bool valid)
        {
            try
            {
                PdfReader reader = null;
                // The shared reader is used only when PDFSigner reports it is ready. Otherwise the
                // method logs and returns.
                if (BrimeTor.Signer.PDFSigner.IsReady())
                {
                    reader = BrimeTor.Signer.PDFSigner.pdfReader;
                }

                if (reader == null)
                {
                    SystemLogger.Log ("pdfeader 对象与其它业务对象有冲突, pdfReader == null ！");
                    return;
                }

                if (string.IsNullOrEmpty(signatureName))
                {
                    SystemLogger.Log("iTextAddBoxByName的签名域为空！");
                    return;
                }

                List<string> signNameList = reader.AcroFields.GetSignatureNames().ToList();
                // A document with no signed fields returns quietly without drawing anything.
                if (signNameList.Count == 0)
                {
                    return;
                }

                // One box is drawn per widget of the named field, so a field on several pages gets
                // several boxes.
                IList<FieldPosition> blankPositionlist = reader.AcroFields.GetFieldPositionList(signatureName);

                // An invalid signature gets a mark on each of its boxes, and a watermark is added
                // to the whole book.
                string watermaskinfo = (valid == true) ? "" : "驗證失敗";
                for (int i = 0; i < blankPositionlist.Count; i++)
                {
                    iTextSharp.text.Rectangle postion = blankPositionlist[i].position;
                    int pagenum = blankPositionlist[i].page;
                    // Coordinates go through the same conversion as the signed-field boxes in
                    // iTextAddBox.
                    postion = BrimeTor.Signer.PDFSigner.ConvertCoordinate(reader, pagenum, postion);

                    string boxid = Guid.NewGuid().ToString();//唯一的ID
                    // For an invalid signature, the mark text travels with each box. A valid
                    // signature passes an empty string.
                    BookView.Instance[pagenum - 1].SetBoxInfo((int)postion.Left, (int)postion.Top, (int)postion.Width, (int)postion.Height, signatureName, boxid, watermaskinfo);
                }

                if (!valid)
                {
                    // The watermark is added to the whole book on each call for an invalid field,
                    // not once per document.
                    BookView.Instance.AddWaterMask();
                }
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("按名称添加签章框失败", ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("按名称添加签章框失败", ex);
            }

        }

        //根据盒子对应印章名移除印章box
        public static void DelBoxByName(string signatureName)
        {
            try
            {
                int count = BookView.Instance.Count;
                for (int i = 0; i < count; i++)
                {
                    // Every page is asked to remove the box, because a field can have widgets on
                    // several pages.
                    BookView.Instance[i].RemoveSigntureBox(signatureName);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("移除签章框失败", ex);
            }
        }

        /// <summary>
        /// 根据签名域取验证信息
        /// </summary>
        /// <param name="fieldname"></param>
        /// <returns></returns>
        public static Verifier.VerifySignObject GetVerifyInfoByName(string fieldname, PdfReader oPdfReader, AcroFields af)
        {
            try
            {
                // The revision is the PDF revision that this field's signature covers, and it is
                // passed on to the result.
                int revision = af.GetRevision(fieldname);

                PdfDictionary v11 = af.GetSignatureDictionary(fieldname);

                // The SubFilter name chooses the verifier implementation through VerifierFactory.
                PdfName subfilter = v11.GetAsName(PdfName.SUBFILTER);
                string sfilter = subfilter.ToString();

                //获得验证器
                IVerifier verifier = VerifierFactory.NewInstance(sfilter, oPdfReader, fieldname, af);

                string verifyStr = "";
                bool verifyResult1 = false;
                try
                {
                    // The flag is inverted: true means verification failed. An exception from
                    // Verify is also treated as a failure. VerifySignObject receives this value in
                    // its result slot.
                    verifyResult1 = !verifier.Verify();
                }
                catch (Exception)
                {
                    verifyResult1 = true;
                }
                // The result string is read even when Verify threw, so it holds whatever the
                // verifier set before failing.
                verifyStr = verifier.VerifyResultString;

                DateTime singDate = verifier.SignDate;
                string singName = verifier.SigncertificateName;
                String reason = verifier.Reason;
                String location = verifier.Location;
                bool isTrust = verifier.IsTrust;

                // A non-empty verification message replaces the signer's reason in the result.
                reason = string.IsNullOrEmpty(verifyStr) ? reason : verifyStr;

                VerifySignObject v2 = new VerifySignObject
                (revision, fieldname, singDate, singName, verifyResult1,
                isTrust, reason, location, verifier.TimeStamp, verifier.SignCert);

                // SetSignInfo copies the remaining verifier details, beyond the constructor
                // arguments, into the result.
                v2.SetSignInfo(verifier);
                return v2;
            }
            catch
            {
                // Any failure, including an unknown field or missing SubFilter, gives null rather
                // than a failed result.
                return null;
            }
        }

        /// <summary>
        /// 判断文档是否有特定效力印章
        /// </summary>
        public static bool HasSpecialSignature()
        {
            try
            {
                // If listLinkNode is still null because iTextAddBox has not run, the exception is
                // caught and false is returned.
                foreach (LinkNodeInfo theLinkNodeInfo in listLinkNode)
                {
                    // The match is exact and case-sensitive against "EP" or one fixed URL. A link
                    // whose url is null throws, and the catch returns false.
                    if (theLinkNodeInfo.url.Equals("EP") ||
                        theLinkNodeInfo.url.Equals("http://signatures.example/stamp.html")
                        )
                    {
                        return true;
                    }
                }

                return false;

            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// 判断当前印章是否是自已的印章
        /// </summary>
        private static bool IsSelfStamp(string stampFileName)
        {
            if (string.IsNullOrEmpty(stampFileName))
            {
                return false;
            }

            // EndsWith here is case-sensitive, so a file ending in ".PNG" is rejected.
            if (!stampFileName.EndsWith(@".png"))
            {
                return false;
            }

            string username = CertificateUtil.GetCertOnlyID(BrimeTor.Util.UserInfo.cert);
            if (string.IsNullOrEmpty(username))
            {
                return false;
            }

            // This is a substring test on the full path. Files saved by GetStampByText live under
            // a folder named by the certificate ID, so the folder name alone makes them match.
            bool isHasUser = stampFileName.Contains(username);

            return isHasUser;

        }

        /// <summary>
        /// 根据草签id获取草签
        /// </summary>
        /// <param name="stampID"></param>
        /// <returns></returns>
        public static OBVAVANStamp GetExternStamp(String stampID)
        {
            try
            {
                // Only the text and time stamp list is searched, and the first matching ID is
                // returned.
                foreach (OBVAVANStamp s in stampListOffEnterpriseStamp)
                {
                    if (s.ID == stampID)
                    {
                        return s;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取草签失败", ex);
                return null;
            }
        }
        /// <summary>
        /// 从印章目录加载用户自定义印章
        /// </summary>
        /// <param name="bRefresh"></param>
        /// <returns></returns>
        private static List<OBVAVANStamp> GetStampListOnlyImageFile(bool bRefresh)
        {
            try
            {
                // false returns the cached list without touching the disk.
                if (bRefresh == false)
                {
                    return stampListOfCustom;
                }

                string savePath = AppPreferences.StampFolder;
                List<string> stampImagesFileName = new List<string>();
                DirectoryInfo folder = new DirectoryInfo(savePath);
                // A missing stamp folder throws here, and the catch clears the custom list.
                FileInfo[] imagesfiles = folder.GetFiles("*", SearchOption.AllDirectories);

                foreach (FileInfo file in imagesfiles)
                {
                    // The ".png" test is case-sensitive, so other casings are skipped.
                    if (file.FullName.EndsWith(".png"))
                    {
                        stampImagesFileName.Add(file.FullName);
                    }
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < stampImagesFileName.Count; i++)
                {
                    String filename = stampImagesFileName[i];
                    //只会导入该证书的历史印章
                    if (IsSelfStamp(filename))
                    {
                        // Each file holds the Base64 text written by GetStampByText in "SaveMode",
                        // which decodes to one serialized stamp.
                        string imagesBase64 = System.IO.File.ReadAllText(filename, Encoding.UTF8);

                        byte[] bytes = Convert.FromBase64String(imagesBase64);
                        imagesBase64 = Encoding.UTF8.GetString(bytes);

                        sb.Append(imagesBase64);
                        // The decoded stamp strings are joined with this marker before being
                        // decoded together. A file that is not valid Base64 throws, and the catch
                        // then clears the whole custom list.
                        sb.Append("<ds:Object/>");
                    }
                }

                string imageBase64Stamps = sb.ToString();
                // When no file matches, the existing list is returned unchanged rather than
                // cleared.
                if (imageBase64Stamps == "")
                {
                    return stampListOfCustom;
                }
                else
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(imageBase64Stamps);
                    OBVAVANStampDecoder StampDecoder = new OBVAVANStampDecoder();

                    StampDecoder.Read(data);
                    // The decoder's list replaces the field, so references to the previous custom
                    // list no longer see updates.
                    stampListOfCustom = StampDecoder.GetStampList();
                    foreach (OBVAVANStamp s in stampListOfCustom)
                    {
                        s.Source = "用户自定义";//标记来源
                    }

                    return stampListOfCustom;
                }

            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载自定义印章失败", ex);
                // After a failure the list is empty, and callers cannot tell this apart from
                // having no saved stamps.
                stampListOfCustom.Clear();

                return stampListOfCustom;
            }
        }

        /// <summary>
        /// 本地证书印章数据
        /// </summary>

        private static List<OBVAVANStamp> getStampListLocalCert(bool bRefresh)
        {
            try
            {
                if (bRefresh == false)
                {
                    return stampListOfCertification;
                }

                // The list is cleared before the certificate check, so a missing certificate
                // leaves it empty.
                stampListOfCertification.Clear();

                X509Certificate2 cert = BrimeTor.Util.UserInfo.cert;
                if (cert == null)
                {
                    // This exception is caught below, and an empty certificate-stamp list is
                    // returned.
                    throw new LocalException(-2001, "无证书");
                }

                // If rendering fails, GetStampByCert returns null and setting Source throws, which
                // the catch turns into an empty list.
                OBVAVANStamp s1 = GetStampByCert(cert);
                s1.Source = "证书印章";
                stampListOfCertification.Add(s1);

                return stampListOfCertification;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载证书印章失败", ex);
                stampListOfCertification.Clear();

                return stampListOfCertification;
            }
        }

        /// <summary>
        /// 单位印章策略
        /// </summary>
        /// <param name="bClean"></param>

        private static List<OBVAVANStamp> setStampListByCloud(bool bClean)
        {
            if (bClean)
            {
                // Exceptions from the enterprise fetch are not caught here and reach GetStamps,
                // which rethrows them.
                bool bResult = GetStampDataFormEnterpriseSvr();

                if (bResult)
                {
                    // The stamps were just loaded into the local list. Copying them tags each as
                    // "单位印章" and keeps the cloud list independent of later local reloads.
                    List<OBVAVANStamp> list = GetStampList();
                    stampListOfCloud.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        OBVAVANStamp stamp = list[i];
                        stamp.Source = "单位印章";//标记印章来源
                        stampListOfCloud.Add(stamp);
                    }
                }
            }

            //设置证书模式
            BrimeTor.Util.UserInfo.SetCertType("Cloud");

            // The certificate type is set to "Cloud" even when no reload was asked for.
            return stampListOfCloud;
        }

        /// <summary>
        /// 从企业印章服务获取印章数据
        /// </summary>
        /// <returns></returns>
        public static bool GetStampDataFormEnterpriseSvr()
        {
            try
            {
                // The service helper either returns seal strings or throws, so the null check
                // guards only against an empty reply object.
                string[] stampItems = GetSealsFromEnterpriseSvr();
                if (stampItems == null)
                {
                    return false;
                }

                // The local list is cleared only after the service call succeeded, so a network
                // failure keeps the old stamps.
                if (stampListOfLocal != null)
                {
                    stampListOfLocal.Clear();
                }

                for (int i = 0; i < stampItems.Length; i++)
                {
                    // Each seal string is Base64 for an ASN.1 seal, decoded in the same way as in
                    // GetStampData.
                    byte[] stampTmpM = System.Convert.FromBase64String(stampItems[i]);
                    AddStampTempToStampList(stampTmpM, ref stampListOfLocal);
                }
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("获取企业印章失败", ex);
                throw ex;
            }
            catch (System.Net.WebException ex)
            {
                SystemLogger.Log("获取企业印章失败", ex);
                // Connection failures reach callers as code 2001, separate from other failures
                // with code 2000.
                LocalException le = new LocalException(2001, "无法连接印章服务器");
                throw le;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取企业印章失败", ex);
                LocalException le = new LocalException(2000, "获取印章数据失败");
                throw le;
            }

            return true;
        }

        private static string[] GetSealsFromEnterpriseSvr()
        {
            BrimeTor.obvavanEsService.obvavanEsService esService = new BrimeTor.obvavanEsService.obvavanEsService();
            esService.Url = AppPreferences.Instance.EnterpriseStampURL;

            string infoId = "2136";
            // The encryption preference switches the operation code and also turns on decryption
            // of each returned item further down.
            if (AppPreferences.Instance.IsStampEncrypt)
            {
                infoId = "2137";
            }
            string appId = AppPreferences.Instance.AppID;

            string text = @"<?xml version=""1.0"" encoding=""GBK""?>" +
                                   @"<Map>" +
                                   @"<InfoId>info_id</InfoId>" +
                                   @"<Entry>" +
                                   @"<ccustid#>cert_id</ccustid#>" + //证书标识
                                   @"<appid#>app_id</appid#>" +  //应用标识
                                   @"</Entry>" +
                                   @"</Map>";

            BrimeTor.Signer.RSASigner rsaSigner = new BrimeTor.Signer.RSASigner();
            string certTrustId = TokenReader.getCertTrustID();
            // Spaces are removed from the trust ID before it goes into the request.
            certTrustId = certTrustId.Replace(" ", "");

            // The order matters: info_id, then cert_id, then app_id. A value inserted earlier that
            // contains a later marker would itself be replaced.
            text = text.Replace("info_id", infoId);
            text = text.Replace("cert_id", certTrustId);
            text = text.Replace("app_id", appId);

            // The signature is computed over the fully built request text.
            string reqSignData = rsaSigner.SignData(text);
            // The operation code doubles as the first argument of sealOperator.
            string sealResult = esService.sealOperator(infoId, text, reqSignData);
            sealResult = TokenReader.sealResultFormat(sealResult);

            // Parsing follows the same Map format as the other seal services.
            Dictionary<string, string> entry = ObjectXMLSerializer<Map>.LoadString(sealResult).Entry;
            string respCode = entry["respCode"].ToString();
            if (respCode.Equals("0000"))
            {
                string images = entry["images"].ToString();
                //分割多个印章数据
                string[] imagestmp = images.Split(new char[2] { '%', '%' }, StringSplitOptions.RemoveEmptyEntries);
                int sealCount = imagestmp.Length;
                string[] seals = new string[sealCount];
                for (int i = 0; i < sealCount; i++)
                {
                    string item = imagestmp[i];
                    string tempData = item;
                    // Plain items are already Base64 seals. Encrypted ones are decrypted with the
                    // client key first.
                    if (infoId == "2137")
                    {
                        tempData = rsaSigner.DecryptDataOSS(item);
                    }
                    seals[i] = tempData;
                }
                return seals;
            }

            // A failure reply without respDesc throws KeyNotFoundException, which the caller turns
            // into code 2000.
            string respDesc = entry["respDesc"];
            StringBuilder sb = new StringBuilder();
            sb.Append("respCode=");
            sb.Append(respCode.ToString());
            sb.Append(",respDesc=");
            sb.Append(respDesc);
            SystemLogger.Log("企业印章服务返回错误:" + sb.ToString());

            // The service's own description becomes the exception message, so users see the
            // server's text.
            LocalException le = new LocalException(8101, respDesc);
            throw le;
        }

        /// <summary>
        /// 扫描盖章策略
        /// </summary>
        /// <param name="bClean"></param>

        private static List<OBVAVANStamp> setStampListByScanMachine(bool bClean)
        {

            //设置证书模式
            BrimeTor.Util.UserInfo.SetCertType("Scan");

            // Nothing is loaded here. The list returned is whatever InitScanStamp last filled.
            return stampListOfCloud;
        }

        /// <summary>
        /// 云端密钥印章策略
        /// </summary>

        private static List<OBVAVANStamp> setStampListByCloudKey()
        {
            //设置证书模式
            BrimeTor.Util.UserInfo.SetCertType("CloudKey");

            // Nothing is loaded here. The list returned is whatever InitCloudKeyStamp last filled.
            return stampListOfCloud;
        }

        public static X509Certificate2 GetSealCertByID(String sealId)
        {
            X509Certificate2 sealCert = new X509Certificate2();
            // TryGetValue replaces the new instance with null when the ID is not found, so the
            // caller receives null in that case.
            DicSealCert.TryGetValue(sealId, out sealCert);
            return sealCert;
        }
        public static void InitCloudKeyStamp(string certId, string userId, string passwd)
        {
            try
            {
                // The certificate ID, user and password go to the scan signer. The returned authId
                // is kept globally for later signing calls.
                BrimeTor.Signer.ScanSigner.getkeySealResult signResult = BrimeTor.Signer.ScanSigner.GetKeySealInfo(certId, userId, passwd);
                BrimeTor.Util.UserInfo.authId = signResult.authId;

                //设置证书
                byte[] certData = Convert.FromBase64String(signResult.sealCert);
                X509Certificate2 cert = new X509Certificate2(certData);
                // The seal certificate becomes the current user certificate before any seal is
                // parsed.
                BrimeTor.Util.UserInfo.SetUserCert(cert);

                List<BrimeTor.Signer.ScanSigner.getkeySealResult.strSealData> signArry = signResult.sealInfo;
                // The list is cleared up front, so an exception partway leaves only the seals
                // parsed before it.
                stampListOfCloud.Clear();

                foreach (var seal in signArry)
                {
                    //解析印章获取GDCAStamp对象
                    byte[] stampData = Convert.FromBase64String(seal.sealData);
                    string signJson = Encoding.UTF8.GetString(stampData);

                    OBVAVANStampDecoder StampDecoder = new OBVAVANStampDecoder();
                    // Each seal's bytes go to the decoder's Read, and the decoded list is taken
                    // below.
                    StampDecoder.Read(stampData);

                    List<OBVAVANStamp> list = StampDecoder.GetStampList();

                    // Only the first decoded stamp of each seal is kept, and seals that decode to
                    // nothing are skipped.
                    if (list.Count > 0)
                    {
                        OBVAVANStamp stamp = list[0];
                        stamp.Source = "云端印章";
                        stampListOfCloud.Add(stamp);
                    }
                }
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // The exception is logged here and then rethrown to the caller.
                SystemLogger.Log("初始化云端印章失败", ex);
                throw ex;
            }

        }

        //校验是否为当前使用的证书
        public static bool IsSameCert(X509Certificate2 cert)
        {
            try
            {
                // A null certificate never matches.
                if (cert == null) { return false; }

                //1 == 证书为当前用户证书
                if (cert.Equals(BrimeTor.Util.UserInfo.cert))
                {
                    // X509Certificate.Equals compares issuer and serial number, so a re-imported
                    // copy of the same certificate also matches.
                    return true;
                }

                //2 == 证书为印章证书
                var vals = DicSealCert.Values.GetEnumerator();
                // The second check covers certificates registered per seal by InitScanStamp.
                while (vals.MoveNext())
                {
                    X509Certificate2 other = (X509Certificate2)vals.Current;
                    if (cert.Equals(other))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// 初始化扫描机印章获取印章
        /// </summary>
        /// <param name="listSeal"></param>
        public static void InitScanStamp(List<BrimeTor.Signer.ScanSigner.sealInfo> listSeal)
        {
            try
            {
                // Both the cloud list and the seal certificate map are rebuilt from scratch on
                // each call.
                stampListOfCloud.Clear();
                DicSealCert.Clear();
                for (int i = 0; i < listSeal.Count; i++)
                {
                    BrimeTor.Signer.ScanSigner.sealInfo seal = listSeal[i];


                    //解析印章获取GDCAStamp对象
                    byte[] stampData = Convert.FromBase64String(seal.sealGMData);

                    //当印章格式不为空时，平台poc下载的印章格式则为null
                    if (seal.sealFomat != null)
                    {
                        // "byte" and a null format both go through the ASN.1 seal reader, while
                        // "asn1" uses ReadDefault and may add several stamps.
                        if (seal.sealFomat.Equals("byte"))
                        {

                            AddStampTempToStampList(stampData, ref stampListOfCloud);
                        }
                        else if (seal.sealFomat.Equals("asn1"))
                        {
                            OBVAVANStampDecoder StampDecoder = new OBVAVANStampDecoder();
                            StampDecoder.ReadDefault(stampData);

                            List<OBVAVANStamp> list1 = StampDecoder.GetStampList();
                            // Every stamp decoded from this seal is added, unlike
                            // InitCloudKeyStamp, which keeps only the first.
                            stampListOfCloud.AddRange(list1.ToArray());
                        }
                    }
                    else
                    {
                        AddStampTempToStampList(stampData, ref stampListOfCloud);
                    }


                    // This indexes stampListOfCloud by the loop counter, so it assumes each seal
                    // added exactly one stamp. If an "asn1" seal decodes to several stamps, or to
                    // none, later seals are matched to the wrong stamp or the index goes out of
                    // range.
                    OBVAVANStamp stamp = stampListOfCloud[i];
                    stamp.Source = "扫描印章";//标记印章来源
                    // The seal's certificate ID is recorded on the stamp so that signing can pick
                    // the matching certificate.
                    stamp.SealCertId = seal.sealCertId;
                    //传进来的是印章的证书
                    byte[] scertData = Convert.FromBase64String(seal.sealCert);
                    // The seal certificate arrives as Base64 DER and is parsed directly.
                    X509Certificate2 cert = new X509Certificate2(scertData);
                    BrimeTor.Util.UserInfo.SetUserCert(cert);
                    // Dictionary.Add throws on a duplicate stamp ID. The exception is then logged
                    // and rethrown by the catch below. Each call also replaces the current user
                    // certificate, so the last seal's certificate is the one left in place.
                    DicSealCert.Add(stamp.ID, cert);
                }


            }
            catch (Exception ex)
            {
                SystemLogger.Log("初始化扫描印章失败", ex);
                throw ex;
            }
        }

        /// <summary>
        /// 加载个人印章
        /// </summary>
        private static List<OBVAVANStamp> setStampListByLocalSeal(bool bClean)
        {
            try
            {
                if (bClean)
                {
                    // GetStampData either returns a bool or throws. Any exception is caught below
                    // and empties the cloud list.
                    bool bResult = GetStampData();

                    if (bResult)
                    {
                        List<OBVAVANStamp> list = GetStampList();
                        stampListOfCloud.Clear();
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Stamps are copied over without setting Source, unlike the enterprise
                            // path.
                            stampListOfCloud.Add(list[i]);
                        }
                    }
                }

                return stampListOfCloud;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载个人印章失败", ex);
                stampListOfCloud.Clear();
                return stampListOfCloud;
            }
        }
        /// <summary>
        /// 获取所有印章
        /// </summary>
        /// <returns></returns>
        public static List<OBVAVANStamp> GetAllStamp()
        {
            // A new list is built on each call. Unlike GetStampByID, it leaves out
            // stampListOfLocal.
            List<OBVAVANStamp> ret = new List<OBVAVANStamp>();
            ret.AddRange(stampListOfPersonalToken);
            ret.AddRange(stampListOfCloud);
            ret.AddRange(stampListOfCertification);
            ret.AddRange(stampListOfCustom);
            ret.AddRange(stampListOffEnterpriseStamp);
            return ret;
        }
        //组合多种来源的印章
        private static List<OBVAVANStamp> getHybridStampList(string compositeMode, bool bReLoad)
        {
            // Each source name is tested with Contains, so each source is added at most once, in
            // this fixed order, whatever order the mode string uses.
            List<OBVAVANStamp> stampsTemp = new List<OBVAVANStamp>();

            try
            {
                //个人印章
                if (compositeMode.Contains("UofIIC证书"))
                {
                    // ToArray copies the entries at once. Several sources share stampListOfCloud
                    // and clear it on reload, so an immediate copy keeps the earlier results.
                    List<OBVAVANStamp> s = setStampListByUofIIC(bReLoad);
                    stampsTemp.AddRange(s.ToArray());
                }

                //证书印章
                if (compositeMode.Contains("权用证书"))
                {
                    List<OBVAVANStamp> s = setStampListByPfx(bReLoad);
                    stampsTemp.AddRange(s.ToArray());
                }

                //单位印章
                if (compositeMode.Contains("单位印章"))
                {
                    List<OBVAVANStamp> s = setStampListByCloud(bReLoad);
                    stampsTemp.AddRange(s.ToArray());
                }

                //用户证书
                if (compositeMode.Contains("证书印章"))
                {
                    // Certificate stamps are always re-rendered here, whatever bReLoad says.
                    List<OBVAVANStamp> s = getStampListLocalCert(true);
                    stampsTemp.AddRange(s.ToArray());
                }

                //云端印章
                if (compositeMode.Contains("云端印章"))
                {
                    List<OBVAVANStamp> s = setStampListByCloudKey();
                    stampsTemp.AddRange(s.ToArray());
                }

                //扫描印章
                if (compositeMode.Contains("扫描印章"))
                {
                    // The scan and dynamic modes only set the certificate type and return the
                    // shared cloud list.
                    List<OBVAVANStamp> s = setStampListByScanMachine(false);
                    stampsTemp.AddRange(s.ToArray());
                }

                //用户自定义印章
                if (compositeMode.Contains("用户自定义"))
                {
                    // Custom stamps are always reloaded from disk on this path.
                    List<OBVAVANStamp> s = GetStampListOnlyImageFile(true);
                    stampsTemp.AddRange(s.ToArray());
                }

                //文字印章
                if (compositeMode.Contains("文字制章"))
                {
                    List<OBVAVANStamp> s = GetStampsByMultilineString();
                    stampsTemp.AddRange(s.ToArray());
                }

                //动态印章
                if (compositeMode.Contains("动态印章"))
                {
                    List<OBVAVANStamp> s = setStampListByDynamicSeal(false);
                    stampsTemp.AddRange(s.ToArray());
                }

                return stampsTemp;
            }
            catch (Exception ex)
            {
                // Sources added before the failure are returned, so a partial list can reach the
                // caller.
                SystemLogger.Log("加载组合印章失败", ex);
                return stampsTemp;
            }
        }

        private static List<OBVAVANStamp> setStampListByUofIIC(bool a)
        {
            try
            {
                List<OBVAVANStamp> ret = new List<OBVAVANStamp>();
                if (a == true)
                {
                    // The token is refreshed before the list is read, so a true flag always reads
                    // current token contents.
                    TokenReader.Refresh();
                    ret = TokenReader.GetStampList();

                    //记录为这个证书序列化印章，使得印章结构体序列化后可知来源的证书
                    stampListOfPersonalToken.Clear();
                    // Every stamp is tagged with the current certificate's ID, so it can later be
                    // traced to its source certificate.
                    var certOnlyID = CertificateUtil.GetCertOnlyID(BrimeTor.Util.UserInfo.cert);
                    for (int i = 0; i < ret.Count; i++)
                    {
                        var s = ret[i];
                        s.Source = "UofIIC证书";
                        s.SealCertId = certOnlyID;
                        stampListOfPersonalToken.Add(s);
                    }
                }

                //证书类型设置为Cloud用于判断盖章时是否从服务器取个人章的p7b证书

                BrimeTor.Util.UserInfo.SetCertType("Cloud");


                // When the flag is false, the cached personal list is returned without touching
                // the token.
                return stampListOfPersonalToken;
            }
            catch (Exception ex)
            {
                // A failure empties the personal list, and callers cannot tell this apart from a
                // token with no stamps.
                SystemLogger.Log("加载UofIIC证书印章失败", ex);
                stampListOfPersonalToken.Clear();

                return stampListOfPersonalToken;
            }
        }

        /// <summary>
        /// 用户证书印章数据
        /// </summary>
        private static List<OBVAVANStamp> setStampListByPfx(bool a)
        {
            // The preference "PaydayCertificate" sends the call to the pfx-file loader instead of
            // the token.
            if (BrimeTor.UI.Dialog.AppPreferences.Instance.CertType ==
                                                                        "PaydayCertificate")
            {
                return setStampListByPdf(a);
            }

            try
            {
                List<OBVAVANStamp> ret = new List<OBVAVANStamp>();
                if (a == true)
                {
                    string certOnlyID = TokenReader.getCertTrustID(BrimeTor.Util.UserInfo.cert);
                    string pin = TokenReader.PIN;
                    // The cached token PIN is used. Clear resets it to empty.
                    bool bStatus = TokenReader.getStampData(certOnlyID, BrimeTor.Util.UserInfo.cert, pin);

                    // When the token read fails, the cloud list keeps its previous contents.
                    if (bStatus == true)
                    {
                        certOnlyID = CertificateUtil.GetCertOnlyID(BrimeTor.Util.UserInfo.cert);
                        ret = TokenReader.GetStampList();

                        //记录为这个证书序列化印章，使得印章结构体序列化后可知来源的证书
                        stampListOfCloud.Clear();
                        for (int i = 0; i < ret.Count; i++)
                        {
                            var s = ret[i];
                            s.Source = "权用证书";
                            s.SealCertId = certOnlyID;
                            stampListOfCloud.Add(s);
                        }
                    }
                }


                //证书类型设置为Cloud用于判断盖章时是否从服务器取个人章的p7b证书

                BrimeTor.Util.UserInfo.SetCertType("Cloud");

                // The certificate type is set to "Cloud" even when nothing was reloaded.
                return stampListOfCloud;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载证书印章失败", ex);
                stampListOfCloud.Clear();

                return stampListOfCloud;
            }
        }
        private static List<OBVAVANStamp> setStampListByPdf(bool a)
        {
            try
            {
                List<OBVAVANStamp> ret = new List<OBVAVANStamp>();
                if (a == true)
                {
                    string certOnlyID = CertificateUtil.GetCertOnlyID(BrimeTor.Util.UserInfo.cert);
                    // Stamps are read by TokenReader.GetStampDataByPfx for the current
                    // certificate.
                    bool bStatus = TokenReader.GetStampDataByPfx(BrimeTor.Util.UserInfo.cert, certOnlyID);

                    if (bStatus == true)
                    {
                        certOnlyID = CertificateUtil.GetCertOnlyID(BrimeTor.Util.UserInfo.cert);
                        ret = TokenReader.GetStampList();

                        //记录为这个证书序列化印章，使得印章结构体序列化后可知来源的证书
                        stampListOfCloud.Clear();
                        for (int i = 0; i < ret.Count; i++)
                        {
                            var s = ret[i];
                            s.Source = "权用证书";
                            s.SealCertId = certOnlyID;
                            stampListOfCloud.Add(s);
                        }
                    }
                }


                // This path sets its own certificate type, which differs from the token path.
                BrimeTor.Util.UserInfo.SetCertType("PaydayCertificate");

                return stampListOfCloud;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载证书印章失败", ex);
                stampListOfCloud.Clear();

                return stampListOfCloud;
            }
        }

        /// <summary>
        /// 动态印章
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>

        private static List<OBVAVANStamp> setStampListByDynamicSeal(bool a)
        {
            // Nothing is loaded here. The current cloud list is returned under the dynamic type.
            BrimeTor.Util.UserInfo.SetCertType("DynamicSeal");

            return stampListOfCloud;
        }

        /// <summary>
        /// 远程查找印章信息
        /// </summary>
        /// <param name="_pin"></param>
        public static List<OBVAVANStamp> GetStampsByHttp(string _pin)
        {
            SystemLogger.Log("查找印章...");
            List<OBVAVANStamp> stamps = new List<OBVAVANStamp>();
            try
            {
                string http_content = "StampService/Query";
                // The body is JSON such as {"pin":"…"}, Base64-encoded and sent as the form field
                // "str".
                var cond = new { pin = _pin };

                string body = BrimeTor.Util.JsonHelper.SerializeObject(cond);

                byte[] b = System.Text.Encoding.UTF8.GetBytes(body);
                body = System.Convert.ToBase64String(b);
                string text = "str=" + body;
                string responseText = HttpClient.GetHttp(http_content, text, "POST");

                // Any response containing "code" is treated as an error object, and its code and
                // msg are rethrown as a LocalException.
                if (responseText.Contains("code"))
                {
                    var data = new { code = 0, msg = "" };
                    data = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(responseText, data);
                    LocalException le = new LocalException(data.code, data.msg);
                    throw le;
                }
                else
                {
                    // The anonymous object acts as a type template for deserializing the stamp
                    // list and the certificate.
                    var data = new { StampList = new List<OBVAVANStamp>(), Cert = new X509Certificate2() };
                    data = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(responseText, data);

                    stamps = data.StampList;

                    // The certificate from the reply becomes the current user certificate.
                    BrimeTor.Util.UserInfo.SetUserCert(data.Cert);
                    // The empty type sends the stamps to the list chosen by the StampType
                    // preference.
                    SetStamps("", stamps);
                    return stamps;

                }

            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (System.Net.WebException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("查找印章...", ex);
                // Errors other than LocalException and WebException are logged, and an empty list
                // is returned.
                return stamps;
            }
        }

        public static void SetStamps(string stampType, List<OBVAVANStamp> stampList)
        {
            try
            {
                if (string.IsNullOrEmpty(stampType))
                {
                    stampType = BrimeTor.UI.Dialog.AppPreferences.Instance.StampType;
                }

                // "权用证书" and "单位印章" share the cloud list, and any other type is ignored. A null
                // list throws in AddRange and is only logged.
                switch (stampType)
                {
                    case "UofIIC证书":
                        stampListOfPersonalToken.Clear();
                        stampListOfPersonalToken.AddRange(stampList);
                        break;
                    case "权用证书":
                    case "单位印章":
                        stampListOfCloud.Clear();
                        stampListOfCloud.AddRange(stampList);
                        break;
                    case "证书印章":
                        stampListOfCertification.Clear();
                        stampListOfCertification.AddRange(stampList);
                        break;
                    case "用户自定义":
                        stampListOfCustom.Clear();
                        stampListOfCustom.AddRange(stampList);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("设置印章列表失败", ex);
            }
        }

        /// <summary>
        /// 按印章类型获取印章列表
        /// </summary>
        /// <param name="stampType"></param>
        /// <param name="bRefresh"></param>
        /// <returns></returns>
        public static List<OBVAVANStamp> GetStamps(string stampType, bool bRefresh)
        {
            try
            {
                List<OBVAVANStamp> stamps = new List<OBVAVANStamp>();
                string compositeMode = "";
                // An empty type falls back to the StampType preference.
                if (string.IsNullOrEmpty(stampType))
                {
                    stampType = BrimeTor.UI.Dialog.AppPreferences.Instance.StampType;
                }

                //附加印章
                string extraStamp = BrimeTor.UI.Dialog.AppPreferences.Instance.ExtraStamp;
                // The value "无" counts as no extra stamp.
                if (!string.IsNullOrEmpty(extraStamp) && extraStamp != "无")
                {
                    // With an extra stamp configured, the selected type and the extra type are
                    // loaded together through the hybrid path. Matching there uses Contains on
                    // this joined string.
                    compositeMode = stampType + "," + extraStamp;
                    stampType = "附加印章";
                }

                switch (stampType)
                {
                    case "UofIIC证书":
                        stamps = setStampListByUofIIC(bRefresh);
                        break;
                    case "权用证书":
                        stamps = setStampListByPfx(bRefresh);
                        break;
                    case "单位印章":
                        stamps = setStampListByCloud(bRefresh);
                        break;
                    case "扫描印章":
                        stamps = setStampListByScanMachine(bRefresh);
                        break;
                    case "证书印章":
                        stamps = getStampListLocalCert(bRefresh);
                        break;
                    case "混合印章":
                        // Mixed mode always combines these four sources regardless of preferences.
                        stamps = getHybridStampList("UofIIC证书,权用证书,单位印章,证书印章", bRefresh);
                        break;
                    case "附加印章":
                        stamps = getHybridStampList(compositeMode, bRefresh);
                        break;
                    case "用户自定义":
                        stamps = GetStampListOnlyImageFile(bRefresh);
                        break;
                    case "文字制章":
                        stamps = GetStampsByMultilineString();
                        break;
                    case "云端印章":
                        stamps = setStampListByCloudKey();
                        break;
                    // "无印章" and unknown types return the fresh empty list.
                    case "无印章":
                        break;
                    case "动态印章":
                        stamps = setStampListByDynamicSeal(false);
                        break;
                    default:
                        break;
                }

                // Alpha is applied to the returned stamps before sorting, and each stamp is
                // changed in place.
                RefreshStamp(stamps);
                // The list returned may be one of the shared source lists, so the sort can reorder
                // that list itself.
                BrimeTor.Util.TrustWebPdfUtil.SortListStamp(stamps);
                return stamps;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (System.Net.WebException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取印章列表失败", ex);
                throw ex;
            }
        }

        /// <summary>
        /// 重新获取印章数据
        /// </summary>
        /// <param name="listSeal"></param>
        public static void RefreshStamp(List<OBVAVANStamp> listSeal)
        {
            foreach (var stamp in listSeal)
            {
                // A null result means the conversion failed, and the stamp keeps its current
                // image.
                var bytes = GetBitMapByAlpha(stamp);
                if (bytes != null)
                {
                    stamp.ImageBinary = bytes;
                }
            }
        }

        public static void RefreshStamp()
        {
            // Only the personal token and cloud lists are refreshed here.
            for (int i = 0; i < stampListOfPersonalToken.Count; i++)
            {
                OBVAVANStamp stamp = stampListOfPersonalToken[i];

                var bytes = GetBitMapByAlpha(stamp);
                if (bytes != null)
                {
                    stamp.ImageBinary = bytes;
                }
            }

            for (int i = 0; i < stampListOfCloud.Count; i++)
            {
                OBVAVANStamp stamp = stampListOfCloud[i];

                var bytes = GetBitMapByAlpha(stamp);
                if (bytes != null)
                {
                    stamp.ImageBinary = bytes;
                }
            }
        }

        private static byte[] GetBitMapByAlpha(OBVAVANStamp stamp)
        {
            try
            {
                // With alpha turned off, the stored bytes come back unchanged and no image is
                // decoded.
                if (!BrimeTor.UI.Dialog.AppPreferences.Instance.UseAlphaStamp)
                {
                    return stamp.ImageBinary;
                }

                float newAlpha = BrimeTor.UI.Dialog.AppPreferences.Instance.AlphaStamp;

                // The conversion is skipped when the stamp already has the requested alpha. The
                // alpha is only recorded after a conversion succeeds, so a failure returns null
                // and leaves the image unchanged.
                if (stamp.Alpha == newAlpha)
                {
                    return stamp.ImageBinary;
                }

                //do convert process
                Image myImg = ImageUtil.byteArrayToImage(stamp.ImageBinary);

                // ImageUtil.TransparentImage applies the configured alpha to the decoded image.
                Image bitemp = ImageUtil.TransparentImage(myImg, newAlpha);
                byte[] bytes = ImageUtil.ImageToBytes(bitemp);
                // Alpha is recorded on the stamp here, and RefreshStamp then replaces its image
                // bytes.
                stamp.Alpha = newAlpha; //图片改变
                myImg.Dispose();
                bitemp.Dispose();
                myImg = null;
                bitemp = null;
                return bytes;
            }
            catch
            {
                // Any failure returns null, which both RefreshStamp overloads treat as keeping the
                // old image.
                return null;
            }

        }

        public static OBVAVANStamp GetStampByID(string key)
        {
            try
            {
                // This searches the union of every source, followed by the shared local list. When
                // IDs are duplicated, the first match in this order wins.
                List<OBVAVANStamp> allStamps = new List<OBVAVANStamp>();
                allStamps.AddRange(stampListOfPersonalToken);
                allStamps.AddRange(stampListOfCloud);
                allStamps.AddRange(stampListOfCustom);
                allStamps.AddRange(stampListOfCertification);
                allStamps.AddRange(stampListOffEnterpriseStamp);
                allStamps.AddRange(stampListOfLocal);
                // Find returns null when no ID matches.
                OBVAVANStamp stamp = allStamps.Find(s => s.ID == key);
                return stamp;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 清空内存中印章
        /// </summary>
        public static void Clear(bool bLoginOut)
        {
            stampListOfLocal.Clear();
            stampListOfPersonalToken.Clear();
            stampListOfCloud.Clear();
            stampListOfCertification.Clear();
            stampListOfCustom.Clear();
            // The cached PIN is cleared so that the next token load must supply it again.
            TokenReader.PIN = "";
            // The current certificate is cleared together with the lists.
            BrimeTor.Util.UserInfo.SetUserCert(null);
            // The HTTP cache clear runs on a background thread after the in-memory lists are
            // emptied. The text and time stamps in stampListOffEnterpriseStamp are kept.
            BrimeTor.Util.ThreadUtil.BeginThread(backgroundWorker_ClearStamp_DoWork, backgroundWorker_ClearStamp_Complete, null);

            // The token session is closed only when the caller asks for a logout.
            if (bLoginOut)
            {
                TokenReader.LoginOut();
            }
        }

        private static void backgroundWorker_ClearStamp_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the background thread started by Clear.
            BrimeTor.Util.TrustWebPdfUtil.ClearStampHttp();
        }

        private static void backgroundWorker_ClearStamp_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            // After the cache clear finishes, other processes get the DELETED_CACHE_ALL message.
            BrimeTor.Util.ThreadUtil.SendToProcess((int)ProcessedMessage.DELETED_CACHE_ALL);
        }

        public static void ClearStampList()
        {
            stampListOfLocal.Clear();
            stampListOfPersonalToken.Clear();
            stampListOfCloud.Clear();
            stampListOfCertification.Clear();
            stampListOfCustom.Clear();
            // Unlike Clear, this also empties the text and time stamps and the seal certificates,
            // and leaves the PIN and certificate alone.
            stampListOffEnterpriseStamp.Clear();
            DicSealCert.Clear();
        }

        /// <summary>
        /// 清空一次性印章，重新加载PDF时用到
        /// 用于PDF层面防止多次加载多次导入
        /// </summary>

        public static void ClearOnceStamp()
        {
            List<OBVAVANStamp> tempStampList = new List<OBVAVANStamp>();
            // Everything except "时间印章" is kept, so time stamps are removed on each PDF reload
            // while text stamps stay.
            tempStampList.AddRange(stampListOffEnterpriseStamp.ToArray());
            // The list is cleared and refilled in place, so holders of the list object see the
            // filtered result.
            stampListOffEnterpriseStamp.Clear();
            foreach (OBVAVANStamp s in tempStampList)
            {
                // Only sources marked "时间印章" are dropped, and the relative order of the rest is
                // unchanged.
                if (s.Source != "时间印章")
                {
                    //保留时间印章以外的印章
                    stampListOffEnterpriseStamp.Add(s);
                }
            }

        }


        /// <summary>
        /// 导出签章图片
        /// </summary>
        /// <param name="bufferMode"></param>
        public static void SaveSignatureImage(bool bufferMode)
        {
            PdfReader haveSignedReader = null;
            if (bufferMode)
            {
                // Buffer mode opens the document from memory, otherwise from the original file, in
                // both cases with the stored password.
                haveSignedReader = BrimeTor.Signer.PDFSigner.CreatePDFReader(PdfViewControl.Instance.DocData, PdfViewControl.Instance.M_Password);

            }
            else
            {
                haveSignedReader = BrimeTor.Signer.PDFSigner.CreatePDFReader(PdfViewControl.Instance.M_OriginalFileName, PdfViewControl.Instance.M_Password);
            }
            List<String> signNames = haveSignedReader.AcroFields.GetSignatureNames().ToList();

            if (signNames.Count == 0)
            {
                // A document without signed fields writes nothing.
                return;
            }

            for (int i = 0; i < signNames.Count; i++)
            {
                string signatureName = signNames[i];
                // If a field's appearance holds no image, the next line throws
                // NullReferenceException, and nothing here catches it.
                PdfImageObject objs = extractImage(haveSignedReader, signatureName, bufferMode);
                Image imag = objs.GetDrawingImage();
                // The file name joins the field's position in the name list with the image type
                // from PdfImageObject.
                string filename = i.ToString() + objs.GetFileType();
                // Files are named by index plus the image type, relative to the current directory,
                // so a second export overwrites the first.
                imag.Save(filename);
            }

        }

        public static PdfImageObject extractImage(PdfReader reader, string signatureName, bool bufferMode)
        {
            ImageRenderListener listener = new ImageRenderListener();
            // GetMerged(0) uses the first widget of the field. Its normal appearance stream is
            // parsed, and the last image the listener captured is returned.
            PdfDictionary fieldDict = reader.AcroFields.GetFieldItem(signatureName).GetMerged(0);
            // A field without an appearance dictionary throws on the following lookups, and the
            // exception reaches the caller.
            PdfDictionary fieldAp = fieldDict.GetAsDict(PdfName.AP);

            PdfStream fieldIconStream = fieldAp.GetAsStream(PdfName.N);
            // The appearance stream's own resources are passed along so that image references
            // inside it resolve.
            PdfDictionary fieldResources = fieldIconStream.GetAsDict(PdfName.RESOURCES);

            PdfContentStreamProcessor processor = new PdfContentStreamProcessor(listener);
            processor.ProcessContent(ContentByteUtils.GetContentBytesFromContentObject(fieldIconStream), fieldResources);


            // The listener holds the last image seen while processing, or null if the stream drew
            // none.
            return listener.image;
        }
    }
}
