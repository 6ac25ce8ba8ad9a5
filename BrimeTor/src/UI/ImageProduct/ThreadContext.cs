using System.Threading;
using System.Runtime.CompilerServices;

namespace BrimeTor.UI.ImageProduct
{
    /// <summary>
    /// Runs ThreadProc over and over on its own thread until Running is cleared. In Pause mode it
    /// stops after one pass and signals.
    /// </summary>
    public class ThreadContext
    {
        public delegate void ThreadHandler(object param);

        public event ThreadHandler ThreadProc;

        public bool Running;
        public string Name = "线程";
        public ThreadMode Mode;
        private Thread thread;
        /// <summary>
        /// Per-instance exit signal, so Abort waits only on this instance's worker.
        /// </summary>
        private ManualResetEvent pushExited = new ManualResetEvent(false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SpawnTask()
        {
            // Running is also set inside the thread. Setting it here too means it reads true as
            // soon as SpawnTask returns.
            pushExited.Reset();
            thread = new Thread(threadProc);
            thread.Start(this);
            Running = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Abort()
        {
            // The event is reset when the worker is spawned, so a Set from a finished pass is
            // kept. The worker sets it after a Pause-mode pass and whenever its loop ends.
            Running = false;
            pushExited.WaitOne();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void threadProc(object param)
        {
            Running = true;

            do
            {
                if (ThreadProc != null)
                {
                    ThreadProc(param);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("线程，尚未进行任何操作。");
                }

                // enter idling of thread, just to signal to the caller
                if (Mode == ThreadMode.Pause)
                {
                    // The event is set before the flag is cleared, so the waiting Abort may return
                    // while this last loop test is still running.
                    pushExited.Set();
                    Running = false;
                }
            } while (Running);

            pushExited.Set();
        }
    }
}
