// Hidden values, not decoded. The original reads these strings from a packed table that is not in
// this source; every call here returns the empty string. No decoder and no text guessed from the
// callers. Results that depend on these values are listed in the README.
namespace App.Data
{
    internal static class StringResources
    {
        public static string ReadString(int position) => "";
    }
}
