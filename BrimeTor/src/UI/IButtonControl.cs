namespace BrimeTor.UI
{
    /// <summary>
    /// A toolbar NewForm can host (normalButton, NORVAVIOButton, CustomControl.ButtonControl):
    /// the file tabs, the verify state of a file, the visible buttons, open and close.
    /// </summary>
    public interface IButtonControl
    {
        void AddPdfTitle(string title);

        void RemovePdfTitle(string title);

        void ReAddPdfTitle(string oldTitle, string newTitle);

        void RefreshVerifyState(string title);

        void SetButtonVisible(int index, bool visible);

        void OpenFile();

        void CloseFile();
    }
}
