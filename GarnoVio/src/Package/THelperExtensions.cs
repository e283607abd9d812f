/*
 * Extension helpers for paging, turning text into a stream, checking for a property by reflection,
 * disposing objects, and converting or splitting strings and numbers. The IEnumerable paging
 * overload counts the sequence once and hands the total to the int overload. Only that int
 * overload and TGenerateStreamFromString take the shared lock, so calls to them from different
 * threads run one at a time. The other helpers run without a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;

namespace GarnoVio.Package
{
    public static class THelperExtensions
    {
        /// <summary>
        /// Shared lock for the two locked helpers; calls to either wait on each other.
        /// </summary>
        private static readonly object lockerTHelperExtensions = new object();

        public static int TTotalDePaginas<T>(this IEnumerable<T> oData, int nDividirEnBloquesDe) where T : class
        {
            // Count() walks the whole sequence unless it is a collection, so a lazy query is run
            // here.
            return TTotalDePaginas(oData.Count(), nDividirEnBloquesDe);
        }
        /// <summary>
        /// Gives the number of blocks of the given size needed to hold nTotal items, and 1 when
        /// nTotal is 0 or negative.
        /// </summary>
        public static int TTotalDePaginas(this int nTotal, int nDividirEnBloquesDe)
        {
            lock (lockerTHelperExtensions)
            {
                double nCalcTotalResult = 0;

                try
                {
                    if (nTotal > 0)
                    {
                        nCalcTotalResult = Convert.ToDouble(nTotal) / Convert.ToDouble(nDividirEnBloquesDe);

                        // Any fractional quotient is rounded up (10 items in blocks of 4 give 2.5,
                        // then 3), while Ceiling leaves whole quotients such as 8/4 = 2 unchanged.
                        if ((nCalcTotalResult % 2) != 0)
                            nCalcTotalResult = Math.Ceiling(nCalcTotalResult);

                        // A divisor of 0 gives Infinity, which survives Ceiling and makes this
                        // conversion throw, so the catch returns 1.
                        return Convert.ToInt32(nCalcTotalResult);
                    }
                }
                catch
                {
                    return 1;
                }

                return 1;
            }
        }
        public static Stream TGenerateStreamFromString(this string sValor)
        {
            lock (lockerTHelperExtensions)
            {
                // Bytes are UTF-8 without a byte-order mark, and the caller owns the returned
                // stream; null comes back when THelperValidate.TIsNullOrEmpty reports the text as
                // empty.
                return THelperValidate.TIsNullOrEmpty(sValor) ? null : new MemoryStream(Encoding.UTF8.GetBytes(sValor));
            }
        }
        ///<summary>
        ///Permite conocer si un objeto(clase) posee o no una propiedad.
        ///</summary>
        public static bool THasProperty(this object obj, string sPropertyName)
        {
            // GetDeclaredProperty searches only the runtime type's own declarations, so a property
            // inherited from a base class gives false; a null obj throws.
            return obj.GetType().GetTypeInfo().GetDeclaredProperty(sPropertyName) != null;
        }
        /// <summary>
        /// Returns true for null or a successful Dispose; an object that isn't IDisposable fails
        /// the cast, and that failure or any exception thrown by Dispose returns false.
        /// </summary>
        public static bool TDisposeObject(this object oObj)
        {
            bool bIsOk = true;

            try
            {
                if (oObj != null)
                {
                    ((IDisposable)oObj).Dispose();
                    oObj = null;
                }

            }
            catch (Exception)
            {
                bIsOk = false;
            }

            return bIsOk;
        }
        /// <summary>A flag kept as a number: any value but 0 is true.</summary>
        public static bool TNTToBoolean(this int nValue)
        {
            return nValue != 0;
        }

        /// <summary>The text, or "" for null.</summary>
        public static string TToStringOrEmpty(this object oValue)
        {
            return oValue?.ToString() ?? "";
        }

        /// <summary>The number the text holds, or 0.</summary>
        public static int ToInt(this string sValue)
        {
            // Null, non-numeric or out-of-range text all fall back to 0.
            return int.TryParse(sValue, out int nValue) ? nValue : 0;
        }

        /// <summary>The time of day as HH:mm:ss.</summary>
        public static string ToHour(this DateTime dValue)
        {
            return dValue.ToString("HH:mm:ss");
        }

        public static bool TToBool(this string sValue)
        {
            if (THelperValidate.TIsNullOrEmpty(sValue)) throw THelperInfoEstatus.ArgumentNull(nameof(sValue));

            // Lowercasing before trimming makes matching case-insensitive and ignores surrounding
            // spaces, so " TRUE " gives true.
            string sValueTrim = sValue.ToLower().Trim();

            switch (sValueTrim)
            {
                case "1":
                    return true;

                case "true":
                    return true;

                case "verdadero":
                    return true;

                case "0":
                    return false;

                case "false":
                    return false;

                case "falso":
                    return false;

                default:
                    throw new ArgumentException("Excepción: Sólo puedes ingresar los siguientes valores: true,false,1 o 0.");
            }
        }
        /// <summary>
        /// Lazily cuts the text into pieces of nLen characters with a shorter last piece: "abcdefg"
        /// with 3 gives "abc", "def", "g". Being an iterator, it does nothing until enumerated.
        /// </summary>
        public static IEnumerable<string> TSplitOnLength(this string sText, int nLen)
        {
            for (int i = 0; i < sText.Length; i += nLen)
            {
                if ((i + nLen) < sText.Length)
                    yield return sText.Substring(i, nLen);
                else
                    yield return sText.Substring(i);
            }
        }
    }
}
