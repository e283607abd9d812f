using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GarnoVio.Package
{
    /// <summary>
    /// Conversions between DataTables, lists and plain values.
    /// </summary>
    public static class THelperConvert
    {
        /// <summary>
        /// Rows to objects: each column fills the property of the same name (through JSON, as the
        /// other OrDefault helpers do). A null table gives null.
        /// </summary>
        public static List<T> TDataTableToListOrDefault<T>(this DataTable oTable)
        {
            return oTable == null ? null : JsonConvert.DeserializeObject<List<T>>(THelperJson.TSerializeObjectOrDefault(oTable));
        }

        /// <summary>
        /// The first row as an object; default when the table is null or has no rows.
        /// </summary>
        public static T TDataTableToObjectOrDefault<T>(this DataTable oTable)
        {
            List<T> lista = TDataTableToListOrDefault<T>(oTable);
            return lista == null ? default(T) : lista.FirstOrDefault();
        }

        /// <summary>
        /// One column per public property of T (nullable types by their underlying type), one row
        /// per item; null values become DBNull. A null list gives null.
        /// </summary>
        public static DataTable TConvertListToDataTableOrDefault<T>(IEnumerable<T> oData)
        {
            if (oData == null)
                return null;

            PropertyInfo[] aProps = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            DataTable oTable = new DataTable(typeof(T).Name);
            foreach (PropertyInfo p in aProps)
                oTable.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);

            foreach (T item in oData)
                oTable.Rows.Add(aProps.Select(p => item == null ? null : p.GetValue(item) ?? DBNull.Value).ToArray());

            return oTable;
        }

        public static T TConvertTo<T>(object oValor)
        {
            Type oTipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (oValor == null || oValor == DBNull.Value)
                return default(T);
            return (T)Convert.ChangeType(oValor, oTipo);
        }

        public static double TToDoubleOrDefault(this string sValor, double dDefault = 0)
        {
            double dRes;
            return double.TryParse(sValor, NumberStyles.Any, CultureInfo.CurrentCulture, out dRes) ? dRes : dDefault;
        }

        /// <summary>
        /// A fixed number worked out from the text (first 8 bytes of its SHA-256, sign bit
        /// cleared): the same text always gives the same id.
        /// </summary>
        public static long TToAlgoritInt64(this string sValor)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] aHash = sha.ComputeHash(Encoding.UTF8.GetBytes(sValor ?? ""));
                return BitConverter.ToInt64(aHash, 0) & long.MaxValue;
            }
        }

        public static string TToAlgoritNumber(string sValor)
        {
            return TToAlgoritInt64(sValor).ToString(CultureInfo.InvariantCulture);
        }
    }
}
