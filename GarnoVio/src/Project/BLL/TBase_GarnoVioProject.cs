/*
 * Serves as the base for project business-logic objects. It turns a key into a connection string,
 * license, branch office and database name, then runs SQL and HTTP calls with them. Init fills
 * those properties and replaces the shared response object _oResp, and the SQL overloads below
 * then use BD as their connection. InvokeApi is the single HTTP path: Get, Post, Put, PostSync and
 * OpeHttpClientSync only choose the verb or serialize the body before calling it. Error
 * notifications copy the base class's StatusCode, Error and Mensaje into _oResp.
 */
using System;
using System.Data;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.Api;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Derives from the SQL execution DAL so that the new SQL overloads can pass the resolved
    /// connection string to the base ones.
    /// </summary>
    public abstract class TBase_GarnoVioProject : TBase_ExecScript_DAL
    {
        private string _sKey;

        /// <summary>
        /// Holds the connection string that Init stores through BD; derived classes can also read
        /// it directly.
        /// </summary>
        protected string _sBD;

        private string _sLicense;

        private string _sBOffice;

        private string _sDBName;

        /// <summary>
        /// Collects the notification of the current operation, and Init swaps in a fresh instance
        /// so a reused object starts each key with an empty answer.
        /// </summary>
        public TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();

        /// <summary>
        /// Only the two-argument constructor changes this default, and it does so after Init has
        /// run.
        /// </summary>
        internal string _sLang = "es-VE";

        /// <summary>Answer of a BLL whose work ended in an exception.</summary>
        protected string ExceptionErrorMessage_EN { get { return "An unexpected error occurred."; } }

        /// <summary>
        /// File flag of the sale API (setting GARNOVIO_FLAGFILEAPI, on unless "0"/"false"): sale
        /// deletions also remove the sale's merchant records and traces carry the date.
        /// </summary>
        protected bool getFlagFileApi()
        {
            string sValue = THelperApp.GetAppsetting("FlagFileApi").Trim();
            // After trimming, only "0" or "false" in any letter case turns the flag off; any other
            // text leaves it on.
            return !(sValue == "0" || sValue.Equals("false", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Non-fiscal documents print on their own (setting GARNOVIO_AUTOMATICPRINTNOFISCAL, off unless 1/true).</summary>
        protected bool getAutomaticPrintNoFiscal()
        {
            return THelperApp.CheckParameter("AutomaticPrintNoFiscal");
        }

        /// <summary>Language of the answers, as given to the constructor.</summary>
        protected string Lang { get { return _sLang; } }

        /// <summary>Name of the running application, sent back in the logs of failed requests.</summary>
        protected string IApp { get { return AppDomain.CurrentDomain.FriendlyName; } }

        /// <summary>
        /// Sets the culture but does not call Init, so BD, License, BOffice and DBName stay null
        /// until Init is called.
        /// </summary>
        public TBase_GarnoVioProject()
        {
            // Makes later number and date formatting and parsing on this thread follow Venezuelan
            // Spanish conventions.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");
        }

        public TBase_GarnoVioProject(string sKey)
        {
            Init(sKey);
        }

        public TBase_GarnoVioProject(string sKey, string sLang)
        {
            Init(sKey);
            _sLang = sLang;
        }

        public string Key
        {
            get
            {
                return _sKey;
            }
            set
            {
                _sKey = value;
            }
        }

        public string BD
        {
            get
            {
                return _sBD;
            }
            set
            {
                _sBD = value;
            }
        }

        public string License
        {
            get
            {
                return _sLicense;
            }
            set
            {
                _sLicense = value;
            }
        }

        public string BOffice
        {
            get
            {
                return _sBOffice;
            }
            set
            {
                _sBOffice = value;
            }
        }

        public string DBName
        {
            get
            {
                return _sDBName;
            }
            set
            {
                _sDBName = value;
            }
        }

        public void Init(string sKey)
        {
            
                                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");
			Key = sKey;
			// If the lookup below throws, Item1 still lacks "Data Source", so the fallback branch
			// runs.
			var value = ("", "", "", "");
			try
			{
				value = THelperApp.GetValuesKey(sKey);
			}
			catch
			{
			}
			// A value without "Data Source" is not taken as a SQL Server connection string. In
			// that case the key is decrypted and turned into one, and the database name is read
			// from it, while License and BOffice keep what the lookup gave.
			if (!value.Item1.Contains("Data Source"))
			{
				value.Item1 = TFuncSP.GetConexDB(TFuncSP.GetDecryptingDB(sKey));
				value.Item4 = TFuncSP.GetDBName(value.Item1);
			}
			BD = value.Item1;
			License = value.Item2;
			BOffice = value.Item3;
			DBName = value.Item4;
			_oResp = new TInfo_Anonymous_DTO();
            
        }
        

        ~TBase_GarnoVioProject()
        {
        }

        /// <summary>
        /// oResult keeps its starting pair, 13 with an empty message, when the call succeeds.
        /// CallBack overwrites it only when the invoker reports a failure or an exception is
        /// thrown, using 7 for exceptions.
        /// </summary>
        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) InvokeApi(string sUrl,
            string sRequest, string sType, bool bIsServerCertificateCustomValidation = false)
        {
            (int oStatusCode, string oMensaje) oResult = (13, "");
            string sResponse = "";
            HttpStatusCode nHttpCode = HttpStatusCode.InternalServerError;
            TInvokeWS_45 oInvokeWS = new TInvokeWS_45();
            try
            {
                // The credentials are read from the environment on every call. They become a Basic
                // header value: the Base64 of the UTF-8 text "user:password".
                string sUser = Environment.GetEnvironmentVariable("GARNOVIO_API_USER") ?? "";
                string sPassword = Environment.GetEnvironmentVariable("GARNOVIO_API_PASSWORD") ?? "YOUR_API_PASSWORD";
                oInvokeWS.ContentType = GarnoVioContentType.ApplicationJson;
                oInvokeWS.Url = sUrl;
                oInvokeWS.TypeAuthorizationWS = TypeAuthorizationWS.Basic;
                oInvokeWS.AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(sUser + ":" + sPassword));
                oInvokeWS.TypeRequestDataWS = TypeRequestDataWS.String;
                oInvokeWS.TypeResponseDataWS = TypeResponseDataWS.String;
                oInvokeWS.ServerCertificateCustomValidation = bIsServerCertificateCustomValidation;
                // Only POST and PUT carry a body; GET sends none.
                if ((sType == "POST" || sType == "PUT") ? true : false)
                {
                    oInvokeWS.StrRequest = sRequest;
                }
                // A verb other than GET, POST or PUT sends no request, and the status and response
                // are then read from the invoker as it was configured.
                if (sType == "GET")
                {
                    oInvokeWS.Get();
                }
                else if (sType == "POST")
                {
                    oInvokeWS.Post();
                }
                else if (sType == "PUT")
                {
                    oInvokeWS.Put();
                }
                // The status and response are read here, before the finally block disposes the
                // invoker.
                nHttpCode = oInvokeWS.HttpCode;
                sResponse = oInvokeWS.StrResponse;
                if (!oInvokeWS.IsOK)
                {
                    CallBack(oInvokeWS.Error, oInvokeWS.Mensaje, ref oResult);
                }
            }
            catch (Exception ex)
            {
                // If the exception happens before the status is read, nHttpCode stays
                // InternalServerError, so bOk comes back false.
                CallBack(7, ex.Message, ref oResult);
            }
            finally
            {
                oInvokeWS.Dispose();
                oInvokeWS = null;
            }
            int nStatus = oResult.oStatusCode;
            string sMensaje = oResult.oMensaje;
            string sRespuesta = sResponse;
            HttpStatusCode nCode = nHttpCode;
            // bOk depends only on the HTTP code, not on oResult. For example, 200 or 201 gives
            // true, while 204 gives false even though the status stays 13.
            bool bOk = nHttpCode == HttpStatusCode.OK || nHttpCode == HttpStatusCode.Created;
            return (nStatus, sMensaje, sRespuesta, nCode, bOk);
        }

        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) Get(string sUrl,
            bool bIsServerCertificateCustomValidation = false)
        {
            return InvokeApi(sUrl, "", "GET", bIsServerCertificateCustomValidation);
        }

        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) Post
        (string sUrl, string sRequest, bool bIsServerCertificateCustomValidation = false)
        {
            return InvokeApi(sUrl, sRequest, "POST", bIsServerCertificateCustomValidation);
        }

        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) Put
        (string sUrl, string sRequest, bool bIsServerCertificateCustomValidation = false)
        {
            return InvokeApi(sUrl, sRequest, "PUT", bIsServerCertificateCustomValidation);
        }

        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) Post(string sUrl, object obj,
            bool bIsServerCertificateCustomValidation = false)
        {
            // The object is serialized to JSON with TSerializeObjectOrDefault before it is posted;
            // Put below does the same with PUT.
            return InvokeApi(sUrl, THelperJson.TSerializeObjectOrDefault(obj), "POST",
                bIsServerCertificateCustomValidation);
        }

        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool bOk) Put(string sUrl, object obj,
            bool bIsServerCertificateCustomValidation = false)
        {
            return InvokeApi(sUrl, THelperJson.TSerializeObjectOrDefault(obj), "PUT", bIsServerCertificateCustomValidation);
        }

        /// <summary>
        /// Works like Post with an object but takes a TGeneric_Model, and its success flag is named
        /// oOk.
        /// </summary>
        public (int oStatusCode, string oMensaje, string sRespuesta, HttpStatusCode nHttpCode, bool oOk) PostSync(string sMet,
            TGeneric_Model oJson, bool bIsServerCertificateCustomValidation = false)
        {
            return InvokeApi(sMet, THelperJson.TSerializeObjectOrDefault(oJson), "POST", bIsServerCertificateCustomValidation);
        }

        /// <summary>
        /// Sends a stored document to its API (verb, url, request) through InvokeApi and answers
        /// with the HTTP code, the message (the document id when the call gave none) and the
        /// response text.
        /// </summary>
        public (HttpStatusCode CodeHttp, string Mensaje, string Respuesta) OpeHttpClientSync(string sType, string sUrl, string sAuthorization, string sRequest, string sId)
        {
            var oResult = InvokeApi(sUrl, sRequest, sType);
            // On success the message is empty, so the caller gets sId back; on failure it gets the
            // invoker's error text.
            return (oResult.nHttpCode, string.IsNullOrEmpty(oResult.oMensaje) ? sId : oResult.oMensaje, oResult.sRespuesta);
        }

        public virtual void Set_Notif_Error_Message(string sMessage)
        {
            // Takes the status code and error from the DAL base and uses the given text in place
            // of the base message.
            _oResp.Set_Notif_Error_Message(StatusCode, Error, sMessage);
        }

        public virtual void Set_Notif_Error_Message()
        {
            _oResp.Set_Notif_Error_Message(StatusCode, Error, Mensaje);
        }

        /// <summary>
        /// Hides the base single-argument overload and forwards to the two-argument one with BD as
        /// the connection, so Init must have run first.
        /// </summary>
        public new int Tran_Exec_SqlServer(string sSql)
        {
            return Tran_Exec_SqlServer(BD, sSql);
        }

        /// <summary>
        /// Hides the base overload in the same way, so every query runs against the connection that
        /// Init resolved.
        /// </summary>
        public new DataSet Get_DataSet_SqlServer(string sSql)
        {
            return Get_DataSet_SqlServer(BD, sSql);
        }

        public void OnPrintTrace(string sMensaje, string sFileName = "GarnoVio.txt")
        {
        }

        /// <summary>
        /// Writes both values into the caller's tuple by reference; it is static, so it shares no
        /// state between calls.
        /// </summary>
        private static void CallBack(int nStatusCode, string sMensaje,
            ref (int oStatusCode, string oMensaje) oResult)
        {
            oResult.oStatusCode = nStatusCode;
            oResult.oMensaje = sMensaje;
        }
    }
}
