using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// RestartStampService's jobs through its own Main. The process it manages is a native stand-in named
    /// TrustStampService that only sleeps, built with the C compiler into the StampService folder beside
    /// RestartStampService.exe, where StartTask looks for it.
    /// </summary>
    public class RestartStampServiceTests : IDisposable
    {
        const string Name = "TrustStampService";
        static readonly Type Program = Assembly.Load("RestartStampService").GetType("RestartStampService.Program");
        static readonly string ExeDir = Path.GetDirectoryName(Program.Assembly.Location);
        static readonly string StandIn = Path.Combine(ExeDir, "StampService", Name + ".exe");

        public RestartStampServiceTests()
        {
            if (!File.Exists(StandIn))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(StandIn));
                string src = Path.Combine(Path.GetTempPath(), "standin_sleep.c");
                File.WriteAllText(src, "#include <unistd.h>\nint main(void){sleep(120);return 0;}\n");
                Process.Start(new ProcessStartInfo("cc", $"-o \"{StandIn}\" \"{src}\"") { UseShellExecute = false }).WaitForExit();
            }
            Dispose();
        }

        public void Dispose()
        {
            foreach (var p in Running()) { try { p.Kill(); p.WaitForExit(); } catch { } }
        }

        static Process[] Running() => Process.GetProcessesByName(Name).Where(p => !p.HasExited).ToArray();

        /// <summary>The running service processes once there is one (a started process takes a moment to show).</summary>
        static Process[] RunningOne()
        {
            var clock = Stopwatch.StartNew();
            Process[] running;
            while ((running = Running()).Length != 1 && clock.ElapsedMilliseconds < 10000) Thread.Sleep(100);
            return running;
        }

        static void Main(params string[] args)
        {
            Program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            Thread.Sleep(500);
        }

        /// <summary>Starts the stand-in and waits until it shows under its name, as TaskKill looks for it.</summary>
        static Process StartStandIn()
        {
            var p = Process.Start(StandIn);
            var clock = Stopwatch.StartNew();
            while (!Running().Any(r => r.Id == p.Id) && clock.ElapsedMilliseconds < 10000) Thread.Sleep(50);
            return p;
        }

        [Fact]
        public void StartRunsTheServiceFromTheStampServiceFolder()
        {
            Main("start");
            Assert.Single(RunningOne());
        }

        [Fact]
        public void KillEndsEveryServiceProcess()
        {
            var started = new[] { StartStandIn(), StartStandIn() };
            Main("kill");
            Assert.All(started, p => Assert.True(p.WaitForExit(5000)));
        }

        [Fact]
        public void NoArgumentRestartsTheService()
        {
            var old = StartStandIn();
            Main();
            Assert.True(old.WaitForExit(5000));
            Assert.Single(RunningOne(), p => p.Id != old.Id);
        }

        [Fact]
        public void AnyOtherArgumentDoesNothing()
        {
            var old = StartStandIn();
            Main("KILL");
            Assert.False(old.HasExited);
            Assert.Equal(new[] { old.Id }, Running().Select(p => p.Id).ToArray());
        }
    }
}
