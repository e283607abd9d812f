// Hidden values: ConfigStationDAL reads its placeholders, table names and messages through TP.Xtraer(<number>).
// The values are hidden and not decoded here; every member returns its type's default.
namespace GarnoVio.SimplitPOS.DAL
{
    public static class TP
    {
        public static string Xtraer(int nId) => "";
    }
}
