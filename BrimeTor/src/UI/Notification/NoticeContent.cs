namespace BrimeTor.UI.Notification
{
    /// <summary>
    /// Names of the events sent to the hosting page (AppPreferences.EventType lists the enabled
    /// ones) and the time format of the notices.
    /// </summary>
    public static class NoticeContent
    {
        public const string Event_AfterSignPDF = "AfterSignPDF";

        public const string _Notic_DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }
}
