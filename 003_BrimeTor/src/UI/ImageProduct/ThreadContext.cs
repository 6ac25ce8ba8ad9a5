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
        /// Static, so every instance shares one exit signal; concurrent Abort calls may wake on
        /// another thread's exit.
        /// </summary>
        private static ManualResetEvent pushExited = new ManualResetEvent(false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SpawnTask()
        {
            // Running is also set inside the thread. Setting it here too means it reads true as
            // soon as SpawnTask returns.
            thread = new Thread(threadProc);
            thread.Start(this);
            Running = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Abort()
        {
            // Reset comes before clearing Running so that a Set from the worker's current pass is
            // not lost. WaitOne returns only when a Pause-mode worker sets the event; other modes
            // never do.
            pushExited.Reset();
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
        }
    }
}
