// Hidden values: CashBoxDAL reads its own strings through TStaticVarGlobal.MYSIM.TGetVar(number).
// The table's values are hidden and not decoded: every read is a THiddenValue that reads as "", 0 or false.
namespace GarnoVio.SimplitPOS
{
    public static class TStaticVarGlobal
    {
        public static readonly TVarTable MYSIM = new TVarTable();

        public class TVarTable
        {
            public THiddenValue TGetVar(int nId)
            {
                return default(THiddenValue);
            }
        }
    }
}
