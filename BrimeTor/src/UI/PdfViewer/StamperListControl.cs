/*
 * A borderless panel that lists the stamps of the current token, tracks the chosen token and
 * stamp, and pushes the choice to PdfViewControl. LoadTokenInfo reads a token, and ResetControls
 * rebuilds one StamperPan row per stamp and preselects the first. A click on a row comes back
 * through SelectStamper, which updates the stamp-name label, hides the panel and calls
 * AppendStamp. ShowControl places the panel at a screen point; it hides on mouse leave or when
 * GlobalMouseClick_WithOut finds the cursor outside. One shared instance is kept in a static field
 * and attached to PdfViewControl.Instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.PdfViewer
{
	/// <summary>
	/// 印章列表选择控件
	/// </summary>
	public class StamperListControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 当前Token
        /// </summary>
        private TokenInfo m_TI;
        /// <summary>
        /// 当前印章
        /// </summary>
        private OBVAVANStamp m_Stamp;
        /// <summary>
        /// 印章列表单例
        /// </summary>
        private static StamperListControl instance;
        #region Designer Variable
        private System.ComponentModel.IContainer components = null;//设计器变量
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前Token
        /// </summary>
        public TokenInfo CurrentTi
        {
            get { return this.m_TI; }
        }
        /// <summary>
        /// 当前印章
        /// </summary>
        public OBVAVANStamp CurrentStamp
        {
            get { return this.m_Stamp; }
        }

        /// <summary>
        /// The instance is created lazily. The constructor stores the new object and adds it to
        /// PdfViewControl.Instance, so the first access also gives the control its parent.
        /// </summary>
        public static StamperListControl Instance
        {
            get {
                if (instance == null) {
                    instance = new StamperListControl();
                }
                return instance;
            }
        }
        #endregion

        public StamperListControl()
		{
			this.InitializeComponent();
			// Every construction replaces the shared instance, including when a caller uses new
			// directly instead of Instance.
			instance = this;
			// Adding the control to PdfViewControl gives it the Parent that ShowControl and
			// GlobalMouseClick_WithOut need for coordinate conversion.
			PdfViewControl.Instance.Controls.Add(instance);
			
			
			///
			///解决页面挡住问题
			///
			this.MouseLeave += new EventHandler(this.StampListControl_MouseLeave);	
        }

        private void StampListControl_MouseLeave(object sender, EventArgs e)
        {
            HideControl();
        }

        #region 鼠标移出控件区域时隐藏
        /// <summary>
        /// 控件显示时，鼠标移动事件，检查鼠标位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StamperListControl_MouseMove(object sender, EventArgs e)
        {
            // Builds the control's screen rectangle from its parent-relative Location and hides
            // the control when the cursor is on or beyond any edge.
            Point mpos = Control.MousePosition;
            Point spos = this.Parent.PointToScreen(this.Location);
            int stop = spos.Y;
            int sleft = spos.X;
            int sright = sleft + this.Width;
            int sbottom = stop + this.Height;
            Trace.WriteLine("当前容器位置:Y=" + stop + ",X=" + sleft + ",Bottom=" + sright + ",Bottom=" + sbottom + ",鼠标位置X="+mpos.X+",Y="+mpos.Y);
            if (mpos.X <= sleft || mpos.X >= sright || mpos.Y <= stop || mpos.Y >= sbottom)
            {
                this.HideControl();
            }
        } 
        #endregion

        #region 选择印章列表加载方法
        /// <summary>
        /// 加载选择印章列表
        /// </summary>
        public void LoadTokenInfo()
        {
            try
            {
                // On failure m_TI and m_Stamp are cleared, and ResetControls then runs with null.
                m_TI = TokenReader.GetToken();
            }
            catch (LocalException e)
            {
                m_TI = null;
                m_Stamp = null;
                PdfViewControl.Instance.LabStamperName.Text = "";
                ExceptionBox.Show(ErrorLevel.ERROR, e);
            }
            ResetControls();
        } 
        #endregion

        #region 静态方法
        /// <summary>
        /// 重新创建单例
        /// </summary>
        public static void Rebuild()
        {
            // This only clears the field; the next Instance access constructs a new control and
            // adds it to PdfViewControl again.
            instance = null;
        } 
        #endregion

        #region 清除印章
        /// <summary>
        /// 清除当前Token与印章
        /// </summary>
        public void ClearStamper()
        {
            m_TI = null;
            m_Stamp = null;
            // With m_TI null, ResetControls empties the list and blanks the stamp-name label.
            ResetControls();
        }
        #endregion

        #region 重设印章列表控件
        /// <summary>
        /// 重设印章列表控件
        /// </summary>
        private void ResetControls() {
            // Old rows are removed before the null check, so a missing token leaves no stale rows
            // behind.
            this.Controls.Clear();

            if (m_TI == null) {
                PdfViewControl.Instance.LabStamperName.Text = "";
                return;
            }
            
            int num = 0;
            int height =60;
            foreach (OBVAVANStamp st in m_TI.Values)
            {
                StamperPan pan = new StamperPan(st);
                pan.Left = 0;
                pan.Top = num * pan.Height;
                this.Controls.Add(pan);
                // The first stamp becomes the current one, so after any rebuild that finds stamps
                // a selection already exists and the label shows its name.
                if (num == 0)
                {
                    this.m_Stamp = st;
                    PdfViewControl.Instance.LabStamperName.Text = st.Name;
                }
                num++;
                height = pan.Height;
                int width = pan.Width;
            }
            // The height is the row count times the last row's height. With no stamps, h keeps its
            // starting value of 60; for example, two 60-pixel rows give 120.
            int h = height;
            if (num > 0) {
                h= num * (height );
            }
            this.Height = h;
        } 
        #endregion

        #region 显示控件
        /// <summary>
        /// 显示控件
        /// </summary>
        public void ShowControl(Point screenPoint) {
            // Left and Top are relative to the parent, so the screen point is first converted to
            // the parent's client coordinates.
            Point clientPoint = this.Parent.PointToClient(screenPoint);
            this.Visible = true;
            this.Left = clientPoint.X;
            this.Top = clientPoint.Y;
            // BringToFront keeps the list above the sibling controls it overlaps inside
            // PdfViewControl.
            this.BringToFront();
        } 
        #endregion

        #region 隐藏控件
        /// <summary>
        /// 隐藏控件
        /// </summary>
        private void HideControl() {
            this.Visible = false;
        } 
        #endregion

        #region 选择印章按方法
        /// <summary>
        /// 选择印章
        /// </summary>
        /// <param name="stampe"></param>
        public void SelectStamper(OBVAVANStamp stampe)
        {
            ///
            ///设置印章
            ///
            this.m_Stamp = stampe;
            // A null stamp is accepted: the label is blanked, and AppendStamp is still called with
            // the null stamp.
            if (stampe == null)
            {
                PdfViewControl.Instance.LabStamperName.Text = "";
            }
            else
            {
                PdfViewControl.Instance.LabStamperName.Text = stampe.Name;
            }
            this.HideControl();

            // The token is passed along with the stamp; m_TI is whatever LoadTokenInfo last stored
            // and may be null.
            PdfViewControl.Instance.AppendStamp(m_TI, m_Stamp);
        } 
        #endregion

        #region 判断鼠标移动到控件外部时，隐藏控件
        /// <summary>
        /// 判断鼠标移动到控件外部时，隐藏控件
        /// </summary>
        public static void GlobalMouseClick_WithOut()
        {
            // Does nothing when no instance exists or the instance is already hidden, so it can be
            // called on every click.
            if (instance != null&&instance.Visible)
            {
                Point mpos = Control.MousePosition;
                Point spos = instance.Parent.PointToScreen(instance.Location);
                int stop = spos.Y;
                int sleft = spos.X;
                int sright = sleft + instance.Width;
                int sbottom = stop + instance.Height;
                int mX = mpos.X;
                int mY = mpos.Y;
                // The strict comparisons count border pixels as inside, whereas the mouse-move
                // check treats them as outside.
                if (mX < sleft || mX > sright || mY < stop || mY > sbottom)
                {
                    instance.Visible = false;
                }
            }
        } 
        #endregion

        #region Dispose
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }  
        #endregion


        #region 设计器产生的代码
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StamperListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "StamperListControl";
            this.Size = new System.Drawing.Size(250, 148);
            this.ResumeLayout(false);

        }
        #endregion

        private void StampControl_Load(object sender, System.EventArgs e)
        {
            
        }
        #endregion
	}
}
