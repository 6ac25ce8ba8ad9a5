using System;
using System.Text;
using System.Windows.Forms;
using BrimeTor.MyException;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Shows an error to the user. A LocalException shows its catalogue entry (issue, then reason
    /// and solution when it has them); any other exception shows its message. The box is titled
    /// with the exception's dialog text when it has one, else with the application title, and an
    /// exception whose dialog text is "NO_DIALOG" is not shown at all.
    /// </summary>
    public static class ExceptionBox
    {
        private const string NO_DIALOG = "NO_DIALOG";

        public static void Show(Exception ex)
        {
            Show(ErrorLevel.ERROR, ex);
        }

        public static void Show(ErrorLevel level, Exception ex)
        {
            if (ex == null)
                return;

            LocalException le = ex as LocalException;
            if (le != null && le.dialog == NO_DIALOG)
                return;

            string caption = GetCaption(le);
            string text = le != null ? GetText(le.Error) : ex.Message;
            if (string.IsNullOrEmpty(text))
                text = ex.GetType().Name;

            MessageBox.Show(text, caption, MessageBoxButtons.OK, GetIcon(level));
        }

        private static string GetCaption(LocalException le)
        {
            if (le != null && !string.IsNullOrEmpty(le.dialog))
                return le.dialog;
            try
            {
                if (AppPreferences.Instance != null && !string.IsNullOrEmpty(AppPreferences.Instance.Title))
                    return AppPreferences.Instance.Title;
            }
            catch
            {
            }
            return string.Empty;
        }

        private static string GetText(ErrorCode error)
        {
            if (error == null)
                return null;
            StringBuilder sb = new StringBuilder();
            sb.Append(error.Issue);
            if (!string.IsNullOrEmpty(error.Reason))
            {
                sb.Append("\r\n");
                sb.Append(error.Reason);
            }
            if (!string.IsNullOrEmpty(error.Solution) && error.Solution != error.Reason)
            {
                sb.Append("\r\n");
                sb.Append(error.Solution);
            }
            return sb.ToString();
        }

        private static MessageBoxIcon GetIcon(ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.INFO:
                    return MessageBoxIcon.Information;
                case ErrorLevel.WARNING:
                    return MessageBoxIcon.Warning;
                default:
                    return MessageBoxIcon.Error;
            }
        }
    }
}
