namespace GarnoVio.SimplitPOS
{
    /// <summary>Text helpers the SimplitPOS sales code calls (namespace GarnoVio.SimplitPOS, so the
    /// GarnoVio.SimplitPOS.* classes see it without a using).</summary>
    public static class THelperString
    {
        /// <summary>
        /// The first <paramref name="nMax"/> characters of <paramref name="sValue"/> (the whole text
        /// when it is shorter); null gives "" and a negative length gives "".
        /// </summary>
        public static string TSubstrMax(string sValue, int nMax)
        {
            if (sValue == null || nMax <= 0)
                return "";
            return sValue.Length <= nMax ? sValue : sValue.Substring(0, nMax);
        }
    }
}
