// Hidden values: FenvalixComClass reads its own numbers from this table by number. The table's values
// are hidden and not decoded, so every read returns 0.
namespace GartaRio
{
    internal static class TablaEnteros
    {
        public static int Obtener(int nId)
        {
            return 0;
        }
    }
}
