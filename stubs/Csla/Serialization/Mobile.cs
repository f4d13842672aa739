// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// Csla.Serialization.Mobile: the mobile-object contract and a formatter that turns object graphs into byte arrays
// and back (with the framework's binary serializer), plus the short assembly names sent with remote requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Csla.Serialization.Mobile
{
    public interface IMobileObject
    {
        void GetState(SerializationInfo info);
        void GetChildren(SerializationInfo info, MobileFormatter formatter);
        void SetState(SerializationInfo info);
        void SetChildren(SerializationInfo info, MobileFormatter formatter);
    }

    /// <summary>The named values of one object's state.</summary>
    [Serializable]
    public class SerializationInfo
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public void AddValue(string name, object value) => Values[name] = value;

        public object GetValue(string name) => Values.TryGetValue(name, out var value) ? value : null;
    }

    public class MobileFormatter
    {
        /// <summary>Serializes an object graph; null gives an empty array.</summary>
        public static byte[] Serialize(object obj)
        {
            if (obj == null) return new byte[0];
            using (var buffer = new MemoryStream())
            {
                SerializationFormatterFactory.GetFormatter().Serialize(buffer, obj);
                return buffer.ToArray();
            }
        }

        public static object Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0) return null;
            using (var buffer = new MemoryStream(data))
                return SerializationFormatterFactory.GetFormatter().Deserialize(buffer);
        }
    }

    public static class AssemblyNameTranslator
    {
        private static readonly Regex AssemblyDetails = new Regex(@",\s*(Version|Culture|PublicKeyToken)=[^,\]]*");

        /// <summary>The type name with the assembly's version, culture and key token left out.</summary>
        public static string GetAssemblyQualifiedName(string typeName) => AssemblyDetails.Replace(typeName, "");
    }
}
