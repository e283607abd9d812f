/*
 * Formats dates and decimals as fixed-pattern strings through extension methods, takes bounded
 * substrings, and holds a shared rate value and a database file path.
 */
using System;



using System.Net.NetworkInformation;


using GarnoVio.Package;

namespace GarnoVio.Spooler
{
    public static class THelperSpooler
    {
        public readonly static decimal doBSs = 0.16M;
        public static string _sBD = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "PRINTER.s3db");

        public static string stDateD(this DateTime Fecha) { return Fecha.ToString("dd/MM/yyyy"); }
        public static string stDateH(this DateTime Fecha) { return Fecha.ToString("dd/MM/yyyy HH:mm:ss"); }
        public static string stDateSQL(this DateTime Fecha) { return Fecha.ToString("yyyyMMdd"); }

        /// <summary>
        /// hh is the 12-hour clock with tt as the AM/PM designator, unlike the 24-hour HH in
        /// stDateH.
        /// </summary>
        public static string stDateTime(this DateTime Fecha) { return Fecha.ToString("yyyyMMdd hh:mm:ss:tt"); }
        public static string stDate(this DateTime Fecha) { return Fecha.ToString("yyyyMMdd"); }

        public static string stNum(this decimal Num) { return Num.ToString("N2"); }
        public static string stDo(this decimal Num) { return Num.ToString("N6"); }

        public static string TMid(this string sValor, int nFirst, int nLength)
        {
            if (THelperValidate.TIsNullOrEmpty(sValor))
                return "";

            if (nFirst > sValor.Length)
                return "";

            // Clamps the length to the remaining characters: "ABCDE" with nFirst 3 and nLength 10
            // gives 13 > 5, so nLength becomes 2 and "DE" is returned.
            if ((nFirst + nLength) > sValor.Length)
                nLength = sValor.Length - nFirst;

            return sValor.Substring(nFirst, nLength);
        }

    }
}
