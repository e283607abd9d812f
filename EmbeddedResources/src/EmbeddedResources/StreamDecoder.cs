// Hidden values, not decoded: the program decodes its own embedded assembly with this class. This
// stand-in holds only the member its caller uses, and it returns an empty array (no decoder). Its
// caller, EmbeddedAssemblyLoader, is never started (Bootstrap has no caller).
using System.IO;

namespace EmbeddedResources
{
    internal static class StreamDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            return new byte[0];
        }
    }
}
