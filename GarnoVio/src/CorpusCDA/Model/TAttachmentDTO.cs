/*
 * Models one email attachment as a JSON object, with Newtonsoft mapping the properties to
 * lower-case names such as "filename" and "content_id". It also has two helpers for filling it
 * from a file on disk. GetMimeType looks up a MIME type in the Windows registry by file extension,
 * and GetBase64File hands the reading of the file to THelperBase64. All five backing fields are
 * plain storage with no checks, so any value, including null, is serialized as given.
 */
using System;
using System.Net.Http;
using System.IO;
using System.Net.Http.Headers;
using Microsoft.Win32;

namespace GarnoVio.CorpusCDA.Model
{
    using Newtonsoft.Json;

    internal class TAttachmentDTO
    {

        private string _Content;


        private string _Type;


        private string _FileName;


        private string _Disposition;


        private string _ContentId;


        public TAttachmentDTO()
        {
        }

        /// <summary>
        /// Content
        /// </summary>
        [JsonProperty(PropertyName = "content")]
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        /// <summary>
        /// Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// FileName
        /// </summary>
        [JsonProperty(PropertyName = "filename")]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        /// <summary>
        /// Disposition
        /// </summary>
        [JsonProperty(PropertyName = "disposition")]
        public string Disposition
        {
            get { return _Disposition; }
            set { _Disposition = value; }
        }

        /// <summary>
        /// ContentId
        /// </summary>
        [JsonProperty(PropertyName = "content_id")]
        public string ContentId
        {
            get { return _ContentId; }
            set { _ContentId = value; }
        }

        /// <summary>
        /// GetMimeType
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetMimeType(string filePath)
        {

            // The default comes from an encoded string and is returned when the registry has
            // nothing better for the extension.
            string mimeType = EncodedStrings.Get(3576679);

            try
            {
                // A null filePath makes GetExtension return null, so ToLower throws and the catch
                // turns the result into an empty string.
                string extension = System.IO.Path.GetExtension(filePath).ToLower();
                // Extensions are lower-cased first so that ".PDF" and ".pdf" look up the same
                // HKEY_CLASSES_ROOT subkey.
                RegistryKey cad = Registry.ClassesRoot.OpenSubKey(extension);
                if (cad != null)
                {
                    if (cad.GetValue(EncodedStrings.Get(3576718)) != null)
                        mimeType = cad.GetValue(EncodedStrings.Get(3576718)).ToString();
                }

                // One particular registry answer, named by another encoded string, is swapped back
                // to the default rather than passed on.
                if (mimeType == EncodedStrings.Get(3576743))
                    mimeType = EncodedStrings.Get(3576679);

            }
            catch (Exception)
            {
                // Any failure yields an empty string rather than the default, so callers can tell
                // a failed lookup from an unknown type.
                mimeType = "";
            }

            return mimeType;
        }

        /// <summary>
        /// GetBase64File
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetBase64File(string filePath)
        {
            // Returns the file's bytes as base64 text, ready to store in Content.
            return GarnoVio.Package.THelperBase64.TBase64StringFile(filePath);
        }

    }
}
