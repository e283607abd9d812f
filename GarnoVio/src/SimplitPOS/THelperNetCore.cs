using System.Globalization;

namespace GarnoVio.SimplitPOS
{
    /// <summary>Number helpers the SimplitPOS sales code calls (namespace GarnoVio.SimplitPOS, so the
    /// GarnoVio.SimplitPOS.* classes see it without a using).</summary>
    public static class THelperNetCore
    {
        /// <summary>
        /// Decimal value of a text written with a point as decimal separator (as SAINT stores its
        /// amounts and factors, e.g. "36.5"); null, empty or not a number gives 0.
        /// </summary>
        public static decimal TParseDecimal(string sValue)
        {
            if (string.IsNullOrWhiteSpace(sValue))
                return 0m;
            return decimal.TryParse(sValue.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out decimal n) ? n : 0m;
        }
    }
}
