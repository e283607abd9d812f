using System;
using System.IO;
using System.Text;

namespace GarnoVio.Package
{
    /// <summary>
    /// Base64 helpers (UTF-8 text). The OrDefault forms give "" instead of throwing on empty or bad input.
    /// </summary>
    public static class THelperBase64
    {
        public static string TBase64EncodeOrDefault(this string sText)
        {
            if (string.IsNullOrEmpty(sText))
                return "";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(sText));
        }

        public static string TBase64DecodeOrDefault(string sBase64)
        {
            try
            {
                return string.IsNullOrEmpty(sBase64) ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(sBase64));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        /// <summary>The whole file as Base64.</summary>
        public static string TBase64StringFile(string sPathFile)
        {
            return Convert.ToBase64String(File.ReadAllBytes(sPathFile));
        }

        /// <summary>Writes the decoded bytes to sPathFile; false when the text is not Base64 or the file can't be written.</summary>
        public static bool TBase64ToSaveImage(string sBase64, string sPathFile)
        {
            try
            {
                File.WriteAllBytes(sPathFile, Convert.FromBase64String(sBase64));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
