/*
 * Turns strings and JSON-serialized objects into GZip-compressed and TripleDES-encrypted text and
 * back, and reads files and writes logs through short-lived helper objects. TEncrypt_Compress
 * chains Compress, Encrypt, Decrypting and DeCompress. Each stage takes and returns text, so
 * stages can be stacked in either order as long as they are undone in reverse. An encrypted string
 * carries the text its key is hashed from, so Decrypting works from its input alone. TFile builds
 * a path from a name, directory and extension and reads it as one string or as lines. THelperFile
 * and THelperLog create a new TFile or TLog for each call and dispose it afterwards.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using static GarnoVio.Package.THelperJson;
using static GarnoVio.Package.THelperValidate;
using static GarnoVio.Package.THelperInfoEstatus;

namespace GarnoVio.Package.UTIL
{
    /// <summary>
    /// Holds one decoded string in Cadena and keeps no key or stream between calls, so each method
    /// works only from its arguments.
    /// </summary>
    [DataContract()]
    public class TEncrypt_Compress: IDisposable
    {
        #region ATRIBUTOS, CONSTRUCTORES, PROPIEDADAS E INDEXADORES 

        /// <summary>
        /// Starts as "", so a default-constructed instance returns "" rather than null until
        /// something else is assigned.
        /// </summary>
        private string _Cadena = "";

        public TEncrypt_Compress() : base() { }

        /// <summary>
        /// Undoes Encrypt_Compress_Object by decrypting first and then decompressing, the reverse
        /// of compress-then-encrypt, and stores the result in Cadena. The flags must match the ones
        /// used when the text was produced, or a stage runs on text in the wrong format.
        /// </summary>
        public TEncrypt_Compress(string sCadena, bool bIsDecrypting = true, bool bIsDecompressData = true)
        {
            if (bIsDecrypting)
                sCadena = Decrypting(sCadena);
            if (bIsDecompressData)
                sCadena = DeCompress(sCadena);
            Cadena = sCadena;
        }

        public virtual string Cadena
        {
            get { return _Cadena; }
            set { _Cadena = value; }
        }

        #endregion

        #region METODOS COMPRESSION GZIP Y ENCRYPTACION

        /// <summary>
        /// Serializes to JSON with the helper's OrDefault variant and returns the GZip data as
        /// Base64, without encryption.
        /// </summary>
        public virtual string Compress_Object(object obj)
        {
            string sCadena = THelperJson.TSerializeObjectOrDefault(obj);
            return this.Compress(sCadena);
        }

        public virtual string Encrypt_Object(object obj)
        {
            string sCadena = THelperJson.TSerializeObjectOrDefault(obj);
            return this.Encrypt(sCadena);
        }


        /// <summary>
        /// Compresses first and then encrypts the Base64 result; DeCompress_DeEncrypt undoes it
        /// because it decrypts before it decompresses.
        /// </summary>
        public virtual string Encrypt_Compress(string sCadena)
        {
            return Encrypt(Compress(sCadena));
        }

        /// <summary>
        /// Same order as Encrypt_Compress, starting from the JSON of obj; the constructor and
        /// ReturnObjectOrDefault with default flags reverse it.
        /// </summary>
        public virtual string Encrypt_Compress_Object(object obj)
        {
            string sCadena = THelperJson.TSerializeObjectOrDefault(obj);
            sCadena = Compress(sCadena);
            sCadena = Encrypt(sCadena);
            return sCadena;
        }


        /// <summary>
        /// Encrypts first and then compresses the encrypted text. Its inverse is
        /// DesEncrypt_DeCompress, which decompresses before decrypting. The method names do not
        /// pair by order, so choose the inverse by its steps.
        /// </summary>
        public virtual string Compress_Encrypt(string sCadena)
        {
            return Compress(Encrypt(sCadena));
        }

        /// <summary>
        /// JSON form of Compress_Encrypt; reverse it with DesEncrypt_DeCompress and then
        /// deserialize.
        /// </summary>
        public virtual string Compress_Encrypt_Object(object obj)
        {
            string sCadena = THelperJson.TSerializeObjectOrDefault(obj);
            sCadena = Encrypt(sCadena);
            sCadena = Compress(sCadena);
            return sCadena;
        }

        /// <summary>
        /// Inverse of Compress_Encrypt and Compress_Encrypt_Object.
        /// </summary>
        public virtual string DesEncrypt_DeCompress(string sCadena)
        {
            sCadena = DeCompress(sCadena);
            return Decrypting(sCadena);
        }

        /// <summary>
        /// Inverse of Encrypt_Compress and Encrypt_Compress_Object.
        /// </summary>
        public virtual string DeCompress_DeEncrypt(string sCadena)
        {
            sCadena = Decrypting(sCadena);
            return DeCompress(sCadena);
        }


        #endregion METODOS COMPRESSION GZIP Y ENCRYPTACION

        #region METODOS CON PARAMETROS

        /// <summary>
        /// When both flags are on, compression always runs before encryption, so turning one flag
        /// off leaves the other step in place. Example: (obj, true, false) returns Encrypt(json),
        /// which ReturnObjectOrDefault&lt;T&gt;(s, true, false) reads back.
        /// </summary>
        public virtual string Encrypt_Compress_Object(object obj, bool bIsEcrypting = true, bool bIsCompressData = true)
        {
            string sCadena = THelperJson.TSerializeObjectOrDefault(obj);
            if (bIsCompressData)
                sCadena = Compress(sCadena);
            if (bIsEcrypting)
                sCadena = Encrypt(sCadena);
            return sCadena;
        }

        /// <summary>
        /// A string argument binds to this overload rather than to the object one, so text is not
        /// wrapped as a JSON string first.
        /// </summary>
        public virtual string Encrypt_Compress_Object(string sCadena, bool bIsEcrypting = true, bool bIsCompressData = true)
        {
            if (bIsCompressData)
                sCadena = Compress(sCadena);
            if (bIsEcrypting)
                sCadena = Encrypt(sCadena);
            return sCadena;
        }

        /// <summary>
        /// Decrypts before decompressing, then deserializes JSON into T with the helper's OrDefault
        /// variant. The flags must mirror the ones used when the text was built.
        /// </summary>
        public virtual T ReturnObjectOrDefault<T>(string sCadena, bool bIsDecrypting = true, bool bIsDecompressData = true) where T : class
        {
            if (bIsDecrypting)
                sCadena = Decrypting(sCadena);
            if (bIsDecompressData)
                sCadena = DeCompress(sCadena);
            return THelperJson.TDeserializeObjectOrDefault<T>(sCadena);
        }

        /// <summary>
        /// List form of ReturnObjectOrDefault; it expects a JSON array after the same
        /// decrypt-then-decompress steps.
        /// </summary>
        public virtual List<T> ReturnListObjectOrDefault<T>(string sCadena, bool bIsDecrypting = true, bool bIsDecompressData = true) where T : class
        {
            if (bIsDecrypting)
                sCadena = Decrypting(sCadena);
            if (bIsDecompressData)
                sCadena = DeCompress(sCadena);
            return THelperJson.TDeserializeListObjectOrDefault<T>(sCadena);
        }

        #endregion METODOS CON PARAMETROS

        #region METODOS DE INTERFAZ IDISPOSABLE Y PATRON DE DISEÑO SINGLENTON

        #region METODOS DE INTERFAZ IDISPOSABLE

        /// <summary>
        /// Records that disposal ran; setting this flag is all that disposal does here.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// SuppressFinalize keeps the finalizer from running later for an instance already
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets _disposed, whatever its earlier value, so repeated calls have no further
        /// effect.
        /// </summary>
        protected void Dispose(bool bIsDisposing)
        {
            if (!this._disposed) { }
            _disposed = true;
        }
        #endregion METODOS DE INTERFAZ IDISPOSABLE

        #region PATRON DE DISEÑO SINGLENTON
        /// <summary>
        /// The finalizer path passes false, and since Dispose(bool) releases nothing, it too only
        /// sets the flag.
        /// </summary>
        ~TEncrypt_Compress()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }
        #endregion PATRON DE DISEÑO SINGLENTON

        #endregion METODOS DE INTERFAZ IDISPOSABLE Y PATRON DE DISEÑO SINGLENTON

         #region Metodos para compresión GZIP y Encryptacion

        /// <summary>
        /// Encodes the text as UTF-8, GZips it into a MemoryStream and returns the stream's bytes
        /// as Base64.
        /// </summary>
        public virtual string Compress(string sCadena)
        {
            if (sCadena.TIsNullOrEmpty())
                ArgumentNull();

            MemoryStream ms = new MemoryStream();
            Byte[] arrCompressData = null;

            try
            {

                Byte[] arrInputData = Encoding.UTF8.GetBytes(sCadena);

                //CREAMOS UN OBJETO DE COMPRESION CON LA DATA A COMPRIMIR USANDO EL MEMORYSTEAM.
                System.IO.Stream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                // The GZip stream was opened with leaveOpen true, so ms survives the Dispose
                // below. That Dispose writes the final block and footer, so ms must be read only
                // after it.
                zip.Write(arrInputData, 0, arrInputData.Length);
                zip.Flush();
                zip.Dispose();
                zip.Close();
                zip = null;

                // Writing left the position at the end, so without rewinding, the Read below would
                // copy nothing.
                ms.Position = 0;
                arrCompressData = new Byte[ms.Length + 1];
                // MemoryStream.Read returns every requested byte that remains, so one call copies
                // the whole compressed stream.
                int iTotalDataLeido = ms.Read(arrCompressData, 0, System.Convert.ToInt32(ms.Length));

            }
            catch (Exception ex)
            {
                arrCompressData = null;
            }
            finally
            {
                ms.Flush();
                ms.Dispose();
                ms.Close();
                ms = null;
            }

            return Convert.ToBase64String(arrCompressData);
        }

        /// <summary>
        /// Reverses Compress by decoding Base64, inflating the GZip data into a second MemoryStream
        /// and decoding it as UTF-8. The input must be Compress output; text that is not Base64 or
        /// not GZip data ends in the catch.
        /// </summary>
        public virtual string DeCompress(string sCadena)
        {
            if (sCadena.TIsNullOrEmpty())
                ArgumentNull();

            System.IO.MemoryStream mImputOrigen = new System.IO.MemoryStream();
            Byte[] arrDataDecompress = null;

            try
            {
                // Replaces the stream created at the declaration, so the finally block disposes
                // the one that wraps the decoded bytes.
                mImputOrigen = new System.IO.MemoryStream(System.Convert.FromBase64String(sCadena));
                System.IO.Stream mUnZip = new System.IO.Compression.GZipStream(mImputOrigen, System.IO.Compression.CompressionMode.Decompress);
                MemoryStream mUnZipTransformadoEnOutPut = new MemoryStream();


                // CopyTo drains the whole inflated content, so output of any size is collected in
                // one step.
                mUnZip.CopyTo(mUnZipTransformadoEnOutPut);
                arrDataDecompress = mUnZipTransformadoEnOutPut.ToArray();
                mUnZip.Flush();
                mUnZip.Dispose();
                mUnZip.Close();
                mUnZip = null;

            }
            catch (Exception ex)
            {
                arrDataDecompress = null;
            }
            finally
            {
                mImputOrigen.Flush();
                mImputOrigen.Dispose();
                mImputOrigen.Close();
                mImputOrigen = null;
            }

            return Encoding.UTF8.GetString(arrDataDecompress, 0, arrDataDecompress.Length);
        }

        #region Metodo para encriptar y desencriptar

        //encripta
        private string MD5Encriptacion(string sClaveEncriptar)
        {
            // Produces the key text Encrypt uses. It encrypts the given text with TripleDES in ECB
            // mode with PKCS7 padding, under the MD5 of a random number from 0 to 9998, and
            // returns Base64. The random number is discarded, and callers only hash this output,
            // so nothing needs to decrypt it. Any exception yields "".
            if (sClaveEncriptar.TIsNullOrEmpty())
                ArgumentNull();

            Random rd = new Random();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

            try
            {
                string sprefijo = rd.Next(9999).ToString();
                byte[] arr = UTF8Encoding.UTF8.GetBytes(sClaveEncriptar);
                byte[] arrMd5 = md5.ComputeHash(System.Text.ASCIIEncoding.UTF8.GetBytes(sprefijo));

                md5.Clear();

                // A 16-byte MD5 digest is an accepted TripleDES key size.
                tdes.Key = arrMd5;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = tdes.CreateEncryptor();
                byte[] arrTresDes = transform.TransformFinalBlock(arr, 0, arr.Length);

                tdes.Clear();

                sClaveEncriptar = Convert.ToBase64String(arrTresDes, 0, arrTresDes.Length);

            }
            catch (Exception ex)
            {
                sClaveEncriptar = "";
            }
            finally
            {
                rd = null;
                tdes = null;
                md5 = null;
            }
            return sClaveEncriptar;
        }


        //desencripta
        private string MD5Desencriptacion(string ClaveEncriptar, string sClaveDesEncriptar)
        {
            // Decrypts Base64 ciphertext under a TripleDES key equal to the MD5 of the UTF-8 bytes
            // of sClaveDesEncriptar. It uses the same ECB and PKCS7 settings as Encrypt and
            // returns UTF-8 text. Bad Base64 or a failed padding check ends in the catch and
            // returns "".
            if (ClaveEncriptar.TIsNullOrEmpty())
                ArgumentNull();

            if (sClaveDesEncriptar.TIsNullOrEmpty())
                ArgumentNull();

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

            try
            {
                byte[] arr = System.Convert.FromBase64String(ClaveEncriptar);
                byte[] arrMd5 = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(sClaveDesEncriptar));

                md5.Clear();

                tdes.Key = arrMd5;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = tdes.CreateDecryptor();
                byte[] ArrTresDes = transform.TransformFinalBlock(arr, 0, arr.Length);

                tdes.Clear();
                ClaveEncriptar = UTF8Encoding.UTF8.GetString(ArrTresDes);

            }
            catch (Exception ex)
            {
                ClaveEncriptar = "";
            }
            finally
            {
                tdes = null;
                md5 = null;
            }

            return ClaveEncriptar;
        }

        #endregion metodo para encriptar y desencriptar

        #region De encriptacion

        /// <summary>
        /// Encrypts UTF-8 text with TripleDES in ECB mode under MD5(prefix). The prefix comes from
        /// MD5Encriptacion of a new GUID, so each call uses a different key and equal inputs give
        /// different outputs. The output is Base64(ciphertext) + "//////" + prefix, with '+'
        /// written as "&amp;&amp;" and '=' as "$$" in both parts. Returns "" when encryption
        /// throws.
        /// </summary>
        public virtual string Encrypt(string sCadena)
        {

            if (sCadena.TIsNullOrEmpty())
                ArgumentNull();

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

            try
            {

                string sprefijo = MD5Encriptacion(Guid.NewGuid().ToString());


                byte[] arr = UTF8Encoding.UTF8.GetBytes(sCadena);
                byte[] arrMd5 = md5.ComputeHash(System.Text.ASCIIEncoding.UTF8.GetBytes(sprefijo));

                md5.Clear();

                tdes.Key = arrMd5;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = tdes.CreateEncryptor();
                byte[] arrTresDes = transform.TransformFinalBlock(arr, 0, arr.Length);

                tdes.Clear();
                sCadena = Convert.ToBase64String(arrTresDes, 0, arrTresDes.Length);
                // Base64 can itself contain '/', so Decrypting places the split by position and
                // does not stop at the first match.
                sCadena = sCadena + "//////" + sprefijo;
                // Base64 never contains '&' or '$', so Decrypting can map these back exactly.
                // Example: "ab+/==" becomes "ab&&/$$$$".
                sCadena = sCadena.Replace("+", "&&");
                sCadena = sCadena.Replace("=", "$$");
            }
            catch (Exception ex)
            {
                sCadena = "";
            }
            finally
            {
                tdes = null;
                md5 = null;
            }

            return sCadena;
        }

        /// <summary>
        /// Reverses the "&amp;&amp;" and "$$" substitutions, splits the text at the separator and
        /// decrypts the left part with the key hashed from the right part.
        /// </summary>
        public virtual string Decrypting(string sCadena)
        {
            if (sCadena.TIsNullOrEmpty())
                ArgumentNull();

            string cDato = "//////";

            sCadena = sCadena.Replace("&&", "+");
            sCadena = sCadena.Replace("$$", "=");

            // The cipher text is Base64 (a length of 4n) and may itself end in '/'.
            int i = sCadena.IndexOf(cDato);
            // This skips matches that begin inside the ciphertext. Example: a 24-character
            // ciphertext ending in '/' and followed by "//////" first matches at 23, which is not
            // a multiple of 4. The search then resumes at 24 and finds the real separator.
            while (i > 0 && i % 4 != 0)
                i = sCadena.IndexOf(cDato, i + 1);

            // The text left of i is the ciphertext; the prefix starts six characters after i.
            sCadena = MD5Desencriptacion(sCadena.Substring(0, i), sCadena.Substring(i + cDato.Length));
            return sCadena;
        }
        #endregion De encriptacion

        #endregion Metodos para compresión GZIP y Encryptacion
    }

    /// <summary>
    /// Reads text files from a full path, or from a name, directory and extension held in its
    /// properties. The name-based overloads overwrite Dir with the full path they build, so
    /// afterwards Dir no longer holds the directory that was passed in.
    /// </summary>
    public sealed class TFile : ITFile, IDisposable
    {

        #region Atributos, Constructores, Propiedades e Indexadores

        private string _NombreArchivo = "";
        private string _Dir = "";
        /// <summary>
        /// Has no initializer, so it stays null until set; a null extension adds nothing to the
        /// built path.
        /// </summary>
        private string _Ext;

        public TFile() : base() { }

        public string NombreArchivo
        {
            get { return _NombreArchivo; }
            set { _NombreArchivo = value; }
        }

        public string Dir
        {
            get { return _Dir; }
            set { _Dir = value; }
        }

        public string Ext
        {
            get { return _Ext; }
            set { _Ext = value; }
        }
        #endregion Atributos, Constructores, Propiedades e Indexadores

        #region Metodos

        /// <summary>
        /// Reads the whole file as one string, decoding UTF-8 and honouring a byte order mark if
        /// one is present. Returns "" when the file does not exist.
        /// </summary>
        public string FileRead(string sDir)
        {
            if (sDir.TIsNullOrEmpty())
                ArgumentNull();

            string sResult = "";

            if (File.Exists(sDir))
            {
                using (var fsArchivo = new FileStream(sDir, FileMode.Open, FileAccess.Read))
                {
                    var srLector = new StreamReader(fsArchivo, Encoding.UTF8, true);
                    sResult = srLector.ReadToEnd();
                    srLector.Close();
                    fsArchivo.Close();
                }
            }
            return sResult;
        }

        /// <summary>
        /// Building the path also creates the directory when it is missing, so even a read can
        /// create folders.
        /// </summary>
        public string FileRead(string sNombreArc, string sDir, string sExt)
        {
            NombreArchivo = sNombreArc;
            Dir = sDir;
            Ext = sExt;
            DirectorioConNombreYExtensionArchivo();

            return FileRead(Dir); //  DESPUES DEL SETEO ENVIAMS EL NOMBRE DE DIRECTORIO PARA LECTURA
        }

        /// <summary>
        /// Same path building as FileRead, but returns the file's lines.
        /// </summary>
        public string[] FileReadArray(string sNombreArc, string sDir, string sExt)
        {
            NombreArchivo = sNombreArc;
            Dir = sDir;
            Ext = sExt;
            DirectorioConNombreYExtensionArchivo();

            return FileReadArray(Dir);
        }

        /// <summary>
        /// Returns one element per line, or null rather than an empty array when the file is
        /// absent, so callers must check for null.
        /// </summary>
        public string[] FileReadArray(string sDir)
        {
            if (sDir.TIsNullOrEmpty())
                ArgumentNull();

            if (System.IO.File.Exists(sDir))
                return File.ReadAllLines(sDir).Select(s => s).ToArray();

            return null;
        }

        #endregion Metodos

        #region Metodos Privados Y Utilitarios Para El Setter Y Getter

        /// <summary>
        /// Replaces Dir with the full file path. An empty Dir falls back to THelper.DirectorioRaiz.
        /// A backslash is appended, the directory is created when missing, then "/" plus the name
        /// and extension are added. Example: Dir "C:\data", name "log", Ext ".txt" checks
        /// "C:\data\" and ends as "C:\data\/log.txt".
        /// </summary>
        private void DirectorioConNombreYExtensionArchivo()
        {
            if (NombreArchivo.TIsNullOrEmpty())
                ArgumentNull();

            if (Dir.TIsNullOrEmpty())
            {
                Dir = THelper.DirectorioRaiz;
            }

            Dir = Dir + @"\";

            if (!System.IO.Directory.Exists(Dir))
            {
                DirectoryInfo di = System.IO.Directory.CreateDirectory(Dir);
            }

            Dir = Dir + @"/" + NombreArchivo + _Ext;
        }
        #endregion

        #region METODO DE INTERFAZ IDESPOSABLE Y PATRON DE DISEÑO SINGLENTON

        #region METODOS DE INTERFAZ IDISPOSABLE

        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag; nothing else is released.
        /// </summary>
        private void Dispose(bool bIsDisposing)
        {
            if (!this._disposed)
            {
            }

            _disposed = true;
        }
        #endregion METODOS DE INTERFAZ IDISPOSABLE

        #region PATRON DE DISEÑO SINGLENTON

        // Destructor
        ~TFile()
        {
            // Passes false, which also only sets the flag.
            Dispose(false);
            GC.SuppressFinalize(this);
        }
        #endregion PATRON DE DISEÑO SINGLENTON

        #endregion METODO DE INTERFAZ IDESPOSABLE Y PATRON DE DISEÑO SINGLENTON

    }

    /// <summary>
    /// Creates a TFile for each call, so no path state carries over between calls. The explicit
    /// Dispose inside each using block is followed by the using's own Dispose, and that second call
    /// only sets the flag again.
    /// </summary>
    public static class THelperFile
    {

        public static string FileRead(string sDir)
        {
            string sResult = "";

            using (ITFile objTfile = new TFile())
            {
                sResult = objTfile.FileRead(sDir);
                objTfile.Dispose();
            }

            return sResult;
        }

        public static string FileRead(string sNombreArc, string sDir, string sExt)
        {
            string sResult = "";

            using (ITFile objTfile = new TFile())
            {
                sResult = objTfile.FileRead(sNombreArc, sDir, sExt);
                objTfile.Dispose();
            }

            return sResult;
        }

        /// <summary>
        /// Passes through null from TFile when the file is missing.
        /// </summary>
        public static string[] FileReadArray(string sNombreArc, string sDir, string sExt)
        {
            string[] aResult = null;

            using (ITFile objTfile = new TFile())
            {
                aResult = objTfile.FileReadArray(sNombreArc, sDir, sExt);
                objTfile.Dispose();
            }

            return aResult;
        }

        public static string[] FileReadArray(string sDir)
        {
            string[] aResult = null;

            using (ITFile objTfile = new TFile())
            {
                aResult = objTfile.FileReadArray(sDir);
                objTfile.Dispose();
            }

            return aResult;
        }


    }

    /// <summary>
    /// Creates a TLog for each call through ITLog, forwards every argument unchanged and disposes
    /// it afterwards.
    /// </summary>
    public static class THelperLog
    {
        public static void LogWriteDirect(string sDir, string sMensaje)
        {
            using (ITLog objLog = new TLog())
            {
                objLog.LogWriteDirect(sDir, sMensaje);
                objLog.Dispose();
            }
        }

        /// <summary>
        /// An empty sDir and the ".txt" extension are the defaults handed on; TLog.LogWrite decides
        /// what they mean.
        /// </summary>
        public static void LogWrite(string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            using (ITLog objLog = new TLog())
            {
                objLog.LogWrite(sNombreArc, sMensaje, bIsAddFechaHoraAlNombreDelArchivo, bIsAddFechaHoraAlMensaje, sDir, sExt);
                objLog.Dispose();
            }
        }

        /// <summary>
        /// Same forwarding as LogWrite, with obj passed first to LogWriteObject.
        /// </summary>
        public static void LogWriteObject(object obj, string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            using (ITLog objLog = new TLog())
            {
                objLog.LogWriteObject(obj, sNombreArc, sMensaje, bIsAddFechaHoraAlNombreDelArchivo, bIsAddFechaHoraAlMensaje, sDir, sExt);
                objLog.Dispose();
            }
        }
    }

}
