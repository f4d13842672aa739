// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// A data reader wrapper that gives null (or the type's empty value) where the database has NULL.
using System;
using System.Data;

namespace Csla.Data
{
    public class SafeDataReader : IDataReader
    {
        public SafeDataReader(IDataReader dataReader)
        {
            DataReader = dataReader;
        }

        protected IDataReader DataReader { get; }

        public object GetValue(int i) => DataReader.IsDBNull(i) ? null : DataReader.GetValue(i);
        public object GetValue(string name) => GetValue(DataReader.GetOrdinal(name));
        public string GetString(int i) => DataReader.IsDBNull(i) ? string.Empty : DataReader.GetString(i);
        public string GetString(string name) => GetString(DataReader.GetOrdinal(name));
        public Guid GetGuid(int i) => DataReader.IsDBNull(i) ? Guid.Empty : DataReader.GetGuid(i);
        public int GetInt32(int i) => DataReader.IsDBNull(i) ? 0 : DataReader.GetInt32(i);
        public long GetInt64(int i) => DataReader.IsDBNull(i) ? 0 : DataReader.GetInt64(i);
        public short GetInt16(int i) => DataReader.IsDBNull(i) ? (short)0 : DataReader.GetInt16(i);
        public bool GetBoolean(int i) => !DataReader.IsDBNull(i) && DataReader.GetBoolean(i);
        public byte GetByte(int i) => DataReader.IsDBNull(i) ? (byte)0 : DataReader.GetByte(i);
        public char GetChar(int i) => DataReader.IsDBNull(i) ? char.MinValue : DataReader.GetChar(i);
        public DateTime GetDateTime(int i) => DataReader.IsDBNull(i) ? DateTime.MinValue : DataReader.GetDateTime(i);
        public decimal GetDecimal(int i) => DataReader.IsDBNull(i) ? 0 : DataReader.GetDecimal(i);
        public double GetDouble(int i) => DataReader.IsDBNull(i) ? 0 : DataReader.GetDouble(i);
        public float GetFloat(int i) => DataReader.IsDBNull(i) ? 0 : DataReader.GetFloat(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) =>
            DataReader.IsDBNull(i) ? 0 : DataReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) =>
            DataReader.IsDBNull(i) ? 0 : DataReader.GetChars(i, fieldoffset, buffer, bufferoffset, length);

        public object this[int i] => GetValue(i);
        public object this[string name] => GetValue(name);
        public int FieldCount => DataReader.FieldCount;
        public int Depth => DataReader.Depth;
        public bool IsClosed => DataReader.IsClosed;
        public int RecordsAffected => DataReader.RecordsAffected;
        public string GetName(int i) => DataReader.GetName(i);
        public string GetDataTypeName(int i) => DataReader.GetDataTypeName(i);
        public Type GetFieldType(int i) => DataReader.GetFieldType(i);
        public int GetValues(object[] values) => DataReader.GetValues(values);
        public int GetOrdinal(string name) => DataReader.GetOrdinal(name);
        public IDataReader GetData(int i) => DataReader.GetData(i);
        public bool IsDBNull(int i) => DataReader.IsDBNull(i);
        public DataTable GetSchemaTable() => DataReader.GetSchemaTable();
        public bool NextResult() => DataReader.NextResult();
        public bool Read() => DataReader.Read();
        public void Close() => DataReader.Close();
        public void Dispose() => DataReader.Dispose();
    }
}
