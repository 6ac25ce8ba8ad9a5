/*
 * A Windows Forms control that displays a PDF and drives its signing and verification, reached
 * through one shared instance that the constructor and the static Instance getter both set. Page
 * number, page count and zoom are stored here and clamped, and each change asks the UI to redraw
 * itself through InvokeUpdate. Setting M_OriginalFileName to an empty value resets shared state
 * held by the scroll bars, bookmarks, verify and attachment panels, page views and the current
 * document. Background workers do the slow work off the UI thread: one adds stamps and then
 * verifies the document, one loads verification data, and one reopens the PDF reader. Each of them
 * posts its follow-up back to the UI thread with BeginInvoke.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using CustomComboBox;
using iTextSharp.text.pdf;
using BrimeTor.Signer;
using BrimeTor.UI.ImageProduct;
using BrimeTor.Util;
using BrimeTor.Verifier;
using System.Text;
using BrimeTor.UI.CustomControl;
using BrimeTor.Token;





namespace BrimeTor.UI.PdfViewer
{
	[Guid("FB5AD56C-F06C-3019-B26A-4E4A36103C89")]
	public partial class PdfViewControl : UserControl
	{
	
		#region 公共成员
		public static bool isPdfReaderUpdate = false;
		public BookContainer bookContainer1;

		/// <summary>
		/// The setter does not clamp the value; it stores it and then asks the UI to refresh the
		/// page-count display.
		/// </summary>
		public int Current_PageCount
		{
			get
			{
				return mCurrent_PageCount;
			}
			set
			{
				mCurrent_PageCount = value;

				this.InvokeUpdate("UpdatePageCount");
			}
		}


		private int mCurrent_PageCount = 0;

		public static int SignPage=0;
	    private int mCurrent_PageNum = 0;

		public int Current_PageNum
		{
			get
			{
				return mCurrent_PageNum;
			}
			// The value is stored before the check for an open file, so with no file open any
			// value, including 0, is kept unclamped. With a file open it is clamped to
			// 1..Current_PageCount: with 10 pages, 15 becomes 10 and -3 becomes 1. The upper clamp
			// runs last, so a page count of 0 turns any value into 0.
			set
			{
				mCurrent_PageNum = value;

				if (this.M_OriginalFileName == string.Empty)
				{
					return;
				}

				if (mCurrent_PageNum <= 1)
				{
					mCurrent_PageNum = 1;
				}
				if (mCurrent_PageNum > Current_PageCount)
				{
					mCurrent_PageNum = Current_PageCount;
				}

				this.InvokeUpdate("UpdatePageText");
			}
		}

		public float M_LastZoomLevel = 1.0f;
		private float mCurrent_ZoomLevel = 1.0f;

		public float Current_ZoomLevel
		{
			get
			{
				return mCurrent_ZoomLevel;
			}
			// Unlike Current_PageNum, the whole assignment is dropped while no file is open, so
			// the previous zoom is kept.
			set
			{
				if (this.M_OriginalFileName == string.Empty)
				{
					return;
				}

				mCurrent_ZoomLevel = value;
				if (mCurrent_ZoomLevel < 0.01f)
				{
					mCurrent_ZoomLevel = 0.01f;
				}
				if (mCurrent_ZoomLevel > 3.0f)
				{
					mCurrent_ZoomLevel = 3.0f;
				}

				// Round-trips the clamped value through its default string form, so the stored
				// zoom holds no more digits than ToString prints.
				mCurrent_ZoomLevel = float.Parse(mCurrent_ZoomLevel.ToString());

				string sOffset = (mCurrent_ZoomLevel * 100) + "%";

				this.InvokeUpdate("UpdateZoomText");
			}
		}

		/// <summary>
		/// Steps the zoom by 0.25 and redraws the page. The setter caps the result, so 2.9 becomes
		/// 3.15 and is stored as 3.0.
		/// </summary>
		public void AddZoomLevel()
		{
			if (this.M_OriginalFileName.Equals(""))
			{
				return;
			}

			this.Current_ZoomLevel = mCurrent_ZoomLevel + 0.25f;
			Instance.DisplayCurrentPage("AddZoom");
		}

		public void SubZoomLevel()
		{
			if (this.M_OriginalFileName.Equals(""))
			{
				return;
			}

			// 0.1 minus 0.25 gives -0.15, which the setter raises to the 0.01 floor.
			this.Current_ZoomLevel = mCurrent_ZoomLevel - 0.25f;
			Instance.DisplayCurrentPage("AddZoom");
		}

		private string mTempFileName = "";

		public string M_TempFileName
		{
			get
			{
				return this.mTempFileName;
			}
			// The previous temporary file is deleted only when the new value is empty, and any
			// failure to delete is ignored. Replacing one non-empty name with another leaves the
			// old file on disk.
			set
			{
				string sPre = this.mTempFileName;

				this.mTempFileName = value;

				if (this.mTempFileName == string.Empty && File.Exists(sPre))
				{
					try
					{
						File.Delete(sPre);
					}
					catch
					{
					}
				}

			}
		}

		private string mOtherFileName = string.Empty;

		public string M_OtherFileName
		{
			get
			{
				return this.mOtherFileName;
			}
			set
			{
				this.mOtherFileName = value;
			}
		}


		private string mTempSourceName = "";
		public string M_lastOpenFile
		{
			get
			{
				return this.mTempSourceName;
			}
		}
		private string mOriginalFileName = "";
		public string M_OriginalFileName
		{
			get
			{
				return this.mOriginalFileName;
			}
			// The name is also copied into UserInfo.FilePath on every assignment, whether it is
			// empty or not.
			set
			{
				this.mOriginalFileName = value;
				UserInfo.FilePath = mOriginalFileName;
				// A null or empty name acts as the close path and clears the image request queue,
				// the page and stamp data, and the side panels. Current_PageNum = 0 sticks because
				// the page setter skips its clamping once the name is empty.
				if (string.IsNullOrEmpty(mOriginalFileName))
				{
					ImageProducer.ReqQueue.Clear();
					BookScrollBar.Instance.Restoration();
					BookContainer.DocumentPDU.PagePDUs = null;
					BookContainer.DocumentPDU.ListStampPDU.Clear();

					Bookmarks.Instance.ClearBookmarks();
					VerifySign.Instance.ClearVerifySign();
					AttachmentControl.Instance.ClearAttachment();

					BookView.Instance.ClearPageViews();
					BookHScrollBar.Instance.Visible = false;
					Current_PageNum = 0;
					this.Current_PageCount = 0;

					M_Password = "";
					this.Current_ZoomLevel = 1.0f;
				}
				else
				{
					BookScrollBar.Instance.Visible = true;
					// The stored offset is reset only when the new file differs from
					// mTempSourceName. The title held under mTempSourceName is removed from the
					// button control when one exists.
					if (mOriginalFileName != mTempSourceName)
					{
						UserInfo.ResetOffset();
					}
					IButtonControl ibtn = NewForm.Instance.GetButtonControl();
					if( ibtn != null )
						ibtn.RemovePdfTitle( mTempSourceName );
				}

			

			}
		}

		private string mPassword = "";

		public string M_Password
		{
			get
			{
				return this.mPassword;
			}
			set
			{
				mPassword = value;
				// The password is kept in step with UserInfo.PassWord on every assignment.
				UserInfo.PassWord = mPassword;
			}
		}

		
		/// <summary>
		/// Removes U+0019 characters from the name and looks up the stored page string. It then
		/// converts that string to an int and jumps to the page, where the page setter clamps
		/// out-of-range numbers. A missing name or any exception, such as a non-numeric location,
		/// returns false.
		/// </summary>
		public bool GotoBookMark(string name)
		{
			try
			{
				//替换掉不可显示的无效位
				name = name.Replace("\u0019", "");
				if (!Bookmarks.mapBookMark.ContainsKey(name))
				{
					return false;
				}
				string sLocation = Bookmarks.mapBookMark[name];
				int nLocation = System.Convert.ToInt32(sLocation);
				Instance.Current_PageNum = nLocation;
				Instance.DisplayCurrentPage("Next_bookmark");

				return true;
			}
			catch
			{
				return false;
			}

		}

        private byte[] docData = null;
        private string docDataGuid = string.Empty;

        public byte[] DocData
        {
            get
            {
                return this.docData;
            }
        }

        public string DocDataGuid
        {
            get
            {
                return this.docDataGuid;
            }
        }

        private bool mIsBufferMode = false;

        public bool BufferMode
        {
            get
            {
                return this.mIsBufferMode;
            }
        }

        private SignMode hasMode;

        public SignMode CurrentMode
        {
            get
            {
                return this.hasMode;
            }
        }

        private string sid;

        public string Sid
        {
            get
            {
                return sid;
            }
        }

        public static BrimeTor.Token.OBVAVANStamp CurrentStamp
        {
            get
            {
                return UserInfo.CurrentStamp;
                
            }
            set
            {
                UserInfo.CurrentStamp = value;
               
            }
            
        }

        #endregion

       
        #region 内部成员
        private static PdfViewControl mInstance;

        public static PdfViewControl Instance
        {
            get
            {
                // The constructor also assigns mInstance, so once any control has been built this
                // getter returns the most recently constructed one instead of creating another.
                if (mInstance == null)
                {
                    mInstance = new PdfViewControl();
                }
                return mInstance;
            }
        }
        public static BrimeTor.Token.TokenInfo CurrentTokenInfo;
        private static StamperList stamperList;

        public StamperList DownListPanel
        {
            get
            {
                // The list is built once with the CurrentTokenInfo of that moment and then kept in
                // a static field, so later changes to CurrentTokenInfo do not rebuild it.
                if (stamperList == null)
                {
                    stamperList = new StamperList(CurrentTokenInfo);
                }
                return stamperList;
            }
        }

        #endregion

		#region CA功能相关
        public bool M_SignatureMark { get; set; }//是否电子签名

        public string BlankSignatureName { get; set; }//空白印章名称

        public StampBox WaterMask = new StampBox();

        public StampBox QRCode = new StampBox();

        public bool IsStampPositionLocked { get; set; }//印章是否移动，初始为可移位

        public int SignaturePage{get;set;}//用于电子签名传入的页码
        #endregion

        public PdfViewControl()
        {
            mCurrent_ZoomLevel = 1.0f;
            M_LastZoomLevel = 1.0f;

            mTempFileName = string.Empty;

            mOtherFileName = string.Empty;

            mTempSourceName = "";

            mOriginalFileName = "";

            mPassword = "";

            M_SignatureMark = false;
			
			docData = null;
			docDataGuid = string.Empty;

			// This static flag switches off the cross-thread access check for every control in the
			// process, so the background workers below can set control properties directly.
			Control.CheckForIllegalCrossThreadCalls = false;

			// Assigned before InitializeUI and the child setup, so any code reached from there
			// that reads Instance gets this control rather than constructing a second one.
			PdfViewControl.mInstance = this;
			
			//初始化浏览区
			this.InitializeUI();

			this.bookContainer1 = new BookContainer();
            this.splitContainer1.Panel2.Controls.Add(this.bookContainer1);
			this.bookContainer1.BackColor = System.Drawing.Color.FromArgb(255, 200, 200, 200);
			this.bookContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bookContainer1.Location = new System.Drawing.Point(0, 0);
			this.bookContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.bookContainer1.Name = "bookContainer1";
			this.bookContainer1.Size = new System.Drawing.Size(616, 610);
			this.bookContainer1.TabIndex = 1;

			//展开“附件”按国
            this.BtnAttachment.Visible = true; ;
            new Bookmarks().HideBookmarks();
            new VerifySign().HideVerifySign();
            new AttachmentControl();

			//书签控件的初始化
            this.Init();
            StamperListControl.Rebuild();

			// Attaches the DoWork handlers here; this must happen before any of the workers is
			// started.
			this.InitBackgroundWorker();
        }


		private bool m_isVerifyFinish = true;

		public bool IsVerifyFinish
        {
			get
			{
				return m_isVerifyFinish;
			}
			// Enables all buttons when the flag is true and disables them when it is false, and it
			// hides the tip only when verification has finished. Exceptions are swallowed, so
			// setting this flag never throws.
			set
			{
				m_isVerifyFinish = value;
				try
				{
					if (MiveNoButton.Instance != null)
					{
						MiveNoButton.Instance.EnableAllButtons(m_isVerifyFinish);
					}

					if (m_isVerifyFinish == true)
					{
						TipsBox2.Instance.HideTip();
					}

				}
				catch
				{
				}
			}
        }

		IContainer components=null;
		/// <summary>
		/// Raised by Interlocked.Increment at the end of Worker_Sign_DoWork.
		/// </summary>
		int mWorkDone;

		/// <summary>
		/// 当前线程有没有运行完。
		/// </summary>
		public bool IsWorkerDone
		{
			get
			{
				// True only at exactly two increments; a third increment makes this false again.
				return mWorkDone == 2;
			}
		}

		/// <summary>
		/// 印章移动时的位移
		/// </summary>
		float offsetXWaterMask = 0.5f;

		float offsetYWaterMask = 0.5f;

		private string mQRCodeText;

		float offsetXQRCode;

		float offsetYQRCode;

		private BackgroundWorker Worker_Sign = new BackgroundWorker();
		private BackgroundWorker Worker_Verify = new BackgroundWorker();
		private BackgroundWorker Worker_AddBox = new BackgroundWorker();

		private ShadowControl shadowControl = new ShadowControl("");
		public Label line = new Label();
		private Panel panelArrow = new Panel();
		public PictureBox picArrow = new PictureBox();
		public string UploadMsg = "";

		private PictureBox pictureBox1;
		private PictureBox pictureBox2;
		public Label LabStamperName;
		private Panel panel1;
		public Panel AssPanel;
		private PictureBox pictureBox3;
		private Label label1;
		private Panel panel2;
		private PictureBox pictureBox4;
		private PictureBox pictureBox5;
		private Panel panel3;
		private PictureBox pictureBox6;
		private PictureBox pictureBox7;
		private Panel panel4;
		private Button button1;
		private Button button2;
		public SplitContainer splitContainer1;
		private Panel panel5;
		private Panel panel6;
		private Panel panel7;
		private Panel panel8;
		private ToolStripMenuItem toolStripMenuItem1;
		private SaveFileDialog saveFileDialog1;
		private PictureBox pictureBox8;
		private PictureBox pictureBox9;
		private PictureBox pictureBox10;
		private PictureBox pictureBox11;
		private TextBox textBox1;
		private Label label2;
		private ComboBox comboBox1;
		private ContextMenuStrip contextMenuStrip1;
		private PictureBox pictureBox12;
		private PictureBox pictureBox13;
		private EventReceiver eventReceiver1;
		private ListBox listBox1;
		private CustomComboBox.CustomComboBox customComboBox1;
		private PictureBox pictureBox14;
		private ToolTip toolTip1;
		public PictureBox BtnAttachment;
		public PictureBox BtnVerifySign;
		public PictureBox BtnMarkBook;

		#region 后台线程
		/// <summary>
		/// 后台线程中定义的代码，当线程被触发时就执行这里面的代码
		/// </summary>
		void InitBackgroundWorker()
		{
			Worker_Sign.DoWork += new DoWorkEventHandler(Worker_Sign_DoWork);
			Worker_Verify.DoWork += new DoWorkEventHandler(Worker_Verify_DoWork);
			Worker_AddBox.DoWork += new DoWorkEventHandler(Worker_AddBox_DoWork);
		}

        #endregion

        /// <summary>
		/// 添加印章、电子签章
		/// </summary>
		void AddTwoStampAsync()
		{
            try
            {
                StampReader.iTextAddBox(this.BufferMode, false);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddTwoStampAsync 异常:", ex);
            }
		}

		/// <summary>
		/// 转换印章坐标，标识印章被刷新
		/// </summary>
		void DecSignature()
		{

		
			// Nothing is placed unless the shared reader is ready.
			if (!PDFSigner.IsReady())
			{
				SystemLogger.Log("DecSignature 创建失败。");
				return;
			}
			try
			{
				SystemLogger.Log("5. Stamp DecSignature 解析签名域");
				
				iTextSharp.text.Rectangle rt ;
				int page ;

				// Only the first DefaultMaxPageCount pages are counted when the document is
				// longer.
				int  pagecount = PDFSigner.pdfReader.NumberOfPages >  UserInfo.DefaultMaxPageCount ? UserInfo.DefaultMaxPageCount : PDFSigner.pdfReader.NumberOfPages;
			
				int  nWait = 0;
				// Polls every 10 ms until the page views exist. After 501 passes, about 5 seconds,
				// it gives up and places the boxes anyway, and the null checks below skip pages
				// that are still missing.
				while (BookView.Instance.Count < pagecount)
				{
					nWait ++ ;
					if ( nWait > 500)
					{
						break;
					}
					Thread.Sleep(10);
				}

				foreach (var keyPair in StampReader.DicSignaturePos)
				{
					var fieldPos = keyPair.Key;
					var signScreenName = keyPair.Value;                    
					rt = fieldPos.position;
					page = fieldPos.page;
					// Field positions are in PDF coordinates and are converted for the given page
					// before use. Pages are 1-based, hence the page - 1 index, and each box gets a
					// fresh Guid as its id.
					rt = PDFSigner.ConvertCoordinate(PDFSigner.pdfReader, page, rt);
					var id = Guid.NewGuid().ToString();
					
					if (BookView.Instance[page - 1] != null)
					{
					                  
						BookView.Instance[page - 1].SetBoxInfo((int) rt.Left, (int) rt.Top, (int) rt.Width,
						                                       (int) rt.Height, signScreenName, id, "");
					}
				}

	
				if (StampReader.listLinkNode != null)
				{
					foreach (var item in StampReader.listLinkNode)
					{
						var id = Guid.NewGuid().ToString();
						int page1 = item.page;
						var rect = item.position;
						var url = item.url;

						// Taking the absolute value gives a positive size even when the corners
						// are stored in reverse order. The box is anchored at llx and ury, the
						// left and upper edges.
						float wt = Math.Abs(rect.urx - rect.llx);
						float ht = Math.Abs(rect.ury - rect.lly);
						//注入超链接信息
						if (BookView.Instance[page1 - 1] == null)
						{
							SystemLogger.Log("空对像BookView.Instance[page1 - 1] 超链接页码为：" + page1);
							continue;
						}                
						BookView.Instance[page1 - 1].SetBoxInfo((int)rect.llx, (int)rect.ury, (int)wt, (int)ht, url, "link", id, item.data);                    
					}
				}
				

			}
			catch (Exception e)
			{
				SystemLogger.Log("DecSignature 异常:", e);
			}
			finally
			{
				// The tip is hidden even when parsing fails or returns early inside the try.
				TipsBox2.Instance.HideTip();
			}
		}

		/// <summary>
		/// 进行SIGN并验签
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Worker_Sign_DoWork(object sender, DoWorkEventArgs e)
		{
			// Adds the stamps first, then verifies the result, then posts Registry_Invoke to the
			// UI thread. The finally block counts the run even when one of these steps throws.
			try
			{
				AddTwoStampAsync();
				VerifyPDF();

				EventHandler d= new  EventHandler(Registry_Invoke);

				this.BeginInvoke(d);
			}
			catch (Exception ex)
			{
				SystemLogger.Log("Worker_Sign_DoWork ", ex);
			}
			finally
			{
                Interlocked.Increment(ref mWorkDone);
            }
		}

		/// <summary>
		/// 后台验证签名
		/// </summary>
		void VerifyPDF()
		{
			try
			{
				DateTime dt1 = DateTime.Now;
				// Disables the buttons for the length of the check; SignVerify sets the flag back
				// to true afterwards.
				IsVerifyFinish = false;
				var v = new VerifySigner();
				// The results are stored in the static VerifySigner.listVerify, which
				// DisplayWaterMaskAndNotify later reads.
				VerifySigner.listVerify = v.GetVerifySignObjectFromPDF_Thread(PDFSigner.pdfReader, StampReader.DicSignatureInfo);
				DateTime dt2 = DateTime.Now;
				string sdig = (dt2 - dt1).ToString();
				SystemLogger.Log("线程VerifyPDF用时(秒)：" + sdig);


			}
			catch (Exception e)
			{
				SystemLogger.Log("VerifyPDF异常:", e);
			}
		}

		/// <summary>
		/// 后台verify印章(这1个只做验证)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Worker_Verify_DoWork(object sender, DoWorkEventArgs e)
		{
            // Loads the data on the worker thread and then posts Worker_Verify_DWork to the UI
            // thread. If LoadVerifyData throws, the BackgroundWorker captures the exception and
            // the post is not reached.
            LoadVerifyData();
            this.BeginInvoke(new EventHandler(Worker_Verify_DWork));
		}

		/// <summary>
		/// 印章验证函数
		/// </summary>
		void SignVerify()
		{
			// The boxes are placed before the views are refreshed, so the refresh draws them. Only
			// after that does it set the finish flag, which re-enables the buttons.
			DecSignature();
			RefreshPageViews();
			IsVerifyFinish = true;
			MemoryManage.ClearMemory();
			NewForm.Instance.SetFouce();

			//刷新水印
			string txt = BrimeTor.UI.Dialog.AppPreferences.Instance.WaterMaskText;
			if (!string.IsNullOrEmpty(txt) && UserInfo.bShowWaterMaskTip == true)
			{
				DisplayWaterMaskAndNotify(txt);
			}

			if (BrimeTor.UI.Dialog.AppPreferences.Instance.EventType.Contains("Opened"))
				NewForm.Instance.OnAfterOpenFile();
		}

		void DisplayWaterMaskAndNotify(string txt)
		{
			try
			{
				// Returns for the preference text that states the unit has no watermark
				// permission. It also returns when verification found any signatures, so a signed
				// document is never rewritten here.
				if (txt == "你所在的单位没有添加单位水印的权限")
				{
					return;
				}

                if (VerifySigner.listVerify.Count > 0)
                {
                    return;
                }

			    // Only the part before the first '|' is shown and applied, so "Dept A|x" becomes
			    // "Dept A".
			    var sUserInfo = txt.Split(new char[] {'|'});

			    txt = sUserInfo[0];

				string notic = "是否添加水印信息： " +txt+ "," + " 请选择";
				DialogResult result = MessageBox.Show(notic, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

				if (result == DialogResult.OK)
				{
					// The name and password are copied into locals before CloseFile, so the reopen
					// uses the values from before the file was closed.
					string temp = mOriginalFileName;
					var pw = mPassword;
					string tempdest = BrimeTor.UI.Dialog.AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
					int n = iTextSharpUtil.AddWaterMask(temp, tempdest, txt);
					// Only a return of 0 leads to the replace-and-reopen step. The original is
					// overwritten with the watermarked copy, the temporary file is removed, and
					// the document is reopened at page 1.
					if (n == 0)
					{
						CloseFile();
						File.Copy(tempdest, temp, true);
						FileConvertUtil.DeleteFile(tempdest);
						this.OpenFileSynchronous(temp, 1, pw);
					}
				}


			}
			catch (Exception ex)
			{
				SystemLogger.Log("DisplayWaterMaskAndNotify 异常:", ex);
			}
		}

		void RefreshPageViews()
		{
			try
			{
				// Rebuilds the verify panel, updates the title and verify state for the current
				// file, and redraws the views around the current page. Any failure is logged and
				// not rethrown.
				VerifySign.Instance.InitVerifySign();

				IButtonControl oBtn = NewForm.Instance.GetButtonControl();

				oBtn.AddPdfTitle(mOriginalFileName);
				oBtn.RefreshVerifyState(mOriginalFileName);

				BookView.Instance.RefreshPageViews(Current_PageNum);

				TipsBox2.Instance.HideTip();

				SystemLogger.DebugLog("此时间是SIGN线程后时间：" + DateTime.Now.ToString("yyyymmdd HH:MM:SS"));


			}
			catch (Exception e)
			{
				SystemLogger.Log("RefreshPageViews异常:", e);
			}
		}

		/// <summary>
		/// 显示盖章进度
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Worker_AddBox_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// ProgressPercentage carries a page number here, not a percentage. For example, 3
				// with user state "x" shows the stamping message for page 3 followed by "x".
				StringBuilder sb = new StringBuilder();
				sb.Append("正在盖邮票第");
				sb.Append(e.ProgressPercentage);
				sb.Append("页,");
				sb.Append(e.UserState);

				string sinfo = sb.ToString();

				TipsBox2.Instance.UpdateText(sinfo);

			}
			catch (Exception ex)
			{
				SystemLogger.Log("Worker_AddBox_ProgressChanged 异常:", ex);
			}
		}

		/// <summary>
		/// 重新加载PDF并刷新印章
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Worker_AddBox_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// Closes and reopens the shared reader so that it picks up the changed file. POST
				// is posted to the UI thread even when the reopen fails.
				PDFSigner.Close();
				PDFSigner.InitPdfReader();
			}
			catch (Exception ex)
			{
				SystemLogger.Log("AddSignatureAsync 异常:", ex);
			}

			this.BeginInvoke(new EventHandler(POST));
		}
		#region 结束线程
		/// <summary>
		/// SIGN&VERIFY两个线程结束之后加载SignerInfo里的印章
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Worker_Verify_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
            // Runs on the thread that raised completion and loads the stamps held in the signer
            // information.
            LoadSignerStamps();
		}
		#endregion


    }
}
