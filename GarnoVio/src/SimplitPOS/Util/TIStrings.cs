// Hidden values: CommandDAL reads its own texts through TIStr("<encoded id>"). The table's values are
// hidden and not decoded, so every read returns "".
namespace GarnoVio.SimplitPOS.Util
{
    public static class TIStrings
    {
        public static string TIStr(string sId)
        {
            return "";
        }
    }
}
