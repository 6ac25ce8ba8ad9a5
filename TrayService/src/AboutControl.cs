/*
 * Runs the "About" page of the tray service. On construction it reads the version from an ini file
 * and shows it along with a disk identifier. It then resizes three labels' fonts from the system
 * DPI. It launches either of two executables that sit next to the running program when the
 * matching icon or label is clicked. The lowercased version kept in m_Version decides which reader
 * executable OpenReader starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TrayService
{
    public partial class AboutControl : UserControl
    {
        /// <summary>
        /// Starts empty and stays empty if InitVersion fails. "".StartsWith("4") is false, so
        /// OpenReader then picks TrustReader.exe.
        /// </summary>
        private string m_Version = "";

        public AboutControl()
        {   
                // Must come first, because InitVersion and ScaleTextControl write to labels that
                // are only created here.
                InitializeComponent();
            InitVersion();
            ScaleTextControl();

        }

        /// <summary>
        /// 初始化版本信息
        /// </summary>
        public void InitVersion()
        {
            try
            {
                string iniPath = AssistUtil.GetVersionIniPath();

                // The label shows the value as read, and it is lowercased only afterwards. For
                // example "4.0A" displays as "V4.0A" while m_Version becomes "4.0a".
                m_Version = SystemLogger.ReadIniFile(iniPath, "version");
              
                this.txtVersion.Text = "当前版本号：V" +m_Version;

                m_Version = m_Version.ToLower();

                // GetDiskGUID creates an identifier when none is stored, so the first run on a
                // machine can show a freshly created one.
                string diskID = AssistUtil.GetDiskGUID();
                labGuid.Text = diskID;
            }
            catch (Exception e)
            {
                // A failure before the version line leaves the designer text in both labels. A
                // failure in the disk lookup leaves labGuid showing "###" while the version is
                // already set.
                SystemLogger.Log("InitVersion",e);
                
            }
        }

        /// <summary>
        /// 字体大小缩放
        /// </summary>
        private void ScaleTextControl()
        {
            int dpiX = 0;
            int dpiY = 0;
            // Only the horizontal DPI is passed on to compute the scale.
            ImageUtil.SystemDpi(out dpiX, out dpiY);
            float scale = ImageUtil.Scaling(dpiX);

            // Only these three labels are rescaled; every other control keeps its designer font.
            SetFontSize(txtVersion, scale);
            SetFontSize(textID, scale);
            SetFontSize(labGuid, scale);
        }

        private void SetFontSize(Control control, float scale)
        {
            try
            {
                float fontSize = control.Font.Size;
                string fontStyle = control.Font.FontFamily.Name;
                // Divides rather than multiplies. If Scaling returned 1.25, a 12pt font would
                // become 9.6pt.
                fontSize = fontSize / scale;

                // Only the family name and the new size are kept. Style is forced to Regular with
                // point units and charset 134, so a bold font loses its weight.
                control.Font = new System.Drawing.Font(fontStyle, fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            }
            catch (Exception e)
            {
                SystemLogger.Log("SetFontSize",e);
            }
        }

       

        /// <summary>
        /// The icon and the text label both route here, so either one starts the same program.
        /// </summary>
        private void IconReader_Click(object sender, EventArgs e)
        {
            OpenReader();
        }

        /// <summary>
        /// 打开印章客户端
        /// </summary>
        private void OpenReader()
        {
            try
            {

                string strTest = "";
                
                // A version beginning with "4" selects TrustStampReader.exe. Any other version,
                // including an empty one, selects TrustReader.exe. For example "4.2" gives
                // TrustStampReader.exe and "3.9" gives TrustReader.exe.
                if (m_Version.StartsWith("4"))
                {
                    strTest = Application.StartupPath + "\\TrustStampReader.exe";
                }
                else
                {
                    strTest = Application.StartupPath + "\\TrustReader.exe";
                    
                }

                // A missing file shows a message and returns without starting anything. Errors
                // thrown by the launch itself are only logged.
                if (!System.IO.File.Exists(strTest))
                {
                    System.Windows.Forms.MessageBox.Show("找不到该程序");
                    return;
                }
                System.Diagnostics.Process.Start(strTest);
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenReader",e);
            }
        }

        //打开批量签章
        private void IconBatchSign_Click(object sender, EventArgs e)
        {
            OpenBatchSign();
        }

        /// <summary>
        /// 打开批量签章
        /// </summary>
        private void OpenBatchSign()
        {
            try
            {
                // A fixed executable name in the startup directory; unlike OpenReader, the version
                // plays no part here.
                string path = Application.StartupPath + "\\BatchSignTool.exe";
                if (!System.IO.File.Exists(path))
                {
                    System.Windows.Forms.MessageBox.Show("找不到该程序");
                    return;
                }
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("OpenBatchSign", ex);
            }
        }

        private void txtOpenBatchSign_Click(object sender, EventArgs e)
        {
            OpenBatchSign();
        }

        private void txtOpenReader_Click(object sender, EventArgs e)
        {
            OpenReader();
        }

        private void AboutControl_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panelCert_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a 1-pixel light grey (211,211,211) solid border on all four sides on every
                // repaint. Any drawing exception is swallowed silently.
                ControlPaint.DrawBorder(e.Graphics, panelCert.ClientRectangle,
             System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,//左边
             System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,//上边
            System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,//右边
            System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);//底边
            }
            catch { }
        }
    }
}
