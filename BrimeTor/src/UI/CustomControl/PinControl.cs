/*
 * Collects the token PIN, checks it and then loads the user's stamps on a background thread for
 * the stamp panel. A click reads the preferred stamp type, validates the PIN through TokenReader,
 * stores the certificate and PIN, shows the loading tip and starts the BackgroundWorker. The
 * worker fetches each needed type from TrustWebPdfUtil and caches results in StampReader, falling
 * back to StampReader's own lookup when none come back. On completion the cached stamps go to
 * MyStampControl.Instance.RefreshView or a message is shown, while _isBusy blocks repeat clicks.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrimeTor.Token;
using BrimeTor.UI;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.UI.CustomControl
{
    public class PinControl : UserControl
    {
        #region Controls

        TipsBox2 tipBox;
        BackgroundWorker worker;

        #endregion

        #region Fields

        /// <summary>
        /// Copied from AppPreferences on every click and read later by the worker thread; values
        /// other than the three recognised strings fetch nothing.
        /// </summary>
        private string StampType = string.Empty;
        private IContainer components;
        /// <summary>
        /// Set true at the start of ReadyStampList and cleared on every early return there, and
        /// again by the worker's finally blocks and after results are shown.
        /// </summary>
        private bool _isBusy = false;
        #endregion

        #region Methods
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public PinControl()
        {
            tipBox = new TipsBox2("正在读取印章...");
            worker = new BackgroundWorker();

            this.InitializeComponent();

            // Runs after InitializeComponent because it positions the tip box relative to
            // pinTextBox and clears pinMessageLabel, both created there.
            this.InitControl();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void InitControl()
        {
            worker.DoWork += new DoWorkEventHandler(GetStampInfo);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SetStampView);
            pinMessageLabel.Text = "";

            //Para que aparesca el Cuadro de Notificacion Dinamica
            this.Controls.Add(tipBox);
            SetTipboxLocation();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetTipboxLocation()
        {
            int X, Y;
            X = this.pinTextBox.Location.X;
            // Places the tip 70 px below the PIN box's top edge: with pinTextBox at (62, 25) the
            // tip box lands at (62, 95).
            Y = this.pinTextBox.Location.Y +70;
            tipBox.Location = new System.Drawing.Point(X, Y);
            tipBox.BringToFront();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void GetStampInfo(object sender, DoWorkEventArgs e)
        {
            //获取印章
            this.GetStampInfoAsync();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void GetStampInfoFromTrustWeb()
        {
            try
            {
                StampReader.GetStamps(StampType, true);
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("GetStampInfoFromTrustWeb", ex);
                return;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetStampInfoFromTrustWeb", ex);
                return;
            }
            finally
            {
                _isBusy = false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void GetStampInfoAsync()
        {
            try
            {
                if (StampType == "可信PDF印章")
                {
                    this.GetStampAsync(StampType);
                }
                else if (StampType == "可信公文印章")
                {
                    this.GetStampAsync(StampType);
                }
                else if (StampType == "所有印章")
                {
                    // The all-types value fetches both single types in turn; each GetStampAsync
                    // call catches its own errors, so a failure in the first does not stop the
                    // second.
                    this.GetStampAsync("可信PDF印章");
                    this.GetStampAsync("可信公文印章");

                }

                return;
            }
            catch
            {

            }
            finally
            {
                _isBusy = false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void GetStampAsync(string stampType)
        {
            try
            {
                var stampList = TrustWebPdfUtil.GetStampHttp(stampType, TokenReader.PIN);
                if (stampList != null && stampList.Count > 0)
                {
                    StampReader.SetStamps(stampType, stampList);
                }
                else if (stampList == null || stampList.Count == 0)//如果没有可信网络库印章获取遍录表印章
                {
                    // Any result that is not a non-empty list takes the fallback, which calls
                    // StampReader.GetStamps with the StampType field and true.
                    GetStampInfoFromTrustWeb();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetStampInfoFromTrustWeb", ex);
                return;
            }

        }

        /// <summary>
        /// 设置印章列表视图
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetStampView(object sender, RunWorkerCompletedEventArgs e)
        {
            this.SetStampViewer();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetStampViewer()
        {
            try
            {
                // Runs in RunWorkerCompleted, which BackgroundWorker raises on the UI thread when
                // started from it, so labels and MyStampControl can be touched here.
                tipBox.Visible = false;
                // Reads every cached type regardless of which types were fetched; a null result
                // throws and ends in the failure message below.
                var stampList = StampReader.GetStamps("所有印章",false);
                //没有印章显示提示信息
                if (stampList.Count == 0)
                {
                    pinMessageLabel.Text = "本页没有找到印章图像";
                    return;
                }

                // Hands the list to the stamp panel, which hides this control and shows setup and
                // preview.
                MyStampControl.Instance.RefreshView(stampList);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SetStampView Error", ex);
                pinMessageLabel.Text = "读取印章信息失败";
            }
            finally
            {
                _isBusy = false;
            }
        }

        #endregion

        #region Event

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void pinButton_Click(object sender, EventArgs e)
        {
            this.StampType = BrimeTor.UI.Dialog.AppPreferences.Instance.StampType;
            ReadyStampList();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ReadyStampList()
        {
            // A click while a login or fetch is in progress is ignored.
            if (_isBusy)
            {
                return;
            }
            try
            {
                _isBusy = true;
                string password = pinTextBox.Text;

                //检验密码是否为空
                if (password == string.Empty)
                {
                    MessageBox.Show("请输入口令！");
                    _isBusy = false;
                    return;
                }

                //检验密码是否正确
                if (!TokenReader.LoginKeyCheck(password))
                {
                    // LoginKeyCheck returning false ends the attempt without setting any message
                    // here.
                    _isBusy = false;
                    return;
                }

                //设置印章用户证书
                UserInfo.SetUserCert(TokenReader.GetX509Certificate2(0));
                // The PIN is stored only after the certificate from index 0 is set, and must be in
                // place before the worker starts because GetStampAsync reads it.
                TokenReader.PIN = password;
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("SetPinControl", ex);
                // A LocalException shows its Error.Issue text; any other failure shows a generic
                // token message.
                pinMessageLabel.Text = ex.Error.Issue;
                _isBusy = false;
                return;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SetPinControl", ex);
                pinMessageLabel.Text = "插入盾牌失败";
                _isBusy = false;
                return;
            }
            this.tipBox.Visible = true;


            try
            {
                // If the worker is still running, RunWorkerAsync throws InvalidOperationException,
                // which this empty catch absorbs.
                worker.RunWorkerAsync();
            }
            catch 
            { 
 
            }
        }

        #endregion

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.pinTextBox = new System.Windows.Forms.TextBox();
            this.tipL = new System.Windows.Forms.Label();
            this.pinButton = new System.Windows.Forms.Button();
            this.pinMessageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pinTextBox
            // 
            this.pinTextBox.Location = new System.Drawing.Point(62, 25);
            this.pinTextBox.Name = "pinTextBox";
            this.pinTextBox.PasswordChar = '*';
            this.pinTextBox.Size = new System.Drawing.Size(150, 21);
            this.pinTextBox.TabIndex = 0;
            // 
            // tipL
            // 
            this.tipL.AutoSize = true;
            this.tipL.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tipL.Location = new System.Drawing.Point(80, 63);
            this.tipL.Name = "tipL";
            this.tipL.Size = new System.Drawing.Size(113, 20);
            this.tipL.TabIndex = 1;
            this.tipL.Text = "请先输入口令";
            // 
            // pinButton
            // 
            this.pinButton.Location = new System.Drawing.Point(230, 25);
            this.pinButton.Name = "pinButton";
            this.pinButton.Size = new System.Drawing.Size(37, 23);
            this.pinButton.TabIndex = 2;
            this.pinButton.Text = "确定";
            this.pinButton.UseVisualStyleBackColor = true;
            this.pinButton.Click += new System.EventHandler(this.pinButton_Click);
            // 
            // pinMessageLabel
            // 
            this.pinMessageLabel.AutoSize = true;
            this.pinMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.pinMessageLabel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pinMessageLabel.ForeColor = System.Drawing.Color.Red;
            this.pinMessageLabel.Location = new System.Drawing.Point(58, 100);
            this.pinMessageLabel.Name = "pinMessageLabel";
            this.pinMessageLabel.Size = new System.Drawing.Size(74, 21);
            this.pinMessageLabel.TabIndex = 3;
            this.pinMessageLabel.Text = "提示信息";
            // 
            // PinControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pinMessageLabel);
            this.Controls.Add(this.pinButton);
            this.Controls.Add(this.tipL);
            this.Controls.Add(this.pinTextBox);
            this.Name = "PinControl";
            this.Size = new System.Drawing.Size(330, 150);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox pinTextBox;
        private System.Windows.Forms.Label tipL;
        private System.Windows.Forms.Button pinButton;
        private System.Windows.Forms.Label pinMessageLabel;
    }
}
