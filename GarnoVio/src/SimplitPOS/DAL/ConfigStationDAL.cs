/*
 * Reads and writes point-of-sale station settings in SQL Server for the tenant picked by a key:
 * stations, peripherals, ticket titles, and per-station hidden item and category lists. Most
 * public methods create a Task, start it themselves and return it. Inside, they resolve the
 * connection string from the key through TFuncSP, run a query or procedure through the base
 * class's SQL helpers, and fill a status DTO from the base class's IsOK flag read right after that
 * call. The station detail readers call GetConfigItem and GetConfigCategory, block on their
 * results, and then fall back to default objects wherever data is missing. Station ids and hidden
 * lists are spliced into script text only after passing through EscapeSqlLiteral, and station
 * inserts pass through one static lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package;
using System.Threading.Tasks;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Globalization;
using System.Threading;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        #region Constructors

        /// <summary>
        /// Sets nothing up. Every method takes the tenant key per call, and the only field of this
        /// class is the static lock below.
        /// </summary>
        public ConfigStationDAL()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Static, so one monitor is shared by every instance in the process. PostConfigStation
        /// holds it across ID choice, duplicate check and insert, so within this process two
        /// concurrent posts for the same machine cannot both pass the check before either row is
        /// written.
        /// </summary>
        private static readonly object _regLock = new object();

        /// <summary>
        /// Doubles each single quote, so a value spliced between quotes in a SQL script keeps the
        /// literal closed where the script means it to be: it's becomes it''s. A null value comes
        /// back as null through the null-conditional call.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Inserta una estación
        /// </summary>
        public Task<TInfoEstatus_DTO> PostConfigStation(string sKey, PostStation oDto,
                    string lang = "ES")
        {
            string sBoffice = TMensajes.Xtraer(28340);
            // The branch office code comes from the key outside the task and is captured by the
            // lambda for both ID lookups.
            sBoffice = TFuncSP.GetBoffice(sKey);
            // The task is created cold and started just before returning, so the caller always
            // gets a running task it can await or block on.
            var oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                // The UI culture is set on the thread that runs the body, from a configured
                // culture name, before any other work in the body.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TMensajes.Xtraer(28340));
                TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);
                // An ID from GetRandIDAllIDClients. When it is non-empty it replaces the ID chosen
                // inside the lock.
                string sIDClient_ID = new TInfoEnvelope_DAL() { OnTraza = p => OnTraza(p) }.GetRandIDAllIDClients(sKey, sBoffice);
                // Removes the literal text null wherever it appears in the address. An ip of
                // "null" becomes an empty string, and "10.0.0.null" becomes "10.0.0.".
                oDto.ip = oDto.ip.Replace("null", "");
                // Starting values. A failed insert sets only IDError and Data, so on that path
                // IDMessage keeps 86343.
                oRes.IDError = 0;
                oRes.IDMessage = 86343;

                lock (_regLock)
                {
                    // A new ID from GetRandIDAll is taken under the lock and is then overridden by
                    // the client ID when one was found.
                    oDto.id = new TInfoEnvelope_DAL() { OnTraza = p => OnTraza(p) }.GetRandIDAll(sKey, sBoffice);

                    if (!string.IsNullOrEmpty(sIDClient_ID)) oDto.id = sIDClient_ID;

                    // A machine name already on file stops the insert: the result carries Error,
                    // message 22277 and the machine name, and returning here releases the lock. A
                    // lookup failure inside EXIST_STATION reads as no duplicate, so the insert
                    // still runs.
                    if (EXIST_STATION(sKey, oDto.machine, REQ: false))
                    {
                        oRes.IDError = TTypeError.Error;
                        oRes.IDMessage = 22277;
                        oRes.Data = oDto.machine;
                        return oRes;
                    }

                    // An absent dispatch ID goes to the procedure as the text null, so an empty
                    // string and a null value both become "null".
                    string idDispatch = "null";
                    if (!string.IsNullOrEmpty(oDto.idDispatch))
                        idDispatch = oDto.idDispatch;

                    string sMachineName = oDto.machine;
                    // Storages are cleared before the call, so that positional value is always
                    // null for an insert.
                    oDto.storages = null;

                    // Calls the procedure named by configured text with positional values, whose
                    // order is tied to the procedure's parameter list. Booleans go as 0 or 1. The
                    // pre-sales block goes as JSON (an empty object when absent) together with its
                    // isPreSales flag, and the country is fixed to SPAIN.
                    DataSet ODts = Get_DataSet_SqlServer(
                      sCnx, TMensajes.Xtraer(53473),
                      oDto.id, TFuncSP.GetBoffice(sKey), oDto.name, TMensajes.Xtraer(10014), oDto.machine,
                      oDto.ip, oDto.port, oDto.capitalNoMatch == false ? 0 : 1, oDto.scaleLyMatch == false ? 0 : 1, oDto.isDefault == false ? 0 : 1,
                      oDto.isWeb == false ? 0 : 1, idDispatch, oDto.idPrintWeb,
                      oDto.idAppointment, oDto.dispatchMinValidate, oDto.dispatchMinVoucher, oDto.dispatchCitasVoucher, oDto.status,
                      oDto.storages, GarnoVio.SimplitPOS.Model.Country.SPAIN,
                      THelperJson.TSerializeObject(oDto.preSales != null ? oDto.preSales :
                      new object()), !(oDto.preSales?.isPreSales ?? false) ? 0 : 1,
                      !oDto.contingencies ? 0 : 1, !oDto.isApiV3 ? 0 : 1, !oDto.mixedPayment ? 0 : 1,
                      !oDto.printZero ? 0 : 1, !oDto.selectLocation ? 0 : 1, !oDto.sellOnPos ? 0 : 1);
                    // On failure, Data gets the machine name saved before the call, so the caller
                    // can tell which station was rejected.
                    if (!base.IsOK)
                    {
                        oRes.IDError = TTypeError.Error;
                        oRes.Data = sMachineName;
                    }
                    else
                    {
                        // A fresh typed data set receives the default printers loaded next.
                        DataSetConfigStation oData = new DataSetConfigStation();

                        // Recuperando impresoras default
                        string sCnxts = TFuncSP.GetCnxTS(sKey);
                        // Loads the default printers over the separate connection from GetCnxTS,
                        // with each row mapped through MapPrinterDefault.
                        base.Get_ListExec_SQLServer<DataSetConfigStation.PrintersRow>(sCnxts, oData, false, MapPrinterDefault) ;

                        oRes.IDError = TTypeError.Ok;
                        oRes.IDMessage = 18839;
                        // Success returns the station ID chosen above, which may be the client ID.
                        oRes.Data = oDto.id;


                    }


                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Lists stations for a branch office. An empty id is sent as the text NULL, so id ""
        /// passes "NULL" and id "7" passes "7". An empty list is not an error: it yields
        /// Information with message 28437. A non-empty list yields Ok with 18839, and a failed
        /// query yields InternalServerError with Warning.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus>> GetStationEncrypt(string sKey, string boffice = "00000", string id = "", string lang = "ES")
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus> oRes = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus>();

                string sCnx = TFuncSP.GetCnx(sKey);
                string script = ConfigStationQuery.TGetStationEncrypt;
                List<GetGenericStatus> oList = Get_List_SqlServer<GetGenericStatus>(
                    sCnx, script, false, true,
                    (id == "") ? "NULL" : id,
                    boffice
                    );

                if (base.IsOK)
                {
                    oRes.Data = oList;
                    // Zero rows still come back as Data, an empty list, next to the Information
                    // status.
                    if (oList.Count == 0)
                    {
                        oRes.GenericInfo.IDError = TTypeError.Information;
                        oRes.GenericInfo.IDMessage = 28437;
                    }
                    else
                    {
                        oRes.GenericInfo.IDError = TTypeError.Ok;
                        oRes.GenericInfo.IDMessage = 18839;
                    }

                }
                else
                    oRes.InternalServerError(28437, "", TTypeError.Warning);

                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Same shape as GetStationEncrypt, but it reads GetGenericInfo rows and passes only the
        /// branch office to the query. The id argument is not sent.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetStationEncryptNo(string sKey, string boffice = "00000", string id = "a", string lang = "ES")
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oRes = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

                string sCnx = TFuncSP.GetCnx(sKey);
                string script = ConfigStationQuery.TGetStationEncryptNo;
                List<GetGenericInfo> oList = Get_List_SqlServer<GetGenericInfo>(
                    sCnx, script, false, true,
                    boffice
                    );

                if (base.IsOK)
                {
                    oRes.Data = oList;
                    if (oList.Count == 0)
                    {
                        oRes.GenericInfo.IDError = TTypeError.Information;
                        oRes.GenericInfo.IDMessage = 28437;
                    }
                    else
                    {
                        oRes.GenericInfo.IDError = TTypeError.Ok;
                        oRes.GenericInfo.IDMessage = 18839;
                    }

                }
                else
                    oRes.InternalServerError(28437, "", TTypeError.Warning);

                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Builds the full detail of one station. The stored row keeps the settings as an encrypted
        /// JSON key, which is decrypted and deserialized. The hidden item and category lists,
        /// storage and favourites are then filled in from other queries or from defaults.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2>> GetConfigStationDetailEncryptV2(string sKey, string boffice = "00000", string id = "", string lang = "ES",
            bool isDefault = true)
        {
            var oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2>>(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2> oRes = new TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2>();

                string sCnx = TFuncSP.GetCnx(sKey);
                string script = ConfigStationQuery.TGetStationDetail;
                // The id replaces a placeholder in the script text after its quotes are doubled,
                // rather than being bound as a parameter.
                script = script.Replace(TP.Xtraer(18545), EscapeSqlLiteral(id.ToString()));
                DataSet dataSet = Get_DataSet_SqlServer(
                    sCnx, script, false, true
                    );

                // A failed query and a missing row are treated alike. With isDefault, a blank
                // detail comes back whose id and name are both the requested id and whose lists
                // and storage are empty objects, not null. Without isDefault, Data stays as the
                // DTO's constructor left it.
                if (!base.IsOK || dataSet.Tables[TP.Xtraer(18549)].Rows.Count == 0)
                {
                    if (isDefault)
                    {
                        oRes.Data = new StationDetailV2();
                        oRes.Data.storage = new Storage();
                        oRes.Data.itemHide = new List<ItemHide>();
                        oRes.Data.categoryHide = new List<CategoryHide>();
                        oRes.Data.id = id;
                        oRes.Data.name = id;
                    }
                }
                else
                {
                    // When several rows match, only the first is used.
                    GetStationDetail data = THelperConvert.TDataTableToListOrDefault<GetStationDetail>(
                    dataSet.Tables[TP.Xtraer(18549)])[0];
                    // The key column holds the encrypted JSON of the whole detail. The status is
                    // then copied from its own column, so the row's status wins over any status
                    // inside the JSON.
                    oRes.Data = THelperJson.TDeserializeObjectOrDefault<StationDetailV2>(
                    THelper_Encrypt_Compress.TDecrypting(data.key));
                    oRes.Data.status = data.status;

                    // Each sibling read is started as its own task, and this body blocks on it
                    // with Result before starting the next, so the two run one after the other.
                    var itemHide = GetConfigItem(sKey, id).Result;
                    var categoryHide = GetConfigCategory(sKey, id).Result;

                    // A hidden list is used only when its read succeeded and returned data. The
                    // text in Data is deserialized as JSON; otherwise an empty list is set, so
                    // callers do not get null here.
                    if (itemHide.IsOK && !THelperValidate.TIsNull(itemHide.Data))
                        oRes.Data.itemHide = THelperJson.TDeserializeListObjectOrDefault<ItemHide>(itemHide.Data);
                    else
                        oRes.Data.itemHide = new List<ItemHide>();

                    if (categoryHide.IsOK && !THelperValidate.TIsNull(categoryHide.Data))
                        oRes.Data.categoryHide = THelperJson.TDeserializeListObjectOrDefault<CategoryHide>(categoryHide.Data);
                    else
                        oRes.Data.categoryHide = new List<CategoryHide>();

                    // A storage missing from the decrypted JSON becomes an empty object.
                    if (THelperValidate.TIsNull(oRes.Data.storage))
                    {
                        oRes.Data.storage = new Storage();
                    }

                    // Favourites are queried only when the decrypted JSON had none.
                    if (THelperValidate.TIsNullOrEmpty(oRes.Data.favs))
                    {
                        string scriptfavs = ConfigStationQuery.GetFavs;
                        scriptfavs = scriptfavs.Replace(TP.Xtraer(28220), EscapeSqlLiteral(id));
                        var favs = Get_List_SqlServer<GetGenericInfoType>(
                        sCnx, scriptfavs, false, true
                        );
                        // The station's own favourites are tried first. If that query returns zero
                        // rows, the same script runs again with the placeholder replaced by empty
                        // text, and its result is kept.
                        if (base.IsOK)
                        {
                            if (favs.Count == 0)
                            {
                                scriptfavs = ConfigStationQuery.GetFavs;
                                scriptfavs = scriptfavs.Replace(TP.Xtraer(28220), "");
                                favs = Get_List_SqlServer<GetGenericInfoType>(
                                sCnx, scriptfavs, false, true
                                );
                            }
                            oRes.Data.favs = favs;
                        }
                        else
                        {
                            // A failed first favourites query leaves an empty list rather than
                            // null.
                            oRes.Data.favs = new List<GetGenericInfoType>();
                        }
                    }

                }

                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Saves one peripheral's settings through a configured procedure, with positional values
        /// taken straight from the DTO.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostConfigPeripheric(string sKey, PostPeripheric oDto,
                                string lang = "ES")
        {
            // The culture is set on the calling thread here, before the task is built, whereas
            // PostConfigStation sets it inside the task body.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TMensajes.Xtraer(28340));
            var oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                DataSet ODts = Get_DataSet_SqlServer(
                  sCnx, TMensajes.Xtraer(38393),
                  oDto.id, oDto.typeDevice, oDto.name, oDto.model, oDto.port, oDto.baudRate,
                  oDto.functions, oDto.dataBits, oDto.stopBits, oDto.parity,
                  oDto.show, oDto.printType, oDto.preQuotePaperCount, oDto.paperCount,
                  oDto.copyPaperCount, oDto.fido);

                // On failure the result carries code 16851 with Information, and Data holds an
                // HTML rendering of whatever the data set returned. On success the message is
                // 37838.
                if (!base.IsOK)
                {
                    oRes.InternalServerError(16851,
                    TMensajes.Traeme(44411),
                    TTypeError.Information);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts
                    );

                }
                else
                {

                    oRes.IDError = TTypeError.Ok;
                    oRes.IDMessage = 37838;
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Updates the station named by the route id. The whole station object is also sent as
        /// JSON.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutConfigStation(string id, string sKey, PutStation oDto,
            string lang = "ES")
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TMensajes.Xtraer(28340));
            var oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);


                // Optional values travel as the text null when absent. A missing dispatch ID or
                // station status becomes "null", and a present status is sent through ToString.
                string idDispatch = "null";
                if (!string.IsNullOrEmpty(oDto.idDispatch))
                    idDispatch = oDto.idDispatch;


                string stat = "null";

                if (oDto.station.status != null)
                    stat = oDto.station.status.ToString();


                // Hidden items and categories are sent as counts, not as lists: three hidden items
                // give 3, and a null list gives 0.
                int itemHide = 0;
                if (oDto.station.itemHide != null)
                    itemHide = oDto.station.itemHide.Count;
                int categories = 0;
                if (oDto.station.categoryHide != null)
                    categories = oDto.station.categoryHide.Count;

                // Printers are cleared before the station is serialized, so the JSON sent with the
                // update carries no printers.
                oDto.station.printers = null;
                // The values are positional again. Here the branch office comes after idDispatch,
                // and the literal false sits between the station JSON and the status.
                DataSet ODts = Get_DataSet_SqlServer(
                  sCnx, TMensajes.Xtraer(44432),
                  id, oDto.name, TMensajes.Xtraer(10014), oDto.machine, oDto.ip, oDto.port,
                  oDto.capitalNoMatch == false ? 0 : 1, oDto.scaleLyMatch == false ? 0 : 1, oDto.isDefault == false ? 0 : 1,
                  oDto.isWeb == false ? 0 : 1, idDispatch, TFuncSP.GetBoffice(sKey), oDto.idPrintWeb, oDto.idAppointment,
                  oDto.minimumValidateDispatch, oDto.dispatchMinVoucher, oDto.dispatchCitasVoucher, THelperJson.TSerializeObject(oDto.station),
                  false, stat, itemHide, categories, oDto.showNumber, oDto.typeSalesMovil,
                  THelperJson.TSerializeObject(oDto.preSales != null ? oDto.preSales :
                  new object()), !(oDto.preSales?.isPreSales ?? false) ? 0 : 1,
                  !oDto.contingencies ? 0 : 1,
                  !oDto.isApiV3 ? 0 : 1,
                  !oDto.mixedPayment ? 0 : 1,
                  !oDto.printZero ? 0 : 1,
                  !oDto.selectLocation ? 0 : 1,
                  !oDto.sellOnPos ? 0 : 1);

                // Failure reports code 16851 with Err and an HTML rendering of the data set.
                // Success sets message 44431.
                if (!base.IsOK)
                {
                    oRes.InternalServerError(16851, TP.Xtraer(18558), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                else
                {
                    oRes.IDError = TTypeError.Ok;
                    oRes.IDMessage = 44431;
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Looks up the stations for the id and the key's branch office, and returns them as JSON
        /// text in Data.
        /// </summary>
        public Task<TInfoEstatus_DTO> GetStationAssigned(string sKey, string id)
        {
            var oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);
                DataSet ODts = base.Get_DataSet_SqlServer(sCnx,
                    ConfigStationQuery.TGetStations,
                    id,
                    TFuncSP.GetBoffice(sKey)
                    );

                if (!base.IsOK)
                {
                    oRes.InternalServerError(17495, "", TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                else
                {

                    // With rows, the named result table is serialized to JSON. With none, Data
                    // gets a fixed configured text. Both cases end as Ok with message 44427.
                    if (ODts.Tables[TP.Xtraer(18562)].Rows.Count > 0)
                    {
                        DataTable dt =
                        new DataSetConfigStation.ConfigStationDataTable();
                        dt = ODts.Tables[TP.Xtraer(18566)];
                        oRes.Data = THelperJson.TSerializeObject(dt);
                    }
                    else
                        oRes.Data = TP.Xtraer(15760);

                    oRes.IDError = TTypeError.Ok;
                    oRes.IDMessage = 44427;
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Needs no database. The station types are a JSON text held in ConfigStationQuery and
        /// deserialized as they are, and GenericInfo keeps its defaults.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, StationType>> GetStationType(string sKey)
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, StationType>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, StationType> oRes = new TListGeneric_DTO<TInfoEstatus_DTO, StationType>();
                oRes.Data = THelperJson.TDeserializeObject<List<StationType>>(ConfigStationQuery.TGetStationType);
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns the category configuration list.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetCategoryConf(string sKey)
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oRes = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

                string sCnx = TFuncSP.GetCnx(sKey);

                string s = ConfigStationQuery.TGetCatConfSys;

                oRes.Data = base.Get_List_SqlServer<GetGenericInfo>(sCnx, s, false, true);

                // Data is assigned from the call even when it fails. The failure is reported
                // through InternalServerError with code 16335.
                if (!base.IsOK)
                {
                    oRes.InternalServerError(16335, TP.Xtraer(35071), TTypeError.Err);

                }


                return oRes;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Returns the items of one category as seen by a station. The station and branch office
        /// are spliced into placeholders in the script and are also passed as positional values
        /// together with the category ID.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetItemByCat>>
        GetItemsByCat(string sKey, string station, int categoryId)
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetItemByCat>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetItemByCat> oRes = new TListGeneric_DTO<TInfoEstatus_DTO,
                GetItemByCat>();

                string sCnx = TFuncSP.GetCnx(sKey);
                string script = ConfigStationQuery.TGetItemsByCat;
                script = script.Replace(TP.Xtraer(28220), EscapeSqlLiteral(station));
                script = script.Replace(TP.Xtraer(35079), TFuncSP.GetBoffice(sKey));
                List<GetItemByCat> oList = Get_List_SqlServer<GetItemByCat>(
                    sCnx, script, false, true,
                    station,
                    TFuncSP.GetBoffice(sKey),
                    categoryId
                    );

                // On failure Data stays unset and code 16335 is reported.
                if (!base.IsOK)
                {
                    oRes.InternalServerError(16335, "", TTypeError.Err);

                }
                else
                {

                    oRes.Data = oList;

                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Unassigns the station with this id through a configured procedure.
        /// </summary>
        public Task<TInfoEstatus_DTO> UnassignStat(string sKey, string id)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TMensajes.Xtraer(28340));
            var oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                // The cast makes the id a single object value in the parameter array.
                DataSet ODts = Get_DataSet_SqlServer(
                  sCnx, TMensajes.Xtraer(30001),
                  (object)id
                  );

                if (!base.IsOK)
                {
                    oRes.InternalServerError(16335, TP.Xtraer(29742), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                else
                {


                    oRes.IDError = TTypeError.Ok;
                    oRes.IDMessage = 31958;
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Writes a station's ticket titles: three headers, ten footers, date and time formats, the
        /// labels of the order block, and the two QR flags as 0 or 1.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutTtitles(string sKey, string id, PutTitles oDto,
            string lang = "ES")
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(TMensajes.Xtraer(28340));
            var oTask = new Task<TInfoEstatus_DTO>(() =>
          {
              TInfoEstatus_DTO oRes = new TInfoEstatus_DTO();

              string sCnx = TFuncSP.GetCnx(sKey);
              DataSet ODts = Get_DataSet_SqlServer(
                sCnx, TMensajes.Xtraer(58821),
                oDto.ticket.header1, oDto.ticket.header2, oDto.ticket.header3, oDto.ticket.footer1,
                oDto.ticket.footer2, oDto.ticket.footer3, oDto.ticket.footer4, oDto.ticket.footer5,
                oDto.ticket.footer6, oDto.ticket.footer7, oDto.ticket.footer8, oDto.ticket.footer9,
                oDto.ticket.footer10, oDto.ticket.dateFormatId, oDto.ticket.timeFormatId,
                oDto.ticket.order.header1, oDto.ticket.order.header2, oDto.ticket.order.header3,
                oDto.ticket.order.comment, oDto.ticket.order.comandCuts, oDto.ticket.order.dispatchTypeCancel,
                oDto.ticket.order.subTotalLabel,
                oDto.ticket.order.tipLabel, id, !oDto.ticket.qrAnverse ? 0 : 1, !oDto.ticket.qrVerse ? 0 : 1);

              // Only failure touches the result. A success returns it with its constructed
              // defaults.
              if (!base.IsOK)
              {
                  oRes.InternalServerError(16335, TMensajes.Traeme(56875), TTypeError.Err);
                  oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

              }
              return oRes;
          });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Stores the hidden item list for a station.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigItem(string sKey, CofigHideItem oDto,
          string lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRes = new TInfo_Anonymous_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                // The script is assembled from configured fragments around the escaped hiddenItems
                // and stationId. The same two values are also passed as parameters.
                string script = TP.Xtraer(55378) + EscapeSqlLiteral(oDto.hiddenItems) + TP.Xtraer(10219) + EscapeSqlLiteral(oDto.stationId) + TP.Xtraer(70519);
                object[] oParameter =
                   {
                                    oDto.hiddenItems,
                                    oDto.stationId
                                };
                DataSet ODts = Get_DataSet(
                  sCnx, TTypeDB.TSqlServer, script,
                  oParameter);

                if (!base.IsOK)
                {
                    oRes.InternalServerError(70500, TP.Xtraer(70512), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Works like PostConfigItem, but with a different middle fragment between the two values
        /// and its own error codes, 65126 and 65130.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigCategory(string sKey, CofigHideItem oDto,
            string lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRes = new TInfo_Anonymous_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                string script = TP.Xtraer(55378) + EscapeSqlLiteral(oDto.hiddenItems) + TP.Xtraer(54118) +
                EscapeSqlLiteral(oDto.stationId) + TP.Xtraer(70519);
                object[] oParameter =
                   {
                                oDto.hiddenItems,
                                oDto.stationId
                            };
                DataSet ODts = Get_DataSet(
                  sCnx, TTypeDB.TSqlServer, script,
                  oParameter);

                if (!base.IsOK)
                {
                    oRes.InternalServerError(65126, TP.Xtraer(65130), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Reads a station's hidden item list as text. The detail readers consume this result and
        /// deserialize Data as JSON.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigItem(string sKey, string stationId, string lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRes = new TInfo_Anonymous_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                // The escaped station id sits between an opening and a closing fragment.
                string script = TP.Xtraer(55524) + EscapeSqlLiteral(stationId) + TP.Xtraer(70519);
                object[] oParameter =
                {
                    stationId
                };
                DataSet ODts = Get_DataSet(
                  sCnx, TTypeDB.TSqlServer, script,
                  oParameter);

                if (!base.IsOK)
                {
                    oRes.InternalServerError(6478, TP.Xtraer(54129), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                else
                {
                    // With a row, Data is the first cell of the first row cast to string. With no
                    // rows it is the row count as text, which is "0".
                    if (ODts.Tables[TP.Xtraer(54134)].Rows.Count > 0)
                        oRes.Data = (string)ODts.Tables[TP.Xtraer(54139)].Rows[0][0];
                    else
                        oRes.Data = ODts.Tables[TP.Xtraer(54144)].Rows.Count.ToString();
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Works like GetConfigItem, but the escaped station id is spliced twice, around the
        /// category fragment.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigCategory(string sKey, string stationId, string lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oRes = new TInfo_Anonymous_DTO();

                string sCnx = TFuncSP.GetCnx(sKey);

                string script = TP.Xtraer(55524) + EscapeSqlLiteral(stationId) + TP.Xtraer(54118) + EscapeSqlLiteral(stationId) + TP.Xtraer(70519);
                object[] oParameter =
                   {
                    stationId
                };
                DataSet ODts = Get_DataSet(
                  sCnx, TTypeDB.TSqlServer, script,
                  oParameter);

                if (!base.IsOK)
                {
                    oRes.InternalServerError(76897, TP.Xtraer(54129), TTypeError.Err);
                    oRes.Data = TReadDatasetToHTML.TReadDataSet(ODts);

                }
                else
                {
                    // With no rows, Data is "0 de 0" followed by a configured suffix, because the
                    // count read is that of an empty table.
                    if (ODts.Tables[TP.Xtraer(54134)].Rows.Count > 0)
                        oRes.Data = (string)ODts.Tables[TP.Xtraer(54139)].Rows[0][0];
                    else
                        oRes.Data = "0 de " + ODts.Tables[TP.Xtraer(54144)].Rows.Count.ToString() + TP.Xtraer(61655);
                }
                return oRes;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Synchronous twin of GetConfigStationDetailEncryptV2. It passes lang to the hidden-list
        /// reads. When no row exists and isDefault is false, it reports code 29094 as Information
        /// instead of leaving the result untouched.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2> GetStationDetailV3(string sKey, string id, string lang = "ES",
            bool isDefault = true)
        {

            TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2> oRes = new TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2>();
            // The catch rethrows with a bare throw, so the original stack trace reaches the
            // caller.
            try
            {
                string sCnx = TFuncSP.GetCnx(sKey);
                string script = ConfigStationQuery.TGetStationDetail;
                script = script.Replace(TP.Xtraer(18545), EscapeSqlLiteral(id.ToString()));
                DataSet dataSet = Get_DataSet_SqlServer(
                    sCnx, script, false, true
                    );

                // A failed query and a missing row take the same branch, as in the task-based
                // version.
                if (!base.IsOK || dataSet.Tables[TP.Xtraer(18549)].Rows.Count == 0)
                {
                    if (isDefault)
                    {
                        oRes.Data = new StationDetailV2();
                        oRes.Data.storage = new Storage();
                        oRes.Data.itemHide = new List<ItemHide>();
                        oRes.Data.categoryHide = new List<CategoryHide>();
                        oRes.Data.id = id;
                        oRes.Data.name = id;
                    }
                    else
                        oRes.InternalServerError(29094, "", TTypeError.Information, "");
                }
                else
                {
                    GetStationDetail data = THelperConvert.TDataTableToListOrDefault<GetStationDetail>(
                    dataSet.Tables[TP.Xtraer(18549)])[0];
                    oRes.Data = THelperJson.TDeserializeObjectOrDefault<StationDetailV2>(
                    THelper_Encrypt_Compress.TDecrypting(data.key));
                    oRes.Data.status = data.status;

                    // The calling thread blocks on each sibling read in turn.
                    var itemHide = GetConfigItem(sKey, id, lang).Result;
                    var categoryHide = GetConfigCategory(sKey, id, lang).Result;

                    if (itemHide.IsOK && !THelperValidate.TIsNull(itemHide.Data))
                        oRes.Data.itemHide = THelperJson.TDeserializeListObjectOrDefault<ItemHide>(itemHide.Data);
                    else
                        oRes.Data.itemHide = new List<ItemHide>();

                    if (categoryHide.IsOK && !THelperValidate.TIsNull(categoryHide.Data))
                        oRes.Data.categoryHide = THelperJson.TDeserializeListObjectOrDefault<CategoryHide>(categoryHide.Data);
                    else
                        oRes.Data.categoryHide = new List<CategoryHide>();

                    if(THelperValidate.TIsNull(oRes.Data.storage))
                    {
                        oRes.Data.storage = new Storage();
                    }
                    
                    if (THelperValidate.TIsNullOrEmpty(oRes.Data.favs))
                    {
                        string scriptfavs = ConfigStationQuery.GetFavs;
                        scriptfavs = scriptfavs.Replace(TP.Xtraer(28220), EscapeSqlLiteral(id));
                        var favs = Get_List_SqlServer<GetGenericInfoType>(
                        sCnx, scriptfavs, false, true
                        );
                        if (base.IsOK)
                        {
                            if (favs.Count == 0)
                            {
                                scriptfavs = ConfigStationQuery.GetFavs;
                                scriptfavs = scriptfavs.Replace(TP.Xtraer(28220), "");
                                favs = Get_List_SqlServer<GetGenericInfoType>(
                                sCnx, scriptfavs, false, true
                                );
                            }
                            oRes.Data.favs = favs;
                        }
                        else
                        {
                            oRes.Data.favs = new List<GetGenericInfoType>();
                        }
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }

            return oRes;
        }

        /// <summary>
        /// Walks the station list and, for each station, loads the default printers over the
        /// GetCnxTS connection, with traces at start and end. The value returned is the
        /// ConfigPrintV2 created at the top.
        /// </summary>
        public ConfigPrintV2 MigrateStationV2(string sKey)
        {
            ConfigPrintV2 oRes = new ConfigPrintV2();
            ConfigPrintDetailV2 config = new ConfigPrintDetailV2();
            string _cnx = TFuncSP.GetCnx(sKey);
            // Opening trace, written before any query runs.
            OnTraza(TP.Xtraer(70532));
            try
            {
                string script = ConfigStationQuery.TGetStation;
                string stationId = string.Empty;
                // The station list comes from the main connection, while the printer loads inside
                // the loop use the GetCnxTS connection.
                List<GetGenericKey> oList = Get_List_SqlServer<GetGenericKey>(
                _cnx, script, false, true
                );
                // Each station row triggers a default printer load into a fresh typed data set.
                oList.TForEach(item =>
                {
                    DataSetConfigStation oData = new DataSetConfigStation();
                    string sCnx = TFuncSP.GetCnxTS(sKey);

                    // Recuperando impresoras default
                    var oPrintersCreated = Get_ListExec_SQLServer<DataSetConfigStation.PrintersRow>(
                        sCnx, oData, true, MapPrinterDefault);

                });

            }
            catch (Exception ex)
            {
                // Any failure ends the loop early and is logged with a configured prefix and the
                // message. Nothing is rethrown.
                OnTraza(TP.Xtraer(6285) + ex.Message);

            }
            finally
            {
                // The closing trace is written whether or not the loop failed.
                OnTraza(TP.Xtraer(70583));
            }

            return oRes;
        }

        /// <summary>Runs a script with its values bound to its {0}..{n} marks as parameters.</summary>
        private DataSet Get_DataSet(string sCnx, TTypeDB eTypeDB, string sSql, object[] aValues)
        {
            // Hands the values array on as it is to the SQL Server helper.
            return Get_DataSet_SqlServer(sCnx, sSql, aValues);
        }

        /// <summary>Whether a station of the key's database already carries this machine name (values as parameters).</summary>
        private bool EXIST_STATION(string sKey, string sMachine, bool REQ = true)
        {
            // A failure to connect or to query is logged and reported as false, the same result as
            // no match.
            try
            {
                using (var cn = new SqlConnection(TFuncSP.GetCnx(sKey)))
                using (var cmd = new SqlCommand("SELECT COUNT(*) FROM TaSpStation WHERE StatName = @machine", cn))
                {
                    // Null is sent as DBNull. StatName = NULL is never true in SQL, so a null
                    // machine always counts as absent.
                    cmd.Parameters.AddWithValue("@machine", (object)sMachine ?? DBNull.Value);
                    cn.Open();
                    // COUNT(*) returns one integer, and any value above zero means the name
                    // exists, duplicates included.
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                OnTraza(ex.Message);
                return false;
            }
        }

        /// <summary>A default printer row of the station data set, as the typed Printers table holds it.</summary>
        private static DataSetConfigStation.PrintersRow MapPrinterDefault(DataRow oRow) => oRow as DataSetConfigStation.PrintersRow;

        #endregion Methods
    }
}
