using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Teldalia.Tests
{
    /// <summary>
    /// Points the device stand-in (stubs/coredll.c) at a registry file and a log of its own for the
    /// whole test run, and reads back the lines the stand-in wrote.
    /// </summary>
    public static class Device
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "teldalia-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string RegistryFile = Path.Combine(Folder, "registry");
        public static readonly string LogFile = Path.Combine(Folder, "device.log");

        static Device()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("COREDLL_REGISTRY", RegistryFile);
            Environment.SetEnvironmentVariable("COREDLL_LOG", LogFile);
        }

        public static void Init() { }

        /// <summary>Forgets what the device was asked so far.</summary>
        public static void ClearLog()
        {
            File.Delete(LogFile);
        }

        public static string[] Lines()
        {
            return File.Exists(LogFile) ? File.ReadAllLines(LogFile) : new string[0];
        }

        /// <summary>The program's folder, where the build put every assembly and data file.</summary>
        public static string ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(Teldalia.Mobile.Dir).Assembly.Location); }
        }

        public static string NewFolder(string name)
        {
            string path = Path.Combine(Folder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
