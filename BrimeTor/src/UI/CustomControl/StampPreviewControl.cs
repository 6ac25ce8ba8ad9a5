/*
 * Shows one stamp at a time from a list, with previous and next arrows to step through it. When
 * stamp data is set, a 200 by 200 preview box is built for each stamp and kept in a dictionary
 * keyed by stamp ID, and the first stamp's box is placed in the preview panel. Clicking an arrow
 * moves a clamped index, swaps the matching box into the preview panel, and updates the name label
 * and the arrows. It then passes the stamp and its box on to MyStampControl.Instance. Only the
 * parameterless constructor publishes the static Instance.
 */
using BrimeTor.Token;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.CustomControl
{
    public class StampPreviewControl : UserControl
    {
        /// <summary>
        /// Set only by the parameterless constructor, so the last such control created is the one
        /// returned.
        /// </summary>
        private static StampPreviewControl instance;
        private List<OBVAVANStamp> listData;
        private Dictionary<string, StampBoxControl> dictBox;
        /// <summary>
        /// Position in listData of the stamp on show; arrow clicks keep it within 0 to Count - 1.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Box most recently looked up by RefreshView and passed on by the arrow handlers; null
        /// when that lookup found nothing.
        /// </summary>
        private StampBoxControl preViewControl;

        private IContainer components;
        private Panel panel_main;
        private Panel panel_title;
        private PictureBox pictureBox_next;
        private PictureBox pictureBox_previous;
        private Label label_stampName;
        private Panel panel_content;
        private Label label_line;
        private Panel panel_preview;
        private Panel panel_right;
        private Panel panel_left;
        private ToolTip toolTip_show;

        /// <summary>
        /// Initializes a new instance of the <see cref="StampPreviewControl" /> class.
        /// </summary>
        public StampPreviewControl()
        {
            dictBox = new Dictionary<string, StampBoxControl>();
            InitializeComponent();
            StampPreviewControl.instance = this;
        }

        public StampPreviewControl(List<OBVAVANStamp> listStamp)
        {
            dictBox = new Dictionary<string, StampBoxControl>();
            InitializeComponent();
            // Try runs before listData is assigned, so listData is still null during that call.
            Try(listStamp);
            listData = listStamp;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static StampPreviewControl Instance
        {
            get
            {
                return instance;
            }
        }


        public void SetStampData(List<OBVAVANStamp> listStamp)
        {
            // Resetting to 0 matches Try, which shows the first stamp and hides the previous
            // arrow.
            index = 0;
            Try(listStamp);
            listData = listStamp;
        }

        private void Try(List<OBVAVANStamp> listStamp)
        {
            if (listStamp == null || listStamp.Count == 0)
            {
                return;
            }
        
            // Turns the next arrow image half a turn so it points opposite the previous arrow,
            // which shows the same resource unrotated.
            pictureBox_next.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);

            pictureBox_previous.Visible = false;
            pictureBox_next.Visible = true;

            StampBoxControl stampBox;
            foreach (var stamp in listStamp)
            {
                try
                {
                    stampBox = new StampBoxControl();
                    stampBox.Size = new Size(200, 200);
                    stampBox.SetStampData(stamp);
                    // Add throws on a repeated or null ID; the catch logs it and skips that stamp,
                    // so the first box built for an ID is kept.
                    dictBox.Add(stamp.ID, stampBox);
                }
                catch (Exception ex)
                {
                    SystemLogger.Log("StampPreviewControl.Try函数捕获的异常：", ex);
                }
            }

            if (listStamp.Count > 0)
            {
                // This can be null if building the first box failed. The preview is then left
                // as it is.
                var box = GetStampBox(listStamp[0].ID);
                label_stampName.Text = listStamp[0].Name;
                if (box == null)
                {
                    return;
                }
                // Every shown box gets this same name, so the ContainsKey and RemoveByKey pair
                // takes out whichever box was shown before, and the panel holds one box at a time.
                box.Name = "preViewControl";
                if (panel_preview.Controls.ContainsKey(box.Name))
                {
                    panel_preview.Controls.RemoveByKey(box.Name);
                }
                panel_preview.Controls.Add(box);
                // A 200 wide box at x 35 in the 270 wide preview panel leaves 35 pixels on each
                // side: 35 + 200 + 35 = 270.
                box.Location = new Point(35, 10);

                MyStampControl.Instance.RefreshView(listStamp[0], box);
            }
            
        }

        public void RefreshView(OBVAVANStamp stamp)
        {
            try
            {
                if (stamp == null)
                {
                    return;
                }

                // Null when the ID has no box, for example because building it failed in Try; the
                // panel then keeps its old box while the label below still changes.
                preViewControl = GetStampBox(stamp.ID);

                if (preViewControl != null)
                {
                    preViewControl.Name = "preViewControl";
                    if (panel_preview.Controls.ContainsKey(preViewControl.Name))
                    {
                        panel_preview.Controls.RemoveByKey(preViewControl.Name);
                    }
                    panel_preview.Controls.Add(preViewControl);
                    preViewControl.Location = new Point(35, 10);
                    preViewControl.SetStampData(stamp);
                }

                label_stampName.Text = stamp.Name;
            }
            catch
            { }
        }

        /// <summary>
        /// Gets the stamp box.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>StampBoxControl.</returns>
        private StampBoxControl GetStampBox(string id)
        {
            try
            {
                StampBoxControl box = null;
                // A null id makes ContainsKey throw, and the catch turns that into a null result,
                // the same as for an unknown id.
                if (dictBox.ContainsKey(id))
                {
                    dictBox.TryGetValue(id, out box);
                }
                return box;
            }
            catch
            {
                return null;
            }
        }

        private void pictureBox_previous_Click(object sender, EventArgs e)
        {
            try
            {
                index--;
                // Clamps at the first stamp: from 0 the decrement gives -1, which is set back to
                // 0, so the same stamp is shown again.
                index = index < 0 ? 0 : index;
                var stamp = listData[index];
                RefreshView(stamp);
                ChangeImageVisible();
                // Runs after RefreshView, so preViewControl is the box just looked up for this
                // stamp.
                MyStampControl.Instance.RefreshView(stamp, preViewControl);
            }
            catch
            { 
            
            }
        }

        private void pictureBox_next_Click(object sender, EventArgs e)
        {
            try
            {
                index++;
                var count = listData.Count - 1;
                // Clamps at the last stamp: with 3 stamps count is 2, so index 2 becomes 3 and is
                // set back to 2. A null or empty listData makes the indexing throw, and the catch
                // ignores the click.
                index = index > count ? count : index;
                var stamp = listData[index];
                RefreshView(stamp);
                ChangeImageVisible();
                MyStampControl.Instance.RefreshView(stamp, preViewControl);
            }
            catch
            { 
            
            }
        }

        private void ChangeImageVisible()
        {
            var count = listData.Count - 1;
            // At index 0 previous is hidden and at the last index next is hidden; with a single
            // stamp both are hidden.
            pictureBox_previous.Visible = index == 0 ? false : true;
            pictureBox_next.Visible = index == count ? false : true;
        }

        private void label_stampName_MouseHover(object sender, EventArgs e)
        {
            toolTip_show.Show(label_stampName.Text, label_stampName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns toolTip_show, so this disposes the tooltip too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel_preview is not docked; it sits at x 30 and is 270 wide, filling the gap between
        /// the 30 wide left panel and the right panel at x 300.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panel_main = new Panel();
            this.panel_content = new Panel();
            this.panel_right = new Panel();
            this.pictureBox_next = new PictureBox();
            this.panel_left = new Panel();
            this.pictureBox_previous = new PictureBox();
            this.panel_preview = new Panel();
            this.label_line = new Label();
            this.panel_title = new Panel();
            this.label_stampName = new Label();
            this.toolTip_show = new ToolTip(this.components);
            this.panel_main.SuspendLayout();
            this.panel_content.SuspendLayout();
            this.panel_right.SuspendLayout();
            ((ISupportInitialize)this.pictureBox_next).BeginInit();
            this.panel_left.SuspendLayout();
            ((ISupportInitialize)this.pictureBox_previous).BeginInit();
            this.panel_title.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_main
            // 
            this.panel_main.BackColor = Color.White;
            this.panel_main.Controls.Add(this.panel_content);
            this.panel_main.Controls.Add(this.panel_title);
            this.panel_main.Dock = DockStyle.Fill;
            this.panel_main.Location = new Point(0, 0);
            this.panel_main.Name = "panel_main";
            this.panel_main.Size = new Size(330, 300);
            this.panel_main.TabIndex = 0;
            // 
            // panel_content
            // 
            this.panel_content.Controls.Add(this.panel_right);
            this.panel_content.Controls.Add(this.panel_left);
            this.panel_content.Controls.Add(this.panel_preview);
            this.panel_content.Controls.Add(this.label_line);
            this.panel_content.Dock = DockStyle.Fill;
            this.panel_content.Location = new Point(0, 40);
            this.panel_content.Name = "panel_content";
            this.panel_content.Size = new Size(330, 260);
            this.panel_content.TabIndex = 1;
            // 
            // panel_right
            // 
            this.panel_right.Controls.Add(this.pictureBox_next);
            this.panel_right.Dock = DockStyle.Right;
            this.panel_right.Location = new Point(300, 0);
            this.panel_right.Name = "panel_right";
            this.panel_right.Size = new Size(30, 258);
            this.panel_right.TabIndex = 6;
            // 
            // pictureBox_next
            // 
            this.pictureBox_next.Dock = DockStyle.Fill;
            this.pictureBox_next.Image = BrimeTor.Properties.Resources.Arrow22;
            this.pictureBox_next.Location = new Point(0, 0);
            this.pictureBox_next.Name = "pictureBox_next";
            this.pictureBox_next.Size = new Size(30, 258);
            this.pictureBox_next.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox_next.TabIndex = 3;
            this.pictureBox_next.TabStop = false;
            this.toolTip_show.SetToolTip(this.pictureBox_next, "Next");
            this.pictureBox_next.Click += new EventHandler(this.pictureBox_next_Click);
            // 
            // panel_left
            // 
            this.panel_left.Controls.Add(this.pictureBox_previous);
            this.panel_left.Dock = DockStyle.Left;
            this.panel_left.Location = new Point(0, 0);
            this.panel_left.Name = "panel_left";
            this.panel_left.Size = new Size(30, 258);
            this.panel_left.TabIndex = 5;
            // 
            // pictureBox_previous
            // 
            this.pictureBox_previous.Dock = DockStyle.Fill;
            this.pictureBox_previous.Image = BrimeTor.Properties.Resources.Arrow22;
            this.pictureBox_previous.Location = new Point(0, 0);
            this.pictureBox_previous.Name = "pictureBox_previous";
            this.pictureBox_previous.Size = new Size(30, 258);
            this.pictureBox_previous.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox_previous.TabIndex = 4;
            this.pictureBox_previous.TabStop = false;
            this.toolTip_show.SetToolTip(this.pictureBox_previous, "Previous");
            this.pictureBox_previous.Click += new EventHandler(this.pictureBox_previous_Click);
            // 
            // panel_preview
            // 
            this.panel_preview.Location = new Point(30, 0);
            this.panel_preview.Name = "panel_preview";
            this.panel_preview.Size = new Size(270, 257);
            this.panel_preview.TabIndex = 36;
            // 
            // label_line
            // 
            this.label_line.BackColor = Color.LightGray;
            this.label_line.Dock = DockStyle.Bottom;
            this.label_line.Location = new Point(0, 258);
            this.label_line.Name = "label_line";
            this.label_line.Size = new Size(330, 2);
            this.label_line.TabIndex = 35;
            // 
            // panel_title
            // 
            this.panel_title.BackColor = Color.FromArgb(249, 249, 249);
            this.panel_title.Controls.Add(this.label_stampName);
            this.panel_title.Dock = DockStyle.Top;
            this.panel_title.Location = new Point(0, 0);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new Size(330, 40);
            this.panel_title.TabIndex = 0;
            // 
            // label_stampName
            // 
            this.label_stampName.AutoSize = true;
            this.label_stampName.Font = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            this.label_stampName.ForeColor = Color.FromArgb(75, 75, 75);
            this.label_stampName.Location = new Point(24, 10);
            this.label_stampName.Name = "label_stampName";
            this.label_stampName.Size = new Size(74, 21);
            this.label_stampName.TabIndex = 5;
            this.label_stampName.Text = "Stamp name";
            this.label_stampName.MouseHover += new EventHandler(this.label_stampName_MouseHover);
            // 
            // StampPreviewControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel_main);
            this.Name = "StampPreviewControl";
            this.Size = new Size(330, 300);
            this.panel_main.ResumeLayout(false);
            this.panel_content.ResumeLayout(false);
            this.panel_right.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBox_next).EndInit();
            this.panel_left.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBox_previous).EndInit();
            this.panel_title.ResumeLayout(false);
            this.panel_title.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
