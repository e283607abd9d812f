using System;

namespace A
{
    /// <summary>Error codes of the sale-store steps (THelperApp.SaleHistory): 0 is success, Catch an exception.</summary>
    public static class Err
    {
        public const int Ok = 0;
        public const int Catch = 500;
    }

    /// <summary>Conversions of the literal flags written in THelperApp.SaleHistory ("1"/"true", "0"/"false").</summary>
    public static class THardCode
    {
        public static class TConvertToBool
        {
            public static bool ToBool(string sValue)
            {
                return sValue == "1" || string.Equals(sValue, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static class TConvertToByte
        {
            public static int ToInt(string sValue)
            {
                return byte.TryParse(sValue, out byte nValue) ? nValue : 0;
            }
        }
    }

    /// <summary>Index of the first row of a lookup.</summary>
    public static class Valor
    {
        public const int Zero = 0;
    }

    /// <summary>Whether a moved sale also takes its merchant records along.</summary>
    public enum MergeSale : byte
    {
        No = 0,
        Yes = 1
    }

    /// <summary>Electronic-invoice state a pending sale (status 7) takes once it is billed.</summary>
    public enum StatusFe : byte
    {
        Bill = 5
    }
}

namespace GarnoVio.Project
{
    /// <summary>Attempts of the scale port opening: one, with no retry.</summary>
    public static class SerialError
    {
        public const int ptrFalse = 1;
    }
}
