/*
 * An ASP.NET Core authorization filter that admits a request when its Authorization header starts
 * with "bc" and carries a base64 "id:secret" pair, storing the id in HttpContext.Items; any other
 * request gets a WWW-Authenticate Basic challenge and a 401 result. It also has license helpers.
 * ValidateLicencia reads a cached license row from SQLite and calls FillUpdadeLicense to insert
 * the row when it is missing or to update it when it was not revised today, then re-verifies with
 * CheckLicense. CheckLicense and FillUpdadeLicense both build a connection array from
 * TFuncSP.ConexBD after GetConexDB, call TaLicense.VerificarLicencia, and treat Error >= 0 as
 * valid. Trace messages collect in the Traza object, and SaveT writes them to a SQLite table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Util;
using BraneNix;

namespace API.BasicAuth.Attributes
{
    public class BasicAuthorizeFilter : IAuthorizationFilter
    {
   
        /// <summary>
        /// Backing field for Traza; replaced by each InicializarTraza call and created lazily by
        /// OnTraza.
        /// </summary>
        private GarnoVio.Package.DTO.TTraza_DTO fTraza;
        /// <summary>
        /// Set of application identifiers, filled once by the constructor.
        /// </summary>
        private HashSet<string> allowedapps;
        /// <summary>
        /// The license methods each declare a local Boffice, which hides this field inside them.
        /// </summary>
        private string Boffice = "";
        /// <summary>
        /// Optional realm appended to the WWW-Authenticate challenge; null or whitespace leaves the
        /// header as plain "Basic".
        /// </summary>
        private readonly string realm;
        public BasicAuthorizeFilter(string realm = null)
        {
            allowedapps = new HashSet<string>();
            allowedapps.Add("MyBusinessApp1");
            allowedapps.Add("101");
            allowedapps.Add("TotalSaint");
            allowedapps.Add("TotalSaints");
            allowedapps.Add("REACT_CLIENT_ID");
            allowedapps.Add("FoodRestApp");
            allowedapps.Add("OKTA_ISSUER_ID");
            allowedapps.Add("OKTA_CLIENT_ID");
            allowedapps.Add("500");
            allowedapps.Add("5009");
            allowedapps.Add("717");
            allowedapps.Add("741");
            allowedapps.Add("ALLOWED_APP_SECRET");
            allowedapps.Add("T5595");
            allowedapps.Add("520");
            allowedapps.Add("999");
            this.realm = realm;
        }
        /// <summary>
        /// Static, so its value is shared by every filter instance; OnTraza appends it to each
        /// trace message.
        /// </summary>
        public static string CurrentController = "";
        public GarnoVio.Package.DTO.TTraza_DTO Traza
        {
            get { return fTraza; }
            set { fTraza = value; }
        }

        /// <summary>
        /// Grants access by returning early; every other path, including a caught exception,
        /// reaches the final line and sets an UnauthorizedResult. The trace is started here but not
        /// saved.
        /// </summary>
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            InicializarTraza("OnAuthorization");
            OnTraza("Inicio");

            try
            {
                string authHeader = context.HttpContext.Request.Headers["Authorization"];

                if (authHeader != null)
                {
                    // The prefix check is case-sensitive, and the header must hold a second
                    // space-separated token after it, or the [1] index below throws and the
                    // request is rejected.
                    if (authHeader.StartsWith("bc"))
                    {
                        // Splitting into at most 2 parts keeps everything after the first space as
                        // the encoded token. For example, "bc <base64 of a:b>" yields that base64
                        // text.
                        var encodedUsernamePassword = authHeader.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)[1]?.Trim();
                        string DecodeClientId = encodedUsernamePassword;
                        var decodedClientId = Encoding.UTF8.GetString(Convert.FromBase64String(DecodeClientId));
                        // Splitting the decoded text on the first colon gives clientId "a" and
                        // clientSecret "b" for "a:b". Text with no colon has no [1] element, so
                        // the next line throws and the request is rejected.
                        var clientId = decodedClientId.Split(':', 2, StringSplitOptions.RemoveEmptyEntries)[0];
                        var clientSecret = decodedClientId.Split(':', 2, StringSplitOptions.RemoveEmptyEntries)[1];

                        // Items.Add throws if "clientId" is already present for this request; that
                        // exception is caught and ends in a 401.
                        context.HttpContext.Items.Add("clientId", clientId); //LLena variable de sesion

                        if (clientId != "")
                        {
                            return;
                        }
                    }
                }

                // Reached only when the header is missing, lacks the prefix, or yields an empty
                // clientId. An exception thrown earlier skips this challenge header but still
                // produces the 401.
                context.HttpContext.Response.Headers["WWW-Authenticate"] = "Basic";

                if (!string.IsNullOrWhiteSpace(realm))
                {
                    context.HttpContext.Response.Headers["WWW-Authenticate"] += @" realm=" + realm + "";
                }
            }
            catch (Exception ex)
            {
                OnTraza("Error" + ex.Message);
            }
            finally
            {
                OnTraza("Fin");
            }
            context.Result = new UnauthorizedResult();
        }

        /// <summary>
        /// The user name is compared case-insensitively with the invariant culture, while the
        /// password must match exactly. A null username throws.
        /// </summary>
        public bool IsAuthorized(string username, string password)
        {
            return username.Equals("MyBusinessApp1", StringComparison.InvariantCultureIgnoreCase)
                   && password.Equals("MyPassword");
        }
        /// <summary>
        /// Verifies the key against the license service. Rt is returned as constructed if an
        /// exception is caught, and the trace is saved in every case.
        /// </summary>
        public TInfoEstatus_DTO CheckLicense(string sKey)
        {
            var Rt = new TInfoEstatus_DTO();

            // These two calls sit outside the try, so a key that cannot be decrypted throws to the
            // caller.
            var datosKey = TFuncSP.GetDecryptingKey(sKey);
            string Boffice = TFuncSP.GetBoffice(sKey);
            try
            {
                InicializarTraza("Comienzo Prueba de Key");
                OnTraza("Comienzo");

                // Sets TFuncSP.ConexBD from the third decrypted key element, and the lines below
                // read from it. The second key element becomes the fourth connection entry, and
                // the fifth stays null.
                TFuncSP.GetConexDB(datosKey[2]);
                var pConex = new string[5];
                pConex[0] = TFuncSP.ConexBD.Server.Replace("\\\\", "\\");
                pConex[1] = TFuncSP.ConexBD.User;
                pConex[2] = TFuncSP.ConexBD.Pass;
                pConex[3] = datosKey[1];
                var objLic = new TaLicense(pConex, ApiConex.ApiKey(), "", true);

                var amBasicAuth = new API.BasicAuth.Model.TBasicAuthModel();
                var modelBasic = new API.BasicAuth.Model.BasicAuthModel();
                OnTraza("Dtos");

                objLic.VerificarLicencia(20, "47582", "JHR", "20210507", "", sKey, true, "", "", Boffice, "");

                if (objLic.Error >= 0)
                {
                    Rt.OK();
                }
                else
                {
                    Rt.InternalServerError("Licencia invalida", TTypeError.Validacion);
                    OnTraza("Licencia invalida");
                }
                objLic = null;
            }
            catch (Exception ex)
            {
                OnTraza("Error de licencia. Detalle: " + ex.Message);
            }
            finally
            {
                OnTraza("Fin Prueba de Key");
                SaveT();
            }
            return Rt;
        }

        /// <summary>
        /// Returns OK when the cached license was revised today. When it was not, the row is
        /// refreshed and checked again, and any exception becomes a validation error.
        /// </summary>
        public TInfoEstatus_DTO ValidateLicencia(string sKey)
        {
            var Rt = new TInfoEstatus_DTO();
            string Boffice = TFuncSP.GetBoffice(sKey);
            try
            {
                var IDB = new TDBMSQLite();
                // Ensures the cache table exists before GetListLic reads it.
                var BandOK = IDB.CreateTable<API.BasicAuth.Model.TBasicAuthModel>(TFuncSP.BDSQLITE, true);
                List<API.BasicAuth.Model.TBasicAuthModel> lstLic = GetListLic(sKey);
                if (lstLic.Count == 0)
                {
                    // No cached row, so one is inserted and the list re-read. A failed insert
                    // leaves the list empty and leads to the error branch below.
                    Rt = FillUpdadeLicense(sKey, 0);
                    lstLic = GetListLic(sKey);
                }

                if (lstLic.Count > 0)
                {
                    // Only the first matching row is used. Its jsonData is decrypted and then
                    // deserialized back into the model that FillUpdadeLicense stored.
                    var modelBasic = THelperJson.TDeserializeObjectOrDefault<API.BasicAuth.Model.BasicAuthModel>(THelper_Encrypt_Compress.TDecrypting(lstLic[0].jsonData));
                    // Only the local calendar date counts. A row revised yesterday triggers an
                    // update, while one revised earlier today does not.
                    if (modelBasic.dateRev.Date != DateTime.Now.Date)
                    {
                        Rt = FillUpdadeLicense(sKey, 1);
                        if (Rt.IsOK)
                        {
                            Rt = this.CheckLicense(sKey);
                            if (Rt.IsOK)
                            {
                                Rt.OK("Actualizado");
                            }
                            else
                            {
                                Rt.InternalServerError("Can't update license", TTypeError.Validacion);
                            }
                        }
                    }
                    else
                    {
                        Rt.OK("Actualizado");
                    }
                }
                else
                {
                    Rt.InternalServerError("Can't update license", TTypeError.Validacion);
                }
            }
            catch (Exception)
            {
                Rt.InternalServerError("Can't update license", TTypeError.Validacion);
            }
            return Rt;
        }

        /// <summary>
        /// Looks up cached rows by a numeric id, derived the same way FillUpdadeLicense computes
        /// it, from the license text plus Boffice. Any exception is swallowed and yields an empty
        /// list.
        /// </summary>
        public List<API.BasicAuth.Model.TBasicAuthModel> GetListLic(string sKey)
        {
            string Boffice = TFuncSP.GetBoffice(sKey);
            var IDB = new TDBMSQLite();
            List<API.BasicAuth.Model.TBasicAuthModel> lstLic = new List<API.BasicAuth.Model.TBasicAuthModel>();
            try
            {
                // This matches a stored row only when the decrypted license equals the
                // objLic.Licencia value used at insert time.
                var id = THelperConvert.TToAlgoritNumber(TFuncSP.GetDecryptingLicencia(sKey) + Boffice);
                // Loads the whole table and then filters it in memory by id.
                var lst = IDB.GetList<API.BasicAuth.Model.TBasicAuthModel>(TFuncSP.BDSQLITE, true);
                lstLic = THelperLinq.TToList<API.BasicAuth.Model.TBasicAuthModel>(THelperLinq.TWhereIf(lst, w => w.id == id));
            }
            catch
            {

            }
            finally
            {
                THelperExtensions.TDisposeObject(IDB);
            }
            return lstLic;
        }
        /// <summary>
        /// Falls back in three steps: the Date header of a web response, then a scalar query on the
        /// database connection for the key, then the local clock. Any failure in a step, including
        /// a parse failure, moves to the next step.
        /// </summary>
        public static DateTime GetNistTime(string sKey)
        {
            try
            {
                var htmlRequest = (HttpWebRequest)WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
                var response = htmlRequest.GetResponse();
                var serverTime = response.Headers["Date"];
                return DateTime.ParseExact(serverTime, "ddd, dd MMM yyyy HH:mm:ss zzz", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeUniversal);
            }
            catch (Exception)
            {
                try
                {
                    var cnx = TFuncSP.GetCnx(sKey);
                    using (var Dal = new GarnoVio.Package.DAL.TBase_ExecScript_DAL())
                    {
                        var Result = Dal.Get_Scalar_SqlServer(cnx, TFuncSP._sDateSaConfQuery, true);
                        return Convert.ToDateTime(Result);
                    }
                }
                catch (Exception)
                {
                    return DateTime.Now;
                }
            }
        }
        /// <summary>
        /// The opcion value 1 updates the cached row, and any other value inserts one. The row
        /// holds the encrypted JSON of the verified license data, stamped with the current time.
        /// </summary>
        public TInfoEstatus_DTO FillUpdadeLicense(string sKey, int opcion) //0=Insert;1=Update
        {
            string Boffice = TFuncSP.GetBoffice(sKey);
            var Rt = new TInfoEstatus_DTO();
            var datosKey = TFuncSP.GetDecryptingKey(sKey);
            string[] pConex = new string[5];
            API.BasicAuth.Model.TBasicAuthModel amBasicAuth = new API.BasicAuth.Model.TBasicAuthModel();
            API.BasicAuth.Model.BasicAuthModel modelBasic = new API.BasicAuth.Model.BasicAuthModel();
            try
            {
                var CXBD = TFuncSP.GetConexDB(datosKey[2]);
                pConex[0] = TFuncSP.ConexBD.Server.Replace("\\\\", "\\");
                pConex[1] = TFuncSP.ConexBD.User;
                pConex[2] = TFuncSP.ConexBD.Pass;
                pConex[3] = datosKey[1];
                var objLic = new TaLicense(pConex, ApiConex.ApiKey(), "", true);
                OnTraza("Dtos");

                objLic.VerificarLicencia(20, "47582", "JHR", "20210507", "", sKey, true, "", "", Boffice, "");

                if (objLic.Error >= 0)
                {
                    modelBasic.codsuscu = objLic.CodSucu;
                    modelBasic.validate = true;
                    modelBasic.serialSaint = objLic.Licencia;
                    modelBasic.dateRev = DateTime.Now;
                    // The model is serialized with a fixed date format before encryption, and
                    // ValidateLicencia later decrypts and deserializes it to read dateRev.
                    amBasicAuth.jsonData = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(modelBasic, "yyyy-MM-ddTHH:mm:ss"));
                    amBasicAuth.regDate = DateTime.Now.ToString();
                    amBasicAuth.id = THelperConvert.TToAlgoritNumber(objLic.Licencia + Boffice);

                    var idb = new TDBMSQLite();
                    int r;
                    if (opcion == 1)
                    {
                        r = idb.Update<API.BasicAuth.Model.TBasicAuthModel>(TFuncSP.BDSQLITE, amBasicAuth, true);
                    }
                    else
                    {
                        r = idb.Insert<API.BasicAuth.Model.TBasicAuthModel>(TFuncSP.BDSQLITE, amBasicAuth, true);
                    }
                    if (idb.Error != 0)
                    {
                        Rt.Mensaje = "Error de Insert en Update.";
                        Rt.MensajeDev = objLic.Mensaje;
                        Rt.Error = objLic.Error;
                        // A UNIQUE constraint failure skips the InternalServerError call, so an
                        // already-existing row is reported only through Mensaje and Error.
                        if (!idb.Mensaje.Contains("UNIQUE constraint failed"))
                        {
                            Rt.InternalServerError((byte)1, "Error desconocido", TTypeError.Validacion);
                        }
                    }
                    else
                    {
                        Rt.OK("Actualizado");
                    }
                }
                else
                {
                    Rt.InternalServerError("Can't get or update license", objLic.Error, TTypeError.Validacion);
                }
                objLic = null;
            }
            catch (Exception)
            {
                Rt.InternalServerError("Error", TTypeError.Validacion);
            }
            return Rt;
        }

        protected void InicializarTraza()
        {
            Traza = new GarnoVio.Package.DTO.TTraza_DTO();
        }

        protected void InicializarTraza(string sMetodo)
        {
            Traza = new GarnoVio.Package.DTO.TTraza_DTO(sMetodo);
        }

        /// <summary>
        /// Creates a trace when none exists, so messages are kept even without a prior
        /// InicializarTraza call.
        /// </summary>
        protected void OnTraza(string sMensaje)
        {
            if (Traza == null)
                Traza = new GarnoVio.Package.DTO.TTraza_DTO();
            Traza.OnTraza(sMensaje + "--" + CurrentController);
        }

        protected void SaveT()
        {
            SaveT(GarnoVio.SimplitPOS.TFuncSP.BDSQLITE);
        }

        /// <summary>
        /// Writes the current Traza only if creating or confirming its table reports no error.
        /// Every exception is swallowed, so a failed save never reaches the caller.
        /// </summary>
        protected void SaveT(string sBD)
        {
            var IDB = new GarnoVio.Package.SQLite.TDBMSQLite();
            try
            {
                var r = IDB.CreateTable<GarnoVio.Package.DTO.TTraza_DTO>(sBD, true);
                if (IDB.Error == 0)
                {
                    int res = IDB.Insert<GarnoVio.Package.DTO.TTraza_DTO>(sBD, Traza, true);
                }
            }
            catch
            {
            }
            finally
            {
                IDB = null;
            }
        }
    }
}
