/*
 * Converts millisecond timestamps to and from DateTime, reads network and time-stamp-authority
 * time, and moves the machine's clock when the date differs. GetTimeString and UpdateNetTime both
 * funnel into UpdateLocalTime, which fills a SYSTEMTIME and calls kernel32 SetLocalTime.
 * GetTsaClient builds a client from AppPreferences, probes it once, and stores it in
 * UserInfo.tsaClient. AutoUpdateApp uses a date kept in Config.ini so the updater launches at most
 * once per day.
 */
using BrimeTor.UI.Dialog;
using iTextSharp.text.pdf.security;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace BrimeTor.Util
{
	public class TimeUtil
	{
		/// <summary>
		/// Field order and ushort sizes follow the Win32 SYSTEMTIME layout, since the struct is
		/// passed by ref to kernel32.
		/// </summary>
		public struct SYSTEMTIME
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void FromDateTime(DateTime dateTime)
			{
				this.wYear = (ushort)dateTime.Year;
				this.wMonth = (ushort)dateTime.Month;
				// DayOfWeek casts to its enum number, with Sunday as 0, which matches SYSTEMTIME's
				// numbering.
				this.wDayOfWeek = (ushort)dateTime.DayOfWeek;
				this.wDay = (ushort)dateTime.Day;
				this.wHour = (ushort)dateTime.Hour;
				this.wMinute = (ushort)dateTime.Minute;
				this.wSecond = (ushort)dateTime.Second;
				this.wMilliseconds = (ushort)dateTime.Millisecond;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DateTime ToDateTime()
			{
				// Milliseconds and day of week are dropped, so a round trip through FromDateTime
				// loses sub-second precision.
				return new DateTime((int)this.wYear, (int)this.wMonth, (int)this.wDay, (int)this.wHour, (int)this.wMinute, (int)this.wSecond);
			}
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern bool SetSystemTime(ref TimeUtil.SYSTEMTIME time);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern bool SetLocalTime(ref TimeUtil.SYSTEMTIME time);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern void GetSystemTime(ref TimeUtil.SYSTEMTIME time);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern void GetLocalTime(ref TimeUtil.SYSTEMTIME time);

		/// <summary>
		/// 获取当前时间，年月日小时分钟。
		/// </summary>
		/// <param name="timestamp">当前时间戳。</param>
		/// <returns>返回年月日时分字符串。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetTimeString(string timestamp)
		{
			DateTime time = TimeUtil.GetTime(timestamp);

			// Building the display string also resets the machine's clock when the timestamp falls
			// on another day.
			UpdateLocalTime(time);

			StringBuilder sb = new StringBuilder();
			// Parts are not zero-padded, so minute 5 appears as "5" before 分, not "05".
			sb.Append(time.Year.ToString());
			sb.Append("年");
			sb.Append(time.Month.ToString());
			sb.Append("月");
			sb.Append(time.Day.ToString());
			sb.Append("日");
			sb.Append(time.Hour.ToString());
			sb.Append("时");
			sb.Append(time.Minute.ToString());
			sb.Append("分");
			string res = sb.ToString();
			return res;
		}

		/// <summary>
		/// 将时间戳转换成时间格式。
		/// </summary>
		/// <param name="timeStamp">时间戳毫秒数。</param>
		/// <returns>返回DateTime对象。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime GetTime(string timeStamp)
		{
			DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			// Appending four zeros multiplies the millisecond count by 10000, giving 100-ns ticks.
			// For example, "1500" becomes 15,000,000 ticks, which is 1.5 seconds. Null, non-digit
			// or overly long input makes long.Parse throw.
			long lTime = long.Parse(timeStamp + "0000");
			TimeSpan toNow = new TimeSpan(lTime); // 得到的时间差,就是所要的时间格式
			return dateTimeStart.Add(toNow);
		}

		/// <summary>
		/// 将本地的时间更新为传入的时间。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool UpdateLocalTime(DateTime dt)
		{
			// Only the date parts are compared. A time on the same day but hours off returns false
			// and leaves the clock alone.
			int res = DateTime.Compare(dt.Date, DateTime.Now.Date);
			if (res != 0)
			{
				TimeUtil.SYSTEMTIME st = new TimeUtil.SYSTEMTIME();
				st.FromDateTime(dt);

				// SetLocalTime needs the system-time privilege; without it the call returns false.
				// Off Windows there is no kernel32 to call, and the clock is left as it is.
				bool isSuccess = Environment.OSVersion.Platform == PlatformID.Win32NT && TimeUtil.SetLocalTime(ref st);
				return isSuccess;
			}
			else
				return false;
		}

		/// <summary>
		/// 从网络中获取时间更新到本地。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void UpdateNetTime()
		{
			try
			{
				string dateString = GetNetDateTime();
				// An empty header value from GetNetDateTime makes this parse throw, and the catch
				// then keeps the current clock.
				DateTime dt = Convert.ToDateTime(dateString);
				UpdateLocalTime(dt);
				Thread.Sleep(1);
			}
			catch
			{
				/*
				 * 更新失败则用本地时间...
				 */
			}
		}

		/// <summary>
		/// 从www.baidu.com网站中获取时间。
		/// </summary>
		/// <returns>返回格式日期字符串。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetNetDateTime()

		{
			WebRequest request = null;

			WebResponse response = null;

			WebHeaderCollection headerCollection = null;

			string datetime = string.Empty;

			try

			{
				request = WebRequest.Create("https://www.baidu.com");

				// The request gives up after 3000 ms, and the catch below returns whatever was
				// found so far.
				request.Timeout = 3000;

				request.Credentials = CredentialCache.DefaultCredentials;

				response = (WebResponse)request.GetResponse();

				headerCollection = response.Headers;

				// The response headers are scanned for the exact key Date. If it is missing, an
				// empty string is returned.
				foreach (var h in headerCollection.AllKeys)

				{

					if (h == "Date")

					{

						datetime = headerCollection[h];

						break;

					}

				}
				return datetime;

			}

			catch (Exception)

			{

				return datetime;

			}

			finally

			{

				try

				{

					// Cleanup runs on every path, and its own failures are swallowed so they
					// cannot replace the return value.
					if (request != null)
						request.Abort();

					if (response != null)
						response.Close();

					if (headerCollection != null)
						headerCollection.Clear();

				}

				catch

				{ }

			}

		}

		/// <summary>
		/// 自动升级。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AutoUpdateApp()
		{
			// Config.ini sits one directory above the application's startup folder. Without it, no
			// update check happens.
			string configPath = Application.StartupPath + @"\..\Config.ini";
			if (!File.Exists(configPath))
				return;

			try
			{
				string updataTime = SystemLogger.ReadIniFile(configPath, "AutoUpdataTime");
				// With no stored date, today's date is written with a leading "#" and the updater
				// starts with the argument Start.
				if (string.IsNullOrEmpty(updataTime))
				{
					string todayDate = "#" + DateTime.Today.ToString();
					SystemLogger.WriteIniFile(configPath, "AutoUpdataTime", todayDate);
					Process.Start(@"..\SystemUpdate.exe", "Start");
					return;
				}

				//是否是今日
				DateTime dt = DateTime.Parse(updataTime);
				DateTime today = DateTime.Today;
				// The updater launches again only when the stored date is not today, and the
				// stored date is rewritten first.
				int res = DateTime.Compare(dt, today);
				if (res != 0)
				{
					string todayDate = "#" + DateTime.Today.ToString();
					SystemLogger.WriteIniFile(configPath, "AutoUpdataTime", todayDate);
					Process.Start(@"..\SystemUpdate.exe", "Start");
				}
			}
			catch (Exception ex)
			{
				SystemLogger.Log(ErrorCodeDefine.自动升级线程, ex);
			}
		}

		/// <summary>
		/// DateTime转换为UTC时间戳。
		/// </summary>
		/// <param name="time">时间为世界时间。</param>
		/// <returns>返回时间戳。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long ConvertDateTimeToInt(System.DateTime time)
		{
			// The epoch is shifted into local time before subtracting. Dividing the tick
			// difference by 10000 yields milliseconds: one second after that epoch gives
			// 10,000,000 ticks, which becomes 1000.
			DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
			long t = (time.Ticks - startTime.Ticks) / 10000;  // 除10000调整为13位
			return t;
		}

		/// <summary>
		/// 字符串转换为时间。
		/// </summary>
		/// <param name="timeStamp">时间戳。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime ConvertStringToDateTime(string timeStamp)
		{
			DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			// This is the same conversion as GetTime: millisecond string to ticks, added to the
			// epoch shifted to local time.
			long lTime = long.Parse(timeStamp + "0000");
			TimeSpan toNow = new TimeSpan(lTime); // 得到的时间差,就是所要的时间格式
			return dateTimeStart.Add(toNow);
		}

		/// <summary>
		/// 日期转化为字符串。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string DateTimeToString(DateTime dt)
		{
			// The format uses a 24-hour clock and zero-padded fields, with full-width colons
			// between hour, minute and second.
			string dateTimeToString = dt.ToString("yyyy年MM月dd日 HH：mm：ss");
			return dateTimeToString;
		}

		/// <summary>
		/// 通过TSA时间戳服务器获取UTC安全时间戳
		/// </summary>
		/// <param name="tsaURL">TSA服务器地址，比如 http://tsa.startssl.com/rfc3161</param>
		/// <param name="tsaUsername">访问时间戳服务器账户，若无则填null</param>
		/// <param name="tsaPassword">访问时间戳服务器密码，若无则填null</param>
		/// <returns>返回获取的安全时间戳</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime GetDateTimeFromTsa(string tsaURL, string tsaUsername, string tsaPassword)
		{
			try
			{
				if (string.IsNullOrEmpty(tsaURL))
					throw new Exception("tsa服务器不存在！");

				string tsaHash = AppPreferences.Instance.TsaHash;
				// An empty preference falls back to SHA1. The buffer below is sized to the digest
				// length, 20 bytes for SHA1 and 32 for anything else.
				tsaHash = string.IsNullOrEmpty(tsaHash) ? "SHA1" : tsaHash;
				// 0x1000 is passed as the token size estimate.
				TSAClientBouncyCastle tsaClient = new TSAClientBouncyCastle(tsaURL, tsaUsername, tsaPassword, 0x1000, tsaHash);
				int estimatedSize = tsaHash == "SHA1" ? 20 : 32;
				byte[] buffer = new byte[estimatedSize];

				DateTime dt = tsaClient.GetTimeStamp(buffer);
				return dt;
			}
			catch (System.Exception ex)
			{
				SystemLogger.Log(ErrorCodeDefine.TSA时间戳获取, ex);
				// On any failure, including an empty URL, the error is logged and the local
				// clock's time is returned. Callers cannot tell this apart from a server time.
				return System.DateTime.Now;
			}
		}

		/// <summary>
		/// 时间戳客户端。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ITSAClient GetTsaClient()
		{
			try
			{
				string tsaURL = AppPreferences.Instance.TsaURL;
				string tsaUsername = AppPreferences.Instance.TsaUser;
				string tsaPassword = AppPreferences.Instance.TsaPasswd;
				string tsaHash = AppPreferences.Instance.TsaHash;
				tsaHash = string.IsNullOrEmpty(tsaHash) ? "SHA1" : tsaHash;

				// An unset URL means no time stamping, signalled by null rather than an exception.
				if (string.IsNullOrEmpty(tsaURL))
					return null;

				ITSAClient tsaClient = new TSAClientBouncyCastle(tsaURL, tsaUsername, tsaPassword, 0x1000, tsaHash);
				int estimatedSize = tsaHash == "SHA1" ? 20 : 32;
				byte[] buffer = new byte[estimatedSize];
				// One token is requested as a probe, so an unreachable server fails here and
				// returns null. Only a client that answered is stored in UserInfo.tsaClient.
				tsaClient.GetTimeStampToken(buffer);
				UserInfo.tsaClient = tsaClient;
				return tsaClient;
			}
			catch (System.Exception ex)
			{
				SystemLogger.Log(ErrorCodeDefine.TSAPDF时间戳, ex);
				return null;
			}
		}
	}
}
