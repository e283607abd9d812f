/*
 * Turns strings and objects into compact text tokens by GZip-compressing them, encrypting them
 * with TripleDES, or both, and turns such tokens back into strings, objects or lists. Objects go
 * through JSON first. The Pack and combined methods apply compression before encryption, and
 * DecodeAs, DecodeList and the decoding constructor undo the steps in reverse order. Each
 * encrypted token carries the text from which its own key is derived, so decryption needs no state
 * shared between instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.IO;
using App.Data;

namespace BraneNix.UTIL
{
    /// <summary>
    /// Holds one decoded string in Text. The rest of its methods keep no state, so one instance can
    /// encode and decode any number of values.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    internal class TEncrypt_Compress : IDisposable
    {
        private string token = "";
        private bool disposed_encr = false;
        #region [ CONSTRUCTOR ]

        public TEncrypt_Compress()
        {
            this.token = "";
        }

        /// <summary>
        /// Expects a token built with compression first and encryption second, as Pack does, so it
        /// decrypts before it decompresses. A flag set to false skips that step.
        /// </summary>
        public TEncrypt_Compress(string val, bool bIs_Val_EnCrypt = true, bool bIs_Val_ComPress = true)
        {
            if (bIs_Val_EnCrypt)
            {
                val = DecryptToken(val);
            }
            if (bIs_Val_ComPress)
            {
                val = Decompress(val);
            }
            this.Text = val;
        }

        #endregion

        #region [ PROPERTIES ]

        public virtual string Text
        {
            get
            {
                return token;
            }
            set
            {
                token = value;
            }
        }

        #endregion

        #region [ PRIVATE METHODS ]

        /// <summary>
        /// Produces random-looking Base64 text used as a salt. It encrypts the input under a key
        /// from a random number that is thrown away, so this output is never decrypted. On any
        /// exception it returns an empty string.
        /// </summary>
        private string GenKeyString_TripleDES(string input)
        {
            if (TextChecks.IsNullOrEmpty(input))
                ResultFactory.CreateArgumentNullException("input: 100");

            RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider();
            MD5CryptoServiceProvider objMD5CryptoService = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider objTripleDESCryptoService = new TripleDESCryptoServiceProvider();

            try
            {
                byte[] rndBytes = new byte[4];
                rnd.GetBytes(rndBytes);
                // The four random bytes become a decimal string below 999999999. For example, 1234
                // becomes "1234", and the MD5 of that text is the key.
                string secretKey = (BitConverter.ToUInt32(rndBytes, 0) % 999999999).ToString();

                byte[] Md5KeyBytes, btarrSourceString;
                btarrSourceString = UTF8Encoding.UTF8.GetBytes(input);
                Md5KeyBytes = objMD5CryptoService.ComputeHash(UTF8Encoding.UTF8.GetBytes(secretKey));
                objMD5CryptoService.Clear();

                // MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
                objTripleDESCryptoService.Key = Md5KeyBytes; //16
                objTripleDESCryptoService.Mode = CipherMode.ECB;
                objTripleDESCryptoService.Padding = PaddingMode.PKCS7;

                byte[] resultArrary = objTripleDESCryptoService.CreateEncryptor().
                TransformFinalBlock(btarrSourceString, 0, btarrSourceString.Length);
                objTripleDESCryptoService.Clear();

                input = Convert.ToBase64String(resultArrary, 0, resultArrary.Length);
            }
            catch (Exception)
            {

                input = "";
            }
            finally
            {
                rnd = null;
                objTripleDESCryptoService = null;
                objMD5CryptoService = null;
            }

            return input;
        }

        /// <summary>
        /// Reverses EncryptToken's cipher step. HashKey is the Base64 ciphertext and EncrytKey is
        /// the salt text, whose MD5 hash rebuilds the same 16-byte key. It returns an empty string
        /// on any failure, such as bad Base64, a wrong key or bad padding.
        /// </summary>
        private string GenInputString_TripleDES(string HashKey, string EncrytKey)
        {
            if (TextChecks.IsNullOrEmpty(HashKey))
                ResultFactory.CreateArgumentNullException("input: 100");

            if (TextChecks.IsNullOrEmpty(EncrytKey))
                ResultFactory.CreateArgumentNullException("EncrytKey: 100");

            MD5CryptoServiceProvider objMD5CryptoService = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider objTripleDESCryptoService = new TripleDESCryptoServiceProvider();
            try
            {
                byte[] Key;
                byte[] btarrSourceString;
                btarrSourceString = Convert.FromBase64String(HashKey);
                Key = objMD5CryptoService.ComputeHash(System.Text.Encoding.UTF8.GetBytes(EncrytKey));
                objMD5CryptoService.Clear();

                objTripleDESCryptoService.Key = Key; //16
                objTripleDESCryptoService.Mode = CipherMode.ECB;
                objTripleDESCryptoService.Padding = PaddingMode.PKCS7;

                byte[] resultArrary = objTripleDESCryptoService.CreateDecryptor().TransformFinalBlock(btarrSourceString, 0, btarrSourceString.Length);
                objTripleDESCryptoService.Clear();
                HashKey = UTF8Encoding.UTF8.GetString(resultArrary);
            }
            catch (Exception)
            {

                HashKey = "";
            }
            finally
            {
                objTripleDESCryptoService = null;
                objMD5CryptoService = null;
            }

            return HashKey;
        }
        #endregion

        #region [ PUBLIC METHODS ]

        /// <summary>
        /// Builds a token of the form "ciphertext§salt". The salt comes from a fresh GUID run
        /// through GenKeyString_TripleDES, and the cipher key is the MD5 of that salt. Because the
        /// salt travels inside the token, DecryptToken can rebuild the key from the token alone. On
        /// any exception it returns an empty string.
        /// </summary>
        public virtual string EncryptToken(string input)
        {
            if (TextChecks.IsNullOrEmpty(input))
                ResultFactory.CreateArgumentNullException("input: 100");

            MD5CryptoServiceProvider objMD5CryptoService = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider objTripleDESCryptoService = new TripleDESCryptoServiceProvider();
            try
            {
                string SaltTemp = GenKeyString_TripleDES(Guid.NewGuid().ToString());
                byte[] Key;
                byte[] btarrSourceString;
                btarrSourceString = System.Text.UTF8Encoding.UTF8.GetBytes(input);
                Key = objMD5CryptoService.ComputeHash(System.Text.Encoding.UTF8.GetBytes(SaltTemp));
                objMD5CryptoService.Clear();

                objTripleDESCryptoService.Key = Key; 
                objTripleDESCryptoService.Mode = CipherMode.ECB;
                objTripleDESCryptoService.Padding = PaddingMode.PKCS7;

                byte[] resultArrary = objTripleDESCryptoService.CreateEncryptor().
                                    TransformFinalBlock(btarrSourceString, 0, btarrSourceString.Length);
                objTripleDESCryptoService.Clear();
                input = Convert.ToBase64String(resultArrary, 0,
                                                resultArrary.Length);

                // Base64 never produces '§', '#' or '@'. That keeps the separator unambiguous and
                // lets DecryptToken map the substituted characters back exactly. The substitution
                // covers both the ciphertext and the salt.
                input += "§" + SaltTemp;
                input = input.Replace('/', '#');
                input = input.Replace('+', '@');
            }
            catch (Exception)
            {
                input = "";
            }
            finally
            {
                objTripleDESCryptoService = null;
                objMD5CryptoService = null;
            }

            return input;
        }

        /// <summary>
        /// Restores '/' and '+', then splits on '§'. Part 0 is the ciphertext and part 1 is the
        /// salt used as key text. Input without a '§' gives a one-element array.
        /// </summary>
        public virtual string DecryptToken(string input)
        {
            if (TextChecks.IsNullOrEmpty(input))
                ResultFactory.CreateArgumentNullException("input: 100");

            char[] sep = { '§' };
            input = input.Replace('#', '/');
            input = input.Replace('@', '+');

            string[] ss = input.Split(sep);
            input = GenInputString_TripleDES(ss[0], ss[1]);
            return input;
        }

        /// <summary>
        /// Every JSON path in this class passes the same resource string, number 6706, to ToJson,
        /// so all of them serialise alike.
        /// </summary>
        public virtual string EncryptObject(object _obj)
        {
            return EncryptToken(JsonExtensions.ToJson(_obj, StringResources.ReadString(6706)));
        }

        /// <summary>
        /// GZip-compresses the UTF-8 bytes of str and returns the result as Base64. If compression
        /// fails, Mh1 stays null, and the Base64 conversion then throws instead of returning text.
        /// </summary>
        public virtual string Compress(string str)
        {
            if (TextChecks.IsNullOrEmpty(str))
                ResultFactory.CreateArgumentNullException("input: 100");

            // quy chế 1: Xử lý thuật toán Compress ra mã hóa Mh1

            MemoryStream msOutPut = new MemoryStream();
            byte[] Mh1 = null;

            try
            {
                // Convert the string to a series of bytes
                byte[] byteArray = Encoding.UTF8.GetBytes(str);

                // Passing leaveOpen true lets the GZip stream be disposed, which writes out the
                // compressed data and trailer, while msOutPut stays open to be read back.
                GZipStream diSt = new GZipStream(msOutPut, CompressionMode.Compress, true);

                // Copy the data to the GZip stream to compress
                diSt.Write(byteArray, 0, byteArray.Length);

                // Flush and close the GZip stream
                diSt.Flush();
                diSt.Dispose();
                diSt.Close(); // Close stream

                // The stream must be rewound, since writing left its position at the end.
                msOutPut.Position = 0;
                Mh1 = new byte[msOutPut.Length + 1];
                int mLength = msOutPut.Read(Mh1, 0, Convert.ToInt32(msOutPut.Length));
            }
            catch (Exception)
            {
                Mh1 = null;
            }
            finally
            {
                msOutPut.Flush();
                msOutPut.Dispose();
                msOutPut.Close();
                msOutPut = null;
            }

            // Convert and return the result 
            return Convert.ToBase64String(Mh1);
        }

        /// <summary>
        /// Decodes Base64, gunzips it and returns the UTF-8 text. If a step fails, barrDecompress
        /// stays null and the last line throws rather than returning text.
        /// </summary>
        public virtual string Decompress(string input)
        {
            if (TextChecks.IsNullOrEmpty(input))
                ResultFactory.CreateArgumentNullException("input: 100");

            // quy chế 2: Xử lý thuật toán Decompress ra chuổi ban đầu str

            MemoryStream ms = new MemoryStream();
            byte[] barrDecompress = null;

            try
            {
                ms = new MemoryStream(System.Convert.FromBase64String(input));

                // The GZip stream keeps reading from the Base64-decoded stream. Reassigning ms
                // afterwards only changes which stream gets the decompressed output.
                GZipStream diSt = new GZipStream(ms, CompressionMode.Decompress);

                // Copy the decompressed data to a new buffer
                ms = new MemoryStream();
                diSt.CopyTo(ms);

                // Convert and return the result 
                barrDecompress = ms.ToArray();

                // Flush and close the GZip stream
                diSt.Flush();
                diSt.Dispose();
                diSt.Close();
            }
            catch (Exception)
            {
                barrDecompress = null;
            }
            finally
            {
                // Only the output stream is disposed here. The input stream is the one wrapped by
                // the GZip stream, which was disposed above.
                ms.Flush();
                ms.Dispose();
                ms.Close();
                ms = null;
            }

            return UTF8Encoding.UTF8.GetString(barrDecompress, 0, barrDecompress.Length);
        }

        public virtual string CompressObject(object _obj)
        {
            return Compress(JsonExtensions.ToJson(_obj, StringResources.ReadString(6706)));
        }

        /// <summary>
        /// Gives an encrypted token of compressed text. DecryptAndDecompress reverses it.
        /// </summary>
        public virtual string CompressAndEncrypt(string input)
        {
            return EncryptToken(Compress(input));
        }

        public virtual string CompressAndEncryptObject(object _obj)
        {
            return EncryptToken(Compress(JsonExtensions.ToJson(_obj, StringResources.ReadString(6706))));
        }

        /// <summary>
        /// Gives compressed text of an encrypted token. DecompressAndDecrypt reverses it.
        /// </summary>
        public virtual string EncryptAndCompress(string input)
        {
            return Compress(EncryptToken(input));
        }

        public virtual string EncryptAndCompressObject(object _obj)
        {
            return Compress(EncryptToken(JsonExtensions.ToJson(_obj, StringResources.ReadString(6706))));
        }

        public virtual string DecompressAndDecrypt(string input)
        {
            return DecryptToken(Decompress(input));
        }

        public virtual string DecryptAndDecompress(string input)
        {
            return Decompress(DecryptToken(input));
        }

        /// <summary>
        /// Serialises to JSON, compresses, then encrypts, with each step optional. DecodeAs and
        /// DecodeList undo these steps in the opposite order when given the same flags.
        /// </summary>
        public virtual string PackObject(object _obj, bool IsEsCrypt = true, bool IsCompress = true)
        {
            string strValConvert = JsonExtensions.ToJson(_obj, StringResources.ReadString(6706));

            if (IsCompress)
            {
                strValConvert = Compress(strValConvert);
            }

            if (IsEsCrypt)
            {
                strValConvert = EncryptToken(strValConvert);
            }

            return strValConvert;
        }

        /// <summary>
        /// Works the same as PackObject but takes text that is already a string.
        /// </summary>
        public virtual string Pack(string strstrValConvert, bool IsEsCrypt = true, bool IsCompress = true)
        {

            if (IsCompress)
            {
                strstrValConvert = Compress(strstrValConvert);
            }

            if (IsEsCrypt)
            {
                strstrValConvert = EncryptToken(strstrValConvert);
            }

            return strstrValConvert;
        }

        /// <summary>
        /// Takes flags that should match those used with Pack or PackObject. Decryption runs before
        /// decompression, the reverse of packing.
        /// </summary>
        public virtual TEntity DecodeAs<TEntity>(string input, bool IsEsCrypt = true, bool IsCompress = true) where TEntity : class
        {
            if (IsEsCrypt)
            {
                input = DecryptToken(input);
            }

            if (IsCompress)
            {
                input = Decompress(input);
            }

            return JsonExtensions.FromJson<TEntity>(input);
        }

        /// <summary>
        /// Works like DecodeAs but reads a JSON array into a list.
        /// </summary>
        public virtual List<TEntity> DecodeList<TEntity>(string input, bool IsEsCrypt = true, bool IsCompress = true) where TEntity : class
        {
            if (IsEsCrypt)
            {
                input = DecryptToken(input);
            }

            if (IsCompress)
            {
                input = Decompress(input);
            }

            return JsonExtensions.ListFromJson<TEntity>(input);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The only resource is the disposed_encr flag, so disposing just sets it.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the assigned resources.
            this.ReleaseResources(true);

            // Suppress finalization for current object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose chính nó
        /// </summary>
        /// <param name="bIsDisposing">true</param>
        protected void ReleaseResources(bool bIsDisposing)
        {
            // The flag is set whether the call comes from Dispose or from the finalizer.
            disposed_encr = true;
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~TEncrypt_Compress()
        {
            this.ReleaseResources(false);

            GC.SuppressFinalize(this);
        }
        #endregion
    }
   
}
