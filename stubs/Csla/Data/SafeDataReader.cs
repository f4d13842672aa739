// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// A data reader wrapper that gives null (or the type's empty value) where the database has NULL.
using System;
using System.Data;

namespace Csla.Data
{
    public class SafeDataReader : IDisposable
    {
        public SafeDataReader(IDataReader dataReader)
        {
            DataReader = dataReader;
        }

        protected IDataReader DataReader { get; }

        public object GetValue(int i) => DataReader.IsDBNull(i) ? null : DataReader.GetValue(i);
        public object GetValue(string name) => GetValue(DataReader.GetOrdinal(name));

        public bool Read() => DataReader.Read();
        public void Dispose() => DataReader.Dispose();
    }
}
