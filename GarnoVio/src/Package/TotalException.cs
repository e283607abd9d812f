using System.Globalization;

namespace GarnoVio.Package
{
    public static class TotalException
    {
        /// <summary>
        /// The number of an error code: "E0300" gives 300, "E0000" gives 0.
        /// </summary>
        public static int CodeTward(string sCode)
        {
            return int.Parse(sCode.TrimStart('E', 'e'), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
