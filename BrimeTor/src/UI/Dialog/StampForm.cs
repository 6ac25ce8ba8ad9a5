/*
 * A modal dialog that shows the stamps StampReader returns for a stamp type on its one tab page.
 * It shows a PIN control when there are no stamps and a stamp list control otherwise. The
 * constructor loads the type saved in AppPreferences, and UpdateData reloads for a given type,
 * swapping the two controls by visibility and opening a separate no-stamp dialog when nothing is
 * found. Callers reach the form through the static Instance, which is set at the end of
 * construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.Dialog
{
	public class StampForm : Form
	{
		
		/// <summary>
		/// Holds the most recently constructed form; it stays null until a constructor finishes
		/// loading stamps.
		/// </summary>
		private static StampForm _staticForm;
		/// <summary>
		/// Set only in the constructor; UpdateData uses its own parameter and leaves this field
		/// unchanged.
		/// </summary>
		private static string _stampType;
		
		private PinFormControl pinForm;
		private StampListControl stampList;
		private NoStampControl noStampList;
		
		private IContainer components;
		private TabPage TabData;
		private TabControl TabControl1;

		public static StampForm Instance
		{
			get
			{
				return _staticForm;
			}

			private set
			{
				_staticForm = value;
			}
		}

		public StampForm()
		{
			pinForm = new PinFormControl();
			stampList = new StampListControl();
			noStampList = new NoStampControl();
			InitializeComponent();
			
			_stampType = AppPreferences.Instance.StampType;
			// Must follow InitializeComponent, because TabData is only created there.
			SetStampData();
			Instance = this;
		}
		
		/// <summary>
		/// The Name values set here are the strings SetTabVisible and SetControlVisible match on.
		/// Any exception is swallowed, which can leave the tab page empty.
		/// </summary>
		private void SetStampData()
		{
			try
			{
				pinForm.Name = "PinFormControl";
				stampList.Name = "StampListControl";

				List<OBVAVANStamp> list01 = new List<OBVAVANStamp>();
				list01 = StampReader.GetStamps(_stampType, false);
				
				TabPage tabPage = TabData;
				// An empty result puts the PIN control at (100,100); otherwise the stamp list goes
				// at (20,20).
				if (list01.Count == 0)
				{
					tabPage.Controls.Add(pinForm);
					pinForm.SetStampType(_stampType);
					pinForm.Location = new Point(100, 100);
				}
				else
				{
					tabPage.Controls.Add(stampList);
					stampList.SetStampData(list01, _stampType);
					stampList.Location = new Point(20, 20);
				}		
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Returns a new list with the items of list01 followed by those of list02, leaving both
		/// inputs unchanged.
		/// </summary>
		private List<OBVAVANStamp> CombineList(List<OBVAVANStamp> list01, List<OBVAVANStamp> list02)
		{
			List<OBVAVANStamp> list = new List<OBVAVANStamp>();
			list.AddRange((list01).ToArray());
			list.AddRange((list02).ToArray());
			return list;
		}

		private void ShowStampList()
		{
			TabData.Controls.Add(stampList);
			
		}
		
		/// <summary>
		/// The list is made visible first, and ShowNoToken flips visibility back when no stamps are
		/// found.
		/// </summary>
		public void UpdateData(string stampType)
		{
			try
			{
				pinForm.Visible = false;
				stampList.Visible = true;

				List<OBVAVANStamp> list = StampReader.GetStamps(stampType, false);
				if (list.Count == 0)
				{
					TabData.Controls.Add(pinForm);
					pinForm.SetStampType(stampType);
					pinForm.Location = new Point(100, 100);
					// ShowNoToken blocks on a modal dialog, so the return only runs after that
					// dialog closes.
					ShowNoToken(stampType);
					
					return;
				}
				
				TabData.Controls.Add(stampList);
				stampList.SetStampData(list, stampType);
			}
			catch
			{
			}
			
		}
		
		private void ShowNoToken(string str)
		{
			pinForm.Visible = true;
			stampList.Visible = false;
			
			noStampList.SetText(str);
			noStampList.ShowDialog(this);
		}
		
		private void SetTabVisible(Control control)
		{
			string name = control.Name;
			if (name != null)
			{
				if (!(name == "StampListControl"))
				{
					if (!(name == "PinFormControl"))
					{
						return;
					}
				}
				else
				{
					stampList.Visible = true;
					pinForm.Visible = false;
					return;
				}
				stampList.Visible = false;
				pinForm.Visible = true;
			}
		}
		/// <summary>
		/// Maps the name to visibility like SetTabVisible, but choosing "PinFormControl" also
		/// clears the entered PIN. A null or unknown name changes nothing.
		/// </summary>
		public void SetControlVisible(string controlName)
		{
			string name = controlName;
			if (name != null)
			{
				if (!(name == "StampListControl"))
				{
					if (!(name == "PinFormControl"))
					{
						return;
					}
				}
				else
				{
					stampList.Visible = true;
					pinForm.Visible = false;
					return;
				}
				stampList.Visible = false;
				pinForm.Visible = true;
				pinForm.ClearPin();

			}
		}
		
		/// <summary>
		/// A failure to open the client shows an error and returns before any stamp read. A
		/// non-LocalException is reported as LocalException(1002).
		/// </summary>
		private void OpenDevice()
		{
			try
			{
				TokenReader.OpenObvavanClient();
			}
			catch (LocalException ex)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex);
				BookContainer.Instance.Focus();
				return;
			}
			catch (Exception)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(1002));
				BookContainer.Instance.Focus();
				return;
			}
			
			try
			{
				
				//读印章
				bool isOSSOutwardsStampEdition = false;
				
				// The flag is fixed to false, so only GetStampData runs.
				if(isOSSOutwardsStampEdition) {
					StampReader.GetOssOutWard();
				} else {
					StampReader.GetStampData();
				}
				
				
				BookContainer.Instance.Focus();
			}
			catch (LocalException ex01)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex01);
			}
			catch (Exception ex02)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex02);
			}
			finally
			{
				BookContainer.Instance.Focus();
			}
		}
		
		private void StampForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			BookContainer.Instance.Focus();
		}
		
		/// <summary>
		/// KeyPreview lets Enter from any child control reach this handler. It calls the PIN
		/// control's OK action whichever control is visible and ignores any error it throws.
		/// </summary>
		private void EnterForm(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				try
				{
					pinForm.DoButtonOK();
				}
				catch
				{
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds a tab control holding only TabData, the page that SetStampData and UpdateData
		/// fill.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StampForm));
			TabData = new TabPage();
			TabControl1 = new TabControl();
			TabControl1.SuspendLayout();
			SuspendLayout();
			TabData.Location = new Point(4, 22);
			TabData.Name = "TabData";
			TabData.Padding = new System.Windows.Forms.Padding(3);
			TabData.Size = new Size(637, 409);
			TabData.TabIndex = 0;
			TabData.Text = "选择印章";
			TabData.UseVisualStyleBackColor = true;
			TabControl1.Controls.Add(TabData);
			TabControl1.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			TabControl1.Location = new Point(7, 7);
			TabControl1.Name = "TabControl1";
			TabControl1.SelectedIndex = 0;
			TabControl1.Size = new Size(645, 435);
			TabControl1.TabIndex = 0;
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(660, 447);
			Controls.Add(TabControl1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = ((Icon)(resources.GetObject("$this.Icon")));
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "StampForm";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "印章管理";
			FormClosed += new FormClosedEventHandler(StampForm_FormClosed);
			KeyDown += new KeyEventHandler(EnterForm);
			TabControl1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
