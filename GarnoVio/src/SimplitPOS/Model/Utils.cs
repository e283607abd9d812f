// Hidden values: the cash-box phases (PermissonModel) read their flags by number through Utils.FromInt(n).getVal().
// The table's values are hidden and not decoded, so every read returns 0.
namespace GarnoVio.SimplitPOS.Model
{
    public static class Utils
    {
        public static THiddenInt FromInt(int nId)
        {
            return new THiddenInt();
        }

        public class THiddenInt
        {
            public int getVal()
            {
                return 0;
            }
        }
    }
}
