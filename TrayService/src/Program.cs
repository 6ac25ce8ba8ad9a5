/*
 * Entry point that allows one running copy, guarded by a named mutex. The first copy runs the
 * message loop with NotifyForm, which opens visible when the first argument is SHOW in any letter
 * case. A later copy passes 5762, the value that NotifyForm.WndProc handles by calling ShowForm,
 * to ThreadUtil.SendToProcess and then exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using BrimeTor.Util;

namespace TrayService
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The tray, the reader and the service share one settings file in their install folder.
                BrimeTor.Program.InitSettings(AppDomain.CurrentDomain.BaseDirectory);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                bool blnShow = false;
                if (args.Length > 0)
                {
                    string strArg = args[0];
                    if (strArg.ToUpper() == "SHOW")
                    {
                        blnShow = true;
                    }
                }

                bool singleInstance;
                // singleInstance is true only when this call created the mutex, so this thread
                // owns it and releases it after the message loop ends.
                Mutex mutex = new Mutex(true, "BBDC2257-DAD4-4F18-9B56-BFFD7F40D4BF", out singleInstance);

                //如果互斥体为false表示已有线程存在
                if (singleInstance)
                {
                    Application.Run(new NotifyForm(blnShow));
                    mutex.ReleaseMutex();
                }
                else
                {
                    //激活已有进程窗口
                    BrimeTor.Util.ThreadUtil.SendToProcess(5762);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("TrustStampManager Main", ex);
            }
        }
    }
}
