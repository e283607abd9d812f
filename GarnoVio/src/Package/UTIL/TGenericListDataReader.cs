using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace GarnoVio.Package.UTIL
{
    /// <summary>
    /// Forward-only data reader over a sequence: one row per item, one column per public property
    /// of T in declaration order (nullable types by their underlying type), null values as DBNull.
    /// It is what SqlBulkCopy.WriteToServer reads from.
    /// </summary>
    public class TGenericListDataReader<T> : IDataReader
    {
        private readonly IEnumerator<T> _oEnum;
        private readonly PropertyInfo[] _aProps;
        private bool _bClosed;

        public TGenericListDataReader(IEnumerable<T> oList)
        {
            if (oList == null)
                throw new ArgumentNullException(nameof(oList));
            _oEnum = oList.GetEnumerator();
            _aProps = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
        }

        public bool Read() { return !_bClosed && _oEnum.MoveNext(); }
        public bool NextResult() { return false; }
        public int Depth { get { return 0; } }
        public bool IsClosed { get { return _bClosed; } }
        public int RecordsAffected { get { return -1; } }
        public int FieldCount { get { return _aProps.Length; } }

        public void Close()
        {
            if (!_bClosed)
                _oEnum.Dispose();
            _bClosed = true;
        }

        public void Dispose() { Close(); }

        public string GetName(int i) { return _aProps[i].Name; }
        public Type GetFieldType(int i) { return Nullable.GetUnderlyingType(_aProps[i].PropertyType) ?? _aProps[i].PropertyType; }
        public string GetDataTypeName(int i) { return GetFieldType(i).Name; }

        public int GetOrdinal(string name)
        {
            int i = Array.FindIndex(_aProps, p => p.Name == name);
            if (i < 0)
                i = Array.FindIndex(_aProps, p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new IndexOutOfRangeException(name);
            return i;
        }

        public object GetValue(int i)
        {
            object oValue = _oEnum.Current == null ? null : _aProps[i].GetValue(_oEnum.Current);
            return oValue ?? DBNull.Value;
        }

        public int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public bool IsDBNull(int i) { return GetValue(i) == DBNull.Value; }

        public bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
        public byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
        public char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
        public DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i)); }
        public decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
        public double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
        public float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
        public Guid GetGuid(int i) { return (Guid)GetValue(i); }
        public short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
        public int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
        public long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
        public string GetString(int i) { return Convert.ToString(GetValue(i)); }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return CopyArray((byte[])GetValue(i), fieldOffset, buffer, bufferoffset, length);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            object oValue = GetValue(i);
            return CopyArray(oValue as char[] ?? oValue.ToString().ToCharArray(), fieldoffset, buffer, bufferoffset, length);
        }

        private static long CopyArray<U>(U[] aSource, long nOffset, U[] aBuffer, int nBufferOffset, int nLength)
        {
            if (aBuffer == null)
                return aSource.Length;
            int n = (int)Math.Max(0, Math.Min(nLength, aSource.Length - nOffset));
            Array.Copy(aSource, nOffset, aBuffer, nBufferOffset, n);
            return n;
        }

        public IDataReader GetData(int i) { throw new NotSupportedException(); }

        public DataTable GetSchemaTable()
        {
            DataTable oSchema = new DataTable("SchemaTable");
            oSchema.Columns.Add("ColumnName", typeof(string));
            oSchema.Columns.Add("ColumnOrdinal", typeof(int));
            oSchema.Columns.Add("DataType", typeof(Type));
            oSchema.Columns.Add("AllowDBNull", typeof(bool));
            for (int i = 0; i < FieldCount; i++)
                oSchema.Rows.Add(GetName(i), i, GetFieldType(i), !_aProps[i].PropertyType.IsValueType || GetFieldType(i) != _aProps[i].PropertyType);
            return oSchema;
        }
    }
}
