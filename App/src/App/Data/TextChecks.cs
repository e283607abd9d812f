using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace App.Data
{
    /// <summary>
    /// Empty, null and match tests used by the guards in App.Data and BraneNix.
    /// </summary>
    internal static class TextChecks
    {
        public static bool IsNull(object value)
        {
            return value == null;
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// A checked text that came back empty counts as failed (see TaLicense.ValidateText).
        /// </summary>
        public static bool IsFalse(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool HasContent(string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Null, DBNull and empty text count as empty; any other object does not.
        /// </summary>
        public static bool IsEmpty(this object value)
        {
            return value == null || value is System.DBNull || (value is string text && text.Length == 0);
        }

        public static bool IsEmpty<T>(IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool IsNullOrEmptyOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNullOrEmptyOrWhiteSpace<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool IsNullOrEmpty(this DataTable table)
        {
            return table == null || table.Rows.Count == 0;
        }

        public static bool IsEmptyTable(DataTable table)
        {
            return table.IsNullOrEmpty();
        }

        public static bool HasNoRows(DataTable table)
        {
            return table.IsNullOrEmpty();
        }

        /// <summary>
        /// True when the set is null or holds no table; with requireRows, also when no table holds
        /// a row.
        /// </summary>
        public static bool HasNoTables(DataSet data, bool requireRows)
        {
            if (data == null || data.Tables.Count == 0) return true;
            return requireRows && data.Tables.Cast<DataTable>().All(t => t.Rows.Count == 0);
        }

        public static bool IsMatch(string value, string pattern)
        {
            return value != null && Regex.IsMatch(value, pattern);
        }
    }
}
