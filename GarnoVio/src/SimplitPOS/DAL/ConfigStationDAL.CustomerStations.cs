/*
 * Lists a customer's active stations that its licence also covers, looks up one station by id
 * (registering it first when the licence lists it but it is not yet registered), and registers a
 * peripheric path for a station. Each public method clears the DAL status first, then reads
 * success or failure back from that status after its queries. Each one turns any exception into a
 * bad-request status on its result. Both station methods verify a TaLicense and read its outcome
 * while holding the shared syncLicense lock. The nested TStatusCode class supplies the numbers and
 * HTTP statuses these results carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using BraneNix;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// $Lista de puestos de la empresa
        /// </summary>
        public TListGeneric_DTO<TInfoEstatus_DTO, Util.GenericInfoModel.GetGenericInfo> TGetStationList(string customer, string stationId, string version, string idPeripheric)
        {
            // Clears the status left by any earlier call, because IsSuccess, GetMessage and
            // GetStatusCode below read that status.
            ResetStatus();

            //$^Crear cuerpo del resultado
            TListGeneric_DTO<TInfoEstatus_DTO, Util.GenericInfoModel.GetGenericInfo> result = new TListGeneric_DTO<TInfoEstatus_DTO, Util.GenericInfoModel.GetGenericInfo>();

            try
            {
                //$^Obtener puestos
                string cnx = TFuncSP.GetCnx(customer);
                string sql = ConfigStationQuery.TGetStation;

                // The status this query leaves decides the branch below; on success the first
                // table holds one encrypted key per station row.
                var dsResult = TExecuteDataSetParam(cnx, sql, ApiConex.BolIsSuperAdmin(), ApiConex.IsSuperUser());

                //$^Existen datos
                if (IsSuccess())
                {
                    //$^Rellenar información
                    List<Util.GenericInfoModel.GetGenericKey> listClaveStation = dsResult.Tables[0].TDataTableToListOrDefault<Util.GenericInfoModel.GetGenericKey>();
                    List<Model.ConfigStationModel.StationDetailV2> lstStationList = new List<Model.ConfigStationModel.StationDetailV2>();
                    listClaveStation.TForEach((e) =>
                    {
                        // Each row's key holds an encrypted, serialized station, so decrypting and
                        // then deserializing it yields its StationDetailV2.
                        lstStationList.Add(e.key.TDecrypting().TDeserializeObjectOrDefault<Model.ConfigStationModel.StationDetailV2>());
                    });

                    // Only stations with isActive set go on; the serialize and deserialize round
                    // trip on the next line converts them to GetGenericInfo without a hand-written
                    // mapping.
                    lstStationList = lstStationList.TWhereIf(x => x.isActive).TToList();
                    List<Util.GenericInfoModel.GetGenericInfo> listStationV2 = lstStationList.TSerializeObjectOrDefault().TDeserializeListObjectOrDefault<Util.GenericInfoModel.GetGenericInfo>();

                    // The licence is built, verified and read while holding syncLicense; the early
                    // return below releases the lock as it leaves.
                    lock (syncLicense)
                    {
                        TaLicense license = new TaLicense(TFuncSP.GetConexFormatLicense(customer), ApiConex.ApiKey(), "", true);
                        license.VerificarLicencia(1, "<LICENSE_PARAM_1>", "<LICENSE_PARAM_2>", "<LICENSE_PARAM_3>", "", "", false, "", "", version, "");
                        // A negative Error means the licence check failed, so the caller gets
                        // error number TRepeatOperation (503) with the licence's own message and
                        // no station data.
                        if (license.Error < 0)
                        {
                            result.InternalServerError(TStatusCode.TRepeatOperation, license.Mensaje, TTypeError.TLogicNotification, "");
                            return result;
                        }


                        //~Obtener lista de puestos
                        var listNewActivate = from simple in listStationV2
                                             join taStation in license.StationList on simple.Id equals taStation.stationId
                                             select new { simple.Id, taStation.stationId };

                        // The join keeps only ids present in both lists; for example, active ids A
                        // and B against licensed ids B and C give just B. The anonymous pairs are
                        // then converted to GetGenericInfo by the same round trip as above.
                        result.Data = listNewActivate.ToList().TDeserializeListObjectOrDefault<Util.GenericInfoModel.GetGenericInfo>();
                    }

                    // An empty join, whether from no active station or none of them licensed, is
                    // reported as NotFound with Error -1 and a message naming the peripheric.
                    if (result.Data.Count == 0)
                    {
                        result.Info.StatusCode = TStatusCode.TPreconditionNecessary;
                        result.StatusCode = TStatusCode.TPreconditionNecessary;
                        result.Info.Mensaje = Message.Message.Stat_NotFound(idPeripheric);
                        result.Mensaje = result.Info.Mensaje;
                        result.Error = -1;
                    }
                }
                else
                {
                    string bitacora = GetMessage();
                    // When the query failed with NotFound, the logged message is replaced with one
                    // saying the peripheric's configuration was not found; other failures keep the
                    // DAL's own message.
                    if ((int)GetStatusCode() == (int)TStatusCode.TPreconditionNecessary)
                    {
                        bitacora = Message.Message.Stat_NotFoundConfig(idPeripheric);
                    }

                    result.Info.InfoEstatus(GetErrorCode(), bitacora, GetStatusCode(), TTypeError.TLogicNotification, "");
                }

            }
            catch (Exception ex)
            {
                // Any exception is reported as status 400 in Info.
                result.Info.InternalServerError(ex, TStatusCode.TBadRequest, "");
            }


            return result;

        }

        /// <summary>
        /// $Buscar puesto por medio del codigo Guid SimplitPOS
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, Model.ConfigStationModel.StationDetailV2> TGetStationById(string customer, string stationId, string version, bool getStationAvailable)
        {
            ResetStatus();

            //$^Crear cuerpo del resultado
            TClassGeneric_DTO<TInfoEstatus_DTO, Model.ConfigStationModel.StationDetailV2> result = new TClassGeneric_DTO<TInfoEstatus_DTO, Model.ConfigStationModel.StationDetailV2>();

            try
            {
                //$^Obtener puestos
                string cnx = TFuncSP.GetCnx(customer);

                //$^Existen datos
                if (ValidateStationRegistered(stationId))
                {
                    // An already registered station is read straight away, with no licence check.
                    result = GetStationDetailV3(customer, stationId, "", getStationAvailable);
                }
                else
                {
                    //$^Conexion con supadmin y licencia
                    TaLicense ModelLicense = new TaLicense(TFuncSP.GetConexFormatLicense(customer), ApiConex.ApiKey(), "", true);
                    // Verification runs before the lock is taken; only reading its outcome and
                    // registering the station happen under syncLicense.
                    ModelLicense.VerificarLicencia(1, "<LICENSE_PARAM_1>", "<LICENSE_PARAM_2>", "<LICENSE_PARAM_3>", "", "", false, "", "", version, "");

                    lock (syncLicense)
                    {
                        //$^Obtener puesto
                        if (ModelLicense.Error < 0)
                        {
                            result.InternalServerError(TStatusCode.TRepeatOperation, ModelLicense.Mensaje, TTypeError.TLogicNotification, "");
                            return result;
                        }

                        //~Obtener lista de puestos
                        if (ModelLicense.StationList.Count > 0)
                        {
                            // The station is registered only when the verified licence lists its
                            // id; otherwise, including when the licence lists no stations, the
                            // freshly built result is returned without any error status.
                            var listStation = ModelLicense.StationList.TWhereIf(x => x.stationId == stationId).ToList();
                            if (listStation.Count > 0)
                            {
                                // Registration comes first so GetStationDetailV3 finds the station
                                // registered; the registration result isn't checked.
                                var resultRegistro = PostStationRegistered(stationId);
                                result =  GetStationDetailV3(customer, stationId, "", getStationAvailable);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Info.InternalServerError(ex, TStatusCode.TBadRequest, "");
            }

            return result;
        }

        /// <summary>
        /// $Registrar perifericos
        /// </summary>
        public TInfoEstatus_DTO TPostPeripheric(string customer, Model.ConfigStationModel.PostPeripheric peripheric, string version, string idPeripheric)
        {
            ResetStatus();

            //$^Conexion con supadmin
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();

            try
            {
                string cnx = TFuncSP.GetCnx(customer);

                //$^Validar si la licencia contiene este puesto                                      
                TFuncSP.SetConexDB();              
                // CheckTaSpStation runs before the insert against the same connection string; its
                // row count isn't used.
                string script = ConfigStationQuery.CheckTaSpStation;
                int result1 = ExecNonQuery(cnx, script, ApiConex.IsSuperUser());

                script = ConfigStationQuery.AddPeripheric;
                // Placeholders !1 and !2 take the station id and the path with each single quote
                // doubled, so C:\Dev's becomes C:\Dev''s inside a SQL string literal. A null value
                // gives a null replacement, which String.Replace treats as removing the
                // placeholder.
                script = script.Replace("!1", peripheric.idStation?.Replace("'", "''"));
                script = script.Replace("!2", peripheric.PeriphericPath?.Replace("'", "''"));

                int result2 = ExecNonQuery(cnx, script, ApiConex.IsSuperUser());

                // IsSuccess reflects the DAL status after both statements: success answers
                // Created, and failure answers Forbidden with the DAL's error code.
                if (IsSuccess())
                {
                    result.Created(Message.Message.Stat_RegisterSucces(idPeripheric));
                }
                else
                {
                    result.InfoEstatus(GetErrorCode(), Message.Message.ErrorMessage(idPeripheric), TStatusCode.TNotAllowed, TTypeError.TLogicNotification, "");
                } 
                

            }
            catch (Exception ex)
            {
                result.InternalServerError(ex, TStatusCode.TBadRequest, "");
            }

            return result;
        }

        /// <summary>Error numbers and statuses the station-list, station and peripheric jobs answer with.</summary>
        private static class TStatusCode
        {
            /// <summary>Error number of a refused licence check: the operation may be repeated later.</summary>
            public const int TRepeatOperation = 503;
            /// <summary>No station answers: the status the base DAL sets for an empty station table (as TIPO_ERROR.NODATA).</summary>
            public const System.Net.HttpStatusCode TPreconditionNecessary = System.Net.HttpStatusCode.NotFound;
            /// <summary>
            /// Status given to any exception caught by the three methods.
            /// </summary>
            public const int TBadRequest = 400;
            /// <summary>
            /// Status for a peripheric registration that the DAL reports as failed.
            /// </summary>
            public const System.Net.HttpStatusCode TNotAllowed = System.Net.HttpStatusCode.Forbidden;
        }
    }
}
