using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarnoVio.Package
{
    /// <summary>
    /// Checks on values, texts, lists and data sets; each answers true or false and changes
    /// nothing, but TIsNullEx, which throws. TIsNull and TIsNullOrEmpty are plain static methods,
    /// so that `using static` brings them in; THelperValidateExtensions gives them as extensions.
    /// </summary>
    public static class THelperValidate
    {
        private static readonly Regex oRegexMail = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$", RegexOptions.Compiled);

        /// <summary>
        /// True for null and for DBNull.Value, the null of a database field.
        /// </summary>
        public static bool TIsNull(object oValue)
        {
            return oValue == null || oValue is DBNull;
        }

        /// <summary>
        /// Throws ArgumentNullException, with sMensaje as its parameter name, when oValue is null.
        /// </summary>
        public static void TIsNullEx(object oValue, string sMensaje = null)
        {
            if (TIsNull(oValue))
            {
                if (sMensaje == null) throw THelperInfoEstatus.ArgumentNull();
                throw THelperInfoEstatus.ArgumentNull(sMensaje);
            }
        }

        public static bool TIsNullOrEmpty(string sValue)
        {
            return string.IsNullOrEmpty(sValue);
        }

        /// <summary>
        /// True for a null sequence or one without items.
        /// </summary>
        public static bool TIsNullOrEmpty<T>(IEnumerable<T> oList)
        {
            return oList == null || !oList.Any();
        }

        /// <summary>
        /// True for null, "" and a text of blanks only.
        /// </summary>
        public static bool TIsEmpty(this string sValue)
        {
            return string.IsNullOrWhiteSpace(sValue);
        }

        /// <summary>
        /// True for a null table or one without rows.
        /// </summary>
        public static bool TIsNullOrEmptyTable(this DataTable oTable)
        {
            return oTable == null || oTable.Rows.Count == 0;
        }

        /// <summary>
        /// True for a null data set or one without tables; with bIsValidarTablas, also when none of
        /// its tables holds a row.
        /// </summary>
        public static bool TIsNullOrEmptyDataSet(this DataSet oDataSet, bool bIsValidarTablas = true)
        {
            if (oDataSet == null || oDataSet.Tables.Count == 0) return true;
            return bIsValidarTablas && oDataSet.Tables.Cast<DataTable>().All(TIsNullOrEmptyTable);
        }

        /// <summary>
        /// Rows of the first table; 0 for a null data set or one without tables.
        /// </summary>
        public static int TNumFilas(this DataSet oDataSet)
        {
            return oDataSet == null || oDataSet.Tables.Count == 0 ? 0 : oDataSet.Tables[0].Rows.Count;
        }

        /// <summary>
        /// True when the text is one address of the form name@domain.tld. sMensaje is the caller's
        /// description of the failure; the answer alone tells it.
        /// </summary>
        public static bool TIsMail(string sMail, string sMensaje = "")
        {
            return !TIsEmpty(sMail) && oRegexMail.IsMatch(sMail.Trim());
        }

        /// <summary>
        /// True when oValue equals one of aValues.
        /// </summary>
        public static bool TIn<T>(T oValue, params T[] aValues)
        {
            return aValues != null && aValues.Contains(oValue);
        }

        /// <summary>
        /// True when the text is a date written in sFormat (e.g. "yyyyMMdd"). A sFormat without
        /// letters is the separator between year, month and day: "-" accepts "2021-05-07" and
        /// "07-05-2021", with or without " HH:mm:ss".
        /// </summary>
        public static bool TIsDateTime(string sValue, string sFormat)
        {
            if (TIsEmpty(sValue) || TIsNullOrEmpty(sFormat)) return false;
            string[] aFormats = sFormat.Any(char.IsLetter)
                ? new[] { sFormat }
                : new[] { $"yyyy{sFormat}MM{sFormat}dd", $"dd{sFormat}MM{sFormat}yyyy", $"yyyy{sFormat}MM{sFormat}dd HH:mm:ss", $"dd{sFormat}MM{sFormat}yyyy HH:mm:ss" };
            return DateTime.TryParseExact(sValue.Trim(), aFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }

        public static bool TIsDate_yyyyMMdd(this string sValue)
        {
            return TIsDateTime(sValue, "yyyyMMdd");
        }

        /// <summary>
        /// True for a time of day as six digits, hours 00 to 23.
        /// </summary>
        public static bool TIsHour_hhmmss(this string sValue)
        {
            return !TIsEmpty(sValue) && DateTime.TryParseExact(sValue.Trim(), "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }

        /// <summary>
        /// True for true, a number other than zero, or the texts that TToBool reads as true ("1",
        /// "true", "verdadero", in any case); false for null, DBNull and anything else.
        /// </summary>
        public static bool TIsTrue(object oValue)
        {
            if (TIsNull(oValue)) return false;
            if (oValue is bool bValue) return bValue;
            if (oValue is IConvertible && !(oValue is string) && !(oValue is char) && !(oValue is DateTime))
                return Convert.ToDecimal(oValue, CultureInfo.InvariantCulture) != 0;
            switch (oValue.ToString().Trim().ToLower())
            {
                case "1":
                case "true":
                case "verdadero":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the text is a number in oCulture's format (current culture when null).
        /// </summary>
        public static bool TIsNumeric(string sValue, CultureInfo oCulture = null)
        {
            return !TIsEmpty(sValue) && decimal.TryParse(sValue.Trim(), NumberStyles.Number, oCulture ?? CultureInfo.CurrentCulture, out _);
        }
    }

    /// <summary>
    /// TIsNull and TIsNullOrEmpty of THelperValidate written on the value, e.g. oList.TIsNullOrEmpty().
    /// </summary>
    public static class THelperValidateExtensions
    {
        public static bool TIsNull(this object oValue)
        {
            return THelperValidate.TIsNull(oValue);
        }

        public static bool TIsNullOrEmpty(this string sValue)
        {
            return THelperValidate.TIsNullOrEmpty(sValue);
        }

        public static bool TIsNullOrEmpty<T>(this IEnumerable<T> oList)
        {
            return THelperValidate.TIsNullOrEmpty(oList);
        }
    }
}
