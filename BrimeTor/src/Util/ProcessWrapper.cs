/*
 * Wraps System.Diagnostics.Process with virtual members that start a process from a fixed
 * ProcessStartInfo, wait with a timeout, report exit and kill it. StartInfo can still be edited
 * until Start reads it.
 */
using System;
using System.Diagnostics;

namespace BrimeTor.Util
{
    /// <summary>
    /// 对Process的简单包装
    /// </summary>
    public class ProcessWrapper
    {

        public ProcessStartInfo StartInfo
        {
            get;
            private set;
        }

        private Process process;

        public ProcessWrapper(ProcessStartInfo startInfo)
        {
            this.StartInfo = startInfo;
        }

        public virtual bool HasExited
        {
            get
            {
                // False before Start, or when Process.Start returned null; WaitForExit and Kill
                // throw in that state.
                return process == null ? false : process.HasExited;
            }
        }

        public virtual void Start()
        {
            this.process = Process.Start(StartInfo);
        }

        public virtual void WaitForExit(TimeSpan timeSpan)
        {
            // Fractional milliseconds are truncated.
            process.WaitForExit((int)timeSpan.TotalMilliseconds);
        }

        public virtual void Kill()
        {
            process.Kill();
        }
    }
}
