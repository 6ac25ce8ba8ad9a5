/*
 * Watches messages passing through a Windows Forms message filter and, on each left-button-down,
 * calls StamperListControl.GlobalMouseClick_WithOut before normal dispatch.
 */
using BrimeTor.UI.PdfViewer;
using System.Windows.Forms;

namespace BrimeTor.Util
{
    public class GlobalMouseHandler : IMessageFilter
    {
        public enum GlobalEvent : int
        {
            Mouse_Left_Click = 513 //Windows.Forms.Message中的参数m.Msg:鼠标左键消息的值提取m.Msg  
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == (int)GlobalEvent.Mouse_Left_Click)  //0x0201 = WM_LBUTTONDOWN
            {
                StamperListControl.GlobalMouseClick_WithOut();
            }
            // Returning false leaves the message unconsumed, so the clicked control still receives
            // it.
            return false;
        }
    }
}
