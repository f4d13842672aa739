using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Installers.Tests
{
    // A private LocalMachine for a helper program run under Mono: MONO_REGISTRY_PATH names the folder, where
    // each key is a lower-cased directory holding its values in values.xml.
    internal sealed class MonoRegistry : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "reg-" + Guid.NewGuid().ToString("N"));

        string KeyFolder(string key) => Path.Combine(_folder, "LocalMachine", key.ToLowerInvariant().Replace('\\', Path.DirectorySeparatorChar));

        public void Set(string key, string name, object value)
        {
            Directory.CreateDirectory(KeyFolder(key));
            string file = Path.Combine(KeyFolder(key), "values.xml");
            var values = File.Exists(file) ? XElement.Load(file) : new XElement("values");
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", value is int ? "int" : "string"), value));
            values.Save(file);
        }

        public void CreateKey(string key) => Directory.CreateDirectory(KeyFolder(key));

        public bool KeyExists(string key) => Directory.Exists(KeyFolder(key));

        public Dictionary<string, string> Values(string key)
        {
            string file = Path.Combine(KeyFolder(key), "values.xml");
            return File.Exists(file)
                ? XElement.Load(file).Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value)
                : new Dictionary<string, string>();
        }

        // Mono 6.8 can deadlock in Environment.Exit while a registry write's flush timer is alive (about one
        // run in a hundred, 60.exe's way out); the helpers can be run again, so a run that hangs is repeated.
        public int Run(string exe)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = _folder;
            for (int attempt = 1; ; attempt++)
                using (var process = Process.Start(start))
                {
                    if (process.WaitForExit(20000))
                        return process.ExitCode;
                    process.Kill();
                    if (attempt == 3)
                        throw new TimeoutException(exe + " did not exit within 20 seconds, three times");
                }
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }
    }
}
