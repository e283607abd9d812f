/*
 * Extension helpers for nullable numbers, paging and strings. The nullable Apply methods round by
 * formatting the value to a fixed pattern and parsing the text back. CountPages divides an item
 * count by a page size and rounds up. The string helpers split, slice, pad and wrap text.
 * CountPages and ToUtf8Stream share one static lock, so calls to them from different threads run
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace App.Data
{
    static class MiscExtensions
    {
        /// <summary>
        /// Taken by both CountPages and ToUtf8Stream, so neither can run while the other holds it.
        /// </summary>
        static readonly Object objLock = new Object();

        public static decimal? ApplyToDecimal(this decimal? val)
        {
            if (!val.HasValue) return null;
            // The "0.00" pattern keeps two decimals, so 3.14159m formats as "3.14" and parses back
            // as 3.14m.
            return decimal.Parse(String.Format("{0:0.00}", val));
        }

        public static int? ApplyToInt(this int? val)
        {
            if (!val.HasValue) return null;
            // Formatting an int with "0" keeps all its digits, so the parsed result equals the
            // input.
            return int.Parse(String.Format("{0:0}", val));
        }

        public static long? ApplyToLong(this long? val)
        {
            if (!val.HasValue) return null;
            return long.Parse(String.Format("{0:0}", val));
        }

        public static float? ApplyToDouble(this float? val)
        {
            if (!val.HasValue) return null;
            // This overload takes a float and keeps two decimals the same way as the decimal
            // version.
            return float.Parse(String.Format("{0:0.00}", val));
        }

        public static double? ApplyToDouble(this double? val)
        {
            if (!val.HasValue) return null;
            return double.Parse(String.Format("{0:0.00}", val));
        }

        #region NumberCalculation

        public static Int32 CountPages<T>(this IEnumerable<T> source, int pageSize) where T : class
        {
            lock (objLock)
            {
                int count = 0;
                double result = 0;
                try
                {
                    // Counting enumerates the whole source, and any exception from it or from the
                    // conversions below makes the method return 0.
                    count = source.Count();
                    if (count > 0)
                    {
                        // For example, 45 items with a page size of 10 gives 4.5, which rounds up
                        // to 5. A page size of 0 gives infinity, which Convert.ToInt32 rejects, so
                        // the catch returns 0.
                        result = Convert.ToDouble(count) / Convert.ToDouble(pageSize);
                        if (result % 1 != 0) result = Math.Ceiling(result);
                        return Convert.ToInt32(result);
                    }
                }
                catch
                {
                    return 0;
                }
                // An empty source reaches this line and yields 0 pages.
                return 0;
            }
        }

        #endregion Number Calculation

        #region String Extensions

        public static Stream ToUtf8Stream(this string str)
        {
            lock (objLock)
            {
                // Null, empty or whitespace-only text returns null rather than an empty stream.
                if (!String.IsNullOrWhiteSpace(str))
                {
                    return new MemoryStream(Encoding.UTF8.GetBytes(str));
                }

                return null;
            }
        }

        public static bool TryDispose(this object disposableField)
        {
            try
            {
                // A non-null object that is not IDisposable casts to null, and the exception from
                // calling Dispose on it is caught, so the method returns false.
                if (disposableField != null)
                {
                    (disposableField as IDisposable).Dispose();
                    disposableField = null;
                    return true;
                }
            }

            catch (Exception)
            {
                return false;
            }

            return false;
        }

        public static String[] SplitBy(this String str, string splitter)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // Empty pieces are dropped, so "a,,b" split by "," gives two items. Null or empty
                // input returns null, not an empty array.
                return str.Split(new[] { splitter }, StringSplitOptions.RemoveEmptyEntries);
            }

            return null;
        }

        public static IEnumerable<T> SplitAs<T>(this string str, params char[] splitter) where T : IConvertible
        {
            // Each piece goes through Convert.ChangeType lazily, so a piece that cannot convert
            // throws only when the sequence is enumerated.
            return str.Split(splitter, StringSplitOptions.RemoveEmptyEntries).Select(s => (T)Convert.ChangeType(s, typeof(T)));
        }

        public static string TakeLeft(this string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            // The start index and the length both come from PayloadReader.
            return str.Substring(PayloadReader.ReadInt(4402), PayloadReader.ReadInt(4406));
        }

        public static string TakeRightTrimmed(this string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            // The start comes from the trimmed length, and the text cut is the trimmed text.
            var trimmed = str.Trim();
            // Text made only of whitespace trims to nothing, so it returns "" here.
            if (trimmed.Length == 0) return "";
            // The start index is the trimmed length minus a PayloadReader value.
            return trimmed.Substring(trimmed.Length - PayloadReader.ReadInt(4410), PayloadReader.ReadInt(4414));
        }

        public static string PadToLength(this string sourceString, string paddingChar, int totalNoChars, bool insertPading = false)
        {
            if (!string.IsNullOrEmpty(sourceString))
            {
                // Input that is null, empty or already at least totalNoChars long comes back
                // unchanged.
                if (sourceString.Length >= totalNoChars) return sourceString;

                for (int missing = totalNoChars - sourceString.Length, i = PayloadReader.ReadInt(4418); i < missing; i += PayloadReader.ReadInt(4422))
                {
                    if (insertPading)
                    {
                        // When insertPading is true the padding is prepended, otherwise it is
                        // appended.
                        sourceString = paddingChar + sourceString;
                    }

                    else
                    {
                        sourceString += paddingChar;
                    }

                    // The exact-length check stops the loop early. A multi-character paddingChar
                    // can step past totalNoChars, in which case only the loop bound ends it.
                    if (sourceString.Length == totalNoChars)
                    {
                        break;
                    }
                }
            }

            return sourceString;
        }

        public static string TakeFirst(this string str, int length = 1)
        {
            if (string.IsNullOrEmpty(str)) return "";
            // A length that is negative or longer than the string yields "" instead of throwing.
            // For example, "abc".TakeFirst(2) is "ab".
            if (length < 0 || length > str.Length) return "";
            return str.Substring(0, length);
        }

        public static string TakeLast(this string str, int length = 1)
        {
            if (string.IsNullOrEmpty(str)) return "";
            if (length < 0 || length > str.Length) return "";
            // For example, "abc".TakeLast(2) is "bc", and a length of 0 gives "".
            return str.Substring(str.Length - length);
        }

        #endregion
    }
}
