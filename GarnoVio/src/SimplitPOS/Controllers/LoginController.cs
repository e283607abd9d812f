/*
 * Handles the login-related API calls: it checks a license and fetches a user, signs a user in and
 * builds the session payload, and reports company license details. Every action first reads the
 * auth key from the request with GetAuthKey and derives database details from it through TFuncSP.
 * ValidateUser and GetCompany build a TaLicense and check its Error field after each step,
 * returning an explicit status code as soon as it is nonzero. Login checks the credentials through
 * LoginDAL, then on success fills one GetLogin result from several DAL and BLL lookups before
 * returning it through TReturnHttpI. The traced actions call InicializarTraza before their OnTraza
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Package;
using BraneNix;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.LoginModel;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Http;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using GarnoVio.Package.DTO;
using System.Linq.Expressions;
using GarnoVio.Package.SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using static GarnoVio.SimplitPOS.Model.UserPermissionModel;
using System.Diagnostics.Eventing.Reader;
using GarnoVio.Project.BLL;
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;
using System.Management;
using System.Diagnostics.Eventing.Reader;
using System.Resources;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.LoginModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using GarnoVio.Package.DTO;
using Newtonsoft.Json;
using System.Net.Mail;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.DAL;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Every action inherits these attributes, so each route below is relative to api/Login and
    /// responses are declared as JSON.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize]
    [Produces("application/json")]
    [Route("api/Login")]
    

	public class LoginController : BaseGeneric_Controller
    {
        #region Login
        /// <summary>
        /// The controller holds no fields, so each request creates its own license, DAL and BLL
        /// objects.
        /// </summary>
        public LoginController() 
        {
        }


        /// <summary>
        /// POST api/Login/ValidateUser. bOffice comes from the query string, not the body, and is
        /// passed on to VerificarLicencia.
        /// </summary>
        [HttpPost]
        [Route("ValidateUser")]
        public async Task<IActionResult> ValidateUser([FromBody]LoginModel.ValidateUser oBody, string bOffice = "00000")
        {
            InicializarTraza("Inicio del metodo ValidateUser");
            OnTraza("1) Obtiene la key desde el token authorization");
            string authKey = GetAuthKey();
            OnTraza("2) Authkey recibido");

            string _sBD = TFuncSP.GetCnx(authKey);
            TClassGeneric_DTO<TInfoEstatus_DTO, LoginModel.ValidateUser> _oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, LoginModel.ValidateUser>();
            // The array is passed positionally to TaLicense in the order server, user, password,
            // then the database name decrypted from the auth key.
            string[] cnx = {TFuncSP.ConexBD.Server, TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, TFuncSP.GetDecryptingDB(authKey) };
            try
            {
                OnTraza("3) Validando la licencia");
                TaLicense License = new TaLicense(cnx, ApiConex.ApiKey(),"");

                OnTraza("6) License.Error");
                // A failure when the license is built returns 403 with the bare Mensaje string as
                // the body, while the later check wraps the message in a Traza object.
                if (License.Error != 0)
                {
                    OnTraza("Error en licencia: " + License.Mensaje);
                    return StatusCode((int)StatusCodes.Status403Forbidden, License.Mensaje);
                }

                OnTraza("7) Consultar la licencia matriz");
                // The key path is built as SOFTWARE\ + KeyName + \, so a KeyName of X gives
                // SOFTWARE\X\.
                License.VerificarLicencia(20, TVariableGlobal.Dispositivo, @"SOFTWARE\" + TVariableGlobal.KeyName + @"\", TVariableGlobal.NameData, "", "", false,
                    "", "", bOffice, "");
                OnTraza("8) License.Error - " + License.Error.ToString());
                if (License.Error != 0)
                {
                    OnTraza("Error en matriz: " + License.Mensaje);
                    return StatusCode((int)StatusCodes.Status403Forbidden, new { Traza = License.Mensaje });
                }
                OnTraza("9) Ejecutar Login");
                // The message is added to the trace whether or not Get_User set an error, because
                // the Error check comes after that step.
                string data = License.Get_User(oBody.userId);

                OnTraza("10) Respuesta de Login:");
                OnTraza("Mensaje: " + License.Mensaje);
                _oReturn.Traza(License.Mensaje, true);
                // A nonzero Error after Get_User is reported as 504, not 403 as with the two
                // license checks.
                if (License.Error != 0)
                    return StatusCode((int)StatusCodes.Status504GatewayTimeout, new { Traza = License.Mensaje });

                return StatusCode((int)StatusCodes.Status200OK, new { Data = data });

            }
            catch (Exception e)
            {
                // Every branch of the try returns on its own, so only an exception reaches
                // ReturnHttpI, which answers from the status info set here.
                _oReturn.Traza(e.Message, true);
                _oReturn.Info = THelperInfoEstatus.TException(e, 2);
                OnTraza("Ocurrio la excepcion: " + e.Message);
            }

            return ReturnHttpI(_oReturn);
        }


        /// <summary>
        /// POST api/Login. lang defaults to ES and is passed to each lookup that returns text.
        /// </summary>
        [HttpPost()]
        [Route("")]
        public async Task<IActionResult> Login([FromBody]LoginModel.GetLogin oBody,string bOffice="00000", string lang = "ES")
        {
            InicializarTraza("Inicio del metodo Login");
            OnTraza("1) Obtiene la key desde el token authorization");
            string authKey = GetAuthKey();
            OnTraza("2) Authkey recibido");

            // Index 0 of the decrypted key is used as the database name for the offline connection
            // and for the rest token, and index 1 is also passed to GetTokenRest.
            string[] _sBKey = TFuncSP.GetDecryptingKey(authKey);
            string _sBD = TFuncSP.GetCnx(authKey);


            TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin> _oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, UserPermissionModel.GetLogin>();
            LoginDAL _dal = new LoginDAL();
            // This call sits outside the try, so an exception thrown here is not turned into an
            // InternalServerError by the catch below. A result of 1 is success, 402 and 404 get
            // their own messages, and every other value is reported as a wrong password.
            int _iError = _dal.ValidateUser(authKey, oBody.userId, oBody.password);
            try
            {

                if (_iError == 1)
                {
                    // Any exception from the denomination post is swallowed, so a failure there
                    // does not stop the login.
                    try
                    {
                        TDenominationVE_BLL oD = new TDenominationVE_BLL(authKey);
                        var guardar = oD.Post_Exec();
                    }
                    catch {}

                    OnTraza("01: Iniciando el metodo GET de permisos");
                    using (UserPermissionDAL permissionDAL = new UserPermissionDAL(authKey))
                    {
                        // Subscribing OnTraza sends the DAL's trace steps into this request's
                        // trace.
                        permissionDAL.EventTraza += OnTraza;
                        // This replaces _oReturn as a whole, so its Info decides the IsOK check
                        // below. Levels and userName are then set on its Data, with .Result
                        // waiting synchronously for GetLevels.
                        _oReturn = await permissionDAL.GetPermisologyDecryptV2(oBody.userId, lang);

                        _oReturn.Data.levels = permissionDAL.GetLevels(GetAuthKey(),"","").Result.Data;
                        _oReturn.Data.userName = permissionDAL.GetUserName(authKey, oBody.userId);



                    }

                    OnTraza("05: --------------------- Finaliza GET --------------------- ");
                    // When the permission lookup fails, none of the data below is loaded and
                    // _oReturn is returned with the Info it already has.
                    if (_oReturn.IsOK)
                    {
                        using (PermissonDAL permisionDAL = new PermissonDAL())
                        {
                            _oReturn.Data.permissonSp = permisionDAL.GetPermisology(GetAuthKey(), lang).Data;
                        }


                        using (ConfigSpDAL config = new ConfigSpDAL(GetAuthKey()))
                        {
                            // The configuration is deserialized from the JSON returned by
                            // GetConfigSP(1, lang). sheetPwd is blanked so the response carries an
                            // empty string.
                            _oReturn.Data.configSp = THelperJson.TDeserializeObjectOrDefault<GarnoVio.SimplitPOS.Model.ConfigModel.Conf>(config.GetConfigSP(1, lang).Result.Data, false);
                            _oReturn.Data.configSp.sheetPwd = "";
                            _oReturn.Data.isTPM = config.isTPM();

                            // In offline mode the SQLite rest database is rebuilt with one
                            // connection row. Otherwise that database is dropped. In both paths
                            // dbSql is set back to null.
                            TDBMSQLite dbSql = null;
                            Boolean _bExec;
                            try
                            {
                                dbSql = new TDBMSQLite();

                                if (_oReturn.Data.configSp.restConfig.isOffline)  
                                {
                                    try
                                    {
                                        _bExec = dbSql.DropTableAndCreateTable<TConexDB_DTO>(
                                                                         TFuncSP._sBDRest,
                                                                         true,
                                                                         ExtBDSqlite._tTableDB_DTO);

                                        // The row is inserted only if the drop-and-create left
                                        // Error at 0. Exceptions in this block are ignored, so the
                                        // login still goes on.
                                        if (dbSql.Error == 0)
                                        {
                                            TConexDB_DTO conexBS = new TConexDB_DTO();
                                            conexBS.Server = _oReturn.Data.configSp.restConfig.sqlInstance;
                                            conexBS.User = _oReturn.Data.configSp.restConfig.sqlUser;
                                            conexBS.Pass = _oReturn.Data.configSp.restConfig.sqlPass;
                                            conexBS.isSQLServer = true;
                                            conexBS.DB = _sBKey[0].ToString();
                                            long _Id = dbSql.Insert(TFuncSP._sBDRest,
                                                                      conexBS,
                                                                      true,
                                                                      ExtBDSqlite._tTableDB_DTO);

                                        }
                                    }


                                    catch (Exception e) { }
                                    finally
                                    {
                                        dbSql = null;
                                    }

                                    
                                }
                                else
                                {
                                    _bExec = dbSql.DropBD(TFuncSP._sBDRest , true, ExtBDSqlite._tTableDB_DTO);
                                    dbSql = null;
                                }

                                // The rest token is requested only in offline mode. sqlPass is
                                // blanked only after it was copied into the SQLite row, so moving
                                // this blanking earlier would store an empty password.
                                _oReturn.Data.restTokenOffline = _oReturn.Data.configSp.restConfig.isOffline ? _dal.GetTokenRest(_sBKey[0].ToString(), _sBKey[1].ToString(), bOffice) : "";
                                _oReturn.Data.configSp.restConfig.sqlPass = "";
                            }
                            catch (Exception e)
                            {
                                // configSp is not null here, because sheetPwd was already set on
                                // it. restConfig may be null, and in that case reading isOffline
                                // sent control to this catch.
                                _oReturn.Data.restTokenOffline = "";
                                if (_oReturn.Data.configSp.restConfig != null)
                                    _oReturn.Data.configSp.restConfig.sqlPass = "";
                            }
                        }
                        using (ConfigUserDAL configUser = new ConfigUserDAL(GetAuthKey()))
                        {
                            // The seller info is deserialized from the JSON returned for this
                            // user's id.
                            _oReturn.Data.seller = THelperJson.TDeserializeObjectOrDefault<GenericInfoModel.GetGenericInfo>(configUser.GetInfoUser(oBody.userId).Result.Data, true);
                        }

                        using (MultiCurrencyDAL oCurrency = new MultiCurrencyDAL(GetAuthKey()))
                        {
                            // Only the active denominations for the given language are listed.
                            _oReturn.Data.currencyList = THelperJson.TDeserializeListObjectOrDefault<GetCurrency_login>(oCurrency.GetDenom_Active(lang).Result.Data);
                        }

                        using (FEDAL fe = new FEDAL(GetAuthKey()))
                        {
                            _oReturn.Data.countryList = THelperJson.TDeserializeObjectOrDefault<ListCountryFE>(fe.GetCountryFe(lang).Data, true);
                        }

                        // The general login settings are requested with a null argument.
                        using (Restaurant_BLL oRest = new Restaurant_BLL(GetAuthKey()))
                        {
                            _oReturn.Data.configSpRest = oRest.GetLoginSettingsGeneral(null);
                        }
                        
                    }
                }
                else if (_iError == 402)
                {
                    // Each failure code writes its own message into Info, and Data stays empty.
                    _oReturn.Info.InternalServerError(_iError, "Situación del usuario Expirada", TTypeError.New, "");
                }
                else if (_iError == 404)
                {
                    _oReturn.Info.InternalServerError(_iError, "No existe el registro para este  '" + oBody.userId + "' ", TTypeError.New, "");
                }
                else
                {
                    _oReturn.Info.InternalServerError(_iError, "La clave del usuario no es correcta, verificar e intentarlo de nuevo", TTypeError.New, "");
                }
            }
            catch (Exception e)
            {
                // Any exception after the credential check, including one from a later lookup,
                // replaces Info here while the Data already filled stays in place.
                _oReturn.Info.InternalServerError(e, 3, "");
                OnTraza("Ocurrio la excepcion: " + e.Message);
            }
            finally
            {
                // This trace entry is written on every path, including after an exception.
                OnTraza("Fin del metodo login");
            }

            return TReturnHttpI(_oReturn);
        }
        #endregion       

        #region Empresa
        /// <summary>
        /// GET api/Login/Company. It follows the same license steps as ValidateUser, but a failure
        /// when building the license returns 401, and the office code comes from
        /// LicenseV2DAL.GetCodSucu() instead of the query.
        /// </summary>
        [Route("Company")]
        [HttpGet]
        public async Task<IActionResult> GetCompany()
        {
            string authKey = GetAuthKey();

            string _sBD = TFuncSP.GetCnx(authKey);
            TClassGeneric_DTO<TInfoEstatus_DTO, GetCompany> _oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, GetCompany>();
            string[] cnx = { TFuncSP.ConexBD.Server, TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, TFuncSP.GetDecryptingDB(authKey) };
            try
            {
                TaLicense License = new TaLicense(cnx, ApiConex.ApiKey(),"");
                if (License.Error != 0)
                {
                    return StatusCode((int)StatusCodes.Status401Unauthorized, License.Mensaje);
                }

                License.VerificarLicencia(20, TVariableGlobal.Dispositivo, @"SOFTWARE\" + TVariableGlobal.KeyName + @"\", TVariableGlobal.NameData, "", "", false,
                    "", "", LicenseV2DAL.GetCodSucu(), "");
                if (License.Error != 0)
                {
                    return StatusCode((int)StatusCodes.Status403Forbidden, License.Mensaje);
                }

                // The company data is copied from the verified license. companyId is left empty
                // and officeList is an empty list.
                _oReturn.Data.companyName = License.RazonSocial;
                _oReturn.Data.days = License.DiasLicencia;
                _oReturn.Data.dateVenc = License.FechaVenc;
                _oReturn.Data.companyId = "";
                _oReturn.Data.officeList = new List<officeList>();

            }
            catch (Exception e)
            {
                // Only an exception reaches ReturnHttpI with error info. Otherwise ReturnHttpI
                // answers with the filled data.
                _oReturn.Info = THelperInfoEstatus.TException(e, 4);
            }


            return ReturnHttpI(_oReturn);
        }
        #endregion


    }

}
