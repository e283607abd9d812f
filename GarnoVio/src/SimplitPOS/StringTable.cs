// Hidden values: SalesDAL and CategoryDAL read their own strings from this table by number.
// The table's values are hidden and not decoded, so every read returns its type's default.
namespace GarnoVio.SimplitPOS
{
    public static class StringTable
    {
        public static string Get(int nId)
        {
            return "";
        }
    }
}
