/*
 * Stops and relaunches an executable by process name, choosing the action from the first
 * command-line argument. With no argument it kills every process with that name and then starts a
 * new one from a subfolder beside this program. "kill" or "start" runs only that step, and any
 * other value does nothing.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace RestartStampService
{
    class Program
    {
        static void Main(string[] args)
        {
            // An empty default means a missing or empty first argument takes the restart path.
            string type = "";
            if (args != null && args.Length > 0)
            {
                type = args[0];
            }
            string taskName = "TrustStampService";
            if (string.IsNullOrEmpty(type))
            {
                TaskKill(taskName);
                StartTask(taskName);
            }
            else
            {
                // The comparison is case-sensitive, so "Kill" matches neither branch.
                if (type == "kill")
                {
                    TaskKill(taskName);
                }
                else if (type == "start")
                {
                    StartTask(taskName);
                }
            }
        }
        /// <summary>
        /// 关闭服务进程
        /// </summary>
        static void TaskKill(string taskName)
        {
            // An exception from any Kill leaves the loop, so later matching processes keep
            // running.
            try
            {
                Process[] temp = Process.GetProcesses();
                for (int i = 0; i < temp.Length; i++)
                {
                    // ProcessName has no ".exe" extension, so the bare name matches.
                    if (temp[i].ProcessName == taskName)
                    {
                        temp[i].Kill();
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 开启服务进程
        /// </summary>
        static void StartTask(string taskName)
        {
            try
            {
                //主进程目录下的任务程序地址
                string dirPath = Assembly.GetExecutingAssembly().Location;
                string dirParentPath = Path.GetDirectoryName(dirPath);

                // For a program in folder X, this resolves to
                // X\StampService\TrustStampService.exe.
                string fileName = Path.Combine(dirParentPath, "StampService", taskName + ".exe");
                string folderPath = Path.Combine(dirParentPath, "StampService");

                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = fileName,
                    WorkingDirectory = folderPath,

                    Arguments = "",
                    WindowStyle = ProcessWindowStyle.Hidden,//不显示窗口
                    RedirectStandardOutput = false,
                    UseShellExecute = true
                };
                Process.Start(startInfo);
            }
            catch
            {
            }

        }
    }
}
