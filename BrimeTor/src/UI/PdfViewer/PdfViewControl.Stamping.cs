/*
 * Handles stamping, signing, watermark and QR images, zoom and page navigation for the PDF viewer
 * control. Stamps come from the token (ReadStampInKey) or the gateway into the stamp combo.
 * AppendStamp turns a chosen stamp into a single pending StampPDU and makes the cursor show its
 * image. Sign checks the first stamp's TrustID against the token, runs the signer dialog and
 * reopens the result from the buffer or the output file. Zoom methods set Current_ZoomLevel, then
 * DisplayCurrentPage re-zooms the page views and scrolls back to Current_PageNum; page numbers are
 * 1-based while BookView.Instance is indexed from 0.
 */
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BrimeTor.UI.PdfViewer
{
	public partial class PdfViewControl : UserControl
	{
		/// <summary>
		/// Enables or disables the navigation, page-number, zoom and file buttons together, then
		/// gives each picture box its normal or greyed image; textBox1, comboBox1, button1 and
		/// button2 change only their Enabled state.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EnableToolButton(bool type)
		{
			pictureBox4.Enabled = type;
			pictureBox5.Enabled = type;
			textBox1.Enabled = type;
			pictureBox7.Enabled = type;
			pictureBox6.Enabled = type;
			comboBox1.Enabled = type;
			button1.Enabled = type;
			button2.Enabled = type;
			pictureBox2.Enabled = type;
			pictureBox3.Enabled = type;
			// Each image test reads back the Enabled value set just above, so the image always
			// matches the type argument.
			if (pictureBox4.Enabled)
			{
				pictureBox4.Image = Properties.Resources.btn_per01;
			}
			else
			{
				pictureBox4.Image = Properties.Resources.btn_per01_g;
			}
			if (pictureBox5.Enabled)
			{
				pictureBox5.Image = Properties.Resources.btn_next02;
			}
			else
			{
				pictureBox5.Image = Properties.Resources.btn_next02_g;
			}
			if (pictureBox7.Enabled)
			{
				pictureBox7.Image = Properties.Resources.btn_down;
			}
			else
			{
				pictureBox7.Image = Properties.Resources.btn_down_g;
			}
			if (pictureBox6.Enabled)
			{
				pictureBox6.Image = Properties.Resources.btn_up;
			}
			else
			{
				pictureBox6.Image = Properties.Resources.btn_up_g;
			}
			if (pictureBox2.Enabled)
			{
				pictureBox2.BackgroundImage = Properties.Resources.closefile_nav;
			}
			else
			{
				pictureBox2.BackgroundImage = Properties.Resources.closefile_nav_bg;
			}
			if (pictureBox3.Enabled)
			{
				pictureBox3.BackgroundImage = Properties.Resources.btn_save;
			}
			else
			{
				pictureBox3.BackgroundImage = Properties.Resources.btn_save_g;
			}
		}

		/// <summary>
		/// Each precondition failure shows its error code and returns with nothing changed: the
		/// token must be non-null, at least one stamp must exist, and the first stamp's TrustID
		/// must equal the token's. Only that first stamp is handed to the signer dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Sign(TokenInfo ti, bool SelectPath)
		{
			if (ti == null)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3005));
				return;
			}
			if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3009));
				return;
			}
			StampPDU firstStamp = BookContainer.DocumentPDU.ListStampPDU[0];
			if (firstStamp.TrustID != ti.TrustID)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3007));
				return;
			}
			string outPath = "";
			// In file mode the output path joins the original file's directory, fixed text, the
			// original base name and a fixed suffix; in buffer mode it stays empty and the
			// dialog's output control is hidden.
			if (!BufferMode)
			{
				outPath = Path.GetDirectoryName(M_OriginalFileName) + "\fõp\fXWÚø«OgºÇä*`." + Path.GetFileNameWithoutExtension(M_OriginalFileName) + "+`\"\u001f\u001d?\'=.-\u0019\u001faú\\\u0001\u000bB";
			}
			SignerParam signerParam = new SignerParam();
			signerParam.OriginalPath = M_OriginalFileName;
			signerParam.TempPath = "";
			signerParam.StampPDU = BookContainer.DocumentPDU.ListStampPDU[0];
			signerParam.OutPath = outPath;
			SignerParamWindow signerParamWindow = new SignerParamWindow(signerParam);
			signerParamWindow.ShowOutputControl(!BufferMode);
			DialogResult dialogResult = signerParamWindow.ButtonOnSign(false);
			// Both OK and Ignore go on to reload the document; any other result returns before
			// M_TempFileName is cleared.
			if (dialogResult != DialogResult.OK && dialogResult != DialogResult.Ignore)
			{
				return;
			}
			M_TempFileName = string.Empty;
			if (BufferMode)
			{
				bool verified = true;
				// Verification runs only when BlankSignatureName is set; otherwise verified stays
				// true and the signed bytes are accepted.
				if (Instance.BlankSignatureName != null)
				{
					verified = RSASigner.PdfVerifySign(SigningController.getInstance().SignedPdfDocument);
				}
				// On a failed check the view reopens Instance.DocData rather than the signed
				// bytes, then shows error 2000.
				if (!verified)
				{
					OpenBuffer2(Instance.DocData, mOriginalFileName, 1, M_Password);
					LocalException error = new LocalException(2000, "\u001c'Ä]j<j@dMMomMrjtjorrQwBpPvrtq");
					ExceptionBox.Show(ErrorLevel.ERROR, error);
					return;
				}
				// Reopens the signed bytes at page 1, moves to SignPage, and writes whatever
				// Instance.DocData holds after that reopen back to the original file, only if that
				// file exists.
				OpenBuffer2(SigningController.getInstance().SignedPdfDocument, mOriginalFileName, 1, M_Password);
				Instance.GotoPage(SignPage);
				if (File.Exists(Instance.M_OriginalFileName))
				{
					File.WriteAllBytes(Instance.M_OriginalFileName, Instance.DocData);
				}
			}
			else
			{
				// The path is read from signerParam after the dialog has run, with the same
				// password.
				OpenFile(signerParam.OutPath, 1, M_Password);
				Instance.GotoPage(SignPage);
			}
			// Reached on every accepted path except the failed-verification return, which exits
			// before it.
			SigningController.getInstance().DestroyComponent();
		}

		/// <summary>
		/// Non-interactive overload with the same token and stamp checks, but it passes every stamp
		/// in ListStampPDU, mPassword and TokenReader.PIN to the signer with pdfData; outData is
		/// left untouched when a check fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Sign(TokenInfo ti, byte[] pdfData, ref byte[] outData)
		{
			if (ti == null)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3005));
				return;
			}
			if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3009));
				return;
			}
			StampPDU firstStamp = BookContainer.DocumentPDU.ListStampPDU[0];
			if (firstStamp.TrustID == ti.TrustID)
			{
				iTextSharpUtil.PdfPagesSigned(pdfData, mPassword, TokenReader.PIN, BookContainer.DocumentPDU.ListStampPDU, ref outData);
			}
			else
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3007));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetOriginalFileBaseName()
		{
			return Path.GetFileNameWithoutExtension(M_OriginalFileName);
		}

		/// <summary>
		/// Builds a temp path from the original base name plus a fixed suffix under
		/// AppPreferences.TempFolder; any exception is logged with the original file name and a
		/// fixed fallback is returned. GetSecondTempFilePath differs only in suffix and fallback.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetFirstTempFilePath()
		{
			try
			{
				string path = GetOriginalFileBaseName() + "‭u\0\u0007\t\u0002$+)\u0010í£iæ";
				return AppPreferences.TempFolder + Path.DirectorySeparatorChar + path;
			}
			catch
			{
				SystemLogger.Log("\u0004D$ /\r=%91\"+ú`«", SystemLogger.LogLevel.ERROR, ")\u0006(\u0002zçÌ$¾¿+Ü¬k\u000fÐý¹nÑü«\u0006þ" + M_OriginalFileName);
				return "­\u0017\u0003]\u0003&";
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetSecondTempFilePath()
		{
			try
			{
				string path = GetOriginalFileBaseName() + "ñg !/\u001f3\u00041\u000e2ã\u0011Ë";
				return AppPreferences.TempFolder + Path.DirectorySeparatorChar + path;
			}
			catch
			{
				SystemLogger.Log("\u0004D$ /\r=%91\"+ú`«", SystemLogger.LogLevel.ERROR, ")\u0006(\u0002zçÌ$¾¿+Ü¬k\u000fÐý¹nÑü«\u0006þ" + M_OriginalFileName);
				return "=ík\u001d5·\b|\u0006ö";
			}
		}

		/// <summary>
		/// Token errors reach the caller; a null token returns null and leaves the combo untouched.
		/// Otherwise the drop-down list is refilled from the token's values, the first entry
		/// becomes CurrentStamp, and the combo text gets a suffix chosen by its VersionType.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<OBVAVANStamp> ReadStampInKey()
		{
			try
			{
				CurrentTokenInfo = TokenReader.GetToken();
			}
			catch (LocalException ex)
			{
				throw ex;
			}
			catch (Exception ex2)
			{
				throw ex2;
			}
			if (CurrentTokenInfo == null)
			{
				return null;
			}
			ListBox listBox = (ListBox)customComboBox1.DropDownControl;
			listBox.Items.Clear();
			foreach (OBVAVANStamp value in CurrentTokenInfo.Values)
			{
				listBox.Items.Add(value);
			}
			if (listBox.Items.Count > 0)
			{
				listBox.SelectedIndex = 0;
				CurrentStamp = (OBVAVANStamp)listBox.SelectedItem;
				if (CurrentStamp.VersionType == "\t>>,.|Ìâ£æ½\u001da\u0012ö¢N|\u0004Ç§Gm")
				{
					customComboBox1.Text = CurrentStamp.Name + "Õf\u000b\n\u0005\u000edd`ac@^q¯ÜÇúð";
				}
				else if (CurrentStamp.VersionType == "Áî¨ÏßÉËÉÐæÂ۽⮩¼ß\u0011ü®0±Ô£1¯×")
				{
					customComboBox1.Text = CurrentStamp.Name + "È\u000f\u0004\u001d\u001c \u0015TB[\u001bJ.\u001eNZ\u0019YXm\u00ad¿þôÉ×";
				}
				else
				{
					customComboBox1.Text = CurrentStamp.Name;
				}
				// Sizes the drop-down to fit every item: 3 items with ItemHeight 20 give 60 px.
				listBox.Height = listBox.Items.Count * listBox.ItemHeight;
				customComboBox1.ControlSize = new Size(listBox.Width, listBox.Items.Count * listBox.ItemHeight);
			}
			// The returned list is a new list in the token's order; the block after it selects the
			// first item again and sets the same text and size.
			List<OBVAVANStamp> list = new List<OBVAVANStamp>();
			foreach (OBVAVANStamp value2 in CurrentTokenInfo.Values)
			{
				list.Add(value2);
			}
			if (listBox.Items.Count > 0)
			{
				listBox.SelectedIndex = 0;
				CurrentStamp = (OBVAVANStamp)listBox.SelectedItem;
				if (CurrentStamp.VersionType == "\t>>,.|Ìâ£æ½\u001da\u0012ö¢N|\u0004Ç§Gm")
				{
					customComboBox1.Text = CurrentStamp.Name + "Õf\u000b\n\u0005\u000edd`ac@^q¯ÜÇúð";
				}
				else if (CurrentStamp.VersionType == "Áî¨ÏßÉËÉÐæÂ۽⮩¼ß\u0011ü®0±Ô£1¯×")
				{
					customComboBox1.Text = CurrentStamp.Name + "È\u000f\u0004\u001d\u001c \u0015TB[\u001bJ.\u001eNZ\u0019YXm\u00ad¿þôÉ×";
				}
				else
				{
					customComboBox1.Text = CurrentStamp.Name;
				}
				listBox.Height = listBox.Items.Count * listBox.ItemHeight;
				customComboBox1.ControlSize = new Size(listBox.Width, listBox.Items.Count * listBox.ItemHeight);
			}
			return list;
		}

		/// <summary>
		/// A LocalException is shown but not rethrown, so CurrentTokenInfo keeps its previous value
		/// and the gateway's stamp list is still returned; other exceptions propagate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<OBVAVANStamp> ReadStampFromGateWay()
		{
			try
			{
				CurrentTokenInfo = StampReader.GetTokenInfo();
			}
			catch (LocalException ex)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex);
			}
			return StampReader.GetStampList();
		}

		/// <summary>
		/// Clears listBox1 only; the drop-down list of customComboBox1 keeps its items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ClearStamper()
		{
			CurrentTokenInfo = null;
			CurrentStamp = null;
			listBox1.Items.Clear();
			customComboBox1.Text = null;
		}

		/// <summary>
		/// pagenum is 1-based; a null image leaves the page view and its dpi unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdatePageViewImage(int pagenum, Image image, int currentDPI)
		{
			if (image != null)
			{
				BookView.Instance[pagenum - 1].Image = image;
				BookView.Instance[pagenum - 1].PDU.dpi = currentDPI;
			}
		}

		/// <summary>
		/// Treats the text as a percentage: "150" gives 150 / 100 = 1.5, rounded to two places. If
		/// the searched text is found starting at the last character, that character is dropped
		/// first; any parse failure keeps the current zoom.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetZoomLevelFromText(string zoomText)
		{
			double zoom = 0.0;
			try
			{
				string text = zoomText;
				if (text.LastIndexOf("î\u007fâÿ÷õSxø") == text.Length - 1)
				{
					text = text.Substring(0, text.Length - 1);
				}
				zoom = Convert.ToDouble(text) / 100.0;
				zoom = Math.Round(zoom, 2);
				Current_ZoomLevel = float.Parse(zoom.ToString());
			}
			catch
			{
				Current_ZoomLevel = Current_ZoomLevel;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DisplayCurrentPage(string type)
		{
			// Returns quietly with no document or no pages; an out-of-range Current_PageNum throws
			// on the index below, and the exception is logged and rethrown.
			try
			{
				if (string.IsNullOrEmpty(M_OriginalFileName) || BookContainer.DocumentPDU.PagePDUs == null)
				{
					return;
				}
				_ = BookContainer.DocumentPDU.PagePDUs[Current_PageNum - 1];
				// The type text only adds an extra zoom or scroll step; the re-zoom and scroll
				// below always run.
				if (type == "ÚÅÐ××ÛÑÉÐÏ")
				{
					BookView.Instance.ZoomPageViews();
				}
				if (type == "óúå\u001d½\u0010\u0005IÛ=À")
				{
					BookScrollBar.Instance.ScrollPageHander(Current_PageNum);
				}
				// The page number is captured before ZoomPageViews and assigned back as the scroll
				// target, so the view returns to the page that was current before re-zooming.
				int pageNum = Current_PageNum;
				BookView.Instance.ZoomPageViews();
				BookScrollBar.Instance.ScrollPageHander(Current_PageNum = pageNum);
				BookContainer.Instance.Focus();
			}
			catch (Exception ex)
			{
				SystemLogger.Log("!-¤@p'\u0003vpk\u0019^²^dG&ù\u0010å\u0013¶I¿QSÍN", ex);
				throw ex;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshPageNumberBox()
		{
			textBox1.Refresh();
		}

		/// <summary>
		/// Refuses when the signature result is Modified, when no document is loaded (no DocData
		/// and an empty DocDataGuid in buffer mode, an empty file name otherwise), when more than
		/// 1000 stamps exist, or when the stamp is wider or taller than 1000.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AppendStamp(TokenInfo ti, OBVAVANStamp _stamper)
		{
			if (VerifySign.VerifyResult == VerifyResultModel.Modified)
			{
				MessageBox.Show("E.2\u001487æÓl#ʩ˾#\u0011)\u0017Ý¸}\u0006ä½\u0019$R\\ùÄç]Ü¨ä<«]C\\ø\u0005çh×1t\u0010ÛÂæ7\u007f\b3\u0006¡ÉÍ*K©WÜ¿\u001cï:â{Zíö\u007f¦\t\u0087Á\u0013¡h\bª\u00180rû\bàY+9E°«·H|ÜÖ7<Öó", "1¼y:(Ä|¹C|¤", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			if (BufferMode)
			{
				if (DocData == null && DocDataGuid == string.Empty)
				{
					ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3000, "\u000f$6\u0011/+8nãtegÇ·÷¸à¹iÞr\u0014-W7\u0005"));
					return;
				}
			}
			else if (M_OriginalFileName == string.Empty)
			{
				ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3000, "\u000f$6\u0011/+8nãtegÇ·÷¸à¹iÞr\u0014-W7\u0005"));
				return;
			}
			if (BookContainer.DocumentPDU.ListStampPDU.Count > 1000)
			{
				LocalException ex = new LocalException(3001, "e\u0010É\u0003x,þð;ºûä\u0015r\u007f`ïf¯[Ä\u0015ì!a\u001aë¡p-t«u²");
				ExceptionBox.Show(ErrorLevel.INFO, ex);
				return;
			}
			if (_stamper.Width > 1000f || _stamper.Height > 1000f)
			{
				MessageBox.Show(this, "½f\u000592\u001b'\u000b$\u0010+],\u001f,P\u001a\"P\u0016\u0018Wë÷¢´ËÔ\u0010§ú\u0006\u000f/=c¤9-1ËUõë\u0004y @Õ", "1¼y:(Ä|¹C|¤", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			try
			{
				Image image = ImageUtil.byteArrayToImage(_stamper.ImageBinary);
				// Converts millimetres to points at 72 per 25.4 mm: a 40 mm stamp becomes 113.39
				// pt.
				float stampWidth = Convert.ToSingle(_stamper.Width * 72f / 25.4);
				float stampHeight = Convert.ToSingle(_stamper.Height * 72f / 25.4);
				float pageWidth = Convert.ToSingle(BookView.Instance[Current_PageNum - 1].PDU.PageWidth);
				float pageHeight = Convert.ToSingle(BookView.Instance[Current_PageNum - 1].PDU.PageHeight);
				// Centres the zoomed stamp on the page: a 595 pt page with a 113.39 pt stamp at
				// zoom 1.0 gives (595 - 113.39) / 2 = 240.8.
				float centerX = (pageWidth - stampWidth * mCurrent_ZoomLevel) / 2f;
				float centerY = (pageHeight - stampHeight * mCurrent_ZoomLevel) / 2f;
				float x = 0f;
				float y = 0f;
				// A locked position clamps SignaturePage to a valid page (negative gives 1, above
				// the count gives the last page, 0 keeps the current page) and takes x and y as
				// fractions of pageWidth and pageHeight, which were read from the page current
				// before this change.
				if (IsStampPositionLocked)
				{
					if (SignaturePage < 0)
					{
						Current_PageNum = 1;
					}
					else if (SignaturePage > Current_PageCount)
					{
						Current_PageNum = Current_PageCount;
					}
					else if (SignaturePage != 0)
					{
						Current_PageNum = SignaturePage;
					}
					x = pageWidth * offsetXWaterMask;
					y = pageHeight * offsetYWaterMask;
				}
				else
				{
					x = centerX;
					y = centerY;
				}
				StampPDU stamp = new StampPDU(x, y, stampWidth, stampHeight);
				stamp.TrustID = ti.TrustID;
				stamp.CertSN = ti.CertSN;
				stamp.Guid = Guid.NewGuid().ToString();
				// AtPage -1 marks a stamp not yet placed on a page; DeleteAllStamp drops such
				// entries without touching a page view.
				stamp.AtPage = -1;
				stamp.Rotation = _stamper.RotaDegree;
				stamp.Image = image;
				stamp.ImageBinary = _stamper.ImageBinary;
				stamp.StamerName = _stamper.Name;
				stamp.StampID = _stamper.ID;
				stamp.VersionType = _stamper.VersionType;
				stamp.PhysicsWidth = Convert.ToString(_stamper.Width);
				stamp.PhysicsHight = Convert.ToString(_stamper.Height);
				// The list is cleared so only one pending stamp exists; StampPDU and the list's
				// single entry are the same object.
				BookContainer.DocumentPDU.ListStampPDU.Clear();
				BookContainer.DocumentPDU.StampPDU = stamp;
				BookContainer.DocumentPDU.ListStampPDU.Add(stamp);
				// The cursor image follows the zoom: 113.39 pt at zoom 1.5 gives a 170 px bitmap.
				int width = (int)(stamp.Width * mCurrent_ZoomLevel * 1f);
				int height = (int)(stamp.Height * mCurrent_ZoomLevel * 1f);
				Bitmap bitmap = (Bitmap)ImageUtil.CloneImage(image, width, height);
				Cursor = ImageUtil.GetCursor(bitmap, "ºv!:b\\TÈÿÏ¼ØÏØù£;«Ö¾>òÖ\\Ô\u008eVj¹");
				CurrentStamp = _stamper;
				PageView.Instance.StampBox.IsFocused = true;
			}
			catch (LocalException ex2)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex2);
			}
			catch (Exception ex3)
			{
				SystemLogger.Log("{)-6S\u0010-PAd<\u0003F%W9aslFÛ'ðgó>Õ\u0002\u0019ñxÔ-Á~¾\u00032¨ü¢s\u0002¶Ã1?\u0097<w", ex3);
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3002, "1~IèSa\u0004Ï|@ó®åµàÚ\"«gðY<aþ?µÊ\u00157Ôêõóì²7¡ãÍC3y÷ç?þ¼ÀÖÞ\u009c\u0001J\u0018mÐæÍ¥ÕÒûá\u0017|B\u0010\u0016¹°&¾Fù\u0003Î ù\u001bWÙ@\u001f£»"));
			}
		}

		/// <summary>
		/// Takes the page size from page 1 of the original file. Spreading tiles the current page
		/// with 150-unit gaps: width 100, height 50 on 595 x 842 gives x 0, 250, 500 and y 50, 250,
		/// 450, 650, 850, so 15 images; otherwise a single image is placed at (0, 0).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddWaterMaskImg(int width, int height, byte[] imgData, bool IsOverSpread)
		{
			try
			{
				Size pageSize = iTextSharpUtil.GetPDFPageSize(mOriginalFileName, 1, mPassword);
				int pageWidth = pageSize.Width;
				int pageHeight = pageSize.Height;
				int posX = 0;
				int posY = 0;
				if (IsOverSpread)
				{
					for (posX = 0; posX < pageWidth; posX += width + 150)
					{
						for (posY = height; posY < pageHeight + height; posY += height + 150)
						{
							BookView.Instance[Current_PageNum - 1].AddWaterMaskImg(posX, posY, width, height, imgData);
						}
					}
				}
				else
				{
					BookView.Instance[Current_PageNum - 1].AddWaterMaskImg(posX, posY, width, height, imgData);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Forwards to the current page view; exceptions reach the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddQRCodeImg(int x, int y, int width, int height, byte[] imgData)
		{
			try
			{
				BookView.Instance[Current_PageNum - 1].AddQRCodeImg(x, y, width, height, imgData);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Places the same image at the same position on each page from index 0 to
		/// Current_PageCount - 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddAllWaterMaskImg(int x, int y, int width, int height, byte[] imgData)
		{
			try
			{
				int pageCount = Instance.Current_PageCount;
				for (int i = 0; i < pageCount; i++)
				{
					BookView.Instance[i].AddWaterMaskImg(x, y, width, height, imgData);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StampBox GetWaterMask()
		{
			return BookView.Instance[Current_PageNum - 1].GetWaterMask();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FitToScreen()
		{
			// Computes the zoom first, then redisplays with the zoom-type refresh so the page
			// views use the new level.
			ApplyZoom(ViewMode.FIT_TO_SCREEN);
			DisplayCurrentPage("ÚÅÐ××ÛÑÉÐÏ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FitToPage()
		{
			ApplyZoom(ViewMode.FIT_WIDTH);
			DisplayCurrentPage("ÚÅÐ××ÛÑÉÐÏ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FitToPage(float zoomLevel)
		{
			ApplyZoom(ViewMode.FIT_WIDTH);
			// Scales the fit-width zoom: a fit of 1.2 with zoomLevel 0.5 gives 0.6.
			Current_ZoomLevel *= zoomLevel;
			DisplayCurrentPage("ÚÅÐ××ÛÑÉÐÏ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FitToScal(float zoomLevel)
		{
			// The level is used as given, with no rounding or range check.
			Current_ZoomLevel = zoomLevel;
			DisplayCurrentPage("ÚÅÐ××ÛÑÉÐÏ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyZoom(ViewMode Mode)
		{
			// With no document open the zoom is left unchanged.
			if (M_OriginalFileName.Equals(""))
			{
				return;
			}
			PagePDU pagePDU = BookContainer.DocumentPDU.PagePDUs[0];
			int pageWidth = (int)pagePDU.PageWidth;
			int containerHeight = BookContainer.Instance.Height;
			int containerWidth = BookContainer.Instance.Width;
			double widthRatio = (double)containerWidth / (double)pageWidth;
			if (Mode == ViewMode.FIT_TO_SCREEN)
			{
				double screenRatio = 1.0;
				// The fit uses the current page height less a 20 px margin, only when the
				// container is at least as wide as it is tall; otherwise the zoom becomes 1.0. For
				// example, 800 px height and an 842 pt page give 780 / 842 = 0.93.
				if (containerWidth >= containerHeight)
				{
					int availableHeight = containerHeight - 20;
					int pageHeight = (int)Math.Round(BookView.Instance[Current_PageNum - 1].PDU.PageHeight);
					screenRatio = (double)availableHeight / (double)pageHeight;
				}
				Current_ZoomLevel = (float)Math.Round(screenRatio, 2);
			}
			else if (Mode == ViewMode.FIT_WIDTH)
			{
				// The width ratio uses the first page's width: a 1000 px container and a 595 pt
				// page give 1.68. Modes other than these two leave the zoom unchanged.
				Current_ZoomLevel = (float)Math.Round(widthRatio, 2);
			}
		}

		/// <summary>
		/// Stores the QR text and offsets even when no stamp matches the guid, then moves that
		/// stamp's box on its own page by the zoomed, floored offsets: x 100.7 at zoom 1.5 gives
		/// Left 151.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetNewParam(string guid, float x, float y)
		{
			mQRCodeText = guid;
			offsetXQRCode = x;
			offsetYQRCode = y;
			StampPDU stampPdu = BookContainer.DocumentPDU.GetStampPdu(guid);
			if (stampPdu == null)
			{
				return;
			}
			int left = (int)Math.Floor(x * Current_ZoomLevel);
			int top = (int)Math.Floor(y * Current_ZoomLevel);
			int pageIndex = stampPdu.AtPage - 1;
			BookView.Instance[pageIndex].StampBox.Left = left;
			BookView.Instance[pageIndex].StampBox.Top = top;
		}

		/// <summary>
		/// The stamp must have AtPage of 1 or more, because its page view is found from that value;
		/// an empty list only shows error 3009.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteCurrentStamp(StampPDU thisstamp)
		{
			if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3009));
			}
			else
			{
				BookView.Instance[thisstamp.AtPage - 1].RemoveStampBox(thisstamp);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteAllStamp()
		{
			if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
			{
				return;
			}
			// This loop ends because RemoveStampBox removes a placed stamp from ListStampPDU and a
			// stamp not yet placed is removed directly; each pass takes the current first entry.
			while (BookContainer.DocumentPDU.ListStampPDU.Count != 0)
			{
				StampPDU stamp = BookContainer.DocumentPDU.ListStampPDU[0];
				if (stamp.AtPage < 1)
				{
					BookContainer.DocumentPDU.ListStampPDU.RemoveAt(0);
					continue;
				}
				BookView.Instance[stamp.AtPage - 1].RemoveStampBox(stamp);
			}
			BookContainer.Instance.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowStamperListControl()
		{
			// Places the stamper list just below the name label, converted to screen coordinates.
			int left = LabStamperName.Left;
			int top = LabStamperName.Top + LabStamperName.Height;
			Point location = PointToScreen(new Point(left, top));
			StamperListControl.Instance.ShowControl(location);
		}

		/// <summary>
		/// Only updates the label and hides the panel; CurrentStamp is left unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetStamper(OBVAVANStamp stamp)
		{
			LabStamperName.Text = stamp.Name;
			DownListPanel.Hide();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void IgnoreEventA(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void IgnoreEventB(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FitToPageButton_Click(object sender, EventArgs e)
		{
			FitToPage();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FitToScreenButton_Click(object sender, EventArgs e)
		{
			FitToScreen();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PageNumberBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Enter acts; non-numeric or out-of-range input throws inside the try and is
			// swallowed, leaving the current page, and focus returns to the container either way.
			if (e.KeyCode == Keys.Return)
			{
				try
				{
					int pageNumber = Convert.ToInt32(textBox1.Text);
					if (pageNumber < 1 || pageNumber > Current_PageCount)
					{
						throw new Exception();
					}
					Current_PageNum = pageNumber;
					DisplayCurrentPage("óúå\u001d½\u0010\u0005IÛ=À");
				}
				catch
				{
					Current_PageNum = Current_PageNum;
				}
				BookContainer.Instance.Focus();
			}
		}

		/// <summary>
		/// Ignores a missing document and out-of-range numbers without any message; exceptions from
		/// DisplayCurrentPage are also swallowed here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GotoPage(int pagenum)
		{
			try
			{
				if (M_OriginalFileName.Equals(""))
				{
					return;
				}
				if (pagenum < 1 || pagenum > Current_PageCount)
				{
					throw new Exception("ôïç¸È\u000e\u0013¸¹÷ô¾ÑüéÀ\fç¿=\u0010â¥\u0006Ë%â4ç");
				}
				Current_PageNum = pagenum;
				DisplayCurrentPage("óúå\u001d½\u0010\u0005IÛ=À");
			}
			catch
			{
			}
		}
	}
}
