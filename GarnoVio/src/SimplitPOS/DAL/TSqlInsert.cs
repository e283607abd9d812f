using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// INSERT text of an object (or of each object of a list) into a table, one column per public
    /// property of a plain type (text, number, date, bool), for the batches SalesDAL.Save_Sitef runs.
    /// Texts are written as T-SQL literals with their quotes doubled; null is NULL.
    /// </summary>
    public static class TSqlInsert
    {
        public static string AsSqlInsert(this object oItem, string sTable)
        {
            if (oItem == null) return "";
            if (oItem is IEnumerable lItems && !(oItem is string))
            {
                var sb = new StringBuilder();
                foreach (object o in lItems) sb.Append(o.AsSqlInsert(sTable));
                return sb.ToString();
            }
            var props = oItem.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType)).ToList();
            string sCols = string.Join(", ", props.Select(p => "[" + p.Name + "]"));
            string sVals = string.Join(", ", props.Select(p => Literal(p.GetValue(oItem))));
            return $"INSERT INTO [{sTable}] ({sCols}) VALUES ({sVals});";
        }

        private static bool IsPlain(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid);
        }

        private static string Literal(object v)
        {
            switch (v)
            {
                case null: return "NULL";
                case bool b: return b ? "1" : "0";
                case DateTime d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + v.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
