/*
 * Loads the stamp, font and timestamp settings into the form and writes them back when the user
 * saves. InitUI reads three config strings from AssistUtil, splits them and maps stored codes to
 * the display text of the combo boxes through the InitCob* helpers. btnOk_Click does the reverse
 * through the Get* helpers, rebuilding the same codes before AssistUtil saves the config and
 * restarts the service. The constructor scales fonts for the system DPI before any data is loaded,
 * and Refresh reloads the config and repeats InitUI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TrayService
{
    public partial class ServiceControl : UserControl
    {
        /// <summary>
        /// These display strings are compared by exact text in both directions of the mapping, so
        /// they must stay identical to the items added to the combo boxes in InitializeComponent.
        /// </summary>
        private const string LocalStampString = "单机印章";
        private const string OBVAVANString = "GDCA默认模式";
        private const string MoreCAString = "多CA兼容模式";
        private const string CSPString = "CSP证书模式";

        /// <summary>
        /// Set in InitFontSize from the vertical DPI; 96 DPI gives 1.0 and 144 DPI gives 1.5.
        /// </summary>
        private float fontScale = 1.0f;
       

        public ServiceControl()
        {
            InitializeComponent();
            // ScaleTextControl runs first, and InitFontSize then replaces the fonts of the buttons
            // and most labels from their fixed base sizes, so those controls are divided by a
            // scale factor once rather than twice. Combo boxes, the text box, the check box and
            // label7 keep the result of ScaleTextControl.
            ScaleTextControl();
            InitFontSize();
        }

        /// <summary>
        /// Any exception, such as a config string with too few fields, is logged and stops the
        /// remaining assignments; controls already set keep their new values.
        /// </summary>
        public void InitUI()
        {
            try
            {
                var stampConfig = AssistUtil.GetStampConfig();
                var fontConfig = AssistUtil.GetFontConfig();
                var tsaConfig = AssistUtil.GetTSAConfig();
                // Splitting on the character '@' and dropping empty entries turns "a@@b" into
                // ["a", "b"]; index 0 is not used here, and indexes 1 to 5 are alpha, stamp type,
                // an extra stamp value, seal user type and cert mode.
                char[] splitStr = new char[] { '@', '@' };
                var stampSplit = stampConfig.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);
                var fontSplit = fontConfig.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // The timestamp string is "url@@flag"; the flag goes through Convert.ToBoolean,
                // which accepts "True" or "False" in any case and throws on anything else, so an
                // unparsable flag ends InitUI after the URL has been set.
                var tsaSplit = tsaConfig.Split(new string[] { "@@" }, StringSplitOptions.None);

                // A stored "1" is shown as "1.0" because that is the combo item for full opacity,
                // and btnOk_Click treats any other text as a request to force PNG output.
                if (stampSplit[1] == "1")
                {
                    cobAlphaVal.Text = "1.0";
                }
                else
                {
                    cobAlphaVal.Text = stampSplit[1];
                }

                InitCobStampType(stampSplit[2], stampSplit[3]);
                InitCobSealType(stampSplit[4]);
                InitCobCertType(stampSplit[5]);
                cobFontType.Text = fontSplit[0];
                cobFontSize.Text = fontSplit[1];
                cobFontLine.Text = fontSplit[2];
                tbTsaUrl.Text = tsaSplit[0];
                cbIsTsa.Checked = Convert.ToBoolean(tsaSplit[1]);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Init", ex);
            }
        }

        /// <summary>
        /// Divides each base size by the DPI ratio; for example, the title's 12 pt becomes 12 / 1.5
        /// = 8 pt at 144 DPI.
        /// </summary>
        private void InitFontSize()
        {
            using (Graphics gra = CreateGraphics())
            {
                this.fontScale = gra.DpiY / 96.0f;
            }

            // 获得DPI，用于设置字体大小
            textName.Font = new Font("微软雅黑", 12 / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnOk.Font = new Font("微软雅黑", 11.25f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnRestart.Font = new Font("微软雅黑", 11.25f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            panelCert.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            label1.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label4.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label6.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label2.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label3.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label15.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label14.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label13.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            textSeal.Font = new Font("微软雅黑", 10.5f / (fontScale),
                FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        private string GetCertMode(string text)
        {
            // Unknown display text falls back to "OBVAVAN", matching InitCobCertType's default for
            // unknown config values.
            string certMode = "OBVAVAN";

            switch(text)
            {
                case OBVAVANString:
                    certMode = "OBVAVAN";
                    break;
                case MoreCAString:
                    certMode = "MoreCA";
                    break;
                case CSPString:
                    certMode = "CSPCert";
                    break;
                default:
                    break;
            }

            return certMode;
        }

        /// <summary>
        /// 根据系统DPI设置控件的大小
        /// </summary>
        private void ScaleTextControl()
        {
            // The current DPI returned here is not used; only the scale factor derived from the
            // original DPI affects font sizes.
            int originalDpi = 0, CurrentDpi = 0;
            ImageUtil.SystemDpi(out originalDpi, out CurrentDpi);
            float scale = ImageUtil.Scaling(originalDpi);

            foreach (Control c in groupBox1.Controls)
            {
                SetFontSize(c, scale);
            }

            foreach (Control c in groupBox2.Controls)
            {
                SetFontSize(c, scale);
            }

            foreach (Control c in groupBox4.Controls)
            {
                SetFontSize(c, scale);
            }

            SetFontSize(btnOk, scale);
            SetFontSize(btnRestart, scale);
        }

        /// <summary>
        /// Keeps the font family but always resets the style to Regular and the charset to 134; for
        /// example, a 10.5 pt font with scale 1.25 becomes 8.4 pt. If creating the font throws, the
        /// error is logged and the control keeps its old font.
        /// </summary>
        private void SetFontSize(Control control, float scale)
        {
            try
            {
                var font = control.Font;
                var size = font.Size;
                var name = font.FontFamily.Name;
                size = size / scale;
                control.Font = new Font(name, size,
                    FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            }
            catch(Exception ex)
            {
                SystemLogger.Log("SetFontSize", ex);
            }
        }

        /// <summary>
        /// AssistUtil.IsLorriLixSeal overrides the request, so when it returns true the seal type
        /// label and combo stay hidden whatever the caller passes.
        /// </summary>
        private void ShowSealType(bool visible)
        {
            if (AssistUtil.IsLorriLixSeal())
            {
                visible = false;
            }

            this.textSeal.Visible = visible;
            this.cobSealType.Visible = visible;
        }

        /// <summary>
        /// exterStamp is accepted but not read. Only LocalStamp makes the seal type visible here,
        /// because setting Text from code does not raise SelectionChangeCommitted.
        /// </summary>
        private void InitCobStampType(string stampType, string exterStamp)
        {
            try
            {
                if(stampType == "LocalStamp")
                {
                    cobStampType.Text = LocalStampString;
                }
                else if(stampType == "CloudStamp")
                {
                    cobStampType.Text = "云印章";
                }
                else if(stampType == "EnterpriseStamp")
                {
                    cobStampType.Text = "企业印章";
                }
                else if(stampType == "ScanStamp")
                {
                    cobStampType.Text = "扫码印章";
                }
                else if(stampType == "DigitalStamp")
                {
                    cobStampType.Text = "证书CN印章";
                }
                else if(stampType == "UkeyFileStamp")
                {
                    cobStampType.Text = "Ukey文件印章";
                }

                if(stampType == "LocalStamp")
                {
                    ShowSealType(true);
                }
            }
            catch
            {
               
            }
        }

        private void InitCobSealType(string userType)
        {
            try
            {
                // The order of checks matters because of the Contains tests: "34|80" contains "3"
                // as well, so the GDCA branch must come before the last one, and "36" is matched
                // by equality before Contains("3") could claim it. For example, "39|3" fails the
                // first three tests and selects 金格印章.
                if(userType == "0")
                {
                    cobSealType.Text = "默认印章";
                }
                else if(userType.Contains("34") || userType.Contains("80"))
                {
                    cobSealType.Text = "GDCA印章";
                }
                else if(userType == "36")
                {
                    cobSealType.Text = "翔晟印章";
                }
                else if(userType.Contains("39") || userType.Contains("3"))
                {
                    cobSealType.Text = "金格印章";
                }
            }
            catch
            {

            }
        }

        private void InitCobCertType(string certType)
        {
            try
            {
                if (certType == "OBVAVAN")
                {
                    this.cobCertMode.Text = OBVAVANString;
                }
                else if (certType == "MoreCA")
                {
                    this.cobCertMode.Text = MoreCAString;
                }
                else if (certType == "CSPCert")
                {
                    this.cobCertMode.Text = CSPString;
                }
                else
                {
                    this.cobCertMode.Text = OBVAVANString;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Display text that matches no branch falls back to "CloudStamp". The values returned here
        /// are the same codes InitCobStampType maps back to display text.
        /// </summary>
        private string GetStampType(string stampType)
        {
            string str = "CloudStamp";

            try
            {
                if(stampType == LocalStampString)
                {
                    str = "LocalStamp";
                }
                else if(stampType == "云印章")
                {
                    str = "CloudStamp";
                }
                else if(stampType == "企业印章")
                {
                    str = "EnterpriseStamp";
                }
                else if(stampType == "扫码印章")
                {
                    str = "ScanStamp";
                }
                else if(stampType == "证书CN印章")
                {
                    str = "DigitalStamp";
                }
                else if(stampType == "Ukey文件印章")
                {
                    str = "UkeyFileStamp";
                }
            }
            catch
            {

            }

            return str;
        }

        /// <summary>
        /// Produces the code strings that InitCobSealType reads back, so "34|80" and "39|3"
        /// round-trip to GDCA印章 and 金格印章; unknown text gives "0".
        /// </summary>
        private string GetLocalStampType(string sealType)
        {
            string str = "0";

            try
            {
                if(sealType == "默认印章")
                {
                    str = "0";
                }
                else if(sealType == "GDCA印章")
                {
                    str = "34|80";
                }
                else if(sealType == "金格印章")
                {
                    str = "39|3";
                }
                else if(sealType == "翔晟印章")
                {
                    str = "36";
                }
            }
            catch
            {

            }

            return str;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The cert mode is read before the confirmation dialog; choosing No returns
                // without saving or restarting anything.
                var certMode = GetCertMode(this.cobCertMode.Text);

                var dr = MessageBox.Show("确认修改配置，并重启印章服务？", "提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr != DialogResult.Yes)
                {
                    return;
                }

                var alpha = cobAlphaVal.Text;
                var forcePNG = !(alpha.Equals("1.0"));
                var stampType = GetStampType(this.cobStampType.Text);
                var localStampType = GetLocalStampType(this.cobSealType.Text);
                var fontSize = this.cobFontSize.Text;
                var fontType = this.cobFontType.Text;
                var fontLineType = this.cobFontLine.Text;
                // Joined with '|' in type, size, line order, the same order InitUI reads back from
                // the font config through indexes 0, 1 and 2.
                var font = fontType + "|" + fontSize + "|" + fontLineType;
                var tsaUrl = this.tbTsaUrl.Text;
                var isTsa = this.cbIsTsa.Checked;
                // Saving comes first; the service is restarted only when the save reports success,
                // so a failed save leaves the running service untouched.
                var status = AssistUtil.SaveConfigInfo(forcePNG, alpha, stampType, localStampType, font, tsaUrl, isTsa, certMode);

                if (status == false)
                {
                    MessageBox.Show("配置文件设置失败");
                    return;
                }

                status = AssistUtil.RestartService();

                if (status == true)
                {
                    MessageBox.Show("设置成功");
                }
                else
                {
                    SystemLogger.Log("电子印章服务重启失败");
                    MessageBox.Show("电子印章服务重启失败");
                }
            }
            catch(Exception ex)
            {
                // Any exception from saving or restarting shows one generic message and is logged;
                // whether the config was already written at that point depends on where the
                // exception was raised.
                MessageBox.Show("异常错误导致设置失败");
                SystemLogger.Log("btnOk_Click", ex);
            }
        }

        /// <summary>
        /// Restarts the service without saving the form's values. The button is hidden by
        /// InitializeComponent and nothing in this class shows it.
        /// </summary>
        private void btnRestart_Click(object sender, EventArgs e)
        {
            var dr = MessageBox.Show("是否重启签章服务", "提示",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if(dr != DialogResult.OK)
            {
                return;
            }

            var status = AssistUtil.RestartService();

            if (status)
            {
                MessageBox.Show("重启成功");
            }
            else
            {
                MessageBox.Show("重启失败");
            }
        }

        private void ServiceControl_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Draws a one-pixel light grey (211, 211, 211) solid border on all four sides of the
        /// panel's client area; painting errors are swallowed so a failed draw cannot interrupt the
        /// paint cycle.
        /// </summary>
        private void panelCert_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ControlPaint.DrawBorder(e.Graphics, this.panelCert.ClientRectangle,
                                                        Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,    
                                                        Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,
                                                        Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, 
                                                        Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Declared with new, so it hides Control.Refresh: calls made through a Control or
        /// UserControl reference run the base repaint instead of this reload. The config is
        /// reloaded before InitUI so the controls show the latest saved values.
        /// </summary>
        public new void Refresh()
        {
            try
            {
                AssistUtil.ReLoadConfig();
                InitUI();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Refresh", ex);    
            }
        }

        private void picRefresh_Click(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on a user choice, so this handler and
        /// InitCobStampType together decide the seal type visibility. Picking 单机印章 shows the seal
        /// type and any other item hides it, unless ShowSealType forces it hidden.
        /// </summary>
        private void cobStampType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var cmb = (ComboBox)sender;
            var value = cmb.SelectedItem.ToString();

            if(value.Equals(LocalStampString))
            {
                ShowSealType(true);
            }
            else
            {
                ShowSealType(false);
            }
        }
    }
}
