// Hidden values: DfiscalComClass reads its own numbers from this table by number. The table's values
// are hidden and not decoded, so every read returns 0.
namespace DfiscalCom
{
    internal static class IntConstants
    {
        public static int Get(int nId)
        {
            return 0;
        }
    }
}
