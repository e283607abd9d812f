// Hidden values: DfiscalComClass reads its own strings from this table by number. The table is not in
// the first commit; its values are hidden and not decoded, so every read returns "".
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
