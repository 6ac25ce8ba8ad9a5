using System;
using System.IO;

namespace Enterprise.Tests
{
    /// <summary>
    /// Settings for the programs' code under test: the folders and config file that Program.InitSettings
    /// sets at each program's start, here under one fresh temporary folder per test run.
    /// </summary>
    public static class TestEnvironment
    {
        static readonly Lazy<string> root = new Lazy<string>(() =>
        {
            string dir = Path.Combine(Path.GetTempPath(), "enterprise-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            BrimeTor.Program.InitSettings(dir);
            return dir;
        });

        /// <summary>Sets the settings up once and answers the folder they live under.</summary>
        public static string Root => root.Value;

        /// <summary>A new empty folder under Root for one test's files.</summary>
        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
