using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.Util;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// 高级印章定制：按文字、字体、字号和颜色生成文字印章并保存到印章目录
    /// </summary>
    public class AppStampBox : Form
    {
        private readonly TextBox txtText = new TextBox();
        private readonly ComboBox cbFont = new ComboBox();
        private readonly NumericUpDown numSize = new NumericUpDown();
        private readonly Button btnColor = new Button();
        private readonly Button btnOk = new Button();

        public OBVAVANStamp Stamp { get; private set; }

        public AppStampBox()
        {
            Text = "高级印章定制";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 180);

            var layout = new TableLayoutPanel { Dock = DockStyle.Top, Height = 130, ColumnCount = 2 };
            cbFont.Items.AddRange(new object[] { "宋体", "黑体", "楷体" });
            cbFont.SelectedIndex = 0;
            // Size runs from 6 to 72 and starts at 14. It reaches GetStampByText as a decimal
            // string, e.g. 14 becomes "14".
            numSize.Minimum = 6;
            numSize.Maximum = 72;
            numSize.Value = 14;
            btnColor.BackColor = Color.Red;
            // The dialog opens on the current color, and Cancel leaves the button color unchanged.
            btnColor.Click += (s, e) =>
            {
                using (var dlg = new ColorDialog { Color = btnColor.BackColor })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) btnColor.BackColor = dlg.Color;
                }
            };
            layout.Controls.Add(new Label { Text = "印章文字", AutoSize = true });
            layout.Controls.Add(txtText);
            layout.Controls.Add(new Label { Text = "字体", AutoSize = true });
            layout.Controls.Add(cbFont);
            layout.Controls.Add(new Label { Text = "字号", AutoSize = true });
            layout.Controls.Add(numSize);
            layout.Controls.Add(new Label { Text = "颜色", AutoSize = true });
            layout.Controls.Add(btnColor);
            btnOk.Text = "确定";
            btnOk.SetBounds(270, 140, 80, 28);
            btnOk.Click += BtnOk_Click;
            Controls.Add(layout);
            Controls.Add(btnOk);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Empty text leaves the dialog open and creates no stamp.
            if (string.IsNullOrEmpty(txtText.Text)) return;
            // The color goes over in HTML form: the starting Color.Red gives "Red", and a color
            // picked in the dialog gives "#RRGGBB".
            Stamp = StampReader.GetStampByText(txtText.Text, numSize.Value.ToString(), cbFont.Text,
                ColorTranslator.ToHtml(btnColor.BackColor), StampType.STAMP_SAVE);
            // A null stamp keeps the dialog open. DialogResult OK, which closes the modal form, is
            // set only when Stamp holds a stamp.
            if (Stamp == null) return;
            DialogResult = DialogResult.OK;
        }
    }
}
