using System;
using System.Globalization;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Number text of the SAINT sale scripts (SalesSAINTDAL.BillScripts): the value rounded to nDecimals
    /// decimals, the missing decimals filled with cPad, cSep as decimal separator.
    /// </summary>
    public static class TQFormat
    {
        public static string QFormatStd(this decimal dValue, int nDecimals, char cPad, char cSep)
        {
            if (nDecimals < 0) nDecimals = 0;
            string s = Math.Round(dValue, nDecimals).ToString("0." + new string('#', Math.Max(nDecimals, 1)), CultureInfo.InvariantCulture);
            int nDot = s.IndexOf('.');
            string sInt = nDot < 0 ? s : s.Substring(0, nDot);
            string sDec = nDot < 0 ? "" : s.Substring(nDot + 1);
            if (nDecimals == 0) return sInt;
            return sInt + cSep + sDec.PadRight(nDecimals, cPad);
        }
    }
}
