using GarnoVio.Package.UTIL;

namespace GarnoVio.Package
{
    /// <summary>
    /// Static side of TEncrypt_Compress: each call hands on to a fresh TEncrypt_Compress, so the
    /// cipher and the GZIP format are the ones that class holds.
    /// </summary>
    public static class THelper_Encrypt_Compress
    {
        public static string TEncrypt(this string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Encrypt(sCadena);
        }

        public static string TDecrypting(this string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Decrypting(sCadena);
        }

        public static string TCompress(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Compress(sCadena);
        }

        public static string TDeCompress(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.DeCompress(sCadena);
        }

        /// <summary>
        /// Compresses, then encrypts; TDeCompress_DeEncrypt undoes it.
        /// </summary>
        public static string TEncrypt_Compress(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Encrypt_Compress(sCadena);
        }

        public static string TDeCompress_DeEncrypt(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.DeCompress_DeEncrypt(sCadena);
        }

        /// <summary>
        /// Encrypts, then compresses; TDesEncrypt_DeCompress undoes it.
        /// </summary>
        public static string TCompress_Encrypt(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Compress_Encrypt(sCadena);
        }

        public static string TDesEncrypt_DeCompress(string sCadena)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.DesEncrypt_DeCompress(sCadena);
        }

        /// <summary>
        /// The *_Object forms serialize the object to JSON first.
        /// </summary>
        public static string TEncrypt_Object(object obj)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Encrypt_Object(obj);
        }

        public static string TCompress_Object(object obj)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Compress_Object(obj);
        }

        public static string TEncrypt_Compress_Object(object obj)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Encrypt_Compress_Object(obj);
        }

        public static string TCompress_Encrypt_Object(object obj)
        {
            using (TEncrypt_Compress o = new TEncrypt_Compress())
                return o.Compress_Encrypt_Object(obj);
        }
    }
}
