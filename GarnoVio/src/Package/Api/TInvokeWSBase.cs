using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using GarnoVio;
using GarnoVio.Package;
using GarnoVio.Package.DTO;

namespace GarnoVio.Package.Api
{
    public abstract class TInvokeWSBase : TInfoEstatus_DTO, IDisposable
    {

        /// <summary>
        /// TipoContent de la API del servidor HTTP destino
        /// </summary>
        private GarnoVioContentType _ContentType;
        /// <summary>
        /// Time Out del socket
        /// </summary>
        private int _TimeOut;
        /// <summary>
        /// Tipo de autorizacion
        /// </summary>
        private TypeAuthorizationWS _TypeAuthorizationWS;
        /// <summary>
        /// Determina si el request es encryptado
        /// </summary>
        private TypeRequestDataWS _TypeRequestDataWS;
        /// <summary>
        /// Determina si el response es decryptado
        /// </summary>
        private TypeResponseDataWS _TypeResponseDataWS;

        /// <summary>
        /// Acepta https no verificados
        /// </summary>
        private bool _ServerCertificateCustomValidation;


        private bool _disposedValue;

        /// <summary>
        /// Constructor base
        /// </summary>
        protected TInvokeWSBase()
        {
        }

        /// <summary>
        /// Envia el request por el método Post
        /// </summary>
        public abstract void Post();
        /// <summary>
        /// Envia el request por el método Put
        /// </summary>
        public abstract void Put();
        /// <summary>
        /// Envia el request por el método Get
        /// </summary>
        public abstract void Get();

        /// <summary>
        /// Valida que la Url y, si es Post, el request no esten vacios
        /// </summary>
        /// <param name="bIsPost">false= no es necesario validar el request</param>
        protected void Validate(bool bIsPost = true)
        {
            // This clears any earlier error so that validation reflects only this call.
            OK();
            // Only zero is replaced, with 60000 ms (60 s). A negative TimeOut is kept as set.
            if (TimeOut == 0)
            {
                TimeOut = 60000;
            }

            // Each branch returns on the first empty field, so only one error is recorded. For
            // example, with both Url and StrRequest empty, only "Url" is reported.
            if (bIsPost)
            {
                if (THelperValidate.TIsNullOrEmpty(Url))
                {
                    ErrorObjEmpty("Url", HttpStatusCode.BadRequest);
                    return;
                }
                if (THelperValidate.TIsNullOrEmpty(StrRequest))
                {
                    ErrorObjEmpty("StrRequest", HttpStatusCode.BadRequest);
                    return;
                }
            }
            else
            {
                if (THelperValidate.TIsNullOrEmpty(Url))
                {
                    ErrorObjEmpty("Url", HttpStatusCode.BadRequest);
                    return;
                }
            }
        }
        /// <summary>
        /// Determina si la cadena de Request es Encriptado, Compresao EncriptadoComprimido o ComprimidoEncriptado
        /// </summary>
        protected void ValidateTypeRequestDataWS()
        {
            // This resets the status first, so an error left by an earlier call does not stop this
            // transform.
            OK();
            // StrRequestOriginal is captured before the transform and is overwritten on every
            // call. Calling this twice without resetting StrRequest transforms an already
            // transformed string, and StrRequestOriginal then holds the once-transformed text.
            StrRequestOriginal = StrRequest;
            // With None, StrRequest is left exactly as the caller set it.
            if (this.TypeRequestDataWS == TypeRequestDataWS.None)
            {
                return;
            }

            switch (TypeRequestDataWS)
            {
                case TypeRequestDataWS.None:
                    {
                        break;
                    }
                case TypeRequestDataWS.Encrypt:
                    {
                        StrRequest = THelper_Encrypt_Compress.TEncrypt(StrRequest);
                        break;
                    }
                case TypeRequestDataWS.Compress:
                    {
                        StrRequest = THelper_Encrypt_Compress.TCompress(StrRequest);
                        break;
                    }
                case TypeRequestDataWS.EncryptCompress:
                    {
                        StrRequest = THelper_Encrypt_Compress.TEncrypt_Compress(StrRequest);
                        break;
                    }
                case TypeRequestDataWS.CompressEncrypt:
                    {
                        StrRequest = THelper_Encrypt_Compress.TCompress_Encrypt(StrRequest);
                        break;
                    }
                case TypeRequestDataWS.Base64:
                    {
                        StrRequest = THelperBase64.TBase64EncodeOrDefault(StrRequest);
                        break;
                    }
                // An enum value not listed here leaves StrRequest untransformed, the same as None.
                default:
                    {
                        break;
                    }
            }
        }



        /// <summary>
        /// TipoContent de la API del servidor HTTP destino
        /// </summary>
        public GarnoVioContentType ContentType
        {
            set
            {
                _ContentType = value;
            }
            get
            {
                return _ContentType;
            }
        }

        private string _Url = "";
        /// <summary>
        /// Url de la API del servidor HTTP destino
        /// </summary>
        public string Url
        {
            set
            {
                _Url = value;
            }
            get
            {
                return _Url;
            }
        }



        /// <summary>
        /// Time Out del socket
        /// </summary>
        public int TimeOut
        {
            set
            {
                _TimeOut = value;
            }
            get
            {
                return _TimeOut;
            }
        }

        /// <summary>
        /// Tipo de autorizacion
        /// </summary>
        public TypeAuthorizationWS TypeAuthorizationWS
        {
            set
            {
                _TypeAuthorizationWS = value;
            }
            get
            {
                return _TypeAuthorizationWS;
            }
        }


        private string _AuthorizationWS = "";
        /// <summary>
        /// Cadena de autorizacion retornada por la API del servidor HTTP destino
        /// </summary>
        public string AuthorizationWS
        {
            set
            {
                _AuthorizationWS = value;
            }
            get
            {
                return _AuthorizationWS;
            }
        }



        private string _StrRequest = "";
        /// <summary>
        /// Cadena de envio de datos o parametros por la API del servidor HTTP destino
        /// </summary>
        public string StrRequest
        {
            set
            {
                _StrRequest = value;
            }
            get
            {
                return _StrRequest;
            }
        }
        /// <summary>
        /// Determina si el request es encryptado
        /// </summary>
        public TypeRequestDataWS TypeRequestDataWS
        {
            set
            {
                _TypeRequestDataWS = value;
            }
            get
            {
                return _TypeRequestDataWS;
            }
        }
        /// <summary>
        /// Determina si el response es decryptado
        /// </summary>
        public TypeResponseDataWS TypeResponseDataWS
        {
            set
            {
                _TypeResponseDataWS = value;
            }
            get
            {
                return _TypeResponseDataWS;
            }
        }

        private string _StrRequestOriginal = "";
        /// <summary>
        /// Origen del StrRequest(no encryptado ni comprimido)
        /// </summary>
        public string StrRequestOriginal
        {
            // StrRequestOriginal can be set only by ValidateTypeRequestDataWS, so it always
            // reflects the last transform run.
            private set
            {
                _StrRequestOriginal = value;
            }
            get
            {
                return _StrRequestOriginal;
            }
        }


        private string _StrResponse = "";
        /// <summary>
        /// Cadena de respuesta retornada por la API del servidor HTTP destino
        /// </summary>
        public string StrResponse
        {
            set
            {
                _StrResponse = value;
            }
            get
            {
                return _StrResponse;
            }
        }

        /// <summary>
        /// HttpCode starts as NotFound, so a derived Post/Put/Get that never sets it sends the
        /// generic methods to the Info branch.
        /// </summary>
        private HttpStatusCode _HttpCode = HttpStatusCode.NotFound;
        /// <summary>
        /// Codigo del HTTP retornado por el servidor 
        /// </summary>
        public HttpStatusCode HttpCode
        {
            set
            {
                _HttpCode = value;
            }
            get
            {
                return _HttpCode;
            }
        }

        /// <summary>
        /// Acepta https no verificados
        /// </summary>
        public bool ServerCertificateCustomValidation
        {
            set
            {
                _ServerCertificateCustomValidation = value;
            }
            get
            {
                return _ServerCertificateCustomValidation;
            }
        }

        /// <summary>
        /// Post asincrono
        /// </summary>
        /// <returns></returns>
        public Task PostAsync()
        {
            // The Task is created and then started on the default scheduler, so the call runs on a
            // thread-pool thread. All Async methods share this instance's StrRequest, StrResponse,
            // HttpCode and status, so run one call at a time per instance.
            Task oTarea = new Task(delegate
            {
                Post();
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Put asincrono
        /// </summary>
        /// <returns></returns>
        public Task PutAsync()
        {
            Task oTarea = new Task(delegate
            {
                Put();
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Get Asincrono
        /// </summary>
        /// <returns></returns>
        public Task GetAsync()
        {
            Task oTarea = new Task(delegate
            {
                Get();
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método que permite Descargar un archivo desde una url
        /// </summary>
        /// <param name="sUrl">url del file a descargar</param>
        /// <param name="sPathFile">Path completo del archivo de destino</param>
        public virtual void DownloadFile(string sUrl, string sPathFile)
        {
            // This clears the earlier status, so after the call IsOK reflects only this download.
            OK();
            try
            {
               
                // A malformed sUrl makes the Uri constructor throw inside the try block. It is
                // reported as InternalServerError the same way as a network or file failure.
                using (System.Net.WebClient wc = new System.Net.WebClient())
                    wc.DownloadFile(new Uri(sUrl), sPathFile);
            }
            catch (Exception exc)
            {
                InternalServerError("DownloadFile", exc);
            }
        }
        /// <summary>
        /// Método que consulta y retorna la fecha y hora de un archivo que se encuentra en un ftp
        /// </summary>
        /// <param name="sUser">usuario</param>
        /// <param name="sPass">contraseña</param>
        /// <param name="sUrl">url ftp.../path/file</param>
        /// <returns></returns>
        public virtual DateTime GetInfoFileDateTime(string sUser, string sPass, string sUrl)
        {
            // 9999-12-31 is returned whenever the query fails. Check IsOK or compare against this
            // value before using the date.
            DateTime DateTime = new DateTime(9999, 12, 31);
            OK();
            try
            {
                var ftpRequest = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(new Uri(sUrl));
                ftpRequest.Credentials = new System.Net.NetworkCredential(sUser, sPass);
                // This is the FTP MDTM query. It reads only the modification time and transfers no
                // file content.
                ftpRequest.Method = System.Net.WebRequestMethods.Ftp.GetDateTimestamp;
                // Passive mode makes the client open the data connection.
                ftpRequest.UsePassive = true;
                
                DateTime = ((System.Net.FtpWebResponse)ftpRequest.GetResponse()).LastModified;
            }
            catch (Exception exc)
            {
                InternalServerError("GetInfoFileDateTime", exc);
            }
            return DateTime;
        }
        /// <summary>
        ///  Metodo interno para validar y recuperar el objeto response
        /// </summary>
        /// <typeparam name="T">Objeto de retorno</typeparam>
        /// <returns></returns>
        protected T ValidateObjectResponse<T>() where T : class
        {
            // With None, StrResponse is deserialized as received. Any other mode first decodes it
            // into a TJsonHelper_DTO's Json.
            if (this.TypeResponseDataWS != TypeResponseDataWS.None)
            {
                TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
                switch (TypeResponseDataWS)
                {
                    case TypeResponseDataWS.Encrypt:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDecrypting(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.Compress:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDeCompress(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.CompressEncrypt:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDeCompress_DeEncrypt(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.EncryptCompress:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDesEncrypt_DeCompress(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.Base64:
                        {
                            aJsonHelper.Json = THelperBase64.TBase64DecodeOrDefault(StrResponse);
                            break;
                        }
                    // An unlisted mode returns null without deserializing.
                    default:
                        {
                            return null;
                        }
                }
                // If the decoder flagged a failure, the result is null. Callers cannot tell this
                // apart from a reply that deserialized to nothing.
                if (aJsonHelper.IsOK)
                {
                    return THelperJson.TDeserializeObjectOrDefault<T>(aJsonHelper.Json);
                }
                else
                {
                    aJsonHelper.Dispose();
                    aJsonHelper = null;
                    return null;
                }
            }
            else
            {
                return THelperJson.TDeserializeObjectOrDefault<T>(StrResponse);
            }
        }
        /// <summary>
        ///  Metodo interno para validar y recuperar la lista de objetos response
        /// </summary>
        /// <typeparam name="T">Objeto de retorno</typeparam>
        protected List<T> ValidateListResponse<T>() where T : class
        {
            // This uses the same decode rules as ValidateObjectResponse, but yields a list. Null
            // means either an unlisted mode or a failed decode.
            if (this.TypeResponseDataWS != TypeResponseDataWS.None)
            {
                TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
                switch (TypeResponseDataWS)
                {
                    case TypeResponseDataWS.Encrypt:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDecrypting(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.Compress:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDeCompress(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.CompressEncrypt:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDeCompress_DeEncrypt(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.EncryptCompress:
                        {
                            aJsonHelper.Json = THelper_Encrypt_Compress.TDesEncrypt_DeCompress(StrResponse);
                            break;
                        }
                    case TypeResponseDataWS.Base64:
                        {
                            aJsonHelper.Json = THelperBase64.TBase64DecodeOrDefault(StrResponse);
                            break;
                        }
                    default:
                        {
                            return null;
                        }
                }
                if (aJsonHelper.IsOK)
                {
                    return THelperJson.TDeserializeListObjectOrDefault<T>(aJsonHelper.Json);
                }
                else
                {
                    aJsonHelper.Dispose();
                    aJsonHelper = null;
                    return null;
                }
            }
            return THelperJson.TDeserializeListObjectOrDefault<T>(StrResponse);
        }

        /// <summary>
        /// Metodo que invoca al método Get y retorna el objeto del tipo U
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Objeto de respuesta de la API</typeparam>
        /// <returns></returns>
        public TClassGeneric_DTO<T, U> Get<T, U>() where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            TClassGeneric_DTO<T, U> oReturn = new TClassGeneric_DTO<T, U>();
            Get();
            // When the request failed at the transport or validation level, the container is
            // returned with Data and Info left at their defaults.
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    // Only 200 is read as data. Every other status passes the raw StrResponse to
                    // Info.InfoEstatus, so an error body lands in Info and not in Data.
                    case HttpStatusCode.OK:
                        {
                            oReturn.Data = ValidateObjectResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }
            return oReturn;
        }

        /// <summary>
        /// Metodo que invoca al método Get y retorna el objeto del tipo U
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Lista de Objeto de respuesta de la API</typeparam>
        /// <returns></returns>
        public TListGeneric_DTO<T, U> GetList<T, U>() where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            TListGeneric_DTO<T, U> oReturn = new TListGeneric_DTO<T, U>();
            Get();
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    // Only 200 is read as a list. Other statuses send the raw reply to Info.
                    case HttpStatusCode.OK:
                        {
                            oReturn.Data = ValidateListResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }
            return oReturn;
        }
        /// <summary>
        /// Metodo que invoca al método Post y retorna el objeto del tipo U. La conversion a JsonHelper_DTO se 
        /// realiza automáticamente
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Objeto de respuesta de la API</typeparam>
        /// <param name="obj">Objeto que se enviará en el request al método Post por la API</param>
        /// <returns>U</returns>
        public TClassGeneric_DTO<T, U> Post<T, U>(object obj) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            // A null obj records a BadRequest error on this instance and returns null rather than
            // an empty container, so callers must null-check the result before reading Info or
            // Data.
            if (THelperValidate.TIsNull(obj))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            TClassGeneric_DTO<T, U> oReturn = new TClassGeneric_DTO<T, U>();
            // The payload is built in layers. The object is serialized to JSON, then transformed
            // by the configured TypeRequestDataWS, then placed in a TJsonHelper_DTO's Json field,
            // and that wrapper is serialized again. The receiving API therefore always gets a
            // wrapper whose Json field carries the transformed payload.
            StrRequest = THelperJson.TSerializeObjectOrDefault(obj);
          
            // This must run before the wrapping below. It stores the plain object JSON in
            // StrRequestOriginal and transforms only that inner JSON, not the wrapper.
            ValidateTypeRequestDataWS();
            TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
            aJsonHelper.Json = StrRequest;
            StrRequest = THelperJson.TSerializeObjectOrDefault(aJsonHelper);
            aJsonHelper.Dispose();
            aJsonHelper = null;

            // After this line TypeRequestDataWS stays Base64 on this instance. A later call on the
            // same instance transforms its payload as Base64, not with the mode the caller first
            // set, unless the caller sets it again.
            TypeRequestDataWS = TypeRequestDataWS.Base64;

            Post();
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    // Any 2xx code from 200 to 205 is treated as success. For 204 NoContent the
                    // reply is usually empty, so Data may be null or default.
                    case HttpStatusCode.OK:
                    case HttpStatusCode.Created:
                    case HttpStatusCode.Accepted:
                    case HttpStatusCode.NonAuthoritativeInformation:
                    case HttpStatusCode.NoContent:
                    case HttpStatusCode.ResetContent:
                        {
                            oReturn.Data = ValidateObjectResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }
            return oReturn;
        }
        /// <summary>
        /// Metodo que invoca al método Post y retorna el objeto del tipo U. El objeto oJsonHelper_DTO debe estar
        /// inicalizado en Json cómo el objeto a enviar
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Objeto de respuesta de la API</typeparam>
        /// <param name="oJsonHelper">Contenedor del Objeto que se enviará en el request al método Post por la API</param>
        /// <returns>U</returns>
        public TClassGeneric_DTO<T, U> Post<T, U>(TJsonHelper_DTO oJsonHelper) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            if (THelperValidate.TIsNull(oJsonHelper))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            TClassGeneric_DTO<T, U> oReturn = new TClassGeneric_DTO<T, U>();
            // The caller's wrapper is sent as given. Only the serialized wrapper is transformed,
            // never its inner Json.
            StrRequest = THelperJson.TSerializeObjectOrDefault(oJsonHelper);
            // This assignment must come before ValidateTypeRequestDataWS so the serialized wrapper
            // is Base64-encoded. Any mode set earlier by the caller is ignored for this call and
            // stays replaced afterwards.
            TypeRequestDataWS = TypeRequestDataWS.Base64;
            ValidateTypeRequestDataWS();
            Post();
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.Created:
                    case HttpStatusCode.Accepted:
                    case HttpStatusCode.NonAuthoritativeInformation:
                    case HttpStatusCode.NoContent:
                    case HttpStatusCode.ResetContent:
                        {
                            oReturn.Data = ValidateObjectResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }

            return oReturn;
        }
        /// <summary>
        /// Metodo que invoca al método Post y retorna el objeto del tipo U. La conversion a JsonHelper_DTO se 
        /// realiza de manera automática
        /// </summary>
        /// <param name="obj">Objeto que se enviará en el request al método Post por la API</param>
        /// <returns></returns>
        public TInfoEstatus_DTO Post(object obj)
        {
            if (THelperValidate.TIsNull(obj))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            // This follows the same layering as Post<T, U>(object). The reply is read straight
            // into a TInfoEstatus_DTO, with no check of HttpCode.
            StrRequest = THelperJson.TSerializeObjectOrDefault(obj);
            ValidateTypeRequestDataWS();
            TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
            aJsonHelper.Json = StrRequest;
            StrRequest = THelperJson.TSerializeObjectOrDefault(aJsonHelper);
            aJsonHelper.Dispose();
            aJsonHelper = null;

            // TypeRequestDataWS stays Base64 on this instance after this call.
            TypeRequestDataWS = TypeRequestDataWS.Base64;
            Post();
            if (base.IsOK)
            {
                return ValidateObjectResponse<TInfoEstatus_DTO>();
            }
            return null;
        }
        /// <summary>
        /// Metodo que invoca al método Put y retorna el objeto del tipo U.La conversion a JsonHelper_DTO se 
        /// realiza de manera automática
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Objeto de respuesta de la API</typeparam>
        /// <param name="obj">Objeto que se enviará en el request al método Put por la API</param>
        /// <returns></returns>
        public TClassGeneric_DTO<T, U> Put<T, U>(object obj) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            if (THelperValidate.TIsNull(obj))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            TClassGeneric_DTO<T, U> oReturn = new TClassGeneric_DTO<T, U>();
            StrRequest = THelperJson.TSerializeObjectOrDefault(obj);
            // This must run before the wrapping so that only the inner object JSON is transformed.
            // It also records that JSON in StrRequestOriginal.
            ValidateTypeRequestDataWS();
            TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
            aJsonHelper.Json = StrRequest;
            StrRequest = THelperJson.TSerializeObjectOrDefault(aJsonHelper);
            aJsonHelper.Dispose();
            aJsonHelper = null;

            // TypeRequestDataWS stays Base64 on this instance after this call.
            TypeRequestDataWS = TypeRequestDataWS.Base64;

            Put();
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    // Put accepts only 200 and 204 as success. 201 and 202 go to Info, unlike
                    // Post.
                    case HttpStatusCode.OK:
                    case HttpStatusCode.NoContent:
                        {
                            oReturn.Data = ValidateObjectResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }
            return oReturn;
        }
        /// <summary>
        ///  Metodo que invoca al método Put y retorna el objeto del tipo U
        ///  el request de ser de tipo JsonHelper_DTO por API Put
        /// </summary>
        /// <typeparam name="T">Tipo de Respuesta. Comúlmente se puede utilizar MsgEstatus_DTO</typeparam>
        /// <typeparam name="U">Objeto de respuesta de la API</typeparam>
        /// <param name="oJsonHelper">Objeto que se enviará en el request al método Put por la API</param>
        /// <returns></returns>
        public TClassGeneric_DTO<T, U> Put<T, U>(TJsonHelper_DTO oJsonHelper) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            if (THelperValidate.TIsNull(oJsonHelper))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            TClassGeneric_DTO<T, U> oReturn = new TClassGeneric_DTO<T, U>();
            // The caller's wrapper is serialized as given. Only the serialized wrapper is
            // transformed, never its inner Json.
            StrRequest = THelperJson.TSerializeObjectOrDefault(oJsonHelper);
            // This assignment must come before ValidateTypeRequestDataWS so the serialized wrapper
            // is Base64-encoded. Any mode set earlier by the caller stays replaced afterwards.
            TypeRequestDataWS = TypeRequestDataWS.Base64;
            ValidateTypeRequestDataWS();
            Put();
            if (base.IsOK)
            {
                switch (HttpCode)
                {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.NoContent:
                        {
                            oReturn.Data = ValidateObjectResponse<U>();
                            break;
                        }
                    default:
                        {
                            oReturn.Info.InfoEstatus(StrResponse);
                            break;
                        }
                }
            }
            return oReturn;
        }
        /// <summary>
        /// Metodo que invoca al método Put y retorna el objeto del tipo U.l request de ser de tipo JsonHelper_DTO por API Put
        /// </summary>
        /// <param name="obj">Objeto que se enviará en el request al método Put por la API</param>
        /// <returns></returns>
        public TInfoEstatus_DTO Put(object obj)
        {
            if (THelperValidate.TIsNull(obj))
            {
                ErrorObjEmpty("obj", HttpStatusCode.BadRequest);
                return null;
            }
            // This follows the same layering as Put<T, U>(object). The reply is read straight into
            // a TInfoEstatus_DTO, with no check of HttpCode.
            StrRequest = THelperJson.TSerializeObjectOrDefault(obj);
            ValidateTypeRequestDataWS();
            TJsonHelper_DTO aJsonHelper = new TJsonHelper_DTO();
            aJsonHelper.Json = StrRequest;
            StrRequest = THelperJson.TSerializeObjectOrDefault(aJsonHelper);
            aJsonHelper.Dispose();
            aJsonHelper = null;

            // TypeRequestDataWS stays Base64 on this instance after this call.
            TypeRequestDataWS = TypeRequestDataWS.Base64;
            Put();
            if (base.IsOK)
            {
                return ValidateObjectResponse<TInfoEstatus_DTO>();
            }
            return null;
        }
        /// <summary>
        /// Método Get Asincrono
        /// </summary>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<T, U>> GetAsync<T, U>() where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            // Get<T, U> runs on a thread-pool thread and writes to the shared fields of this
            // instance, like every other call.
            Task<TClassGeneric_DTO<T, U>> oTarea = new Task<TClassGeneric_DTO<T, U>>(delegate
            {
                return this.Get<T, U>();
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Get Asincrono
        /// </summary>
        /// <returns></returns>
        public Task<TListGeneric_DTO<T, U>> GetListAsync<T, U>() where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            Task<TListGeneric_DTO<T, U>> oTarea = new Task<TListGeneric_DTO<T, U>>(delegate
            {
                return this.GetList<T, U>();
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Post Asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<T, U>> PostAsync<T, U>(object obj) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            // obj is captured by the delegate. Changes to it before the task runs are serialized
            // as they are at that moment.
            Task<TClassGeneric_DTO<T, U>> oTarea = new Task<TClassGeneric_DTO<T, U>>(delegate
            {
                return this.Post<T, U>(obj);
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Post Asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="oJsonHelper"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<T, U>> PostAsync<T, U>(TJsonHelper_DTO oJsonHelper) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            Task<TClassGeneric_DTO<T, U>> oTarea = new Task<TClassGeneric_DTO<T, U>>(delegate
            {
                return this.Post<T, U>(oJsonHelper);
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Post Asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Task<TInfoEstatus_DTO> PostAsync(object obj)
        {
            Task<TInfoEstatus_DTO> oTarea = new Task<TInfoEstatus_DTO>(delegate
            {
                return this.Post(obj);
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Put Asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<T, U>> PutAsync<T, U>(object obj) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            Task<TClassGeneric_DTO<T, U>> oTarea = new Task<TClassGeneric_DTO<T, U>>(delegate
            {
                return this.Put<T, U>(obj);
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Put Asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="oJsonHelper"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<T, U>> PutAsync<T, U>(TJsonHelper_DTO oJsonHelper) where T : TInfoEstatus_DTO, new() where U : class, new()
        {
            Task<TClassGeneric_DTO<T, U>> oTarea = new Task<TClassGeneric_DTO<T, U>>(delegate
            {
                return this.Put<T, U>(oJsonHelper);
            });
            oTarea.Start();
            return oTarea;
        }
        /// <summary>
        /// Método Put Asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Task<TInfoEstatus_DTO> PutAsync(object obj)
        {
            Task<TInfoEstatus_DTO> oTarea = new Task<TInfoEstatus_DTO>(delegate
            {
                return this.Put(obj);
            });
            oTarea.Start();
            return oTarea;
        }

    
        // Protected implementation of Dispose pattern.

        /// <summary>
        /// Este códio es agregado por visual stuido para implementar corritamente el patron disposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Este código es agregado por visual stuido para implementar corritamente el patron disposable
        /// </summary>
        protected void Dispose(bool bIsDisposing)
        {
            // This only marks the instance as disposed. It releases nothing, and the finalizer
            // calls it too.
            this._disposedValue = true;
        }

        /// <summary>
        /// Este código es agregado por casos particulares para implementar corritamente el recolector de basura
        /// </summary>
        ~TInvokeWSBase()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }



    }
}
