// Hidden values: FenvalixComClass reads its own strings from this table by number. The table's values
// are hidden and not decoded, so every read returns "".
namespace GartaRio
{
    internal static class TablaCadenas
    {
        public static string Obtener(int nId)
        {
            return "";
        }
    }
}
