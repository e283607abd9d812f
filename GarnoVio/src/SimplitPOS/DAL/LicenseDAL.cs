/*
 * Checks, registers and activates the point-of-sale licence. It decodes an encrypted key into
 * database connection parameters, hands them to TaLicense, and turns TaLicense's numeric Error
 * into HTTP status codes on the returned DTOs. VerifyLicense runs synchronously under a static
 * lock. On its general path it copies licence days, expiry and licence data, then asks InitDBDAL
 * to check the database. SaveLicense and ActivateLicense each return an already started task; when
 * verification yields 126 they post the licence, and ActivateLicense then also posts the key code.
 * All three build the same four-element parameter array: server, user, password and the key's
 * field 1.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.LicenseModel;
using GarnoVio.SimplitPOS.Util;
using BraneNix;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DAL;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Clase para manejo de la Licencia
    /// </summary>
    public class LicenseDAL : TBaseProyectDAL
    {
        // Licence type checked for the ERP connection (the type the login checks, 20), the application
        // key sent with it, and TaLicense's offline/forced switch, off as in the login.
        private static class IntializeConectionsDAL
        {
            internal const int SQLServer = 20;
        }

        /// <summary>
        /// Calls ApiConex.ApiKey() on every read; the methods use this property for
        /// VerificarLicencia and call ApiConex.ApiKey() directly for the TaLicense constructor.
        /// </summary>
        private static string ApiKey => ApiConex.ApiKey();

        /// <summary>
        /// Passed as the logging switch to the TaLicense constructor, to VerificarLicencia and to
        /// SaveLicense's trace; ActivateLicense traces with a literal true instead.
        /// </summary>
        private const bool EnableNLOG = false;

        // Fields of the '#'-separated key: the database name is field 1 (TFuncSP.GetDecryptingDB),
        // and GetConexDB reads the connection from it.
        private enum eParamKeyConect
        {
            CONN = 1,
            DB = 1
        }


        #region PUBLIC METHODS
        public LicenseDAL() : base()
        {

        }

        /// <summary>
        /// Static, so only one VerifyLicense call at a time runs across all LicenseDAL instances;
        /// SaveLicense and ActivateLicense do not take this lock.
        /// </summary>
        private static object _lock_VerfyLicense_1 = new object();
        /// <summary>
        /// Metodo que hace llamada para comprobar el Estatus de la Licencia
        /// </summary>
        /// <param name="sKey">Key tipo objeto Encryptado  { "UserID", "password", "codEmpresa"}</param>
        /// <returns>TClassGeneric_DTO con el estatus y los datos de la licencia</returns>
        public TClassGeneric_DTO<TInfoEstatus_DTO, LicenseResp> VerifyLicense(string sKey)
        {
            TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();
            // Resets this DAL's own status before the check, because the IsOK test after
            // verification reads this state.
            OK();
            OnTraza("VerifyLicense");
            TClassGeneric_DTO<TInfoEstatus_DTO, LicenseResp> oSys = new TClassGeneric_DTO<TInfoEstatus_DTO, LicenseResp>();
            try
            {
                lock (_lock_VerfyLicense_1)
                {
                    // Key fields are split from sKey; GetConexDB is given field 1, and
                    // TFuncSP.ConexBD is read right after it for server, user and password.
                    String[] aDecryptingKey = TFuncSP.GetDecryptingKey(sKey);
                    String connectionStringCommerce = TFuncSP.GetConexDB(aDecryptingKey[(int)eParamKeyConect.CONN]);
                    // Backslashes in the server name are doubled, so HOST\SQLEXPRESS is passed as
                    // HOST\\SQLEXPRESS; index 3 is the same key field 1 that was given to
                    // GetConexDB.
                    String[] parameters2 = { TFuncSP.ConexBD.Server.Replace("\\", "\\\\"), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, aDecryptingKey[(int)eParamKeyConect.DB] };
                    OnTraza(" TFuncSP.ConexBD.Server: " + parameters2[0]);
                    OnTraza(" TFuncSP.ConexBD.User: " + parameters2[1]);
                    // The password is masked in the trace.
                    OnTraza(" TFuncSP.ConexBD.Pass: " + "****");
                    OnTraza(" TFuncSP.ConexBD.User: " + parameters2[3]);
                    OnTraza("TaLicense");
                    TaLicense oLicense = new TaLicense(parameters2, ApiConex.ApiKey(), "", EnableNLOG);
                    OnTraza("VerificarLicencia");
                    try
                    {
                        OnTraza("Se comienza a verificar la licencia");
                        // Only the licence type, the API key, the logging switch and the
                        // back-office value taken from this.Key carry data; the other arguments
                        // are empty strings.
                        oLicense.VerificarLicencia(IntializeConectionsDAL.SQLServer, ApiKey, "", "", "", "", 
                            EnableNLOG,"", "", TFuncSP.GetBoffice(this.Key),"");
                        OnTraza("Licencia verificada");
                        OnTraza("Resultado llamada: " + oLicense.Error.ToString());
                        OnTraza("Resultado llamada: " + oLicense.Mensaje);
                        // Codes 130 and 140 to 144 give OK on both status fields but copy no
                        // licence data and skip the database check; for example, Error 142 returns
                        // 200 with only Error and Mensaje set.
                        if (oLicense.Error >= 125 && (oLicense.Error == 130 || oLicense.Error == 140 || oLicense.Error == 141 ||
                            oLicense.Error == 142 || oLicense.Error == 143 || oLicense.Error == 144))
                        {
                            oSys.Info.StatusCode = HttpStatusCode.OK;
                            oSys.StatusCode = HttpStatusCode.OK;
                            oSys.Error = oLicense.Error;
                            oSys.Mensaje = oLicense.Mensaje;
                        }
                        else
                        {
                            // Code 150 keeps Info at OK but sets the outer status to Accepted,
                            // again without licence data.
                            if (oLicense.Error == 150)
                            {
                                oSys.Info.StatusCode = HttpStatusCode.OK;
                                oSys.Error = oLicense.Error;
                                oSys.Mensaje = oLicense.Mensaje;
                                oSys.StatusCode = HttpStatusCode.Accepted;
                            }
                            else
                            {
                                // Every other code, including 0, takes this path: days, expiry
                                // date and licence are copied into Data before the database check.
                                oSys.Info.StatusCode = HttpStatusCode.OK;
                                oSys.StatusCode = HttpStatusCode.OK;
                                oSys.Mensaje = oLicense.Mensaje;
                                oSys.Error = oLicense.Error;
                                oSys.Data.licDays = oLicense.DiasLicencia;
                                oSys.Data.vencDate = oLicense.FechaVenc;
                                oSys.Data.license = oLicense.Licencia;
                                // CheckDataBase is waited on synchronously through Result while
                                // the lock is still held. A non-OK result replaces both statuses
                                // with 500 and takes the error from InitDBDAL, though Data keeps
                                // the licence fields already copied.
                                InitDBDAL oInit = new InitDBDAL();
                                if (!oInit.CheckDataBase(sKey, TFuncSP.ConexBD.Server.Replace("\\", "\\\\"),
                                   "CommerceSimplitPOSPOS").Result.IsOK)
                                {
                                    oSys.Info.StatusCode = HttpStatusCode.InternalServerError;
                                    oSys.Error = oInit.Error;
                                    oSys.Mensaje = "Error al tratar de generar base de datos : " + oInit.Mensaje;
                                    oSys.StatusCode = HttpStatusCode.InternalServerError;
                                }
                            }
                        }

                        // If the DAL itself left the OK state during the call, its Error and
                        // MensajeDev are applied as a 500 on top of the licence outcome.
                        if (!this.IsOK)
                        {
                            oSys.InfoEstatus(this.Error, this.MensajeDev, HttpStatusCode.InternalServerError,
                                TTypeError.ERROR, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures inside verification are reported as a 500 with code 125, and
                        // the trace records the exception message.
                        oSys.InternalServerError(ex, 125, "");
                        OnTraza("Error al Verificar Licencia:" + ex.Message);
                    }
                    finally
                    {
                        // Drops the local reference to the licence object on every path out of the
                        // inner block.
                        oLicense = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers key decoding, connection lookup and TaLicense
                // construction. Info gets the exception message and HResult before InfoEstatus
                // applies the DAL's own error as a 500.
                OnTraza("Error: " + ex.Message);
                oSys.Info.StatusCode = HttpStatusCode.InternalServerError;
                oSys.Info.Mensaje = ex.Message;
                oSys.Info.Error = ex.HResult;
                oSys.InfoEstatus(this.Error, this.MensajeDev, HttpStatusCode.InternalServerError,
                    TTypeError.ERROR, "");
            }
            finally
            {
                OnTraza("finally");
            }
            // Caught errors are reported through the returned DTO rather than rethrown.
            return oSys;
        }

       
        /// <summary>
        /// The task is created here and started on the current scheduler. Its body uses this.OK and
        /// this.Key, so concurrent calls on one instance share that DAL state.
        /// </summary>
        public Task<TInfoEstatus_DTO> SaveLicense(String sKey, PostLicenseCode oDto)
        {
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();
                this.OK();
                TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
                try
                {
                    String[] aDecryptingKey = TFuncSP.GetDecryptingKey(sKey);
                    String connectionStringCommerce = TFuncSP.GetConexDB(aDecryptingKey[(int)eParamKeyConect.CONN]);
                    String[] parameters2 = { TFuncSP.ConexBD.Server.Replace("\\", "\\\\"), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, aDecryptingKey[(int)eParamKeyConect.DB] };

                    TaLicense oLicense = new TaLicense(parameters2, ApiConex.ApiKey(), "", EnableNLOG);
                    oInfoEstatus.Traza("0.-" + "- Server: " + parameters2[0] + parameters2[1] + "****"
                        + parameters2[3],EnableNLOG);
                    try
                    {
                        oLicense.VerificarLicencia(IntializeConectionsDAL.SQLServer, ApiKey, "", "", "", "", EnableNLOG,"","",TFuncSP.GetBoffice(this.Key),"");
                        // Codes 141 to 143 and 150 to 154 return Accepted without posting
                        // anything; 130 and 140, accepted in VerifyLicense, fall through to OK
                        // here.
                        if (oLicense.Error >= 125 && (oLicense.Error == 141 ||  oLicense.Error == 142 ||  oLicense.Error == 143 || 
                                oLicense.Error == 150 ||  oLicense.Error == 151 ||  oLicense.Error == 152 || oLicense.Error == 153 || oLicense.Error ==  154))
                        {
                            oResult.StatusCode = HttpStatusCode.Accepted;
                        }
                        else
                        {
                            // Only code 126 leads to posting the licence with codAliCom; 0 or 145
                            // from that post gives Accepted, and any other result gives
                            // Unauthorized.
                            if (oLicense.Error == 126)
                            {
                                oLicense.PostLicense(oDto.codAliCom);
                                if (oLicense.Error == 0 || oLicense.Error == 145) 
                                    oResult.StatusCode = HttpStatusCode.Accepted;
                                else
                                    oResult.StatusCode = HttpStatusCode.Unauthorized;
                            }
                            else
                                oResult.StatusCode = HttpStatusCode.OK;
                        }

                        // Error and Mensaje come from TaLicense after its last call, so after a
                        // post they describe the post: verify 126 then post 145 returns Accepted
                        // with Error 145.
                        oResult.Error = oLicense.Error;
                        oResult.Mensaje = oLicense.Mensaje;
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from verification or posting become a 500 with code 125 on
                        // the result.
                        oResult.InternalServerError(ex, 125, "");
                    }
                    finally
                    {
                        oLicense = null;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions while decoding the key or building TaLicense are reported the
                    // same way, with code 125.
                    oResult.InternalServerError(ex, 125, "");
                }
                return oResult;
            });
            // Start is needed because the task was constructed cold; without it the returned task
            // would never complete.
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Follows the same flow as SaveLicense, but also treats 140 and 155 as settled and adds a
        /// key-code post after a successful licence post.
        /// </summary>
        public Task<TInfoEstatus_DTO> ActivateLicense(String sKey, PostLicense oDto)
        {
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();
                this.OK();
                TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
                try
                {
                    String[] aDecryptingKey = TFuncSP.GetDecryptingKey(sKey);
                    String connectionStringCommerce = TFuncSP.GetConexDB(aDecryptingKey[(int)eParamKeyConect.CONN]);
                    String[] parameters2 = { TFuncSP.ConexBD.Server.Replace("\\", "\\\\"), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, aDecryptingKey[(int)eParamKeyConect.DB] };
                    // Traces the connection parameters with the password masked, with logging
                    // forced on regardless of EnableNLOG.
                    oInfoEstatus.Traza("0.-" + "- Server: " + parameters2[0] + parameters2[1] + "****"
                        + parameters2[3],true);
                    TaLicense oLicense = new TaLicense(parameters2, ApiConex.ApiKey(), "", EnableNLOG);
                    try
                    {
                        oLicense.VerificarLicencia(IntializeConectionsDAL.SQLServer, ApiKey, "", "", "", "", EnableNLOG, "", "", TFuncSP.GetBoffice(this.Key), "");
                        // Serializes the whole licence object into the trace, with "{}" as the
                        // default text.
                        oInfoEstatus.Traza("1.- Licencia: " + THelperJson.TSerializeObjectOrDefault(oLicense, "{}"), true);
                        if (oLicense.Error >= 125 && (oLicense.Error == 140 || oLicense.Error == 141 || oLicense.Error == 142 ||
                               oLicense.Error == 143 || oLicense.Error == 150 || oLicense.Error == 151 || oLicense.Error == 152 || oLicense.Error == 153
                               || oLicense.Error == 154 || oLicense.Error == 155))
                            oResult.StatusCode = HttpStatusCode.Accepted;
                        else
                        {
                            if (oLicense.Error == 126)
                            {
                                oLicense.PostLicense(oDto.codAliCom);
                                if (oLicense.Error == 0 || oLicense.Error == 145)
                                {
                                    // keyLic is posted only after the licence post returns 0 or
                                    // 145. A key-code result of 0 or 4 then gives OK and any other
                                    // code gives Accepted, so a key-code failure is never reported
                                    // as Unauthorized.
                                    oLicense.PostKeyCode(oDto.keyLic, oDto.codAliCom);
                                    if (oLicense.Error == 0 || oLicense.Error == 4)
                                        oResult.StatusCode = HttpStatusCode.OK;
                                    else
                                        oResult.StatusCode = HttpStatusCode.Accepted;
                                }
                                else
                                    oResult.StatusCode = HttpStatusCode.Unauthorized;
                            }
                            else
                                oResult.StatusCode = HttpStatusCode.OK;
                        }

                        oResult.Error = oLicense.Error;
                        oResult.Mensaje = oLicense.Mensaje;
                    }
                    catch (Exception ex)
                    {
                        oResult.InternalServerError(ex, 125, "");
                    }
                    finally
                    {
                        oLicense = null;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions before verification, such as key decoding or TaLicense
                    // construction, also become a 500 with code 125.
                    oResult.InternalServerError(ex, 125, "");
                }
                return oResult;
            });
            oTask.Start();
            return oTask;
        }

        #endregion    

        /// <summary>
        /// The finalizer has an empty body and releases nothing.
        /// </summary>
        ~LicenseDAL()
        {
        }

    }
}
