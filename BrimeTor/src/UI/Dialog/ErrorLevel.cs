namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// How serious a message shown by ExceptionBox is; it picks the box's icon.
    /// </summary>
    public enum ErrorLevel
    {
        INFO,
        WARNING,
        ERROR
    }
}
