/*
 * Response envelope for HTTP-style results: it holds a status code, an IsOK flag derived from that
 * code, and an untyped Data payload that is often an anonymous object. Callers pick a
 * status-specific method (OK, Created, NotFound, InternalServerError, each with English or Spanish
 * message variants) that sets StatusCode first and then replaces Data. The English
 * InternalServerError methods also write a log entry. Output is JSON through THelperJson or
 * encrypted and compressed text through THelper_Encrypt_Compress. Reading goes back through
 * GetAnonymous, which rebuilds a typed or anonymous shape from JSON or from the current Data.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.Package.DTO {
    [DataContract]
    public partial class TInfo_Anonymous_DTO {
        private HttpStatusCode nStatusCode;
        /// <summary>
        /// Written only through the private IsOK setter, which runs from the StatusCode setter, so
        /// it always follows the last status assigned.
        /// </summary>
        private bool bIsOK;
        private object objData;
        private bool bDisposed;

        /// <summary>
        /// A new instance starts as a success: OK() sets status 200, which makes IsOK true, and
        /// Data stays null.
        /// </summary>
        public TInfo_Anonymous_DTO() {
            nStatusCode = (HttpStatusCode)0; bIsOK = false; OK();
        }

        /// <summary>
        /// status code and objeto
        /// </summary>
        public TInfo_Anonymous_DTO(HttpStatusCode oStatusCode, object obj) {
            // The fields are reset before the setter runs. The setter then recomputes IsOK from
            // the given code.
            nStatusCode = (HttpStatusCode)0; bIsOK = false;
            StatusCode = oStatusCode; Data = obj;
        }
        public TInfo_Anonymous_DTO(object obj, HttpStatusCode oStatusCode) {
            nStatusCode = (HttpStatusCode)0; bIsOK = false;
            StatusCode = oStatusCode; Data = obj;
        }
        public TInfo_Anonymous_DTO(int nStatusCode, object obj) {
            this.nStatusCode = (HttpStatusCode)0; bIsOK = false;
            StatusCode = (HttpStatusCode)nStatusCode; Data = obj;
        }
        /// <summary>
        /// Goes through the virtual Response method rather than the setters, so an override of
        /// Response also shapes how this constructor fills the object.
        /// </summary>
        public TInfo_Anonymous_DTO(object obj, int nStatusCode) {
            this.nStatusCode = (HttpStatusCode)0; bIsOK = false; Response(nStatusCode, obj);
        }

        [DataMember(IsRequired = false)] public virtual HttpStatusCode StatusCode {
            get { return nStatusCode; } 
            // IsOK is true for exactly 200. For example, 201 from Created() or 204 leaves IsOK
            // false even though both are success codes.
            set { nStatusCode = value; IsOK = (int)value == 200; }
        }
        [DataMember(IsRequired = false)] public virtual bool IsOK {
            get { return bIsOK; } 
            private set { bIsOK = value; }
        }
        [DataMember(IsRequired = false)] public virtual object Data {
            get { return objData; } 
            set { objData = value; }
        }
        public virtual object GetData { get { return Data; } }
        /// <summary>
        /// Serializes only the payload. ToString serializes the whole envelope with StatusCode,
        /// IsOK and Data.
        /// </summary>
        public virtual string GetDataJson { get { return THelperJson.TSerializeObjectOrDefault(Data); } }

        public virtual T GetAnonymous<T>(string sJson, T objAnonymus) {
            // The anonymous instance acts as a template that gives the target shape for the JSON.
            return THelperJson.TDeserializeObjectAnonymousOrDefault<T>(sJson, objAnonymous: objAnonymus);
        }
        public virtual T GetAnonymous<T>(T objAnonymus, bool bIsUnicoReg = false) {
            // Reads the current Data rather than a JSON string. bIsUnicoReg is forwarded to the
            // helper unchanged.
            return THelperJson.TDeserializeObjectAnonymousOrDefault<T>(oObj: Data, objAnonymous: objAnonymus, bIsUnicoReg: bIsUnicoReg);
        }

        public virtual TInfo_Notif_EN_DTO Get_Notif_EN(string sJson) {
            return THelperJson.TDeserializeObjectOrDefault<TInfo_Notif_EN_DTO>(sJson);
        }
        public virtual TInfo_Notif_ES_DTO Get_Notif_ES(string sJson) {
            return THelperJson.TDeserializeObjectOrDefault<TInfo_Notif_ES_DTO>(sJson);
        }

        public override string ToString() { return THelperJson.TSerializeObjectOrDefault(this); }
        public virtual string ThisSerializeObjectOrDefault() { return THelperJson.TSerializeObjectOrDefault(this); }

        /// <summary>
        /// Each transform passes the whole envelope, status included, to the helper of the matching
        /// name.
        /// </summary>
        public virtual string ThisEncrypt_Object() { return THelper_Encrypt_Compress.TEncrypt_Object(this); }
        public string ThisCompress_Object() { return THelper_Encrypt_Compress.TCompress_Object(this); }
        public virtual string ThisEncrypt_Compress_Object() { return THelper_Encrypt_Compress.TEncrypt_Compress_Object(this); }
        public virtual string ThisCompress_Encrypt_Object() { return THelper_Encrypt_Compress.TCompress_Encrypt_Object(this); }

        public virtual void Response(HttpStatusCode oStatusCode, object obj) { StatusCode = oStatusCode; Data = obj; }
        public virtual void Response(object obj, HttpStatusCode oStatusCode) { Response(oStatusCode, obj); }
        /// <summary>
        /// Any int is cast without a range check. For example, 299 is stored as is and gives IsOK
        /// false.
        /// </summary>
        public virtual void Response(int nStatusCode, object obj) { StatusCode = (HttpStatusCode)nStatusCode; Data = obj; }
        public virtual void Response(object obj, int nStatusCode) { Response(nStatusCode, obj); }

#pragma warning disable IDE1006 // Estilos de nombres

        #region Notificaciones en ENGLISH

        #region objeto
        /// <summary>
        /// Each notification setter replaces Data with a new anonymous object, so any earlier
        /// payload is dropped. The English shape uses the keys Error and Message.
        /// </summary>
        public virtual void Set_Notif_EN(int nError, string sMessage) { Data = new { Error = nError, Message = sMessage }; }
        public virtual void Set_Notif_EN(string sMessage, int nError) { Set_Notif_EN(nError, sMessage); }
        public virtual void Set_Notif_EN(string sMessage) { Data = new { Message = sMessage }; }
        public virtual void Set_Notif_EN_DN(string sMessage, string path) { Data = new { Message = sMessage, Path = path }; }
        /// <summary>
        /// Copies the Spanish-named Mensaje field of the status DTO into the English Message key.
        /// </summary>
        public virtual void Set_Notif_Error_Message(TInfoEstatus_DTO oInfo) { Set_Notif_EN(oInfo.Error, oInfo.Mensaje); }
        public virtual void Set_Notif_Message(TInfoEstatus_DTO oInfo) { Set_Notif_EN(oInfo.Mensaje); }
        #endregion
        #region objeto con acción status
        public virtual void Set_Notif_Error_Message(HttpStatusCode oStatusCode, int nError, string sMessage) { StatusCode = oStatusCode; Set_Notif_EN(nError, sMessage); }
        public virtual void Set_Notif_Message(HttpStatusCode oStatusCode, string sMessage) { StatusCode = oStatusCode; Set_Notif_EN(sMessage); }
        #endregion

        #region retornar estatus
        /// <summary>
        /// These status methods set StatusCode before Data, so IsOK is already updated when the
        /// payload changes.
        /// </summary>
        public virtual void OK() { StatusCode = HttpStatusCode.OK; } // 200
        public virtual void OK_EN(string sMessage) { StatusCode = HttpStatusCode.OK; Set_Notif_EN(sMessage); } // 200
        public virtual void OK_EN(string sMessage, string path) { StatusCode = HttpStatusCode.OK; Set_Notif_EN_DN(sMessage, path); } // 200
        public virtual void OK<T>(T objAnonymus) { StatusCode = HttpStatusCode.OK; Set<T>(objAnonymus); } // 200
        public virtual void OK<T>(Func<T> objAnonymus) { StatusCode = HttpStatusCode.OK; Set<T>(objAnonymus); } // 200

        /// <summary>
        /// Created keeps IsOK false because only 200 counts as OK.
        /// </summary>
        public virtual void Created() { StatusCode = HttpStatusCode.Created; } // 201
        public virtual void Created_EN(string sMessage) { StatusCode = HttpStatusCode.Created; Set_Notif_EN(sMessage); } // 201
        public virtual void Created_EN(int nError, string sMessage) { StatusCode = HttpStatusCode.Created; Set_Notif_EN(nError, sMessage); } // 201
        public virtual void Created<T>(T objAnonymus) { StatusCode = HttpStatusCode.Created; Set<T>(objAnonymus); } // 201
        public virtual void Created<T>(Func<T> objAnonymus) { StatusCode = HttpStatusCode.Created; Set<T>(objAnonymus); } // 201

        public virtual void NotFound() { StatusCode = HttpStatusCode.NotFound; } // 404
        public virtual void NotFound_EN(string sMessage = "") { StatusCode = HttpStatusCode.NotFound; Set_Notif_EN(sMessage); } // 404
        public virtual void NotFound_EN(int nError, string sMessage) { StatusCode = HttpStatusCode.NotFound; Set_Notif_EN(nError, sMessage); } // 404
        public virtual void NotFound<T>(T objAnonymus) { StatusCode = HttpStatusCode.NotFound; Set<T>(objAnonymus); } // 404
        public virtual void NotFound<T>(Func<T> objAnonymus) { StatusCode = HttpStatusCode.NotFound; Set<T>(objAnonymus); } // 404

        public virtual void InternalServerError() { StatusCode = HttpStatusCode.InternalServerError; } // 500
        /// <summary>
        /// Besides filling Data, this method logs the message through GenerateLogs with the class
        /// name as its source. The Spanish InternalServerError_ES variants do not log.
        /// </summary>
        public virtual void InternalServerError_EN(string sMessage) { StatusCode = HttpStatusCode.InternalServerError; Set_Notif_EN(sMessage);
            GenerateLogs.ExportLogSql(sMessage, "TInfo_Anonymous_DTO");
        } // 500
        public virtual void InternalServerError_EN(int nError, string sMessage) { StatusCode = HttpStatusCode.InternalServerError; Set_Notif_EN(nError, sMessage);
            GenerateLogs.ExportLogSql(sMessage, "TInfo_Anonymous_DTO");
        } // 500
        /// <summary>
        /// Logs the payload object itself rather than a message string.
        /// </summary>
        public virtual void InternalServerError<T>(T objAnonymus) { StatusCode = HttpStatusCode.InternalServerError; Set<T>(objAnonymus);
            GenerateLogs.ExportLogSql(objAnonymus, "TInfo_Anonymous_DTO");
        } // 500
        public virtual void InternalServerError<T>(Func<T> objAnonymus) { StatusCode = HttpStatusCode.InternalServerError; Set<T>(objAnonymus);
            GenerateLogs.ExportLogSql(objAnonymus, "TInfo_Anonymous_DTO");
        } // 500
        #endregion

        #endregion

        #region Notificaciones en ESPAÑOL

        #region objeto
        /// <summary>
        /// The Spanish shape uses the keys Error and Mensaje, so clients reading Message from the
        /// English variant will not find it here.
        /// </summary>
        public virtual void Set_Notif_ES(int nError, string sMensaje) { Data = new { Error = nError, Mensaje = sMensaje }; }
        public virtual void Set_Notif_ES(string sMensaje, int nError) { Set_Notif_ES(nError, sMensaje); }
        public virtual void Set_Notif_ES(string sMensaje) {
            Data = new { Mensaje = sMensaje };
        }
        /// <summary>
        /// Takes both Error and Mensaje from the status DTO and stores them in the Spanish shape.
        /// </summary>
        public virtual void Set_Notif_Error_Mensaje(TInfoEstatus_DTO oInfo) { Set_Notif_ES(oInfo.Error, oInfo.Mensaje); }
        public virtual void Set_Notif_Mensaje(TInfoEstatus_DTO oInfo) { Set_Notif_ES(oInfo.Mensaje); }
        #endregion
        #region objeto con acción status
        public virtual void Set_Notif_Error_Mensaje(HttpStatusCode oStatusCode, int nError, string sMensaje) { StatusCode = oStatusCode; Set_Notif_ES(nError, sMensaje); }
        public virtual void Set_Notif_Mensaje(HttpStatusCode oStatusCode, string sMensaje) { StatusCode = oStatusCode; Set_Notif_ES(sMensaje); }
        #endregion

        #region retornar estatus
        /// <summary>
        /// Defaults to an empty message, so Data still becomes an object with a Mensaje key.
        /// </summary>
        public virtual void OK_ES(string sMensaje = "") { StatusCode = HttpStatusCode.OK; Set_Notif_ES(sMensaje); } // 200
        public virtual void Created_ES(string sMensaje = "") { StatusCode = HttpStatusCode.Created; Set_Notif_ES(sMensaje); } // 201
        public virtual void Created_ES(int nError, string sMensaje) { StatusCode = HttpStatusCode.Created; Set_Notif_ES(nError, sMensaje); } // 201

        public virtual void NotFound_ES(string sMensaje = "") { StatusCode = HttpStatusCode.NotFound; Set_Notif_ES(sMensaje); } // 404
        public virtual void NotFound_ES(int nError, string sMensaje) { StatusCode = HttpStatusCode.NotFound; Set_Notif_ES(nError, sMensaje); } // 404
        public virtual void InternalServerError_ES(string sMensaje = "") { StatusCode = HttpStatusCode.InternalServerError; Set_Notif_ES(sMensaje); } // 500
        public virtual void InternalServerError_ES(int nError, string sMensaje) { StatusCode = HttpStatusCode.InternalServerError; Set_Notif_ES(nError, sMensaje); } // 500
        #endregion

        #endregion

#pragma warning restore IDE1006 // Estilos de nombres

        #region setstatatus
        public virtual void Set<T>(T objAnonymus) { Data = objAnonymus; }
        /// <summary>
        /// Runs the factory at once and stores its result, not the delegate, in Data.
        /// </summary>
        public virtual void Set<T>(Func<T> objAnonymus) { Data = objAnonymus(); }
        public virtual void SetAnonymous<T>(string sJson, T objAnonymus) { Data = THelperJson.TDeserializeObjectAnonymousOrDefault<T>(sJson: sJson, objAnonymous: objAnonymus); }
        /// <summary>
        /// Uses the current Data as the template shape, so Data must already hold an instance of
        /// the expected shape before this call.
        /// </summary>
        public virtual void SetAnonymous(string sJson) { Data = THelperJson.TDeserializeObjectAnonymousOrDefault<object>(sJson: sJson, objAnonymous: Data); }
        /// <summary>
        /// The same object serves as both the source and the template.
        /// </summary>
        public virtual void SetAnonymous<T>(T objAnonymus, bool bIsUnicoReg = false) { Data = THelperJson.TDeserializeObjectAnonymousOrDefault<T>(oObj: objAnonymus, objAnonymous: objAnonymus, bIsUnicoReg: bIsUnicoReg); }
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose only sets the bDisposed flag and suppresses finalization.
        /// </summary>
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        private void Dispose(bool bDisposing) { bDisposed = true; }
        ~TInfo_Anonymous_DTO() { Dispose(false); GC.SuppressFinalize(this); }
        #endregion
    }
}
