using System;
using System.Security.Cryptography;
using System.Text;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Decrypts the cash box records the consolidated report reads (CashBoxDAL.ConsolidatedTemplate): each row carries its
    /// text as cipher (cifrado, Base64) beside the parts of its key (CashBoxModel *Encrypt). No writer of
    /// those records is in this code; the scheme follows the parameter names: AES in CBC mode,
    /// key = prefix + password and IV = llave, each padded with the letter leter (or cut) to fixedLength
    /// bytes for the key and 16 for the IV.
    /// </summary>
    public class CipherServices
    {
        /// <summary>The plain text of cifrado; "" when the record does not decrypt with its key.</summary>
        public string process_String_CBC(string leter, string prefix, string password, string cifrado, string llave, int fixedLength)
        {
            byte bPad = (byte)(string.IsNullOrEmpty(leter) ? '0' : leter[0]);
            try
            {
                using (Aes oAes = Aes.Create())
                {
                    oAes.Mode = CipherMode.CBC;
                    oAes.Padding = PaddingMode.PKCS7;
                    oAes.Key = Fit(prefix + password, fixedLength, bPad);
                    oAes.IV = Fit(llave, 16, bPad);
                    byte[] aData = Convert.FromBase64String(cifrado ?? "");
                    using (ICryptoTransform oDecryptor = oAes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(oDecryptor.TransformFinalBlock(aData, 0, aData.Length));
                    }
                }
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is ArgumentException)
            {
                return "";
            }
        }

        private static byte[] Fit(string sValue, int nLength, byte bPad)
        {
            byte[] aValue = Encoding.UTF8.GetBytes(sValue ?? "");
            byte[] aFit = new byte[Math.Max(nLength, 0)];
            for (int i = 0; i < aFit.Length; i++) aFit[i] = i < aValue.Length ? aValue[i] : bPad;
            return aFit;
        }
    }
}
