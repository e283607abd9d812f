// Hidden values: DfiscalComClass reads its own strings from this table by number. The table's values
// are hidden and not decoded, so every read returns "".
namespace DfiscalCom
{
    internal static class StringTable
    {
        public static string Get(int nId)
        {
            return "";
        }
    }
}
