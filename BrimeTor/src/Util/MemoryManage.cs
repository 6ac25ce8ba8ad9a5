using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BrimeTor.Util
{
    /// <summary>
    /// Memory manager
    /// </summary>
    public class MemoryManage
    {
        /// <summary>
        /// Sets the working set size of a process.
        /// </summary>
        /// <param name="process">Process.</param>
        /// <param name="minSize">Minisize.</param>
        /// <param name="maxSize">Maxsize.</param>
        /// <returns>The call result.</returns>
        [DllImport("kernel32.dll")]
        public extern static int SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private extern static int SetProcessWorkingSetSizePtr(IntPtr process, IntPtr minSize, IntPtr maxSize);

        /// <summary>
        /// Clears the memory.
        /// </summary>
        public static void ClearMemory()
        {
            GC.Collect();
        }

        /// <summary>
        /// Flushes the memory.
        /// </summary>
        public static void FlushMemory()
        {
            GC.Collect();

            // The working-set call is a Win32 API, so it runs only on NT platforms.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both sizes asks Windows to trim the working set as far as it can,
                // moving pages out of memory.
                SetProcessWorkingSetSizePtr(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
            
            SystemLogger.Log(SystemLogger.LogLevel.INFO, "Flush Memory!");
        }

        /// <summary>
        /// Gets the process memory.
        /// </summary>
        /// <returns>The process memory.</returns>
        public static Int32 GetProcessMemory()
        {
            Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            currentProcess.Id.ToString();

            //必须把int64转换成int32
            string var_str = (currentProcess.WorkingSet64 / 1024 / 1024).ToString();
            Int32 result = Convert.ToInt32(var_str);

            return result;
        }

        /// <summary>
        /// Clears the memory.
        /// </summary>
        /// <param name="maxRam">The max ram.</param>
        public static void ClearMemory(int maxRam)
        {
            int ram = GetProcessMemory();
            // A collection runs only when the working set is above the limit, given in megabytes;
            // the working set itself is not trimmed here.
            if (ram > maxRam)
            {
                GC.Collect();
            }
        }
    }
}
