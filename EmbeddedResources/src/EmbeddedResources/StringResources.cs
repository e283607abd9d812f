// Hidden values, not decoded: the program reads its own strings from a table it hides. This
// stand-in holds only the members its callers use, and every one returns "" (no decoder, no
// guessed text). Jobs that depend on these values are listed in the README under "Hidden values".
namespace EmbeddedResources
{
    internal static class StringResources
    {
        internal const string MSG_CERTIFICATE_DOWNLOADED = "";
        internal const string MSG_CERTIFICATE_ERROR = "";
        internal const string LOAD_CERT_ERROR = "";
        internal const string TRAZA_CERTIFICATE = "";

        internal static string ReadString(int id)
        {
            return "";
        }
    }
}
