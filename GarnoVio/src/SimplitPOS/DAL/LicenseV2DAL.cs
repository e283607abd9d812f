using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.UTIL;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.LicenseModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using BraneNix;

namespace GarnoVio.SimplitPOS.DAL
{
    public class LicenseV2DAL : TBaseProyectDAL
    {
        #region Properties
        string sTrace;
        // Trace labels written at the start, on an error and at the end of each call.
        const string ClassFirst = nameof(LicenseV2DAL) + ": Inicio", ClassError = nameof(LicenseV2DAL), ClassLast = nameof(LicenseV2DAL) + ": Fin";
        #endregion

        #region Public Constructor
        public LicenseV2DAL()
        {
            sTrace = $"TrazaLicenseService_{DateTime.Now.ToString("yy-MM-dd")}";
        }

        #endregion

        static readonly object _Lock = new object();

        #region Public Metodos

        public Task<TInfo_Anonymous_DTO> GetBoffice(string sKey, string lang = ConstSP.Default_Lang)
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                string sKeyDecryp = THelper_Encrypt_Compress.TDecrypting(sKey);

                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();

                ImpTraza($"{ClassFirst}");
                try
                {

                    Inicializar(sKey);
                    string sSql = LicenseV2Query.GetBoffice;

                    List<GetGenericTokenName> oBoffices = Get_List_SqlServer<GetGenericTokenName>(BD, sSql);

                    info.Set_Notif_Error_Message(StatusCode, Error, Mensaje);

                    //Generando Token
                    if (info.IsOK)
                    {
                        oBoffices.TForEach(p => p.token = THelper_Encrypt_Compress.TEncrypt(sKeyDecryp + "-" + p.id));
                        info.Data = oBoffices;
                    }
                    else
                    {
                        info.InternalServerError_EN(StatusCodes.Status406NotAcceptable, Message.Boffice_ErrorGetBoffice(lang));
                    }
                }
                catch (Exception exc)
                {
                    info.InternalServerError_EN(Message.ErrorMessage(lang));
                    ImpTraza($"{ClassError}: error inesperado: {exc.Message}");
                }
                finally
                {
                    ImpTraza($"{ClassLast}");
                }
                return info;
            });
            task.Start();
            return task;
        }

        public TInfo_Anonymous_DTO GetBofficeSync(string sKey)
        {
            TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
            TDBMSQLite sqlite = new TDBMSQLite();
            TblOffice oModel = new TblOffice();

            dynamic oBoffice = new { error = 0, mensaje = "" };

            try
            {
                string sBDPOSGeneral = TFuncSP.PathOfflineDBGeneral();
                /*Se debe crear si no existe la tabla */
                bool _resp = sqlite.CreateBD(sBDPOSGeneral, true, ExtBDSqlite.SQLITE);

                Object oBofficeResp = GetBoffice(sKey).Result.Data;

                if (!THelperValidate.TIsNull(oBofficeResp))
                {
#if DEBUG
                    _resp = false;
#else
                _resp = true;
#endif

                    try
                    {
                        oBoffice = THelperJson.TDeserializeObjectAnonymousOrDefault(oBofficeResp, oBoffice, _resp);
                    }

                    catch
                    {

                    }

                    if (oBoffice.error == 0)
                    {
                        oModel.data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oBofficeResp));

                        /*Se debe crear si no existe la tabla */
                        _resp = sqlite.DropTableAndCreateTable<TblOffice>(sBDPOSGeneral, true, ExtBDSqlite.SQLITE);

                        sqlite.Insert(sBDPOSGeneral, oModel, false, ExtBDSqlite.SQLITE);
                    }
                }

                if (sqlite.Error == 0)
                {
                    info.OK_EN(string.Empty);
                }
                else
                {
                    info.InternalServerError_EN(sqlite.Mensaje);
                }
            }
            catch (Exception exc)
            {
                info.InternalServerError_EN(exc.Message);
            }
            return info;
        }

        public TInfo_Anonymous_DTO GetBofficeSyncOnline(string sKey)
        {
            TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
            TDBMSQLite sqlite = new TDBMSQLite();
            TblStation oModel = new TblStation();

            try
            {
                string sBDPOSGeneral = TFuncSP.PathOfflineDBGeneral();
                /*Se debe crear si no existe la tabla */
                bool _resp = sqlite.CreateBD(sBDPOSGeneral, false, ExtBDSqlite.SQLITE);

                List<TblOffice> oBofficeLocal = sqlite.GetList<TblOffice>(sBDPOSGeneral, false, ExtBDSqlite.SQLITE);

                if (!THelperValidate.TIsNullOrEmpty(oBofficeLocal))
                {
                    info.Data = THelperJson.TDeserializeListObjectOrDefault<GetGenericTokenName>(THelper_Encrypt_Compress.TDecrypting(oBofficeLocal[0].data));
                }


            }
            catch (Exception exc)
            {
                info.InternalServerError(exc.Message);
            }
            return info;
        }

        public Task<TInfo_Anonymous_DTO> SaveAndUpdateStatLicense(LicenseResp License)
        {

            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {

                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
                TDBMSQLite sqlite = new TDBMSQLite();

                ImpTraza($"{ClassFirst}");

                try
                {
                    if (THelperValidate.TIsNull(License))
                    {
                        info.InternalServerError_EN(406, $"{ClassError}: License es Nulo");
                        return info;
                    }
                    /*Se debe crear si no existe la tabla */
                    var resp = sqlite.DropTableAndCreateTable<TblInfoLicense>(TFuncSP._sBD);

                    TblInfoLicense oModel = new TblInfoLicense();

                    oModel.licKey = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(License));

                    var _resp = sqlite.Insert<TblInfoLicense>(TFuncSP._sBD, oModel);

                    string UpdateStationStatus_Declare = LicenseV2Query.UpdateStationStatus_Declare;

                    License.stationList.TForEach(p =>
                    {
                        if (p.status == TipoEstatusStation.DISPONIBLE)
                        {
                            UpdateStationStatus_Declare += LicenseV2Query.UpdateStationStatus.Replace("_IDSTATION_", p.stationId);
                        }
                    });

                    var qty = Tran_Exec_SqlServer(BD, UpdateStationStatus_Declare);



                    if (IsOK)
                    {
                        info.OK_EN($"OK");
                    }
                    else
                    {
                        info.InternalServerError_EN($"Error al procesar actualizar la licencia");
                    }
                }
                catch (Exception exc)
                {
                    info.InternalServerError_EN("Error al Actualizar la Licencia");
                    ImpTraza($"{ClassError}: error inesperado: {exc.Message}");
                }
                finally
                {
                    ImpTraza($"{ClassLast}");
                }

                return info;
            });
            task.Start();
            return task;
        }

        public Task<TInfo_Anonymous_DTO> VerifyAndUpdateStatLicense(TaLicense License)
        {

            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {

                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
                TDBMSQLite sqlite = new TDBMSQLite();

                ImpTraza($"{ClassFirst}");

                try
                {
                    if (THelperValidate.TIsNull(License))
                    {
                        info.InternalServerError_EN(406, $"{ClassError}: License es Nulo");
                        return info;
                    }
                    /*Se debe crear si no existe la tabla */
                    var resp = sqlite.DropTableAndCreateTable<TblInfoLicense>(TFuncSP._sBD);

                    TblInfoLicense oModel = new TblInfoLicense();

                    LicenseResp licenseResp = new LicenseResp();
                    licenseResp.licDays = License.DiasLicencia;
                    licenseResp.vencDate = License.FechaVenc;
                    licenseResp.codSucu = License.CodSucu;
                    licenseResp.nameSucu = License.NameSucu;
                    licenseResp.license = License.Licencia;

                    try
                    {
                        licenseResp.addons = THelperJson.TDeserializeListObjectOrDefault<Model.LicenseModel.Addons>(License.Addons);

                    }
                    catch
                    {


                    }
                    try
                    {
                        licenseResp.stationList = THelperJson.TDeserializeListObjectOrDefault<Model.LicenseModel.StationList>(License.StationList);

                    }
                    catch
                    {


                    }



                    oModel.licKey = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(License));

                    var _resp = sqlite.Insert<TblInfoLicense>(TFuncSP._sBD, oModel);
                }
                catch (Exception exc)
                {
                    info.InternalServerError_EN("Error al Actualizar la Licencia");
                    ImpTraza($"{ClassError}: error inesperado: {exc.Message}");
                }
                finally
                {
                    ImpTraza($"{ClassLast}");
                }

                return info;
            });
            task.Start();
            return task;
        }

        public TClassGeneric_DTO<TInfoEstatus_DTO, LicenseRespV2> VerifyLicense(string sKey, string bOffice, bool isOffline = false)
        {
            TInfoEstatus_DTO estatus = new TInfoEstatus_DTO();
            Inicializar(sKey);
            OK();
            TClassGeneric_DTO<TInfoEstatus_DTO, LicenseRespV2> info = new TClassGeneric_DTO<TInfoEstatus_DTO, LicenseRespV2>();

            try
            {
                lock (_Lock)
                {
                    string[] sParametro = TFuncSP.GetDecryptingKey(sKey);
                    string[] Parametros = { TFuncSP.ConexBD.Server.Replace(ConstSP.Local_Server, ConstSP.Local_Server_IP), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, sParametro[0] };
                    var License = new TaLicense(Parametros, ApiConex.ApiKey(), "", isOffline);

                    if (License.Error == 0)
                    {
                        try
                        {
                            if (!isOffline)
                                License.VerificarLicencia(ConstSP.Id, ConstSP.Inicializacion, ConstSP.ERP_Application, THelper_Encrypt_Compress.TEncrypt(ConstSP.DefaultSystem), "", "", false, "", "", bOffice, "");
                            else
                                License.VerificarLicenciaOffline(ConstSP.Id, ConstSP.ERP_Application, THelper_Encrypt_Compress.TEncrypt(ConstSP.DefaultSystem), "", sParametro[0].ToString(), bOffice, "");

                            
                            if (License.Error == 2115 || License.Error == 2117 || License.Error == 2118 || License.Error == 2119 || License.Error == 2120 || License.Error == 2121 || License.Error == 2122 || License.Error == 2123)
                            {
                                info.Info.StatusCode = (HttpStatusCode)StatusCodes.Status402PaymentRequired;
                                info.StatusCode = (HttpStatusCode)StatusCodes.Status402PaymentRequired;
                                info.Error = License.Error;
                                info.Mensaje = License.Mensaje;
                            }
                            else if (License.Error == 2114)
                            {
                                info.Info.StatusCode = (HttpStatusCode)StatusCodes.Status406NotAcceptable;
                                info.Error = License.Error;
                                info.Mensaje = License.Mensaje;
                                info.StatusCode = (HttpStatusCode)StatusCodes.Status400BadRequest;
                            }
                            else
                            {
                                info.Info.StatusCode = (HttpStatusCode)StatusCodes.Status200OK;
                                info.StatusCode = (HttpStatusCode)StatusCodes.Status200OK;
                                info.Mensaje = License.Mensaje;
                                info.Error = License.Error;
                                info.Data.licDays = License.DiasLicencia;
                                info.Data.vencDate = License.FechaVenc;
                                info.Data.license = License.Licencia;


                                InitDBDAL obj = new InitDBDAL();


                                LicenseResp LicensePOS = new LicenseResp();

                                LicensePOS.licDays = License.DiasLicencia;
                                LicensePOS.vencDate = License.FechaVenc;
                                LicensePOS.codSucu = License.CodSucu;
                                LicensePOS.nameSucu = License.NameSucu;
                                LicensePOS.license = License.Licencia;
                                try
                                {
                                    LicensePOS.addons = THelperJson.TDeserializeListObjectOrDefault<Model.LicenseModel.Addons>(License.Addons);
                                    LicensePOS.stationList = THelperJson.TDeserializeListObjectOrDefault<Model.LicenseModel.StationList>(License.StationList);

                                }
                                catch
                                {

                                }


                                var respLocalAsync = SaveAndUpdateStatLicense(LicensePOS);


                                LicensePOS = null;


                                if (!isOffline)
                                {
                                    //Actualzar la info de la base de dato
                                    estatus = obj.CheckDataBaseV2(sKey, bOffice);

                                    if (!estatus.IsOK)
                                    {
                                        info.Info.StatusCode = (HttpStatusCode)StatusCodes.Status424FailedDependency;
                                        info.Error = estatus.Error;
                                        info.Mensaje = estatus.Mensaje;
                                        info.StatusCode = (HttpStatusCode)StatusCodes.Status424FailedDependency;

                                        InternalServerError(info.Error, info.Mensaje, TTypeError.WARNING);
                                    }
                                }



                            }



                            if (!IsOK)
                            {
                                info.InfoEstatus(Error, Mensaje, (HttpStatusCode)StatusCodes.Status424FailedDependency, TTypeError.WARNING);
                            }
                        }
                        catch (Exception e)
                        {
                            info.InternalServerError(e);
                        }
                        finally
                        {
                            License = null;
                        }
                    }
                    else
                    {
                        info.Info.InternalServerError($"Error a verificar la Licencia {License.Mensaje}", TTypeError.WARNING);
                    }
                }
            }
            catch (Exception exc)
            {
                info.Info.StatusCode = (HttpStatusCode)StatusCodes.Status400BadRequest;
                info.Info.Mensaje = exc.Message;
                info.Info.Error = exc.HResult;
                info.InfoEstatus(Error, MensajeDev, (HttpStatusCode)StatusCodes.Status400BadRequest, TTypeError.WARNING);
            }
            return info;
        }


        public Task<TInfoEstatus_DTO> SaveLicense(string sKey, PostLicenseCode oDto, string bOffice, string lang)
        {


            var task = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();

                TInfoEstatus_DTO info = new TInfoEstatus_DTO();

                try
                {

                    string[] ParamKeyLic = TFuncSP.GetDecryptingKey(sKey);

                    String BD = TFuncSP.GetConexDB(ParamKeyLic[2]);

                    string[] Parametros = { TFuncSP.ConexBD.Server.Replace(ConstSP.Local_Server, ConstSP.Local_Server_IP), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, ParamKeyLic[0] };
                    var License = new TaLicense(Parametros, ApiConex.ApiKey());

                    if (License.Error == 0)
                    {
                        try
                        {
                            if(oDto.keyLic.Length < 10)
                            {
                                License.PostLicense(oDto.codAliCom);
                            }

                            else
                            {
                                License.PostKeyCode(oDto.keyLic, oDto.codAliCom);
                            }

                            if (License.Error == 0)
                            {
                                info.InfoEstatus(License.Error, THelperLang.GetMessage(ConstAPI.Message.MensajeDict, ConstSP.Message.MSG_LICENCIA_ACTIVADAD, lang), (HttpStatusCode)StatusCodes.Status200OK, TTypeError.INFO);
                            }
                            else
                            {
                                info.InfoEstatus(License.Error, License.Mensaje, (HttpStatusCode)StatusCodes.Status400BadRequest, TTypeError.INFO);
                            }
                        }
                        catch (Exception e)
                        {
                            info.InternalServerError(e);
                        }
                        finally
                        {
                            License = null;
                        }
                    }
                    else
                    {
                        info.InternalServerError($"{License.Mensaje}");
                    }
                }
                catch (Exception exc)
                {
                    info.InternalServerError(exc);
                }
                return info;
            });
            task.Start();
            return task;
        }

        public Task<TInfoEstatus_DTO> ActivateLicense(string sKey, PostLicense oDto, string bOffice, string lang = ConstSP.Default_Lang)
        {


            var task = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();

                TInfoEstatus_DTO info = new TInfoEstatus_DTO();



                try
                {
                    string[] ParamKeyLic = TFuncSP.GetDecryptingKey(sKey);

                    String BD = TFuncSP.GetConexDB(ParamKeyLic[2]);

                    string[] Parametros = { TFuncSP.ConexBD.Server.Replace(ConstSP.Local_Server, ConstSP.Local_Server_IP), TFuncSP.ConexBD.User, TFuncSP.ConexBD.Pass, ParamKeyLic[0] };

                    ImpTraza($"{ClassFirst} {String.Concat(ConstSP.ParamsSistem, Parametros[0], Parametros[1], Parametros[3])}");
                    var License = new TaLicense(Parametros, ApiConex.ApiKey());

                    try
                    {
                        License.VerificarLicencia(ConstSP.Id, ConstSP.Inicializacion, ConstSP.ERP_Application, THelper_Encrypt_Compress.TEncrypt(ConstSP.DefaultSystem), "", "", false, "", "", bOffice, "");

                        if (License.Error >= 0)
                        {
                            info.StatusCode = (HttpStatusCode)StatusCodes.Status500InternalServerError;
                            if (License.Error != 2113 && License.Error != 2116 && License.Error != 2117 && License.Error != 2120 && License.Error != 2121)
                            {

                                if (License.Error == 2114 || License.Error == 2115)
                                {
                                    License.PostLicense(oDto.codAliCom);

                                    info.StatusCode = (HttpStatusCode)StatusCodes.Status200OK;
                                }
                                else
                                {
                                    info.StatusCode = (HttpStatusCode)StatusCodes.Status400BadRequest;
                                }

                            }

                            if (License.Error == 2113)
                            {
                                if (License.Error == 0 || License.Error == 2113)
                                {
                                    info.StatusCode = (HttpStatusCode)StatusCodes.Status200OK;
                                }
                                else
                                {
                                    info.StatusCode = (HttpStatusCode)StatusCodes.Status500InternalServerError;
                                }
                            }

                            info.Error = License.Error;
                            info.Mensaje = License.Mensaje;

                        }
                        else
                        {
                            info.InfoEstatus(License.Error, License.Mensaje, (HttpStatusCode)StatusCodes.Status500InternalServerError, TTypeError.INFO);
                        }
                    }
                    catch (Exception e)
                    {
                        info.InternalServerError(e);
                    }
                    finally
                    {
                        License = null;
                    }

                }
                catch (Exception exc)
                {
                    info.InternalServerError(exc);
                }
                return info;
            });
            task.Start();
            return task;
        }
        public bool IsValidCreateStations(string sKey)
        {

            TDBMSQLite sqlite = new TDBMSQLite();

            Inicializar(sKey);

            bool resp = false;

            try
            {

                List<TblInfoLicense> LicenceLocal = sqlite.GetList<TblInfoLicense>(TFuncSP._sBD);

                if (sqlite.Error == 0)
                {
                    var Qtys = THelperJson.TDeserializeObjectOrDefault<LicenseResp>(THelper_Encrypt_Compress.TDecrypting(LicenceLocal[0].licKey)).stationQty;

                    int currentStation = Tran_Exec_SqlServer(BD, LicenseV2Query.GetQtyStations);


                    if (currentStation < Qtys)
                    {
                        resp = true;
                    }

                }
            }
            catch (Exception exc)
            {
                return false;
            }
            return resp;
        }

        public static String GetCodSucu()
        {
            string sCodSucu = "000-000";
            try
            {
                TDBMSQLite sqlite = new TDBMSQLite();
                List<TblInfoLicense> LicenceLocal = sqlite.GetList<TblInfoLicense>(TFuncSP._sBD);
                LicenseResp oLic = new LicenseResp();
                if (sqlite.Error == 0)
                {
                    oLic = THelperJson.TDeserializeObjectOrDefault<LicenseResp>(THelper_Encrypt_Compress.TDecrypting(LicenceLocal[0].licKey));
                    sCodSucu = oLic.codSucu;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return sCodSucu;
        }

        #endregion

        #region Other Methods
        public void ImpTraza(string sMensaje)
        {

            sMensaje += $"  {DateTime.Now.ToString("HH:mm:ss.fff")}";
            THelperLog.LogWrite(sTrace, sMensaje, true, true);
        }
        #endregion

        ~LicenseV2DAL()
        {
        }
    }
}
