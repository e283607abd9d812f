// Hidden values, not decoded: the program reads its own numbers from packed data it hides. This
// stand-in holds only the member its callers use, and it returns 0 (no decoder, no guessed value).
// Jobs that depend on these values are listed in the README under "Hidden values".
namespace EmbeddedResources
{
    internal static class PackedDataReader
    {
        internal static int ReadInt32(int offset)
        {
            return 0;
        }
    }
}
