/*
 * Exception that carries an ErrorCode record and logs "code : issue" through SystemLogger as soon
 * as it is built. The single-code constructor takes its record from ErrorCodeBook, so it only
 * finds text after ErrorCodeBook.Intialize has loaded the table. The other constructors build the
 * record from their arguments. Message returns the record's Issue.
 */
using System;
using System.Text;
using BrimeTor.MyException;

/// <summary>
/// 运行时本地异常类
/// 
/// </summary>
public class LocalException : Exception
{
    private ErrorCode _error;
    public ErrorCode Error
    {
        get { return _error; }
        private set { this._error = value; }
    }

    /// <summary>
    /// Every constructor sets this to an empty string.
    /// </summary>
    public String dialog;

    /// <summary>
    /// Codes of the failures in opening and signing a PDF.
    /// </summary>
    public enum LocalErrorCode
    {
        ENCRYPTE_CODE_UNKOWN_ERROR = 8001,
        ENCRYPTE_CODE_NOT_FIND_FILE = 8002,
        ENCRYPTE_CODE_NOT_FILE_TYPE = 8003,
        ENCRYPTE_CODE_PASSWORD_ERROR_I = 8004,
        ENCRYPTE_CODE_GENERATE_SIGN_RESULT_FAIL = 8005,
        ENCRYPTE_CODE_PAGENUM_NOT_ENOUGH = 8006,
        ENCRYPTE_ERROR_DATA = 8007
    }


    public LocalException(int code)
    {
        this.dialog = "";
        // Get returns null for a code not in the table, or when the table was never loaded. The
        // fallback then gives code 8002 the Issue "codeID_8002".
        Error = ErrorCodeBook.Get(code);

        if (Error == null)
        {
            Error = new ErrorCode();
            Error.ID = code;
            Error.Issue = "codeID_" + code;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(code);
        sb.Append(" : ");
        sb.Append(Error.Issue);

        SystemLogger.Log(sb.ToString());
    }

    public LocalException(int code, string issue)
    {
        this.dialog = "";
        // A null or empty issue becomes "unknown_issue" in both the log line and Message.
        if (string.IsNullOrEmpty(issue)) issue = "unknown_issue";

        StringBuilder sb = new StringBuilder();
        sb.Append(code);
        sb.Append(" : ");
        sb.Append(issue);

        SystemLogger.Log(sb.ToString());

        this.Error = new ErrorCode();
        Error.ID = code;
        Error.Issue = issue;
    }

    /// <summary>
    /// Issue is stored as given, so a null issue leaves Message null and logs only "code : ".
    /// </summary>
    public LocalException(int code, string issue, string reason, string solution)
    {
        this.dialog = "";
        this.Error = new ErrorCode();
        Error.ID = code;
        Error.Issue = issue;
        Error.Reason = reason;
        Error.Solution = solution;

        StringBuilder sb = new StringBuilder();
        sb.Append(code);
        sb.Append(" : ");
        sb.Append(issue);

        SystemLogger.Log(sb.ToString());
    }

    public override string Message
    {
        get
        {
            // Every constructor assigns Error, so this does not fail on a null record.
            return Error.Issue;
        }
    }
}
