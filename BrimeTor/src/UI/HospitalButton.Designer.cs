namespace BrimeTor.UI
{
    partial class hospitalButton
    {
        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.Button btnPageSelect;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.Button btnDownloadStamp;
        private System.Windows.Forms.ComboBox cbbPageSelect;
        private System.Windows.Forms.Button pbbJumpToStampPage;
        private System.Windows.Forms.Button pbbKeyPress;
        private System.Windows.Forms.Button pbbPreferSetting;

        #endregion
    }
}
