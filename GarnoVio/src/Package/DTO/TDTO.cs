/*
 * Holds the data carriers used to move payloads: a wrapper around one JSON string that can be
 * encrypted and compressed through helpers inherited from TInfoEstatus_DTO, a generic
 * header-plus-list container, two notification shapes and a timing trace. TJsonHelper_DTO sends
 * every change through its Json setter, so any step that yields null or empty both stores that
 * value and reports an error through ErrorObjEmpty. TListGeneric_DTO turns itself into a string
 * with the same inherited helpers. TTraza_DTO stamps a key and start time at construction and
 * appends timestamped messages.
 */
namespace GarnoVio.Package.DTO
{
    using System;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    [DataContract]
    public class TJsonHelper_DTO : TInfoEstatus_DTO, IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Default-constructed instances keep this empty value without any error being raised,
        /// because the setter never runs for them.
        /// </summary>
        private string _json = "";

        public TJsonHelper_DTO()
        {
        }

        /// <summary>
        /// Stores sJson as given, without decrypting or decompressing it. A call with a single
        /// string argument binds here rather than to the three-parameter overload, because C#
        /// prefers the candidate that needs no default arguments; pass a bool to reach the
        /// decrypting path.
        /// </summary>
        public TJsonHelper_DTO(string sJson)
        {
            string json;
            if (!THelperValidate.TIsNullOrEmpty(sJson))
            {
                json = sJson;
            }
            else
            {
                json = "";
            }

            Json = json;
        }

        public TJsonHelper_DTO(string sJson, bool bIsDecrypting = true, bool bIsDecompressData = true)
        {
            string json;
            // Only non-empty input is decrypted and decompressed, as the two flags say. Null
            // or empty becomes "", which trips the error branch in the Json setter.
            if (!THelperValidate.TIsNullOrEmpty(sJson))
            {
                // Decryption runs before decompression, so this order undoes data that was
                // compressed and then encrypted.
                json = bIsDecrypting ? Decrypting(sJson) : sJson;
                json = bIsDecompressData ? DeCompress(json) : json;
            }
            else
            {
                json = "";
            }

            Json = json;
        }

        /// <summary>
        /// Turns obj into a string with the inherited Encrypt_Compress_Object and the two flags; a
        /// null obj gives "" and so the setter's error. A string argument binds to the string
        /// constructors instead, because string is the more specific type.
        /// </summary>
        public TJsonHelper_DTO(object obj, bool bIsEcrypting = true, bool bIsCompressData = true)
        {
            string json;
            if (!THelperValidate.TIsNull(obj))
            {
                json = Encrypt_Compress_Object(obj, bIsEcrypting, bIsCompressData);
            }
            else
            {
                json = "";
            }

            Json = json;
        }

        [DataMember(IsRequired = true)]
        public string Json
        {
            get
            {
                return _json;
            }
            set
            {
                // The value is stored before the check, so an empty value is kept and reported
                // rather than rejected; ErrorObjEmpty receives 500 as an int together with
                // NonAuthoritativeInformation.
                _json = value;
                if (THelperValidate.TIsNullOrEmpty(value))
                {
                    ErrorObjEmpty("Error al Deserializar Parametro", (int) HttpStatusCode.InternalServerError, HttpStatusCode.NonAuthoritativeInformation);
                }
            }
        }

        public override string ToString()
        {
            return THelperJson.TSerializeObjectOrDefault(this, "");
        }

        public string ThisSerializeObjectOrDefault()
        {
            return THelperJson.TSerializeObjectOrDefault(this, "");
        }

        /// <summary>
        /// Ignores this instance: sJson must be a serialized TJsonHelper_DTO, which is parsed
        /// first, and its Json payload is then unpacked into T. If that outer parse yields null,
        /// null is returned and the unpacking step is never called.
        /// </summary>
        public T ThisReturnObjectOrDefault<T>(string sJson, bool bIsDecrypting = true, bool bIsDecompressData = true) where T : class
        {
            TJsonHelper_DTO tJsonHelper_DTO = THelperJson.TDeserializeObjectOrDefault<TJsonHelper_DTO>(sJson);
            return tJsonHelper_DTO == null ? null : ReturnObjectOrDefault<T>(tJsonHelper_DTO.Json, bIsDecrypting, bIsDecompressData);
        }

        /// <summary>
        /// Same two-stage unwrap as the method above, but the payload is read as a List&lt;T&gt;.
        /// </summary>
        public List<T> ThisReturnListObjectOrDefault<T>(string sJson, bool bIsDecrypting = true , bool bIsDecompressData = true) where T : class
        {
            TJsonHelper_DTO tJsonHelper_DTO = THelperJson.TDeserializeObjectOrDefault<TJsonHelper_DTO>(sJson);
            return tJsonHelper_DTO == null ? null : ReturnListObjectOrDefault<T>(tJsonHelper_DTO.Json, bIsDecrypting, bIsDecompressData);
        }

        /// <summary>
        /// Unpacks this instance's own Json and leaves it unchanged.
        /// </summary>
        public T ThisReturnObjectOrDefault<T>(bool bIsDecrypting = true, bool bIsDecompressData = true) where T : class
        {
            return ReturnObjectOrDefault<T>(Json, bIsDecrypting, bIsDecompressData);
        }

        public List<T> ThisReturnListObjectOrDefault<T>(bool bIsDecrypting = true, bool bIsDecompressData = true) where T : class
        {
            return ReturnListObjectOrDefault<T>(Json, bIsDecrypting, bIsDecompressData);
        }

        /// <summary>
        /// Each transform below reassigns Json from the helper's result, so calling one twice
        /// applies it twice, and an empty result goes through the setter's error path.
        /// </summary>
        public void ThisEncrypt()
        {
            Json = Encrypt(Json);
        }

        public void ThisDecrypting()
        {
            Json = Decrypting(Json);
        }

        public void ThisCompress()
        {
            Json = Compress(Json);
        }

        public void ThisDeCompress()
        {
            Json = DeCompress(Json);
        }

        public void ThisEncrypt_Compress()
        {
            Json = Encrypt_Compress(Json);
        }

        /// <summary>
        /// Unlike the other transforms, discards the current Json and replaces it with obj run
        /// through the inherited helper with its default flags.
        /// </summary>
        public void ThisEncrypt_Compress_Object(object obj)
        {
            Json = Encrypt_Compress_Object(obj);
        }

        public void ThisCompress_Encrypt()
        {
            Json = Compress_Encrypt(Json);
        }

        public void ThisCompress_Encrypt_Object(object obj)
        {
            Json = Compress_Encrypt_Object(obj);
        }

        public void ThisDesEncrypt_DeCompress()
        {
            Json = DesEncrypt_DeCompress(Json);
        }

        public void ThisDeCompress_DeEncrypt()
        {
            Json = DeCompress_DeEncrypt(Json);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        ~TJsonHelper_DTO()
        {
            Dispose(disposing: false);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Pairs one header object of type T with a list of U; Info is required in the contract and
    /// Data is optional.
    /// </summary>
    [DataContract]
    public class TListGeneric_DTO<T, U> : TInfoEstatus_DTO, IDisposable where T : class, new() where U : class, new()
    {
        private bool _disposed;

        /// <summary>
        /// Both fields start non-null, so a default-constructed instance serializes with an empty
        /// header and an empty list; the two-argument constructor and the setters can still store
        /// null.
        /// </summary>
        private T _info = new T();

        private List<U> _data = new List<U>();

        public TListGeneric_DTO()
        {
        }

        public TListGeneric_DTO(T oInfo, List<U> oData)
        {
            Info = oInfo;
            Data = oData;
        }

        [DataMember(IsRequired = true)]
        public T Info
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
            }
        }

        [DataMember(IsRequired = false)]
        public List<U> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>The header (Info) under the name the DALs set it by; not a member of the contract.</summary>
        public T GenericInfo
        {
            get { return Info; }
            set { Info = value; }
        }

        public override string ToString()
        {
            return THelperJson.TSerializeObjectOrDefault(this, "");
        }

        public string ThisSerializeObjectOrDefault()
        {
            return THelperJson.TSerializeObjectOrDefault(this, "");
        }

        /// <summary>
        /// Parses sJson as the header type T only, not as a whole TListGeneric_DTO, and does not
        /// touch this instance.
        /// </summary>
        public T ThisDeserializeObjectOrDefault(string sJson)
        {
            return THelperJson.TDeserializeObjectOrDefault<T>(sJson);
        }

        /// <summary>
        /// These four methods pass the whole instance, Info and Data together, to the inherited
        /// helpers and return the resulting string, leaving the instance unchanged.
        /// </summary>
        public string ThisEncrypt_Object()
        {
            return Encrypt_Object(this);
        }

        public string ThisCompress_Object()
        {
            return Compress_Object(this);
        }

        public string ThisEncrypt_Compress_Object()
        {
            return Encrypt_Compress_Object(this);
        }

        public string ThisCompress_Encrypt_Object()
        {
            return Compress_Encrypt_Object(this);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        ~TListGeneric_DTO()
        {
            Dispose(disposing: false);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Notification shape with lowercase error and message properties; TInfo_Notif_ES_DTO matches
    /// it except that its text property is named mensaje.
    /// </summary>
    public class TInfo_Notif_EN_DTO
    {
        private int _error;

        private string _message;

        public TInfo_Notif_EN_DTO()
        {
        }

        public int error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public string message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }
    }

    public class TInfo_Notif_ES_DTO
    {
        private int _error;

        private string _mensaje;

        public TInfo_Notif_ES_DTO()
        {
        }

        public int error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public string mensaje
        {
            get
            {
                return _mensaje;
            }
            set
            {
                _mensaje = value;
            }
        }
    }

    /// <summary>
    /// Records a trace for one method call: the key and start time are fixed at construction, and
    /// each OnTraza call appends to Traza and moves FHFin forward.
    /// </summary>
    public class TTraza_DTO : IDisposable
    {
        private string _key;

        private string _metodo;

        private DateTime _fhInicio;

        private DateTime _fhFin;

        private bool _disposed;

        private string _traza = "";

        public TTraza_DTO()
        {
            Initialize();
        }

        public TTraza_DTO(string sMetodo)
        {
            Initialize();
            Metodo = sMetodo;
        }

        public string Key
        {
            get
            {
                return _key;
            }
            private set
            {
                _key = value;
            }
        }

        public string Metodo
        {
            get
            {
                return _metodo;
            }
            set
            {
                _metodo = value;
            }
        }

        public string Traza
        {
            get
            {
                return _traza;
            }
            set
            {
                _traza = value;
            }
        }

        public DateTime FHInicio
        {
            get
            {
                return _fhInicio;
            }
            private set
            {
                _fhInicio = value;
            }
        }

        /// <summary>
        /// Stays default(DateTime) until the first OnTraza call, so FHFin minus FHInicio is
        /// meaningful only after at least one message.
        /// </summary>
        public DateTime FHFin
        {
            get
            {
                return _fhFin;
            }
            private set
            {
                _fhFin = value;
            }
        }

        /// <summary>
        /// Key starts with the 17-digit yyyyMMddHHmmssfff timestamp and an underscore and ends with
        /// the value of THelper.Random(). DateTime.Now is read separately for Key and for FHInicio,
        /// so the two can differ by a few milliseconds.
        /// </summary>
        private void Initialize()
        {
            Key = string.Concat(DateTime.Now.ToString("yyyyMMddHHmmssfff"), "_", DateTime.Now.ToString(""), "", THelper.Random());
            FHInicio = DateTime.Now;
        }

        /// <summary>
        /// Appends the message, a 17-digit timestamp and the ._z. separator. For example,
        /// OnTraza("A") followed by OnTraza("B") leaves A, a stamp, ._z., B, a stamp and ._z. in
        /// Traza, and FHFin then holds the time of the B call.
        /// </summary>
        public void OnTraza(string sMensaje)
        {
            Traza = Traza + sMensaje + "" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "._z.";
            FHFin = DateTime.Now;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        ~TTraza_DTO()
        {
            Dispose(disposing: false);
            GC.SuppressFinalize(this);
        }
    }
}
