using LockyWinBlocker.configuration;
using LockyWinBlocker.Controlers;
using LockyWinBlocker.Services;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LockyWinBlocker.Tests
{
    /// <summary>
    /// What a test runs on: a folder standing in for drive C: (%SystemDrive%, %SystemRoot%),
    /// registry Uninstall entries whose install folders hold a copy of /bin/sleep, and the
    /// parent-server stand-in with one child (child-1, PIN 1234). Dispose removes all of it.
    /// </summary>
    sealed class TestMachine : IDisposable
    {
        public const string ChildId = "child-1";
        public const string Pin = "1234";
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        public readonly string Drive;
        public readonly ParentServer.ParentServer Server;
        private readonly string tag = "lk" + Guid.NewGuid().ToString("N").Substring(0, 4);
        private readonly string childrenFile;
        private readonly List<string> registryKeys = new List<string>();
        private readonly List<Process> processes = new List<Process>();

        public TestMachine()
        {
            Drive = Path.Combine(Path.GetTempPath(), tag);
            Directory.CreateDirectory(Path.Combine(Drive, "ProgramData/Microsoft/Windows/Start Menu/Programs"));
            Environment.SetEnvironmentVariable("SystemDrive", Drive);
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(Drive, "Windows"));
            childrenFile = Path.Combine(Drive, "children.json");
            SetProfile(new JObject());

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new ParentServer.ParentServer(port, childrenFile);
            Server.Start();
            ConfigData.url = "http://127.0.0.1:" + port + ParentServer.ParentServer.BasePath;
        }

        /// <summary>
        /// The child's profile on the server; "blocked" lists display names.
        /// </summary>
        public void SetProfile(object profile)
        {
            JObject child = new JObject { ["pairingId"] = ChildId, ["pin"] = Pin, ["profile"] = JObject.FromObject(profile) };
            File.WriteAllText(childrenFile, new JObject { ["children"] = new JArray(child) }.ToString());
        }

        /// <summary>
        /// An Uninstall entry; its install folder (default under Program Files, environment
        /// variables allowed) gets an executable, whose path is returned.
        /// </summary>
        public string AddApp(string displayName, string installLocation = null)
        {
            installLocation = installLocation ?? Path.Combine(Drive, "Program Files", displayName);
            string folder = Environment.ExpandEnvironmentVariables(installLocation).Replace('\\', '/');
            Directory.CreateDirectory(folder);
            string exe = Path.Combine(folder, tag + registryKeys.Count + ".exe");
            File.Copy("/bin/sleep", exe);
            string key = UninstallKey + tag + registryKeys.Count;
            using (RegistryKey entry = Registry.CurrentUser.CreateSubKey(key))
            {
                entry.SetValue("DisplayName", displayName);
                entry.SetValue("InstallLocation", installLocation);
            }
            registryKeys.Add(key);
            return exe;
        }

        public Process Run(string exe)
        {
            Process process = Process.Start(exe, "600");
            processes.Add(process);
            Stopwatch wait = Stopwatch.StartNew();
            while (ProcessManagementServices.IsProcess(Path.GetFileNameWithoutExtension(exe)) == false && wait.ElapsedMilliseconds < 5000)
            {
                System.Threading.Thread.Sleep(20);
            }
            return process;
        }

        /// <summary>
        /// A controller as the program's start leaves it: paired and logged in, the app list sent,
        /// the profile read and the usage count begun.
        /// </summary>
        public async Task<WinLockyControler> StartedControler()
        {
            WinLockyControler controler = new WinLockyControler();
            controler.SetToken(ChildId, Pin);
            Assert.NotEqual("", await controler.AttachtoParentServer());
            Assert.NotEqual("ERROR", await controler.sendInstallApp());
            Assert.Equal("OK", await controler.getChildProfile());
            controler.InitAppRaport();
            return controler;
        }

        public void Dispose()
        {
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            foreach (string key in registryKeys)
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
            WinRegistryServices.RemoveWinLocky();
            Server.Stop();
            Directory.Delete(Drive, true);
        }
    }
}
