/*
 * Generic data-contract envelope that pairs a required Info object of type T with an optional Data
 * object of type U, and inherits status fields and the encrypt/compress helpers from
 * TInfoEstatus_DTO. Both parts start as fresh instances, and callers can replace them through the
 * constructor or the properties. Serialization goes through THelperJson, and the transform methods
 * hand the whole envelope to the base-class helpers.
 */
using System;
using System.Runtime.Serialization;

namespace GarnoVio.Package.DTO {
    [DataContract] public class TClassGeneric_DTO<T, U> : TInfoEstatus_DTO, IDisposable where T : class, new () where U : class, new () {
        private bool bDisposed;
        /// <summary>
        /// With the parameterless constructor, Info and Data start as default instances, so the
        /// constraints T : class, new() and U : class, new() are what let these initializers
        /// compile.
        /// </summary>
        private T info = new T();
        private U obj = new U();

        public TClassGeneric_DTO() { }

        public TClassGeneric_DTO(T oInfo, U oData) {
            Info = oInfo; Data = oData;
        }

        /// <summary>
        /// este objeto es obligatorio siempre que se mande el dto con toda la estructura
        /// </summary>
        [DataMember(IsRequired = true)] public T Info {
            get { return info; } set { info = value; }
        }

        /// <summary>
        /// este objeto es opcional mandarlo
        /// </summary>
        [DataMember(IsRequired = false)] public U Data {
            get { return obj; } set { obj = value; }
        }

        public override string ToString() { return THelperJson.TSerializeObjectOrDefault(this); }
        public string ThisSerializeObjectOrDefault() { return THelperJson.TSerializeObjectOrDefault(this); }
        /// <summary>
        /// Deserializes the JSON as T, the Info type, and not as the whole envelope, so the JSON
        /// must have the Info shape.
        /// </summary>
        public T ThisDeserializeObjectOrDefault(string sJson) { return THelperJson.TDeserializeObjectOrDefault<T>(sJson); }

        /// <summary>
        /// Passes this so the base helper works on the full envelope, Info and Data included,
        /// rather than on the base part alone.
        /// </summary>
        public string ThisEncrypt_Object() { return base.Encrypt_Object(this); }
        public string ThisCompress_Object() { return base.Compress_Object(this); }
        public string ThisEncrypt_Compress_Object() { return base.Encrypt_Compress_Object(this); }
        public string ThisCompress_Encrypt_Object() { return base.Compress_Encrypt_Object(this); }


        #region IDisposable
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        private void Dispose(bool bDisposing) { bDisposed = true; }
        ~TClassGeneric_DTO() { Dispose(false); GC.SuppressFinalize(this); }
        #endregion
    }
}
