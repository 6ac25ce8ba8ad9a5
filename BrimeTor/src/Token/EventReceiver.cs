/*
 * A panel whose window handle is registered for USB device notifications, so that WndProc can
 * react to a device event by clearing cached stamps once the certificate is gone.
 */
using System;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;


namespace BrimeTor.Token
{
    public class EventReceiver : Panel
    {
        private IntPtr NotificationHandle;
        private System.ComponentModel.IContainer components;

        public EventReceiver()
        {

            NotificationHandle = IntPtr.Zero;
            InitializeComponent();
            // Reading Handle creates the window if needed, so registration happens during
            // construction; Dispose releases the returned handle.
            NotificationHandle = USBNotification.EnableNotifications(this.Handle);
        }

        protected override void Dispose(bool disposing)
        {
            // Unregistering runs whatever the value of disposing, unlike the components cleanup
            // below.
            if (NotificationHandle != IntPtr.Zero)
            {
                USBNotification.DisableNotifications(NotificationHandle);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "EventReceiver";
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                //WM_DEVICECHANGE
                if (m.Msg == 537)
                {
                    IntPtr device = m.WParam;
                    // The device event type arrives in WParam.
                    uint eventType = (uint)device.ToInt32();
                    if (eventType == (uint)(USBNotification.DBT_DEVICEREMOVECOMPLETE))
                    {
                        SystemLogger.Log("A device was connected");
                        //开始USBKEY 相关事件处理
                        if (AppPreferences.Instance.CertType == "CFCA_SOFT")
                        {
                            return;
                        }
                        if (!TokenReader.IsUKeyInit())
                            return;
                        if(!TokenReader.IsCertExist())
                        {
                            // Cached stamps are cleared only when the key is initialized but no
                            // certificate is found any more.
                            StampReader.Clear(true);                       
                        }
                    }
                }
            }
            catch
            {
            }
            // Exceptions above are swallowed, so base.WndProc still runs for every message.
            base.WndProc(ref m);

        }

    }
}
