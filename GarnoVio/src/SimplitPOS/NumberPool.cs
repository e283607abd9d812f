// Hidden values: ConfigStationDAL reads its own numbers from this pool by number.
// The table's values are hidden and not decoded, so every read returns its type's default.
namespace GarnoVio.SimplitPOS
{
    public static class NumberPool
    {
        public static int Get(int nId)
        {
            return 0;
        }
    }
}
