// Hidden values: ConfigStationDAL reads its own texts from this table by number (Xtraer, Traeme).
// The table's values are hidden and not decoded, so every read returns its type's default.
namespace GarnoVio.SimplitPOS
{
    public static class TMensajes
    {
        public static string Xtraer(int nId)
        {
            return "";
        }

        public static string Traeme(int nId)
        {
            return "";
        }
    }
}
