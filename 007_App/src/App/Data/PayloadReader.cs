// Hidden values, not decoded. The original reads these numbers from a packed table that is not in
// this source; every member here returns its type's default (0, nothing filled). No decoder and no
// value guessed from the callers. Results that depend on these values are listed in the README.
namespace App.Data
{
    internal static class PayloadReader
    {
        public static int ReadInt(int position) => 0;

        public static double ReadDouble(int position) => 0d;

        public static float ReadFloat(int position) => 0f;

        public static void ReadBlock(sbyte[] buffer, int position)
        {
        }
    }
}
