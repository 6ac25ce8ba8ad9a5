/*
 * Wraps Win32 window calls and two ways of running work off the calling thread. BeginThread uses a
 * new BackgroundWorker and BeginThreadBool uses the thread pool. SetThreadBoolParam sizes that
 * pool. SendToProcess finds a named process's window and posts a numeric message to it. Failures
 * in the thread helpers and SendToProcess are logged through SystemLogger and reported as false
 * rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BrimeTor.Util
{
    /// <summary>
    /// 操作系统的API。
    /// </summary>
    public static class ThreadUtil
    {
        /// <summary>
        /// 发送消息。
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private extern static int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 查找窗口句柄。
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public extern static IntPtr FindWindow(string className, string frmText);

        /// <summary>
        /// 设置窗口状态。
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int showWay);

        /// <summary>
		/// 通过线程发送消息。
		/// </summary>
		/// <param name="doWorkEvent">执行的函数。</param>
		/// <param name="finishWorkEvent">执行结束的函数。</param>
		/// <param name="arg">发送的参数。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BeginThread(DoWorkEventHandler doWorkEvent, RunWorkerCompletedEventHandler finishWorkEvent, string[] arg)
        {
            try
            {
                // With no work handler there is nothing to run, so no worker is created.
                if (doWorkEvent == null) return false;

                BackgroundWorker thr = new BackgroundWorker();
                if (doWorkEvent != null)
                    thr.DoWork += doWorkEvent;
                if (finishWorkEvent != null)
                    thr.RunWorkerCompleted += finishWorkEvent;

                // arg reaches the handler as DoWorkEventArgs.Argument. An exception thrown inside
                // the handler runs on the worker thread and arrives in RunWorkerCompleted's Error,
                // not in the catch below. No reference to the worker is kept, so it cannot be
                // cancelled later.
                thr.RunWorkerAsync(arg);

                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ErrorCodeDefine.再审线程, ex);
                return false;
            }
        }

        /// <summary>
        /// 设置线程池各参数。
        /// </summary>
        /// <param name="maxCount">最大线程数。</param>
        /// <param name="minCount">最小线程数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetThreadBoolParam(int maxCount, int minCount)
        {
            // Worker and I/O completion threads get the same limit. The maximum is set before the
            // minimum because a minimum above the current maximum is rejected. Both calls return
            // bools that are ignored here, so a rejected value leaves the pool as it was without
            // any sign.
            ThreadPool.SetMaxThreads(maxCount, maxCount);
            ThreadPool.SetMinThreads(minCount, minCount);
        }

        /// <summary>
        /// 线程池发送消息。
        /// </summary>
        /// <param name="callBack">执行的函数。</param>
        /// <param name="state">发送消息。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BeginThreadBool(WaitCallback callBack, object state)
        {
            try
            {
                // A null callback makes QueueUserWorkItem throw, which lands in the catch and
                // returns false.
                ThreadPool.QueueUserWorkItem(callBack, state);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ErrorCodeDefine.线程池再审, ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SendToProcess(int code)
        {
            try
            {
                IntPtr mainHwnd = new IntPtr(0);

                Process[] processes = System.Diagnostics.Process.GetProcesses();

                for (int i = 0; i < processes.Length; i++)
                {
                    // The first process with this exact name wins, and the loop returns as soon as
                    // it is handled.
                    if (processes[i].ProcessName == "ReJudgeCrack")
                    {
                        mainHwnd = processes[i].MainWindowHandle;
                        // A process with no main window reports a zero handle. In that case the
                        // handle is looked up again by window title. If that lookup also fails,
                        // the message is still sent to the zero handle.
                        if (processes[i].MainWindowHandle.ToInt32() == 0)
                        {
                            mainHwnd = FindWindow(null, "ReJudgeCrack - Microsoft Visual Studio (Administrator)");
                        }

                        {
                            // The message carries only the code, with zero wParam and lParam.
                            // SendMessage's result is ignored, so true means a matching process
                            // was found, not that the message was handled.
                            SendMessage(mainHwnd, code, (IntPtr)0, (IntPtr)0);

                            return true;

                        }
                    }
                }

                return false;

            }
            catch (Exception ex)
            {
                SystemLogger.Log(ErrorCodeDefine.后台在审调用, ex);
                return false;
            }
        }

        /// <summary>
        /// 重定义休眠函数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Sleep(int millisecond)
        {
            Thread.Sleep(millisecond);
        }
    }
}
