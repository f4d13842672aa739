// Stand-in for the WMI part of System.Management (Mono's System.Management throws NotImplementedException).
// It answers the Win32_Product queries of the uninstaller helper the way Windows Installer does: the
// products are the registry's Uninstall entries (DisplayName is the Name), and InvokeMethod("Uninstall")
// removes that product's entry and returns 0.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        static readonly string[] UninstallKeys =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        readonly string _query;

        public ManagementObjectSearcher(string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var match = Regex.Match(_query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+Name\s*=\s*'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase);
            // Only SELECT * FROM Win32_Product, with at most one Name equality, gets through; any
            // other query throws NotSupportedException, unlike System.Management, which hands any
            // WQL query to WMI.
            if (!match.Success || !match.Groups[1].Value.Equals("Win32_Product", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException(_query);

            string name = match.Groups[2].Success ? Regex.Replace(match.Groups[2].Value, @"\\(.)", "$1") : null;
            var products = new List<ManagementObject>();
            foreach (string path in UninstallKeys)
            {
                using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (uninstall == null) continue;
                    foreach (string code in uninstall.GetSubKeyNames())
                    {
                        using (RegistryKey product = uninstall.OpenSubKey(code))
                        {
                            string displayName = product?.GetValue("DisplayName") as string;
                            if (displayName != null && (name == null || displayName == name))
                                products.Add(new ManagementObject(path + @"\" + code, code, displayName));
                        }
                    }
                }
            }
            return new ManagementObjectCollection(products);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator() => _objects.GetEnumerator();
    }

    public class ManagementObject
    {
        readonly string _keyPath;
        readonly Dictionary<string, object> _properties;

        internal ManagementObject(string keyPath, string identifyingNumber, string name)
        {
            _keyPath = keyPath;
            _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "IdentifyingNumber", identifyingNumber },
                { "Name", name }
            };
        }

        /// <summary>
        /// An unknown property name throws KeyNotFoundException here, where System.Management
        /// throws a ManagementException.
        /// </summary>
        public object this[string propertyName] => _properties[propertyName];

        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "Uninstall")
                throw new NotSupportedException(methodName);

            Registry.LocalMachine.DeleteSubKeyTree(_keyPath, false);
            return 0u;
        }
    }
}
