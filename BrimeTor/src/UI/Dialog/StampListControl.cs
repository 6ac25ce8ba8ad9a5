/*
 * Lets the user pick a stamp from a list, set its size and signing mode, and place it on the open
 * PDF. SetStampData and AddStamp store a stamp list and rebuild the ListView, which selects the
 * first row and loads that stamp's picture and size into the preview and the width and height
 * boxes. Picking another row reloads them, editing the width recomputes the height from the kept
 * width/height ratio, and the rotate button turns both the preview and the stamp's stored image
 * bytes. The radio buttons write straight to UserInfo.SignMode. After a certificate check, btnOK's
 * handler reloads stamps from the token on a BackgroundWorker, and btnModify's handler appends the
 * current stamp to the PdfViewControl.
 */
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Summary description for StampListControl.
    /// </summary>
    public class StampListControl : System.Windows.Forms.UserControl
    {
        #region Protected Variables ------------------

        /// <summary>
        /// Stamps behind the list rows: row i shows m_MyStampList[i], so a row index is also an
        /// index into this list.
        /// </summary>
        protected List<OBVAVANStamp> m_MyStampList = null;
        /// <summary>
        /// Stamp type passed to StampReader.GetStamps on reload and kept by AddStamp.
        /// </summary>
        protected string m_StampType;
        private ImageList m_ImageList = new ImageList();

        private BackgroundWorker m_Worker = new BackgroundWorker();
        /// <summary>
        /// Shown while the worker reloads stamps and hidden when it completes.
        /// </summary>
        private TipsBox2 waiting = new TipsBox2("正在从令牌中搜索印章, 请稍后...");
        /// <summary>
        /// Stamp whose picture and size are shown; rotation, the size boxes and the append all act
        /// on it.
        /// </summary>
        private OBVAVANStamp m_CurrentStamp = null;
        /// <summary>
        /// Current stamp's width divided by its height, e.g. 40 by 20 gives 2; tWidth_TextChanged
        /// derives the height from it.
        /// </summary>
        private float m_RatioWH = 1f;

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lvList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbSignMode1;
        private System.Windows.Forms.RadioButton rbSignMode2;
        private System.Windows.Forms.RadioButton rbSignMode3;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Label label4;
        private PictureBox pbImage;
        private Button btnOK;
        private Button btnModifyXY;
        private RadioButton rbSignMode4;
        private Label lWidth;
        private Label lHeight;
        private TextBox tWidth;
        private TextBox tHeight;
        private Label lMM2;

        [DllImport("User32.dll")]
        public extern static int ShowScrollBar(int hwnd, int wBar, int bShow);

        #region Public Method ------------------

        public StampListControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent because it configures controls the designer code
            // creates.
            InitializeListView();
            // The last list built becomes Instance (the side panel's back button returns to it).
            m_Instance = this;
        }

        private static StampListControl m_Instance = null;

        public static StampListControl Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Shows the given stamps again, keeping the stamp type of the last SetStampData.
        /// </summary>
        public void AddStamp(List<OBVAVANStamp> StampList)
        {
            // A null list (the side panel never loaded one) keeps the stamps already shown.
            if (StampList == null)
            {
                return;
            }
            SetStampData(StampList, m_StampType);
        }

        /// <summary>
        /// Redraws the picture of the shown stamp turned by the given stamp's RotaDegree (a
        /// multiple of 90). A stamp with another ID leaves the picture as it is.
        /// </summary>
        public void RotaStampBox(OBVAVANStamp stamp)
        {
            if (stamp == null || m_CurrentStamp == null || stamp.ID != m_CurrentStamp.ID)
            {
                return;
            }
            this.pbImage.Image = BrimeTor.UI.CustomControl.StampBoxControl.TurnedImage(stamp);
            this.pbImage.Refresh();
        }

        public void SetStampData(List<OBVAVANStamp> StampList, string stampType)
        {
            // Keeps the caller's list itself, so later changes to stamps in it are seen here.
            m_MyStampList = StampList;
            m_StampType = stampType;

            // 刷新显示界面
            this.RefreshListView();
        }

        private void InitializeListView()
        {
            // One wide column so long stamp names fit on a single line.
            this.lvList.Columns.Add("", 800, HorizontalAlignment.Center);
            this.lvList.View = View.List;
            this.lvList.Scrollable = true;
            this.lvList.ShowItemToolTips = true;

            // An image list 1 pixel wide and 20 high makes each row 20 pixels tall without showing
            // an icon.
            this.m_ImageList.ImageSize = new Size(1, 20);
            this.lvList.SmallImageList = this.m_ImageList;
            SetRbSignModeValue();
            this.Controls.Add(this.waiting);
            this.waiting.BringToFront();
            // Places the waiting tip 200 pixels above the second sign-mode radio button, in front
            // of the other controls.
            this.waiting.Location = new Point(this.rbSignMode2.Location.X, this.rbSignMode2.Location.Y - 200);
            // Handlers are attached once here; each RunWorkerAsync later reuses them.
            this.m_Worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.m_Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        private void SetRbSignModeValue()
        {
            // Checks the radio button matching the stored mode; any other mode, SignMore included,
            // falls to the last branch and is set to SignOnce.
            if (UserInfo.SignMode == UserInfo.SignModeEnum.SignPageSeal)
            {
                this.rbSignMode3.Checked = true;
                return;
            }
            else if (UserInfo.SignMode == UserInfo.SignModeEnum.SignMany)
            {
                this.rbSignMode4.Checked = true;
                return;
            }
            else
            {
                this.rbSignMode1.Checked = true;
                UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
                return;
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {  
            try
            {
                // Runs off the UI thread; if GetStamps throws, the previous list stays and the
                // completion handler shows it again.
                m_MyStampList = StampReader.GetStamps(m_StampType, true);
            }
            catch
            {
                btnOK.Enabled = true;
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork, so the list can be rebuilt from the reloaded
            // stamps here.
            RefreshListView();
            btnOK.Enabled = true;
            this.waiting.Hide();
        }

        public void RefreshListView()
        {
            lvList.Items.Clear();
            // On an empty list nothing gets selected, so m_CurrentStamp and the preview keep the
            // previous stamp.
            if (m_MyStampList.Count == 0)
            {
                lvList.Refresh();
                return;
            }

            // Suspends repainting while items are added, until EndUpdate below.
            this.lvList.BeginUpdate();

            string fontName = SystemFonts.DefaultFont.Name;

            for (int i = 0; i < m_MyStampList.Count; i++)
            {
                // 设置第一列
                ListViewItem item = new ListViewItem();
                OBVAVANStamp stamp = m_MyStampList[i];
                item.Text = stamp.Name;
                item.Font = new Font(fontName, 10, FontStyle.Bold);
                item.ToolTipText = item.Text;

                this.lvList.Items.Add(item);
            }

            // Selecting the first row lets RefreshStamp() below load stamp 0 into the preview and
            // the size boxes.
            this.lvList.Items[0].Selected = true;
            this.lvList.Select();

            RefreshStamp();
            this.lvList.EndUpdate();
        }

        private void rbSignMode1_CheckedChanged(object sender, System.EventArgs e)
        {
            // Acts only on the button becoming checked, so switching modes writes SignMode once,
            // not once per button.
            if(this.rbSignMode1.Checked)
            {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
            }
        }

        private void rbSignMode2_CheckedChanged(object sender, System.EventArgs e)
        {
            if(this.rbSignMode2.Checked)
            {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignMore;
            }
        }

        private void rbSignMode3_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rbSignMode3.Checked)
            {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignPageSeal;
            }
        }

        private void rbSignMode4_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbSignMode4.Checked)
            {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
            }
        }

        private void btnModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A certificate mismatch or a failed check hands control to StampForm without
                // starting the reload.
                if (!StampReader.IsSameCert(TokenReader.GetX509Certificate2()))
                {
                    StampForm.Instance.SetControlVisible("StampListControl");
                    return;
                }
            }
            catch
            {
                StampForm.Instance.SetControlVisible("StampListControl");
                return;
            }
           
            // btnOK runs this handler; disabling it keeps a second click from calling
            // RunWorkerAsync while the worker is still busy.
            this.btnOK.Enabled = false;
            this.waiting.Show();
            m_Worker.RunWorkerAsync();
        }

        private void ModifyStampInfo(OBVAVANStamp stamp)
        {
            try
            {
                float width;
                float height;

                // Both values are parsed before either is assigned, so bad text in either box
                // leaves the stamp's size unchanged.
                width = float.Parse(this.tWidth.Text);
                height = float.Parse(this.tHeight.Text);

                stamp.Width = width;
                stamp.Height = height;
            }
            catch { };
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // 判断
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }

            try
            {
                if (!CheckKeyInfo())
                {
                    // Caught below and shown as a warning.
                    throw new LocalException(3013);
                }

                // 读取印章数据
                TokenInfo tokenInfo = StampReader.GetTokenInfo();
                PdfViewControl.CurrentTokenInfo = tokenInfo;

                // The typed size is written to the stamp before it is appended.
                this.ModifyStampInfo(m_CurrentStamp);

                // 追加印章
                PdfViewControl.Instance.AppendStamp(tokenInfo, m_CurrentStamp);

                // The stamp form closes only after a successful append; any failure keeps it open
                // with a warning.
                StampForm.Instance.Close();
                BookContainer.Instance.Focus();
            }
            catch (LocalException localx)
            {
                ExceptionBox.Show(ErrorLevel.WARNING, localx);
            }
            catch
            {
                string em = "打开印章失败!";
                string detail = "打开印章失败,请检查印章的口令和印章类型设置是否有误!";
                ExceptionBox.Show(ErrorLevel.WARNING, new LocalException(1001, em, detail, detail));
            }
        }

        private bool CheckKeyInfo()
        {
            bool result = StampReader.IsSameCert(TokenReader.GetX509Certificate2());
            return result;
        }

        private void lvList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null FocusedItem means there is no row to load.
            if (this.lvList.FocusedItem != null)
            {
                try
                {
                    int droplistSelectedIndex = this.lvList.FocusedItem.Index;

                    // The row index equals the list index because RefreshListView adds one row per
                    // stamp in order.
                    this.m_CurrentStamp = this.m_MyStampList[droplistSelectedIndex];

                    this.pbImage.Image = ImageUtil.byteArrayToImage(this.m_CurrentStamp.ImageBinary);
                    RefreshStamp(this.m_CurrentStamp);
                    this.pbImage.Refresh();
                }
                catch
                {
                }
            }
        }

        private void RefreshStamp(OBVAVANStamp stamp)
        {
            try
            {
                // Setting tWidth fires tWidth_TextChanged, which writes tHeight from the old
                // ratio; the next line overwrites it, then the ratio is updated.
                this.tWidth.Text = stamp.Width.ToString("0.00");
                this.tHeight.Text = stamp.Height.ToString("0.00");
                m_RatioWH = stamp.Width / stamp.Height;
            }
            catch { }
        }

        private void RefreshStamp()
        {
            // With no rows there is no stamp to show.
            if (this.lvList.Items.Count == 0)
                return;

            // Only row 0 is loaded here; RefreshListView selects it just before calling this.
            if (this.lvList.Items[0].Selected)
            {
                int key = this.lvList.Items[0].Index;
                this.m_CurrentStamp = this.m_MyStampList[key];

                this.pbImage.Image = ImageUtil.byteArrayToImage(this.m_CurrentStamp.ImageBinary);
                RefreshStamp(this.m_CurrentStamp);
                this.pbImage.Refresh();
            }
        }

        private void btnModifyXY_Click(object sender, EventArgs e)
        {
            try
            {
                // The displayed picture and the stored image are rotated. Width and height are
                // swapped on the stamp to match.
                this.pbImage.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone); //修改图形的图像矩阵

                // Swaps the sizes, so 40 by 20 becomes 20 by 40 and RefreshStamp sets the ratio to
                // 0.5.
                float w = m_CurrentStamp.Width;
                float h = m_CurrentStamp.Height;
                m_CurrentStamp.Width = h;
                m_CurrentStamp.Height = w;
                RefreshStamp(m_CurrentStamp);

                // The stored bytes are rebuilt from the stamp's current image, rotated. Transparency is
                // applied only when the preference is on and the bytes don't carry that alpha yet.
                Image img = ImageUtil.byteArrayToImage(m_CurrentStamp.ImageBinary);
                // A new image decoded from the stored bytes is turned; the preview image was
                // already turned separately above.
                img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                // Change transparent
                if (AppPreferences.Instance.UseAlphaStamp && m_CurrentStamp.Alpha != AppPreferences.Instance.AlphaStamp)
                {
                    float alpha = AppPreferences.Instance.AlphaStamp;
                    img = ImageUtil.TransparentImage(img, alpha);
                    m_CurrentStamp.Alpha = alpha;
                }

                // The rotated, possibly transparent image replaces the stamp's bytes, so the next
                // selection or append uses the turned picture.
                this.m_CurrentStamp.ImageBinary = ImageUtil.ImageToBytes(img);

                this.pbImage.Refresh();
            }
            catch { }
        }

        private void tWidth_TextChanged(Object sender, System.EventArgs e)
        {
            try
            {
                // Example: with ratio 2, typing 30 gives a height of 15.00; text that isn't a
                // number leaves tHeight as it was.
                float w = float.Parse(this.tWidth.Text);
                float h = w / m_RatioWH;
                this.tHeight.Text = h.ToString("0.00");
            }
            catch { }
        }

        #endregion

        #region Initialization ------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StampListControl));
            this.lvList = new System.Windows.Forms.ListView();
            this.label2 = new System.Windows.Forms.Label();
            this.rbSignMode1 = new System.Windows.Forms.RadioButton();
            this.rbSignMode2 = new System.Windows.Forms.RadioButton();
            this.rbSignMode3 = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnModifyXY = new System.Windows.Forms.Button();
            this.rbSignMode4 = new System.Windows.Forms.RadioButton();
            this.lWidth = new System.Windows.Forms.Label();
            this.lHeight = new System.Windows.Forms.Label();
            this.tWidth = new System.Windows.Forms.TextBox();
            this.tHeight = new System.Windows.Forms.TextBox();
            this.lMM2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lvList
            // 
            this.lvList.LabelWrap = false;
            this.lvList.Location = new System.Drawing.Point(39, 34);
            this.lvList.MultiSelect = false;
            this.lvList.Name = "lvList";
            this.lvList.Size = new System.Drawing.Size(245, 277);
            this.lvList.TabIndex = 0;
            this.lvList.UseCompatibleStateImageBehavior = false;
            this.lvList.View = System.Windows.Forms.View.List;
            this.lvList.SelectedIndexChanged += new System.EventHandler(this.lvList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(37, 341);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "签章选项:";
            // 
            // rbSignMode1
            // 
            this.rbSignMode1.AutoSize = true;
            this.rbSignMode1.Location = new System.Drawing.Point(125, 342);
            this.rbSignMode1.Name = "rbSignMode1";
            this.rbSignMode1.Size = new System.Drawing.Size(71, 16);
            this.rbSignMode1.TabIndex = 2;
            this.rbSignMode1.TabStop = true;
            this.rbSignMode1.Text = "单次签章";
            this.rbSignMode1.UseVisualStyleBackColor = true;
            this.rbSignMode1.CheckedChanged += new System.EventHandler(this.rbSignMode1_CheckedChanged);
            // 
            // rbSignMode2
            // 
            this.rbSignMode2.AutoSize = true;
            this.rbSignMode2.Location = new System.Drawing.Point(213, 341);
            this.rbSignMode2.Name = "rbSignMode2";
            this.rbSignMode2.Size = new System.Drawing.Size(71, 16);
            this.rbSignMode2.TabIndex = 3;
            this.rbSignMode2.TabStop = true;
            this.rbSignMode2.Text = "多次签章";
            this.rbSignMode2.UseVisualStyleBackColor = true;
            this.rbSignMode2.CheckedChanged += new System.EventHandler(this.rbSignMode2_CheckedChanged);
            // 
            // rbSignMode3
            // 
            this.rbSignMode3.AutoSize = true;
            this.rbSignMode3.Location = new System.Drawing.Point(125, 364);
            this.rbSignMode3.Name = "rbSignMode3";
            this.rbSignMode3.Size = new System.Drawing.Size(59, 16);
            this.rbSignMode3.TabIndex = 4;
            this.rbSignMode3.TabStop = true;
            this.rbSignMode3.Text = "骑缝章";
            this.rbSignMode3.UseVisualStyleBackColor = true;
            this.rbSignMode3.CheckedChanged += new System.EventHandler(this.rbSignMode3_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Location = new System.Drawing.Point(448, 330);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(78, 33);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "开章";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(37, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 15);
            this.label4.TabIndex = 12;
            this.label4.Text = "印章列表";
            // 
            // pbImage
            // 
            this.pbImage.Location = new System.Drawing.Point(326, 34);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(200, 200);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImage.TabIndex = 13;
            this.pbImage.TabStop = false;
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(451, 288);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(75, 23);
            this.btnModify.TabIndex = 14;
            this.btnModify.Text = "修改";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnModifyXY
            // 
            this.btnModifyXY.Location = new System.Drawing.Point(326, 288);
            this.btnModifyXY.Name = "btnModifyXY";
            this.btnModifyXY.Size = new System.Drawing.Size(75, 23);
            this.btnModifyXY.TabIndex = 15;
            this.btnModifyXY.Text = "旋转90度";
            this.btnModifyXY.UseVisualStyleBackColor = true;
            this.btnModifyXY.Click += new System.EventHandler(this.btnModifyXY_Click);
            // 
            // rbSignMode4
            // 
            this.rbSignMode4.AutoSize = true;
            this.rbSignMode4.Location = new System.Drawing.Point(213, 363);
            this.rbSignMode4.Name = "rbSignMode4";
            this.rbSignMode4.Size = new System.Drawing.Size(71, 16);
            this.rbSignMode4.TabIndex = 16;
            this.rbSignMode4.TabStop = true;
            this.rbSignMode4.Text = "多个印章";
            this.rbSignMode4.UseVisualStyleBackColor = true;
            this.rbSignMode4.CheckedChanged += new System.EventHandler(this.rbSignMode4_CheckedChanged);
            // 
            // lWidth
            // 
            this.lWidth.AutoSize = true;
            this.lWidth.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lWidth.Location = new System.Drawing.Point(323, 258);
            this.lWidth.Name = "lWidth";
            this.lWidth.Size = new System.Drawing.Size(21, 14);
            this.lWidth.TabIndex = 17;
            this.lWidth.Text = "宽:";
            // 
            // lHeight
            // 
            this.lHeight.AutoSize = true;
            this.lHeight.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lHeight.Location = new System.Drawing.Point(408, 260);
            this.lHeight.Name = "lHeight";
            this.lHeight.Size = new System.Drawing.Size(21, 14);
            this.lHeight.TabIndex = 18;
            this.lHeight.Text = "高:";
            // 
            // tWidth
            // 
            this.tWidth.Location = new System.Drawing.Point(350, 257);
            this.tWidth.Name = "tWidth";
            this.tWidth.Size = new System.Drawing.Size(51, 21);
            this.tWidth.TabIndex = 19;
            this.tWidth.TextChanged += new System.EventHandler(this.tWidth_TextChanged);
            // 
            // tHeight
            // 
            this.tHeight.Location = new System.Drawing.Point(436, 257);
            this.tHeight.Name = "tHeight";
            this.tHeight.ReadOnly = true;
            this.tHeight.Size = new System.Drawing.Size(51, 21);
            this.tHeight.TabIndex = 20;
            // 
            // lMM2
            // 
            this.lMM2.AutoSize = true;
            this.lMM2.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lMM2.Location = new System.Drawing.Point(493, 260);
            this.lMM2.Name = "lMM2";
            this.lMM2.Size = new System.Drawing.Size(21, 14);
            this.lMM2.TabIndex = 21;
            this.lMM2.Text = "mm";
            // 
            // StampListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lMM2);
            this.Controls.Add(this.tHeight);
            this.Controls.Add(this.tWidth);
            this.Controls.Add(this.lHeight);
            this.Controls.Add(this.lWidth);
            this.Controls.Add(this.rbSignMode4);
            this.Controls.Add(this.btnModifyXY);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rbSignMode3);
            this.Controls.Add(this.rbSignMode2);
            this.Controls.Add(this.rbSignMode1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lvList);
            this.Name = "StampListControl";
            this.Size = new System.Drawing.Size(582, 411);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
