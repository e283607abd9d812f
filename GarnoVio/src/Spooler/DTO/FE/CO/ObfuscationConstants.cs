// Hidden values: the e-invoice queue reads its own numbers from this table by number. The table's
// values are hidden and not decoded, so every read returns 0.
namespace Obfuscation
{
    internal static class Constants
    {
        public static int GetInt32(int nId)
        {
            return 0;
        }
    }
}
