// Hidden values: ConfigStationDAL reads its own strings from this pool by number.
// The table's values are hidden and not decoded, so every read returns its type's default.
namespace GarnoVio.SimplitPOS
{
    public static class StringPool
    {
        public static string Get(int nId)
        {
            return "";
        }
    }
}
