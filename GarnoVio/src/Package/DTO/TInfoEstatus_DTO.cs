/*
 * Carries the outcome of an operation as an error number, user message, HTTP status, error type
 * and developer message, exposed as DataContract members and turned into or read from JSON through
 * THelperJson. Status methods such as OK, Created, NotFound, ErrorObjEmpty, InternalServerError
 * and InfoEstatus set these fields together. Setting StatusCode recomputes IsOK, setting Error
 * restamps FechaHora, and most methods route the error type through TipoError, which fills a blank
 * developer message. InternalServerError always forwards text to GenerateLogs.ExportLogSql, and
 * most InfoEstatus overloads do so for codes other than 200 and 201. Separately, Traza accumulates
 * a text trace that the Imprimir_Traza methods write through THelperLog.LogWrite before resetting
 * the status to OK.
 */
using System;
using System.Net;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.DAL;
using System.Xml.Serialization;
using GarnoVio.PerSimplitPos.Util;
using System.Runtime.Serialization;

namespace GarnoVio.Package.DTO
{
    [DataContract]
    public partial class TInfoEstatus_DTO : TEncrypt_Compress, IDisposable
    {
        #region Vars
        /// <summary>
        /// Signature of the EventTraza handlers raised by OnTraza; it receives the message string
        /// and returns nothing.
        /// </summary>
        public delegate void OnMensaje(string sMensaje);
        private int _error;
        private string _StrMensaje;
        private string _aux;
        private HttpStatusCode _StatusCode;
        private bool _IsOK;
        private TTypeError _ErrType;
        private string _MensajeDev;
        /// <summary>
        /// Set at construction and reset to the current local time each time Error is assigned, so
        /// after any status method it holds the time of the last status change, not only the
        /// creation time.
        /// </summary>
        private DateTime _FechaHora;
        #endregion

        #region Constructores y Destructor
        /// <summary>
        /// Starts as a 200 result with IsOK true and Error 0. TypeErr is set directly to Err_NA and
        /// MensajeDev to an empty string, bypassing TipoError, so unlike the other constructors the
        /// developer message stays blank.
        /// </summary>
        public TInfoEstatus_DTO()
        {
            _StrMensaje = "";
            _aux = "";
            _StatusCode = System.Net.HttpStatusCode.OK;
            _IsOK = true;
            _MensajeDev = "";
            _FechaHora = DateTime.Now;
            _Traza = "";

            this.Error = 0;
            this.Mensaje = "";
            this.StatusCode = System.Net.HttpStatusCode.OK;
            this.TypeErr = TTypeError.Err_NA;
            this.MensajeDev = "";
        }

        /// <summary>
        /// Copies only Error, Mensaje, StatusCode, TypeErr and MensajeDev from the parsed object.
        /// IsOK is recomputed by the StatusCode setter, FechaHora is restamped by the Error setter
        /// instead of being read from the JSON, and Aux is not copied. When THelperValidate.TIsNull
        /// reports the parsed object as null, the status stays 200 with IsOK true, Error 0 and
        /// TypeErr at the enum's default value.
        /// </summary>
        public TInfoEstatus_DTO(string sJson)
        {
            _StrMensaje = "";
            _aux = "";
            _StatusCode = System.Net.HttpStatusCode.OK;
            _IsOK = true;
            _MensajeDev = "";
            _FechaHora = DateTime.Now;
            _Traza = "";

            TInfoEstatus_DTO ObjInfo = THelperJson.TDeserializeObjectOrDefault<TInfoEstatus_DTO>(sJson);
            if (!THelperValidate.TIsNull(ObjInfo))
            {
                this.Error = ObjInfo.Error;
                this.Mensaje = ObjInfo.Mensaje;
                this.StatusCode = ObjInfo.StatusCode;
                this.TypeErr = ObjInfo.TypeErr;
                this.MensajeDev = ObjInfo.MensajeDev;
            }
        }

        /// <summary>
        /// Both parameter orders, (int, string) and (string, int), build the same state, and
        /// TipoError fills MensajeDev from the error type's text when sMensajeDev is null or empty.
        /// Unlike the InfoEstatus overloads, construction never calls GenerateLogs.ExportLogSql,
        /// even for a failing status.
        /// </summary>
        public TInfoEstatus_DTO(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            _StrMensaje = "";
            _aux = "";
            _StatusCode = System.Net.HttpStatusCode.OK;
            _IsOK = true;
            _MensajeDev = "";
            _FechaHora = DateTime.Now;
            _Traza = "";

            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(oErrType, sMensajeDev);
        }

        /// <summary>
        /// Same as the (int, string) constructor with the first two parameters swapped.
        /// </summary>
        public TInfoEstatus_DTO(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            _StrMensaje = "";
            _aux = "";
            _StatusCode = System.Net.HttpStatusCode.OK;
            _IsOK = true;
            _MensajeDev = "";
            _FechaHora = DateTime.Now;
            _Traza = "";

            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(oErrType, sMensajeDev);
        }
        #endregion

        #region Properties generic
        [DataMember(IsRequired = false)]
        public virtual int Error
        {
            get { return _error; }
            // Every status method sets Error, so this assignment is what keeps FechaHora current.
            set { _error = value; _FechaHora = DateTime.Now; }
        }

        /// <summary>
        /// Free-form value with no role in the status logic; neither the JSON constructor nor any
        /// InfoEstatus overload copies it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public virtual string Aux
        {
            get { return _aux; }
            set { _aux = value; }
        }

        /// <summary>
        /// Mensaje a nivel de usuario
        /// </summary>
        [DataMember(IsRequired = false)]
        public virtual string Mensaje
        {
            get { return _StrMensaje; }
            set { _StrMensaje = value; }
        }

        [DataMember(IsRequired = false)]
        public virtual HttpStatusCode StatusCode
        {
            get { return _StatusCode; }
            set
            {
                _StatusCode = value;
                // After construction IsOK changes only here: it becomes true for 200 (OK) or 201
                // (Created) and false for any other code. Example: NotFound sets 404, so IsOK
                // turns false; Created sets 201, so IsOK stays true.
                IsOK = (((int)value == (int)HttpStatusCode.OK) ? true : ((int)value == (int)HttpStatusCode.Created) ? true : false);
            }
        }

        /// <summary>
        /// The private setter keeps IsOK consistent with StatusCode, and the DataMember attribute
        /// still lets it appear in serialized output.
        /// </summary>
        [DataMember(IsRequired = false)]
        public virtual bool IsOK
        {
            get { return _IsOK; }
            private set { _IsOK = value; }
        }

        /// <summary>
        /// Fuente de donde fue disparada el error en el servicio web
        /// </summary> 
        [DataMember(IsRequired = false)]
        public virtual TTypeError TypeErr
        {
            get { return _ErrType; }
            set { _ErrType = value; }
        }

        /// <summary>
        /// Mensaje de error a nivel de programador
        /// </summary>  
        [DataMember(IsRequired = false)]
        public virtual string MensajeDev
        {
            get { return _MensajeDev; }
            set { _MensajeDev = value; }
        }

        /// <summary>
        /// Fecha y Hora de cuando se creo este objeto
        /// </summary>  
        [DataMember(IsRequired = false)]
        public DateTime FechaHora
        {
            get { return _FechaHora; }
            private set { _FechaHora = value; }
        }

        /// <summary>
        /// Builds four labeled lines separated by CRLF: the exception message, stack trace, HResult
        /// and inner exception text. With no inner exception the null-conditional yields null,
        /// which string concatenation turns into nothing after the label.
        /// </summary>
        public virtual string MessageException(Exception ex)
        {
            string sResult = "Source  : " + ex.Message;
            sResult += "\r\nStrace  : " + ex.StackTrace;
            sResult += "\r\nHresult : " + ex.HResult.ToString();
            sResult += "\r\nInnerE  : " + ex.InnerException?.ToString();
            return sResult;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// ToString and ThisSerializeObjectOrDefault return the same JSON text from THelperJson.
        /// </summary>
        public override string ToString()
        {
            return THelperJson.TSerializeObjectOrDefault(this);
        }

        public string ThisSerializeObjectOrDefault()
        {
            return THelperJson.TSerializeObjectOrDefault(this);
        }

        /// <summary>
        /// Returns a new instance and leaves this one untouched; InfoEstatus(string) is the way to
        /// copy parsed values into this object.
        /// </summary>
        public TInfoEstatus_DTO ThisDeserializeObjectOrDefault(string sJson)
        {
            return THelperJson.TDeserializeObjectOrDefault<TInfoEstatus_DTO>(sJson);
        }

        /// <summary>
        /// These four wrappers pass this object to the same-named TEncrypt_Compress base method and
        /// return its string result; they differ only in which base method they call.
        /// </summary>
        public string ThisEncrypt_Object()
        {
            return base.Encrypt_Object(this);
        }

        public string ThisCompress_Object()
        {
            return base.Compress_Object(this);
        }

        public string ThisEncrypt_Compress_Object()
        {
            return base.Encrypt_Compress_Object(this);
        }

        public string ThisCompress_Encrypt_Object()
        {
            return base.Compress_Encrypt_Object(this);
        }

        /// <summary>
        /// Agrega el sMensaje a la variable privada. MUY UTIL PARA CASO PARA DEBUG
        /// </summary>
        /// <param name="sMensaje"></param>
        #region TrazaConEvento
        public virtual event OnMensaje EventTraza;

        /// <summary>
        /// Llamar sin usar InfoEstatus_<see cref="Imprimir_Traza"/> para ir viendo en una ventana emergente el procedimiento
        /// </summary>
        /// <param name="sMensaje"></param>
        public void OnTraza(string sMensaje = "")
        {
            // Raises EventTraza only when at least one handler is subscribed. The message is not
            // added to the _Traza buffer, so it reaches subscribers at once and is never written
            // to a log by this call.
            if (EventTraza != null)
            {
                EventTraza(sMensaje);
            }
        }
        #endregion

        /// <summary>
        /// Trace buffer filled by Traza, read by Leer_Traza and emptied by Imprimir_Traza or
        /// Imprimir_Traza_InternalServerError after a write.
        /// </summary>
        string _Traza;
        public virtual void Traza(string sMensaje, bool bIsAddFechaHoraAlMensaje = true)
        {
            // Each call appends one CRLF-terminated line. With bIsAddFechaHoraAlMensaje the
            // message is followed by a space and the current local time formatted dd/MM/yyyy
            // HH:mm:ss. Any exception is swallowed, so tracing does not interrupt the caller.
            try
            {
                if (bIsAddFechaHoraAlMensaje)
                {
                    _Traza += sMensaje + " " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "\r\n";
                }
                else
                {
                    _Traza += (sMensaje + "\r\n");
                }
            }
            catch { }
        }

        /// <summary>
        /// Imprime la variable privada que ha ido acumulando en TInfoEstatus_DTO.<see cref="Traza"/>.
        /// Use esta propiedad Solo en error para solo almacenar el error y lo otro no
        /// </summary>
        /// <param name="sNombreArc"></param>
        /// <param name="bIsAddFechaHoraAlNombreDelArchivo"></param>
        /// <param name="bIsAddFechaHoraAlMensaje"></param>
        /// <param name="sDir"></param>
        /// <param name="sExt"></param>
        public virtual void Imprimir_Traza(string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            try
            {
                // Writes only when the buffer has text. After LogWrite returns, the buffer is
                // cleared and OK() resets Error, Mensaje, StatusCode and TypeErr to a 200 success,
                // so read any error state before calling this. If LogWrite throws, the catch skips
                // both the clearing and the reset.
                if (_Traza.Length >= 1)
                {
                    THelperLog.LogWrite(sNombreArc, _Traza, bIsAddFechaHoraAlNombreDelArchivo, bIsAddFechaHoraAlMensaje, sDir, sExt);
                    _Traza = "";
                    this.OK();
                }
            }
            catch { }
        }

        /// <summary>
        /// Imprime la variable pasada por argumento sTraza.
        /// </summary>
        /// <param name="sTraza"></param>
        /// <param name="sNombreArc"></param>
        /// <param name="bIsAddFechaHoraAlNombreDelArchivo"></param>
        /// <param name="bIsAddFechaHoraAlMensaje"></param>
        /// <param name="sDir"></param>
        /// <param name="sExt"></param>
        public virtual void Imprimir_Traza_Direct(string sTraza, string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            try
            {
                // Writes the given text instead of the buffer and leaves _Traza as it is, but
                // still resets the status with OK() after the write. A null sTraza fails on Length
                // inside the try and is swallowed, so nothing is written and the status is kept.
                if (sTraza.Length >= 1)
                {
                    THelperLog.LogWrite(sNombreArc, sTraza, bIsAddFechaHoraAlNombreDelArchivo, bIsAddFechaHoraAlMensaje, sDir, sExt);
                    this.OK();
                }
            }
            catch { }
        }

        /// <summary>
        /// Imprime la variable privada que ha ido acumulando en TInfoEstatus_DTO a través de todos los métodos que retornan un TInfoEstatus_DTO para pasarle la traza.
        /// </summary>
        /// <param name="sNombreArc"></param>
        public virtual void Imprimir_Traza_InternalServerError(string sNombreArc = "GarnoVio", bool bIsAddFechaHoraAlNombreDelArchivo = true)
        {
            try
            {
                if (_Traza.Length >= 1)
                {
                    // Only a 500 status leads to a write; for any other status the buffer and
                    // status stay unchanged. The write always uses the .log extension, an empty
                    // sDir and message timestamps, then clears the buffer and resets the status to
                    // OK.
                    switch (this.StatusCode)
                    {
                        case HttpStatusCode.InternalServerError:
                            THelperLog.LogWrite(sNombreArc, _Traza, bIsAddFechaHoraAlNombreDelArchivo, true, "", ".log");
                            _Traza = "";
                            this.OK();
                            break;
                    }
                }
            }
            catch { }
        }

        public string Leer_Traza()
        {
            // Returns the accumulated trace without clearing it.
            return _Traza;
        }
        #endregion

        #region Logic Private Methods
        /// <summary>
        /// An explicit sMensajeDev wins. When it is null or empty per
        /// THelperValidate.TIsNullOrEmpty, MensajeDev takes the text that
        /// TEnumExtensions.TStringValueAttributeToString returns for the new TypeErr. Example: OK()
        /// passes Err_No and no message, so MensajeDev becomes the Err_No text.
        /// </summary>
        private void TipoError(TTypeError wErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            TypeErr = wErrType;
            if (THelperValidate.TIsNullOrEmpty(sMensajeDev))
            {
                MensajeDev = TEnumExtensions.TStringValueAttributeToString(TypeErr);
            }
            else
            {
                MensajeDev = sMensajeDev;
            }
        }
        #endregion

        #region InfoEstatus
        /// <summary>
        /// Transfiere las propiedades TInfoEstatus_DTO.<see cref="InfoEstatus(TInfoEstatus_DTO)"/> recibido en formato json
        /// </summary>
        /// <param name="sJson"></param>
        public virtual void InfoEstatus(string sJson)
        {
            // Same copy as the JSON constructor, but onto an existing instance. Unlike the other
            // InfoEstatus overloads it does not log, and a null parse leaves every field
            // unchanged.
            TInfoEstatus_DTO ObjInfo = THelperJson.TDeserializeObjectOrDefault<TInfoEstatus_DTO>(sJson);
            if (!THelperValidate.TIsNull(ObjInfo))
            {
                this.Error = ObjInfo.Error;
                this.Mensaje = ObjInfo.Mensaje;
                this.StatusCode = ObjInfo.StatusCode;
                this.TypeErr = ObjInfo.TypeErr;
                this.MensajeDev = ObjInfo.MensajeDev;
            }
        }

        public virtual void InfoEstatus(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Sets the status like the matching constructor, then logs when the code is neither
            // 200 nor 201, which is the same condition under which IsOK is false.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(oErrType, sMensajeDev);

            if (this.StatusCode != HttpStatusCode.OK)
            {
                if (this.StatusCode != HttpStatusCode.Created)
                {
                    // The logged text is the sMensajeDev argument as passed, not the MensajeDev
                    // property that TipoError may have filled from the error type, so an empty
                    // argument logs an empty string under the Dispatcher_Controller tag.
                    GenerateLogs.ExportLogSql(sMensajeDev, "Dispatcher_Controller");
                }
            }
        }

        public virtual void InfoEstatus(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Same behaviour as the (int, string) overload with the first two parameters swapped.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(oErrType, sMensajeDev);

            if (this.StatusCode != HttpStatusCode.OK)
            {
                if (this.StatusCode != HttpStatusCode.Created)
                {
                    GenerateLogs.ExportLogSql(sMensajeDev, "Dispatcher_Controller");
                }
            }
        }

        /// <summary>
        /// Transfiere las propiedades TInfoEstatus_DTO.<see cref="InfoEstatus(TInfoEstatus_DTO)"/>
        /// </summary>
        /// <param name="objInfoEstatus"></param>
        public virtual void InfoEstatus(TInfoEstatus_DTO objInfoEstatus)
        {
            // Copies the five status fields straight from the source, bypassing TipoError, so
            // MensajeDev is copied even when empty. There is no null check, so a null
            // objInfoEstatus throws here. IsOK and FechaHora are recomputed by the setters, not
            // copied.
            this.Error = objInfoEstatus.Error;
            this.Mensaje = objInfoEstatus.Mensaje;
            this.StatusCode = objInfoEstatus.StatusCode;
            this.TypeErr = objInfoEstatus.TypeErr;
            this.MensajeDev = objInfoEstatus.MensajeDev;

            if (this.StatusCode != HttpStatusCode.OK)
            {
                if (this.StatusCode != HttpStatusCode.Created)
                {
                    // For a failing source the whole source object is logged as JSON, not just its
                    // developer message.
                    GenerateLogs.ExportLogSql(THelperJson.TSerializeObjectOrDefault(objInfoEstatus), "Dispatcher_Controller");
                }
            }
        }
        #endregion

        #region Codigos 200
        /// <summary>
        /// OK (200) Code: Error=0, Mensaje="", StatusCode=HttpStatusCode.OK, IsOK=true y ErrType=TTypeError.Err_No. 200. El IsOK será TRUE
        /// </summary>
        public virtual void OK()
        {
            // Resets to a 200 success with Error 0 and an empty Mensaje. TipoError with Err_No and
            // no message fills MensajeDev from the Err_No text, replacing any previous developer
            // message. The Imprimir_Traza methods call this after writing.
            this.Error = 0;
            this.Mensaje = "";
            this.StatusCode = System.Net.HttpStatusCode.OK;
            this.TipoError(TTypeError.Err_No);
        }

        public virtual void OK(int nError, string sMensaje)
        {
            // Like OK() but keeps the caller's error number and message; a non-zero nError still
            // yields IsOK true, because IsOK depends only on StatusCode.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = System.Net.HttpStatusCode.OK;
            this.TipoError(TTypeError.Err_No);
        }

        public virtual void OK(string sMensaje, int nError = 0)
        {
            // A call with a single string argument binds to OK(string) rather than to this
            // overload, since C# prefers the candidate that needs no omitted optional parameter;
            // both set the same state.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.OK;
            this.TipoError(TTypeError.Err_No);
        }

        /// <summary>
        /// OK (200) Code: Error=0, Mensaje="", StatusCode=HttpStatusCode.OK, IsOK=true y ErrType=TTypeError.Err_No. 200. El IsOK será TRUE
        /// </summary>
        /// <param name="sMensaje"></param>
        public virtual void OK(string sMensaje)
        {
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = System.Net.HttpStatusCode.OK;
            this.TipoError(TTypeError.Err_No);
        }
        #endregion

        #region Codigos 404
        /// <summary>
        /// NotFound(404) Code. StatusCode = HttpStatusCode.NotFound, IsOK = false. Use nError > 0 y mensaje adecuado
        /// </summary>
        /// <param name="sMensaje"></param>
        public virtual void NotFound(int nError, string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Sets 404, so IsOK becomes false. Unlike InternalServerError, none of the NotFound
            // overloads log through GenerateLogs.ExportLogSql.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
            this.TipoError(oErrType, sMensajeDev);
        }

        public virtual void NotFound(string sMensaje, int nError, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
            this.TipoError(oErrType, sMensajeDev);
        }

        /// <summary>
        /// NotFound(404) Code. StatusCode = HttpStatusCode.NotFound, IsOK = false. Error = 0 el que determinara donde fallo el codigo.
        /// </summary>
        /// <param name="sMensaje"></param>
        public virtual void NotFound(string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Error is forced to 0 here; an overload that takes nError is needed to record a
            // specific number.
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.NotFound;
            this.TipoError(oErrType, sMensajeDev);
        }
        #endregion

        #region Codigos 403
        #endregion

        #region Codigos 401
        #endregion

        #region Codigos 400
        public virtual void InternalServerError(int nError, string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Sets 500 and always logs. The logged text is the raw sMensajeDev argument, even when
            // TipoError has filled MensajeDev from the error type.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
            this.TipoError(oErrType, sMensajeDev);

            GarnoVio.PerSimplitPos.Util.GenerateLogs.ExportLogSql(sMensajeDev, "Dispatcher_Controller");
        }

        public virtual void InternalServerError(string sMensaje, int nError, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
            this.TipoError(oErrType, sMensajeDev);

            GarnoVio.PerSimplitPos.Util.GenerateLogs.ExportLogSql(sMensajeDev, "Dispatcher_Controller");
        }

        public virtual void InternalServerError(string sMensaje, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            // Error is 0, and the log line joins both texts as sMensajeDev, ' -> ', sMensaje.
            // Example: an empty sMensajeDev with sMensaje 'Sin conexión' logs ' -> Sin conexión'.
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.InternalServerError;
            this.TipoError(oErrType, sMensajeDev);

            GarnoVio.PerSimplitPos.Util.GenerateLogs.ExportLogSql((sMensajeDev + " -> " + sMensaje), "Dispatcher_Controller");
        }

        public virtual void InternalServerError(Exception ex, int nError = 1, string sMensajeDev = "")
        {
            // The user message is the exception's Message, and TypeErr is always Err_SqlClient,
            // whatever the exception type. Without sMensajeDev, MensajeDev holds the Err_SqlClient
            // text from TipoError, while the log receives the full MessageException detail.
            this.Error = nError;
            this.Mensaje = ex.Message;
            this.StatusCode = HttpStatusCode.InternalServerError;
            this.TipoError(TTypeError.Err_SqlClient, sMensajeDev);

            GarnoVio.PerSimplitPos.Util.GenerateLogs.ExportLogSql(THelperValidate.TIsNullOrEmpty(sMensajeDev) ? this.MessageException(ex) : sMensajeDev, "Dispatcher_Controller");
        }

        public virtual void InternalServerError(string sMensaje, Exception ex, int nError = 1)
        {
            // Builds the same four-line detail as MessageException, then stores it in MensajeDev
            // and logs it. The text always begins with its label, so it is never empty and
            // TipoError keeps it instead of substituting the enum text. Mensaje comes from
            // ex.Message.
            string _Error = "Source  : " + ex.Message;
            _Error += "\r\nStrace  : " + ex.StackTrace;
            _Error += "\r\nHresult : " + ex.HResult.ToString();
            _Error += "\r\nInnerE  : " + ex.InnerException?.ToString();

            this.Error = nError;
            this.Mensaje = ex.Message;
            this.StatusCode = HttpStatusCode.InternalServerError;
            this.TipoError(TTypeError.Err_SqlClient, _Error);
            GarnoVio.PerSimplitPos.Util.GenerateLogs.ExportLogSql(_Error, "Dispatcher_Controller");
        }

        //-- Errores
        public virtual void ErrorObjEmpty(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            // TypeErr is always Err_NotFound and the status defaults to 404, but any code may be
            // passed and IsOK follows it, so passing OK or Created yields IsOK true. No log is
            // written.
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(TTypeError.Err_NotFound);
        }

        public virtual void ErrorObjEmpty(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            this.Error = nError;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(TTypeError.Err_NotFound);
        }

        public virtual void ErrorObjEmpty(string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound)
        {
            // Same as the other ErrorObjEmpty overloads, with Error fixed at 0.
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = oStatusCode;
            this.TipoError(TTypeError.Err_NotFound);
        }
        #endregion

        #region Codigos 201
        public virtual void Created(string sMensaje)
        {
            // Sets 201, which the StatusCode setter treats as success, so IsOK is true; the
            // InfoEstatus overloads that log also skip logging for this code.
            this.Error = 0;
            this.Mensaje = sMensaje;
            this.StatusCode = HttpStatusCode.Created;
            this.TipoError(TTypeError.Err_No);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Dispose(bool) only sets the disposed flag, and GC.SuppressFinalize keeps the
            // finalizer from running for this instance afterwards.
            Dispose(true);

            // Eliminar de la cola de finalización
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Dispose puede invocar niveles de clases de la clase derivada
        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }
            // Indicar que ya se ha eliminado
            disposed = true;
        }

        ~TInfoEstatus_DTO()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
