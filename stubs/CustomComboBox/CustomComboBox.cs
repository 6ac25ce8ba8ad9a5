// Stand-in for the third-party CustomComboBox control (not served by any package): a ComboBox
// whose drop-down shows a control the caller hands it (here: a ListBox of stamps or modes)
// instead of its own item list. Written from its callers: DropDownControl, ControlSize, DropSize,
// DropDownSizeMode, AllowResizeDropDown, ShowDropDown/HideDropDown.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CustomComboBox
{
    public class CustomComboBox : ComboBox
    {
        /// <summary>
        /// How big the drop-down is: as wide as the combo box, the size of the hosted control
        /// (ControlSize), or DropSize.
        /// </summary>
        public enum SizeMode
        {
            UseComboSize,
            UseControlSize,
            UseDropSize
        }

        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private Control dropDownControl;
        private ToolStripControlHost controlHost;
        private ToolStripDropDown dropDown;
        private Size controlSize = new Size(1, 1);
        private Size dropSize = new Size(121, 106);
        private SizeMode sizeMode = SizeMode.UseControlSize;
        private bool allowResizeDropDown;
        private DateTime lastHidden = DateTime.MinValue;

        public CustomComboBox()
        {
            dropDown = new ToolStripDropDown();
            dropDown.AutoSize = false;
            dropDown.Padding = Padding.Empty;
            dropDown.Margin = Padding.Empty;
            dropDown.Closed += new ToolStripDropDownClosedEventHandler(dropDown_Closed);
        }

        /// <summary>
        /// The control shown when the box drops down. Null gives an empty drop-down.
        /// </summary>
        [DefaultValue(null)]
        public Control DropDownControl
        {
            get { return dropDownControl; }
            set
            {
                if (dropDownControl == value)
                    return;
                dropDown.Items.Clear();
                if (controlHost != null)
                {
                    controlHost.Dispose();
                    controlHost = null;
                }
                dropDownControl = value;
                if (dropDownControl != null)
                {
                    controlHost = new ToolStripControlHost(dropDownControl);
                    controlHost.AutoSize = false;
                    controlHost.Padding = Padding.Empty;
                    controlHost.Margin = Padding.Empty;
                    dropDown.Items.Add(controlHost);
                }
            }
        }

        /// <summary>
        /// Size of the drop-down in SizeMode.UseControlSize.
        /// </summary>
        public Size ControlSize
        {
            get { return controlSize; }
            set { controlSize = value; }
        }

        /// <summary>
        /// Size of the drop-down in SizeMode.UseDropSize.
        /// </summary>
        public Size DropSize
        {
            get { return dropSize; }
            set { dropSize = value; }
        }

        public SizeMode DropDownSizeMode
        {
            get { return sizeMode; }
            set { sizeMode = value; }
        }

        /// <summary>
        /// Whether the user may resize the open drop-down; when allowed, the size it ends with is
        /// kept as the next ControlSize.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowResizeDropDown
        {
            get { return allowResizeDropDown; }
            set { allowResizeDropDown = value; }
        }

        public bool IsDroppedDown
        {
            get { return dropDown.Visible; }
        }

        public void ShowDropDown()
        {
            if (dropDownControl == null || dropDown.Visible)
                return;
            Size size = GetDropDownSize();
            controlHost.Size = size;
            dropDownControl.Size = size;
            dropDown.Size = size;
            dropDown.Show(this, new Point(0, this.Height));
            dropDownControl.Focus();
        }

        public void HideDropDown()
        {
            if (dropDown.Visible)
                dropDown.Close(ToolStripDropDownCloseReason.CloseCalled);
        }

        private Size GetDropDownSize()
        {
            switch (sizeMode)
            {
                case SizeMode.UseComboSize:
                    return new Size(this.Width, dropSize.Height);
                case SizeMode.UseDropSize:
                    return dropSize;
                default:
                    return controlSize;
            }
        }

        private void dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            lastHidden = DateTime.Now;
            if (allowResizeDropDown && dropDownControl != null)
                controlSize = dropDownControl.Size;
        }

        /// <summary>
        /// A click on the box opens the hosted control instead of the native list. The click that
        /// closed the drop-down (it lands on the box) does not open it again.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK) && dropDownControl != null)
            {
                if (!this.Focused)
                    this.Focus();
                if (dropDown.Visible)
                    HideDropDown();
                else if ((DateTime.Now - lastHidden).TotalMilliseconds > 200)
                    ShowDropDown();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (dropDownControl != null && (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)))
            {
                ShowDropDown();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dropDown != null)
                {
                    dropDown.Dispose();
                    dropDown = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
