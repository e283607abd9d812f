/*
 * Reads a station's configuration, stored as an encrypted JSON value looked up by device name,
 * changes one field and writes it back; it also builds batched SQL scripts that set item or
 * category entries per station. The two save methods share one read-modify-write path: fetch the
 * detail row, decrypt and deserialize it into StationDetailV2, change it, then serialize, encrypt
 * and splice it into the update query. The hide and show methods instead join a declare header,
 * optional per-station clean statements and one statement per station and item pair, and run the
 * result as one script. Outcomes are read from the base-class status (IsOK and the Get*
 * accessors); the save methods call ResetStatus before starting.
 */
using System;
using System.Data;
using Microsoft.Win32;

using System.Data.SqlClient;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;

using GarnoVio.Package;
using GarnoVio.Package.LINQ; 
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
 
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;
namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : GarnoVio.Package.DAL.TBase_ExecScript_DAL
    {
        /// <summary>
        /// Doubles each single quote, the SQL Server literal escape, before values are spliced into
        /// query text with string Replace; O'Neil becomes O''Neil, and null stays null.
        /// </summary>
        private static string TEscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>Trace switches of the station-config jobs; no setting turns one on, so Debug is None.</summary>
        [Flags]
        private enum TDebug { None = 0, Query_TBaseDAL = 1, PrintQuery_TBaseDAL = 2, Http_Message = 4, Message = 8, ExecuteScript_TBaseDAL = 16 }

        /// <summary>
        /// Fixed at None, so every HasFlag check below is false and each Traza call that depends on
        /// one receives false.
        /// </summary>
        private TDebug Debug => TDebug.None;

        // SQL runs through the base class, which traces every statement itself.
        private DataSet TExecuteQueryDataSet(string cnx, string query, bool trace, bool printquery) => Get_DataSet_SqlServer(cnx, query);

        /// <summary>
        /// The trace argument is accepted only to match the call sites; the return value comes
        /// straight from Tran_Exec_SqlServer.
        /// </summary>
        private int TExecuteScript(string cnx, string script, bool trace) => Tran_Exec_SqlServer(cnx, script);

        /// <summary>
        /// Loads the named device's detail row, decrypts its key column into a StationDetailV2,
        /// sets assigned only when the read left the status OK, and writes the whole object back
        /// encrypted.
        /// </summary>
        public TInfoEstatus_DTO TSaveStationConfig(string DataBaseName, string name, int tilesPerPage)
        {
            ResetStatus();
            var dt = new TInfoEstatus_DTO();

            try
            {
                var cnx = TFuncSP.GetCnx(DataBaseName);
                var query = ConfigStationQuery.TGetStationDetail;
                query = query.Replace("@device", TEscapeSql(name));
                DataSet ds = TExecuteQueryDataSet(cnx, query, trace: (Debug.HasFlag(TDebug.Query_TBaseDAL)), printquery: (Debug.HasFlag(TDebug.PrintQuery_TBaseDAL)));
                dt.Traza("DataBaseName: ", (Debug.HasFlag(TDebug.Http_Message)));
                dt.Traza(THelper_Encrypt_Compress.TEncrypt(query), (Debug.HasFlag(TDebug.Message)));
                // Only the first row is used; an empty list makes the [0] index throw, and the
                // catch below reports that as an internal server error.
                var getGenericKey = THelperConvert.TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>(ds.Tables[0])[0];
                var info = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(getGenericKey.key));
                // On a failed read the error is copied into dt, but the method still goes on to
                // build and run the update.
                if (!IsOK)
                {

                    dt.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), TTypeError.OK, "");
                }
                else
                {
                    info.assigned = true;
                }
                // Mirrors the read in reverse: the object is serialized and then encrypted, where
                // the read decrypted and then deserialized.
                var updateQuery = ConfigStationQuery.TPutStation;
                updateQuery = updateQuery.Replace("@device", TEscapeSql(name.ToString()));
                updateQuery = updateQuery.Replace("@newparameter", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(info, "")));

                var result = TExecuteScript(cnx, updateQuery, trace: (Debug.HasFlag(TDebug.ExecuteScript_TBaseDAL)));

                // The check after the write decides the reported result: failure copies the
                // base-class error into dt, success records Created with a message key.
                if (!IsOK)
                {

                    dt.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), TTypeError.OK, "");
                }
                else
                {
                    dt.Created("serverGenerico.tableGenericConfig.Create200");
                }

            }
            catch (Exception ex)
            {

               
                // Any exception, such as a failed connection lookup, decryption or the empty-row
                // index, becomes an internal-server-error status instead of propagating.
                dt.InternalServerError(ex, TTypeError.INTERNALERROR, "");
            }

            return dt;
        }

        /// <summary>
        /// Same read-modify-write as TSaveStationConfig, but value is used as the device name and
        /// tilesPerPage is copied from obj into the stored configuration.
        /// </summary>
        public TInfoEstatus_DTO TSaveConfigItemCategory(string DataBaseName, ConfigStationModel.PutTitles obj, string key, string value)
        {
            ResetStatus();
            var dt = new TInfoEstatus_DTO();
            try
            {

                // A null obj skips all database work and returns the ErrorInCreate message as an
                // internal server error.
                if (!THelperValidate.TIsNull(obj))
                {
                    var cnx = TFuncSP.GetCnx(DataBaseName);
                    var query = ConfigStationQuery.TGetStationDetail;
                    query = query.Replace("@device", TEscapeSql(value));
                    DataSet ds = TExecuteQueryDataSet(cnx, query, trace: (Debug.HasFlag(TDebug.Query_TBaseDAL)), printquery: (Debug.HasFlag(TDebug.PrintQuery_TBaseDAL)));
                    dt.Traza("DataBaseName: ", (Debug.HasFlag(TDebug.Http_Message)));
                    dt.Traza(THelper_Encrypt_Compress.TEncrypt(query), (Debug.HasFlag(TDebug.Message)));
                    var getGenericKey = THelperConvert.TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>(ds.Tables[0])[0];
                    var info = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(getGenericKey.key));
                    if (!IsOK)
                    {

                        dt.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), TTypeError.OK, "");
                    }
                    else
                    {

                        /* TILS PER PAGE*/
                        if (THelperValidate.TIsNull(obj.tilesPerPage))
                        {
                            // A null tilesPerPage is stored as 0; for example, a request without
                            // the field sets the station to 0 tiles per page.
                            obj.tilesPerPage = 0;
                        }
                        info.tilesPerPage = obj.tilesPerPage;

                    }
                    var updateQuery = ConfigStationQuery.TPutStation;
                    updateQuery = updateQuery.Replace("@device", TEscapeSql(value.ToString()));
                    updateQuery = updateQuery.Replace("@newparameter", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(info, "")));

                    var result = TExecuteScript(cnx, updateQuery, trace: (Debug.HasFlag(TDebug.ExecuteScript_TBaseDAL)));
                    if (!IsOK)
                    {

                        dt.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), TTypeError.OK, "");
                    }
                    else
                    {
                        dt.Created(Message.Message.RegisterSucces(ConstSP.Default_Lang));
                    }
                }
                else
                {
                    dt.InternalServerError(Message.Message.ErrorInCreate(ConstSP.Default_Lang), TTypeError.INTERNALERROR, "");
                }
            }
            catch (Exception ex)
            {

               
                dt.InternalServerError(ex, TTypeError.INTERNALERROR, "");
            }

            return dt;
        }

        /// <summary>
        /// Builds one SQL script covering every station and item pair in obj and runs it in a
        /// single call; when obj.type is 0 the per-station CleanConfigStatItem statements are also
        /// included, ahead of the item statements.
        /// </summary>
        public TInfo_Anonymous_DTO THideItemCategoryStation(string DataBaseName, ConfigStationModel.CofigHideItem obj)
        {
            var r = new TInfo_Anonymous_DTO();
            // The connection lookup sits outside the try, so a failure there reaches the caller
            // instead of producing the error message below.
            var cnx = TFuncSP.GetCnx(DataBaseName);
            OnTraza("THideItemCategoryStation");
            try
            {
                var query = ConfigStationQuery.ConfigItemStationDeclare;
                query = query.Replace("@TYPE", obj.type.ToString());
                string query2 = "";
                string query3 = "";
               string stationMainWindow = "";
                // For example, 2 stations and 3 items give 2 clean statements and 6
                // ConfigItemStation statements, ordered by station and then by item.
                obj.stations.TForEach(station =>
                {
                    // The Replace runs over the whole accumulated string, but earlier stations'
                    // placeholders are already substituted, so only the newly appended @device
                    // changes.
                    stationMainWindow += ConfigStationQuery.CleanConfigStatItem;
                    stationMainWindow = stationMainWindow.Replace("@device", TEscapeSql(station));
                    obj.items.TForEach(item =>
                    {
                        // query3 is rebuilt from the template on each pass; only query2
                        // accumulates.
                        query3 = ConfigStationQuery.ConfigItemStation;
                        query3 = query3.Replace("@device", TEscapeSql(station));
                        query3 = query3.Replace("@item", TEscapeSql(item.id));
                        query3 = query3.Replace("@type", item.type.ToString());
                        query2 = query2 + query3;
                    });
                });
                // The clean statements go after the declare header and before all item statements,
                // so they run first within the script.
                if (obj.type == 0)
                {
                    query = query + stationMainWindow;
                }
                query = query + query2;
                // The returned count is ignored; success is read from IsOK afterwards.
                TExecuteScript(cnx, query, trace: (Debug.HasFlag(TDebug.ExecuteScript_TBaseDAL)));
                if (IsOK)
                {
                    // Both outcomes return through OK_EN and differ only in message; exceptions
                    // use ErrorMessage and are also traced.
                    r.OK_EN(Message.Message.ConfigSucces(ConstSP.Default_Lang));
                }
                else
                {
                    r.OK_EN(Message.Message.ErrorInCreate(ConstSP.Default_Lang));
                }
            }
          
            catch (Exception ex)
            {
              
                r.OK_EN(Message.Message.ErrorMessage(ConstSP.Default_Lang));
                OnTraza("ERROR : " + ex.Message);
            }
            finally
            {
                OnTraza("THideItemStation");
            }
            return r;
        }

       
        /// <summary>
        /// Category counterpart of THideItemCategoryStation: same batching and ordering, but with
        /// the CleanConfigStatCategory and ConfigCategoryStation templates and no per-item type
        /// substitution; its trace labels match the hide method's.
        /// </summary>
        public TInfo_Anonymous_DTO TShowItemCategoryStation(string DataBaseName, ConfigStationModel.CofigHideItem obj)
        {
            var r = new TInfo_Anonymous_DTO();
            var cnx = TFuncSP.GetCnx(DataBaseName);
            OnTraza("THideItemCategoryStation");
            try
            {
                var query = ConfigStationQuery.ConfigItemStationDeclare;
                query = query.Replace("@TYPE", obj.type.ToString());
                string query2 = "";
                string query3 = "";
                string stationMainWindow = "";
                obj.stations.TForEach(station =>
                {
                    // As in the hide method, the Replace over the accumulated string touches only
                    // the newly appended placeholder.
                    stationMainWindow += ConfigStationQuery.CleanConfigStatCategory;
                    stationMainWindow = stationMainWindow.Replace("@device", TEscapeSql(station));
                    obj.items.TForEach(item =>
                    {
                        query3 = ConfigStationQuery.ConfigCategoryStation;
                        query3 = query3.Replace("@device", TEscapeSql(station));
                        query3 = query3.Replace("@item", TEscapeSql(item.id));
                        query2 = query2 + query3;
                    });
                });
                // With obj.type 0 the category clean statements come before the per-pair
                // statements; otherwise only the per-pair statements follow the header.
                if (obj.type == 0)
                {
                    query = query + stationMainWindow;
                }
                query = query + query2;
                var result = TExecuteScript(cnx, query, trace: (Debug.HasFlag(TDebug.ExecuteScript_TBaseDAL)));
                if (IsOK)
                {
                    r.OK_EN(Message.Message.ConfigSucces(ConstSP.Default_Lang));
                }
                else
                {
                    r.OK_EN(Message.Message.ErrorInCreate(ConstSP.Default_Lang));
                }
            }
          
            catch (Exception ex)
            {
              
                r.OK_EN(Message.Message.ErrorMessage(ConstSP.Default_Lang));
                OnTraza("ERROR : " + ex.Message);
            }
            finally
            {
                OnTraza("THideItemStation");
            }
            return r;
        }

    }
}
