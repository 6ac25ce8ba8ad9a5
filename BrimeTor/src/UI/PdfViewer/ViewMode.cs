namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// How PdfViewControl.ApplyZoom fits the page.
    /// </summary>
    public enum ViewMode
    {
        FIT_TO_SCREEN,
        FIT_WIDTH
    }
}
