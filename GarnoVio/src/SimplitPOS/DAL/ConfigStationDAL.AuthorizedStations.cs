/*
 * Looks up licensed stations for a search prefix. TGetStation runs the station query, decrypts
 * each stored key into a station record, and keeps the active records whose name or id starts with
 * the prefix. It then checks the licence, and left-joins each station the licence marks as
 * authorized to those records. The private helpers and constant classes below expose the base
 * class's query state and the values the method compares with.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using static GarnoVio.SimplitPOS.Query.ConfigStationQuery;
using GarnoVio.Package;
using GarnoVio.Package.LINQ;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using BraneNix;
using BraneNix.DTO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using static GarnoVio.Package.THelperConvert;
using static GarnoVio.Package.LINQ.THelperLinq;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using static GarnoVio.Package.THelperJson;
using static GarnoVio.SimplitPOS.Util.ApiConex;
using static GarnoVio.Package.THelper_Encrypt_Compress;
using System.Collections.Concurrent;
using System.Data;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : GarnoVio.Package.DAL.TBase_ExecScript_DAL
    {
        public TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus> TGetStation(string cnxsqlite, bool inputdatabase, bool outputcorreo, string stationId)
        {
            // The base OK() is called before any query runs; the helpers below then read the
            // base's IsOK, Mensaje, Error and StatusCode.
            this.TSetQueryModule();

            TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus> obj = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus>();
            try
            {
                string cnx = TFuncSP.GetCnx(cnxsqlite);
                string script = Query.ConfigStationQuery.TGetStation;

                var dt = TExecuteDataSetParam(cnx, script, outputcorreo, false);
                if (this.TIsSuccessfulQuery())
                {
                    // The second table of the result holds the encrypted keys with their status,
                    // so the script must return at least two tables or the indexing throws and the
                    // catch reports it.
                    var dataKeyStatusList = THelperConvert.TDataTableToListOrDefault<GetGenericKeyStatus>(dt.Tables[1]);

                    //Obtiene el listado de estaciones enmascaradas.
                    List<StationDetailV2> dataListBd = new List<StationDetailV2>();
                    dataKeyStatusList.TForEach(stat =>
                    {
                        // Each key decrypts to a JSON station record, and the row's status then
                        // overrides the record's.
                        StationDetailV2 sta = THelperJson.TDeserializeObjectOrDefault<StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(stat.key));
                        sta.status = stat.status;
                        dataListBd.Add(sta);
                    });
                    //Filtro
                    dataListBd = THelperLinq.TToList(THelperLinq.TWhereIf(dataListBd, stat => (stat.name.ToUpper().StartsWith(stationId.ToUpper()) || stat.id.ToUpper().StartsWith(stationId.ToUpper())) && stat.active));
                    // The JSON round trip turns the records into GetGenericStatus items, whose id
                    // is joined with the licence list below.
                    var dataList = THelperJson.TDeserializeListObjectOrDefault<GetGenericStatus>(THelperJson.TSerializeObjectOrDefault(dataListBd));

                    lock (syncLicense)
                    {
                        var lic = new TaLicense(TFuncSP.GetConexFormatLicense(cnxsqlite), ApiKey(), "");
                        lic.VerificarLicencia(TFuncSP.GetCountryCode(), TFuncSP.GetToken(), TFuncSP.GetSerialId(), "",
                            "", "", true, "", "", TFuncSP.GetProductId(), "");

                        // Any licence error ends the call with 401 and the licence's message, and
                        // returning inside the lock still releases it.
                        if(lic.Error != TIPO_ERROR.NONE)
                        {
                            obj.InternalServerError(TTypeStatus.Unauthorized, lic.Mensaje, TTypeError.SERVEREXCEPTION, "");
                            return obj;
                        }

                        // This is a left join. An authorized licence station with no matching
                        // record, e.g. id "E07" dropped by the prefix filter, still comes back
                        // with name "E07" and active 0. Licence stations whose status is not 1 are
                        // left out.
                        var result = (from stat in lic.StationList
                                      join gs in dataList on stat.stationId equals gs.id into sub
                                      from substat in sub.DefaultIfEmpty()
                                      where stat.status == (int)TTypeStatus.Authorized
                                      select new
                                      {
                                          stationId = stat.stationId,
                                          name = substat?.name ?? stat.stationId,
                                          active = substat?.status ?? 0
                                      }).ToList();

                        obj.Data = THelperJson.TDeserializeListObjectOrDefault<GetGenericStatus>(result);
                    }
                    // An empty join means the licence authorizes no station, so Info is set to
                    // NotFound with error 0.
                    if (obj.Data.Count == 0)
                    {
                        obj.Info.StatusCode = TTypeStatus.NotFound;
                        obj.Info.Mensaje = Message.Stat_NotFound(stationId);
                        obj.Info.Error = 0;
                    }

                }
                else
                {
                    string mensaje = this.TGetMensaje();
                    // When the base's StatusCode is NotFound, the message names the searched
                    // station instead of using the base message.
                    if (this.TGetError() == TIPO_ERROR.NODATA) mensaje = Message.Stat_NotFoundConfig(stationId);
                    obj.Info.InfoEstatus(this.TGetStatus(), mensaje, this.TGetError(), TTypeError.DATABASE, "");
                }
            }
            catch (Exception e)
            {
                // Failures from decrypting, deserializing or the licence check are reported here.
                obj.Info.InternalServerError(e);
            }

            return obj;
        }

        // Licence checks of TGetStation run one at a time.
        private static readonly object syncLicense = new object();

        private void TSetQueryModule() => OK();

        private bool TIsSuccessfulQuery() => IsOK;

        private string TGetMensaje() => Mensaje;

        /// <summary>Error number of the last query (InfoEstatus' nError).</summary>
        private int TGetStatus() => Error;

        /// <summary>Status of the last query (NotFound when the station table came back empty).</summary>
        private System.Net.HttpStatusCode TGetError() => StatusCode;

        /// <summary>Outcomes TGetStation compares with: the licence's error count and the query's status.</summary>
        private static class TIPO_ERROR
        {
            public const int NONE = 0;
            public const System.Net.HttpStatusCode NODATA = System.Net.HttpStatusCode.NotFound;
        }

        /// <summary>Licence station states and the answers TGetStation gives for them.</summary>
        private static class TTypeStatus
        {
            public const int Unauthorized = 401;
            public const int Authorized = 1;
            public const System.Net.HttpStatusCode NotFound = System.Net.HttpStatusCode.NotFound;
        }

        /// <summary>
        /// Passes the flags straight to the base SQL Server query. TGetStation sends outputcorreo
        /// as the first-table check and false for the template.
        /// </summary>
        private DataSet TExecuteDataSetParam(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla) => Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);
    }
}
