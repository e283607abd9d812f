// Hidden values, not decoded. The original reads these numbers from a packed table that is not in
// this source. Every read raises instead of handing out a number: a default 0 would be taken by
// TaLicense as "no error" and let its licence checks pass. No decoder and no value guessed from the
// callers. Results that depend on these values are listed in the README.
namespace App.Data
{
    internal static class PayloadReader
    {
        public static int ReadInt(int position) => throw Hidden(position);

        public static double ReadDouble(int position) => throw Hidden(position);

        public static float ReadFloat(int position) => throw Hidden(position);

        public static void ReadBlock(sbyte[] buffer, int position) => throw Hidden(position);

        private static System.InvalidOperationException Hidden(int position) =>
            new System.InvalidOperationException("hidden value " + position + " is not decoded");
    }
}
