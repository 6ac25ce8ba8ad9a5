/*
 * Writes timestamped lines to one text log file: the path given to SetLogFilePath, or log.txt
 * under the application's common data folder when that path is empty. Once the file grows past
 * about one megabyte, it is recreated. Every Log overload only builds a string, adding a caller
 * tag, exception text or stack details, and ends in Log(string), which does the file I/O under a
 * shared lock. Log2 is the only method that writes through the log4net logger, which the static
 * constructor sets up from a config file. The remaining helpers read and write simple key=value
 * text files, splitting each line at its first '='.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

public static class SystemLogger
{

    public enum LogLevel
    {
        INFO,
        /// <summary>
        /// This alias has INFO's value, so it is handled by the INFO switch case.
        /// </summary>
        INFORMATION = INFO,
        DEBUG,
        WARNING,
        ERROR
    }
    /// <summary>
    /// This stays null when the config file is absent, and Log2 then has no logger to use.
    /// </summary>
    static log4net.ILog logger;
    /// <summary>
    /// An empty value means Log and Debug fall back to log.txt under CommonApplicationDir.
    /// </summary>
    static string logFile = "";
    /// <summary>
    /// This lock is shared by Log(string) and Debug so writes from different threads in this
    /// process do not interleave. LogInfo and the file helpers do not take it.
    /// </summary>
    static readonly Object lockObject = new Object();
    /// <summary>
    /// UI 디버깅용 파일 로그 사용여부
    /// </summary>
    static bool bUseDebugLog = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static SystemLogger()
    {
        try
        {
            string logConfigFile = @"" + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/IntegratedSigner/conf/Logger.config";
            if (!File.Exists(logConfigFile))
            {
                // Without the config file, log4net is never configured and logger stays unset.
                return;
            }
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(logConfigFile));
            logger = log4net.LogManager.GetLogger("SystemLogger");
        }
        catch (Exception ex)
        {
            // An initialization failure is written to the text log through Log(string, Exception)
            // instead of escaping the type initializer.
            SystemLogger.Log("SystemLogger 초기화 실패", ex);
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log2(LogLevel level, string message)
    {
        try
        {
            // INFO, DEBUG and WARNING are each checked against the logger's enabled flag, and any
            // other value falls to the default case.
            switch (level)
            {
                case LogLevel.INFO:
                    {
                        if (logger.IsInfoEnabled)
                        {
                            logger.Info(message);
                        }
                        break;
                    }
                case LogLevel.DEBUG:
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug(message);
                        }
                        break;
                    }
                case LogLevel.WARNING:
                    {
                        if (logger.IsWarnEnabled)
                        {
                            logger.Warn(message);
                        }
                        break;
                    }
                case LogLevel.ERROR:
                    {
                        // ERROR skips the enabled check, so it is handed to logger.Error whatever
                        // the configured threshold.
                        logger.Error(message);
                        break;
                    }
                default:
                    // Values outside the enum, such as a cast integer, are dropped silently.
                    return;
            }
        }
        catch (Exception ex)
        {
            SystemLogger.Log("로그 작성 실패", ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(LogLevel level, string message)
    {

        try
        {
            // The level is not used: every level lands in the text file with a "[LOG] " prefix.
            // For example, (ERROR, "x") produces "<time> : [LOG] x".
            Log("[LOG] " + message);
        }
        catch (Exception ex)
        {
            SystemLogger.Log("로그 작성 실패", ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(Type caller, LogLevel level, string message)
    {
        SystemLogger.Log(caller, level, message, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(Type caller, LogLevel level, string message, Exception e)
    {

        if (e != null)
        {
            // The result is the message, a newline, the exception message, another newline, then
            // the stack trace.
            message += "\n" + e.Message + "\n" + e.StackTrace;
        }

        // For example, a caller of type System.String gives the prefix "[System::String] ". A type
        // with no namespace gives "[::Name] ".
        SystemLogger.Log(level, "[" + caller.Namespace + "::" + caller.Name + "] " + message);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string caller, LogLevel level, string message)
    {
        SystemLogger.Log(level, "[" + caller + "] " + message);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string caller, LogLevel level, Exception e)
    {

        String message = "";

        // With a null exception the message stays empty, so only "[caller] " is logged.
        if (e != null)
        {
            message += "\n" + e.Message + "\n" + e.StackTrace + "\n";
        }

        SystemLogger.Log(level, "[" + caller + "] " + message);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(Type caller, string message, Exception e)
    {
        // Passing an exception without a level defaults it to ERROR.
        SystemLogger.Log(caller, LogLevel.ERROR, message, e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(Type caller, Exception e)
    {
        SystemLogger.Log(caller, LogLevel.ERROR, "", e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(LogLevel level, string message, Exception e)
    {
        if (e != null)
        {
            message += "\n" + e.Message + "\n" + e.StackTrace;
        }

        SystemLogger.Log(level, message);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(Exception e)
    {
        // This resolves to Log(string, Exception) with an empty prefix, so the line starts with a
        // space before the exception message. A null e throws there.
        SystemLogger.Log("", e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void LogInfo(string msg)
    {
        try
        {
            // This writes to a separate info.log with no lock, timestamp or size limit. Any
            // failure is swallowed.
            string filePath = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "/info.log";
            FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(msg);
            sw.Write("\r\n");
            sw.Close();
        }
        catch
        { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetLogFilePath(String filePath)
    {
        logFile = filePath;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string msg)
    {

        string LogFile = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "/log.txt";
        // A path set through SetLogFilePath overrides the default.
        LogFile = string.IsNullOrEmpty(logFile) ? LogFile : logFile;

        // Any I/O failure below is swallowed, so logging never throws into the caller.
        try
        {
            lock (lockObject)
            {

                long size = 0;
                if (File.Exists(LogFile))
                {

                    FileInfo fileInfo = new FileInfo(LogFile);
                    // The size is in whole kilobytes by integer division. For example, 1,049,599
                    // bytes gives 1024, which appends, while 1,049,600 bytes gives 1025, which
                    // truncates.
                    size = fileInfo.Length / 1024;
                }

                FileStream fs = null;
                if (size > 1024)
                {
                    // FileMode.Create empties the existing file, so the log restarts with this
                    // line.
                    fs = new FileStream(LogFile, FileMode.Create, FileAccess.Write);
                }
                else
                {
                    fs = new FileStream(LogFile, FileMode.Append, FileAccess.Write);
                }
                StreamWriter sw = new StreamWriter(fs);

                // The time is taken when the lock is held, so lines appear in the order they are
                // written.
                msg = DateTime.Now.ToString("hh:mm:ss:BBB") + " : " + msg;

                sw.Write(msg);
                sw.Write("\r\n");
                // Closing the writer flushes it and closes the underlying FileStream.
                sw.Close();
            }

        }
        catch
        { }
    }// ** Log

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetDebug(Boolean bUse)
    {
        bUseDebugLog = bUse;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DebugLog(String msg)
    {

        Debug(msg);
        return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Debug(string msg)
    {
        // Debug output is off until SetDebug(true) is called.
        if (bUseDebugLog == false)
        {
            return;
        }

        string LogFile = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "/log.txt";
        LogFile = string.IsNullOrEmpty(logFile) ? LogFile : logFile;

        try
        {
            lock (lockObject)
            {
                // Unlike Log(string), this adds no timestamp and never truncates the shared file.
                FileStream fs = new FileStream(LogFile, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(msg);
                sw.Write("\r\n");
                sw.Close();
            }

        }
        catch
        { }
    }// ** Log

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetDefalutLogFile()
    {
        // This makes the default path explicit, which produces the same file as the empty-path
        // fallback.
        string LogFile = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "/log.txt";
        SetLogFilePath(LogFile);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string str, Exception ex)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(str);
        sb.Append(" ");
        // The exception must not be null; a null here throws before anything is logged.
        sb.Append(ex.Message);
        sb.Append("\r\n");
        sb.Append(ex.StackTrace);

        String logStr = sb.ToString();
        Log(logStr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string str, LocalException lex)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(str);
        sb.Append(" ");
        sb.Append(lex.Error.ID + lex.Error.Issue);
        sb.Append("\r\n");
        sb.Append(lex.StackTrace);

        String logStr = sb.ToString();
        Log(logStr);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Log(string str, Exception ex, System.Diagnostics.StackFrame sf)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(str);
        sb.Append(" ");
        sb.Append(ex.Message);
        sb.Append("\r\n");
        // The frame's file name and line number take the place of the stack trace.
        sb.Append(sf.GetFileName());
        sb.Append(" [Line=");
        sb.Append(sf.GetFileLineNumber());

        String logStr = sb.ToString();
        Log(logStr);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteDataToString(String file, String msg)
    {
        try
        {
            // FileMode.Create replaces any existing contents. Errors are swallowed.
            FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(msg);
            sw.Close();
        }
        catch
        { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static String ReadDataToString(String file)
    {
        try
        {

            // Any failure, including a missing file, returns null instead of throwing.
            FileStream fsRead = new FileStream(file, FileMode.Open, FileAccess.Read);

            StreamReader sr = new StreamReader(fsRead);
            String data = sr.ReadToEnd();
            sr.Close();

            return data;

        }
        catch
        { return null; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static String ReadIniFile(String iniFile, String name)
    {

        String val = "";

        if (!File.Exists(iniFile))
        {
            // A missing file and a missing key both return an empty string, so callers cannot tell
            // them apart.
            return "";
        }

        StreamReader sr = new StreamReader(iniFile, Encoding.Default);

        try
        {

            String line;
            while ((line = sr.ReadLine()) != null)
            {

                // Splitting at the first '=' keeps later ones in the value: "a=b=c" gives key "a"
                // and value "b=c". Keys are compared exactly, with case and spaces kept.
                int idx = line.IndexOf("=");

                if (idx >= 0)
                {

                    String key = line.Substring(0, idx);
                    String value = line.Substring(idx + 1, line.Length - idx - 1);
                    if (key == name)
                    {
                        val = value;
                        // The first matching line wins, and later duplicates are ignored.
                        break;
                    }

                }

            }// ** while ;
            sr.Close();
        }
        catch (Exception ex)
        {
            String msg = ex.Message;

            val = "";
            sr.Close();
        }
        return val;

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Dictionary<String, String> ReadIniFile(String iniFile)
    {


        if (!File.Exists(iniFile))
        {
            // This returns null both for a missing file and for any read error.
            return null;
        }

        StreamReader sr = null;
        try
        {
            sr = new StreamReader(iniFile, Encoding.Default);

            Dictionary<String, String> dic = new Dictionary<string, string>();

            String line;
            while ((line = sr.ReadLine()) != null)
            {

                int idx = line.IndexOf("=");

                // Lines without '=', such as a title line, are skipped.
                if (idx >= 0)
                {

                    String key = line.Substring(0, idx);
                    String value = line.Substring(idx + 1, line.Length - idx - 1);
                    // Dictionary.Add throws on a repeated key, and the catch then makes the whole
                    // result null.
                    dic.Add(key, value);
                }

            }// ** while ;

            return dic;
        }
        catch
        {
            return null;
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
            }
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool CreateIniFile(String fileName, String title, Dictionary<String, String> content, bool append)
    {

        // Append ; true , else false 

        StreamWriter writer = null;

        try
        {


            StringBuilder sb = new StringBuilder();

            // With append true, the title and pairs are added after the existing contents;
            // otherwise the file is overwritten. The title always goes on its own first line.
            writer = new StreamWriter(fileName, append, Encoding.Default);
            writer.WriteLine(title);

            foreach (KeyValuePair<String, String> pair in content)
            {
                sb.Append(pair.Key);
                sb.Append("=");
                sb.Append(pair.Value);
                sb.Append("\r\n");

            }

            String val = sb.ToString();

            writer.Write(val);

            // The finally block still closes the writer after this return value is set, which
            // flushes the buffered text to disk.
            return true;


        }
        catch (Exception ex)
        {
            // Failures are logged to the text log and reported to the caller as false.
            Log("", ex);
            return false;
        }
        finally
        {
            if (writer != null)
            {
                writer.Close();
            }
        }


    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteIniFile(String iniFile, String key, String val)
    {


        // Nothing is created when the file is missing, so CreateIniFile must have made it first.
        if (!File.Exists(iniFile))
        { // 파일 업는 경우는 리턴 ;
            return;
        }

        String inVal = ReadIniFile(iniFile, key);

        // An empty current value covers both an absent key and a key with an empty value, and both
        // take the append path. An empty-valued key therefore gets a second line instead of being
        // replaced.
        if (String.IsNullOrEmpty(inVal))
        {

            StreamWriter sw = new StreamWriter(iniFile, true, Encoding.Default);

            try
            {
                String line = key + val;
                sw.WriteLine(line);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
                sw.Close();
            }

        }
        else
        {

            // The whole file is rebuilt: non-empty lines without '=' are kept, other keys are
            // kept, and every line for this key is dropped before the new line goes at the end.
            // The updated key therefore moves to the bottom, and any failure is swallowed.
            try
            {
                StreamReader sr2 = new StreamReader(iniFile, Encoding.Default);
                sr2.BaseStream.Seek(0, SeekOrigin.Begin);

                StringBuilder sb = new StringBuilder();
                String line;
                while ((line = sr2.ReadLine()) != null)
                {

                    int idx = line.IndexOf("=");

                    if (idx < 0)
                    {
                        if (!line.Equals(""))
                        {
                            sb.Append(line + "\r\n");
                        }
                        continue;
                    }

                    String readKey = line.Substring(0, idx);
                    String readVal = line.Substring(idx + 1, line.Length - idx - 1);

                    if (readKey != key)
                    {
                        sb.Append(line);
                        sb.Append("\r\n");
                    }

                }// ** while ;
                sr2.Close();

                // The reader is closed before this point, so the file can be reopened for
                // overwrite.
                StreamWriter sw2 = new StreamWriter(iniFile, false, Encoding.Default);

                sb.Append(key + val);
                String dataWrite = sb.ToString();

                sw2.WriteLine(dataWrite);
                sw2.Flush();
                sw2.Close();


            }
            catch
            {

            }

        }

    }
}
