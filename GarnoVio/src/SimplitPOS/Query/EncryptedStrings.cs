// Hidden values: FavQuery reads its SQL text from this table by number.
// The table's values are hidden and not decoded, so every read returns its type's default.
namespace GarnoVio.SimplitPOS.Query
{
    public static class EncryptedStrings
    {
        public static string Get(int nId)
        {
            return "";
        }
    }
}
