/*
 * Converts between Base64 and either a file's raw bytes or a string's UTF-8 text, and gives back
 * an empty string instead of encoding or decoding when the input fails the
 * IsNullOrEmptyOrWhiteSpace check.
 */
using System;
using System.IO;

namespace App.Data
{
    internal static class Base64Codec
    {
        public static string FileToBase64(string FileNameFull)
        {
            // File.ReadAllBytes loads the whole file into memory at once, and the Base64 result is
            // about four thirds of the file's size.
            if (!FileNameFull.IsNullOrEmptyOrWhiteSpace())
                return Convert.ToBase64String(File.ReadAllBytes(FileNameFull));
            else
                return "";
        }

        public static string ToBase64(this string input)
        {
            
            if (input.IsNullOrEmptyOrWhiteSpace())
                return "";
          
            // Encoding as UTF-8 is what lets FromBase64 recover the same text, since it decodes
            // the bytes with a UTF-8 decoder.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(input));
        }

        public static string FromBase64(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace())
                return "";
           
            System.Text.Decoder utf8Decode = new System.Text.UTF8Encoding().GetDecoder();
            // Convert.FromBase64String throws FormatException on text that is not valid Base64, so
            // bad input is not turned into an empty string.
            byte[] todecode_byte = Convert.FromBase64String(input);
            // The character count is found first so the output array is sized exactly before
            // GetChars fills it.
            int charCount = utf8Decode.GetCharCount(todecode_byte, PayloadReader.ReadInt(4318), todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, PayloadReader.ReadInt(4322), todecode_byte.Length, decoded_char, PayloadReader.ReadInt(4326));
            return new string(decoded_char);
        }
    }
}
