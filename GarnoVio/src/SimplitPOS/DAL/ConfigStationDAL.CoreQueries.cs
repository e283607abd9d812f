/*
 * Reads, merges and writes point-of-sale station settings that are stored in SQL Server as an
 * encrypted JSON payload, and lists category and item data for a station. Each Core method clears
 * the base class status with ResetStatus, fills a ConfigStationQuery template by string
 * replacement, and runs it through the execution helpers at the bottom of the class. It then
 * checks IsSuccess to copy either the base status or the data into its result DTO. Exceptions are
 * caught in each method and turned into a status on the result rather than rethrown.
 */
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        #region ConfigStation

        /// <summary>
        /// Partial update of one station: reads the stored payload, overlays only the fields the
        /// caller sent, then writes the whole object back, so omitted fields keep their stored
        /// values.
        /// </summary>
        private TInfoEstatus_DTO PutStationCore(string cnxName, string idStation, string lang, ConfigStationModel.PutStation model)
        {
            // Clears the base status first, so the IsSuccess checks below reflect only the
            // statements run by this call.
            ResetStatus();
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            TInfoEstatus_DTO trace = new TInfoEstatus_DTO();
            try
            {
                string cnx = TFuncSP.GetCnx(cnxName);
                string detailQuery = ConfigStationQuery.TGetStationDetail;
                // idStation passes through SqlText before substitution, so a quote in it is
                // doubled inside the SQL literal.
                detailQuery = detailQuery.Replace(StringPool.Get(19792), SqlText(idStation));
                DataSet dataSet = ExecDataSet(cnx, detailQuery, NumberPool.Get(54250) != 0, NumberPool.Get(54254) != 0);
                trace.Traza(StringPool.Get(3629332), NumberPool.Get(54258) != 0);
                // The detail query is traced only in encrypted form.
                trace.Traza(THelper_Encrypt_Compress.TEncrypt(detailQuery), NumberPool.Get(54262) != 0);
                // The row's key column holds the encrypted JSON of the station; the row is picked
                // by the pooled table and row indexes.
                GenericInfoModel.GetGenericKey stored = THelperConvert.TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>(dataSet.Tables[NumberPool.Get(54266)])[NumberPool.Get(54270)];
                // The decrypted JSON becomes the base object that the model's fields overwrite
                // below.
                ConfigStationModel.StationDetailV2 station = THelperJson.TDeserializeObjectOrDefault<ConfigStationModel.StationDetailV2>(THelper_Encrypt_Compress.TDecrypting(stored.key));

                // On a failed read the result carries the base error code and status plus a
                // localized error message.
                if (!IsSuccess())
                {
                    result.InfoEstatus(GetErrorCode(), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang), GetStatusCode(), (TTypeError)NumberPool.Get(54274), "");
                    result.StatusCode = GetStatusCode();
                    result.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang);
                    result.Error = NumberPool.Get(54278);
                }
                else
                {
                    // When assigned is sent, it is copied; dateAssign is copied only when assigned
                    // is true, so unassigning keeps the stored date.
                    if (!THelperValidate.TIsNull(model.assigned))
                    {
                        station.assigned = Convert.ToBoolean(model.assigned);
                        if (station.assigned)
                            station.dateAssign = model.dateAssign;
                    }

                    // The remaining fields are merged only when idUser is null or empty; a request
                    // with an idUser changes at most assigned and dateAssign.
                    if (THelperValidate.TIsNullOrEmpty(model.idUser))
                    {
                        if (!THelperValidate.TIsNull(model.active))
                            station.active = Convert.ToBoolean(model.active);
                        if (!THelperValidate.TIsNull(model.name))
                            station.name = model.name;
                        // printer is an int whose 0 means not sent, so a printer can't be reset to
                        // 0 through this path.
                        if (model.printer != 0)
                            station.printer = model.printer;
                        if (!THelperValidate.TIsNull(model.terminalSitef))
                            station.terminalSitef = model.terminalSitef;
                        if (!THelperValidate.TIsNull(model.urlVpos))
                            station.urlVpos = model.urlVpos;
                        if (!THelperValidate.TIsNull(model.address))
                            station.address = model.address;
                        if (!THelperValidate.TIsNull(model.isCorrelSer))
                            station.isCorrelSer = model.isCorrelSer;
                        if (!THelperValidate.TIsNull(model.iCorrel))
                            station.iCorrel = model.iCorrel;
                        if (!THelperValidate.TIsNull(model.fCorrel))
                            station.fCorrel = model.fCorrel;
                        if (!THelperValidate.TIsNull(model.isAutoLogin))
                            station.isAutoLogin = model.isAutoLogin;
                        if (!THelperValidate.TIsNull(model.daysAutoLogin))
                            station.daysAutoLogin = model.daysAutoLogin;
                        if (!THelperValidate.TIsNull(model.configPrint))
                            station.configPrint = model.configPrint;
                        if (!THelperValidate.TIsNull(model.storage))
                            station.storage = model.storage;
                        if (!THelperValidate.TIsNull(model.useScale))
                            station.useScale = model.useScale;
                        if (!THelperValidate.TIsNull(model.isCorrPV))
                            station.isCorrPV = model.isCorrPV;
                        if (!THelperValidate.TIsNull(model.useDigitalKeyBoard))
                            station.useDigitalKeyBoard = model.useDigitalKeyBoard;
                        if (!THelperValidate.TIsNull(model.connectionType))
                            station.connectionType = model.connectionType;
                        if (!THelperValidate.TIsNull(model.offlineTransaction))
                            station.offlineTransaction = model.offlineTransaction;
                        if (!THelperValidate.TIsNull(model.requestQtyOnRead))
                            station.requestQtyOnRead = model.requestQtyOnRead;
                        if (!THelperValidate.TIsNull(model.consigTypePrint))
                            station.consigTypePrint = model.consigTypePrint;
                        if (!THelperValidate.TIsNull(model.consigPrinter))
                            station.consigPrinter = model.consigPrinter;
                        if (!THelperValidate.TIsNull(model.useCashDrawer))
                            station.useCashDrawer = model.useCashDrawer;
                        // The two IP strings need a non-empty value, so an empty string leaves the
                        // stored address in place instead of clearing it.
                        if (!THelperValidate.TIsNullOrEmpty(model.ipOfflineTransaction))
                            station.ipOfflineTransaction = model.ipOfflineTransaction;
                        if (!THelperValidate.TIsNullOrEmpty(model.ipMerchant))
                            station.ipMerchant = model.ipMerchant;
                        if (!THelperValidate.TIsNull(model.formulaControl))
                            station.formulaControl = model.formulaControl;
                        // commandList is replaced only by a non-empty list; an empty list keeps
                        // the stored commands.
                        if (!THelperValidate.TIsNullOrEmpty<int>(model.commandList))
                            station.commandList = model.commandList;
                        // The station type is copied only when it is sent (0, the model's default,
                        // is no station type), so a partial update without it keeps the stored value.
                        if (model.stationType != 0)
                            station.stationType = model.stationType;
                    }

                    // Traces the merged station as JSON before it is written.
                    trace.Traza(StringPool.Get(3629383) + THelperJson.TSerializeObjectOrDefault(station, StringPool.Get(17089)), NumberPool.Get(54282) != 0);
                }

                string updateQuery = ConfigStationQuery.TPutStation;
                updateQuery = updateQuery.Replace(StringPool.Get(19792), SqlText(idStation.ToString()));
                // The merged station is serialized, encrypted and then escaped; escaping last
                // means any quote in the encrypted text is doubled in the SQL literal.
                updateQuery = updateQuery.Replace(StringPool.Get(64516), SqlText(THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(station, StringPool.Get(17089)))));
                trace.Traza(StringPool.Get(3629422) + THelper_Encrypt_Compress.TEncrypt(updateQuery), NumberPool.Get(54286) != 0);
                // The base class records the outcome of this statement, which the check below
                // reads.
                ExecNonQuery(cnx, updateQuery, NumberPool.Get(54290) != 0);

                if (!IsSuccess())
                {
                    result.InfoEstatus(GetErrorCode(), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang), GetStatusCode(), (TTypeError)NumberPool.Get(54294), "");
                    result.StatusCode = GetStatusCode();
                    result.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang);
                    result.Error = NumberPool.Get(54298);
                    trace.Traza(MensajeDev, NumberPool.Get(54302) != 0);
                }
                else
                {
                    // Success is reported as Created with the localized update message.
                    result.Created(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Stat_Update(lang));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the reads, conversions or writes above ends here as an
                // internal server error on the result.
                result.InternalServerError(ex, NumberPool.Get(54306), "");
            }
            return result;
        }

        /// <summary>
        /// Answers whether a station is assigned through the result's status code only; no data is
        /// returned.
        /// </summary>
        private TInfoEstatus_DTO GetAssignedStationCore(string cnxName, string idStation)
        {
            ResetStatus();
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            try
            {
                string cnx = TFuncSP.GetCnx(cnxName);
                string query = ConfigStationQuery.GetAssginedStation;
                query = query.Replace(StringPool.Get(19792), SqlText(idStation));
                DataSet dataSet = ExecDataSet(cnx, query, NumberPool.Get(54310) != 0, NumberPool.Get(54314) != 0);
                // Reads a single cell, chosen by the pooled table, row and column indexes, of the
                // assignment query's result.
                object assigned = dataSet.Tables[NumberPool.Get(54318)].Rows[NumberPool.Get(54322)][NumberPool.Get(54326)];
                // The cell is converted to Int16 and compared with a pooled value to choose
                // between two status codes; a value that can't be converted throws and is handled
                // in the catch.
                if (Convert.ToInt16(assigned) == NumberPool.Get(54330))
                    result.StatusCode = (HttpStatusCode)NumberPool.Get(54334);
                else
                    result.StatusCode = (HttpStatusCode)NumberPool.Get(54338);
            }
            catch (Exception ex)
            {
                // Two specific HResult values get their own status code, pooled message and error
                // code.
                if (ex.HResult == NumberPool.Get(54342) || ex.HResult == NumberPool.Get(54346))
                {
                    result.StatusCode = (HttpStatusCode)NumberPool.Get(54350);
                    result.Mensaje = StringPool.Get(68532);
                    result.Error = NumberPool.Get(54354);
                }
                result.InternalServerError(ex, NumberPool.Get(54358), "");
            }
            return result;
        }

        /// <summary>
        /// Lists the category configuration without parameters; the template is run as it stands.
        /// </summary>
        private TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> GetCategoryConfCore(string cnxName)
        {
            ResetStatus();
            TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> result = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();
            try
            {
                string cnx = TFuncSP.GetCnx(cnxName);
                string query = ConfigStationQuery.GetCategoryConf;
                // The rows map directly to GetGenericInfo objects through the base list helper.
                List<GenericInfoModel.GetGenericInfo> categories = ExecToList<GenericInfoModel.GetGenericInfo>(cnx, query, NumberPool.Get(54362) != 0, NumberPool.Get(54366) != 0);
                if (!IsSuccess())
                    result.Info.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), (TTypeError)NumberPool.Get(54370), "");
                else
                    result.Data = categories;
            }
            catch (Exception ex)
            {
                // One HResult value maps to a dedicated status and message; every other exception
                // becomes an internal server error.
                if (ex.HResult == NumberPool.Get(54374))
                {
                    result.Info.StatusCode = (HttpStatusCode)NumberPool.Get(54378);
                    result.Info.Mensaje = StringPool.Get(68532);
                    result.Info.Error = NumberPool.Get(54382);
                }
                else
                {
                    result.Info.InternalServerError(ex, NumberPool.Get(54386), "");
                }
            }
            return result;
        }

        /// <summary>
        /// Lists items of a category for a station, filtered by a data string that is sent to SQL
        /// encrypted.
        /// </summary>
        private TListGeneric_DTO<TInfoEstatus_DTO, ConfigStationModel.GetItemByCat> GetItemByCategoryCore(string cnxName, int idCategory, string idStation, string data)
        {
            ResetStatus();
            TListGeneric_DTO<TInfoEstatus_DTO, ConfigStationModel.GetItemByCat> result = new TListGeneric_DTO<TInfoEstatus_DTO, ConfigStationModel.GetItemByCat>();
            try
            {
                string cnx = TFuncSP.GetCnx(cnxName);
                string query = ConfigStationQuery.GetItemByCategory;
                // idCategory is an int, so its text is substituted without quoting or escaping.
                query = query.Replace(StringPool.Get(3626705), idCategory.ToString());
                query = query.Replace(StringPool.Get(67494), SqlText(idStation));
                // data is encrypted and then escaped, matching how the station payload is stored.
                query = query.Replace(StringPool.Get(3481809), SqlText(THelper_Encrypt_Compress.TEncrypt(data)));
                List<ConfigStationModel.GetItemByCat> items = ExecScriptToList<ConfigStationModel.GetItemByCat>(cnx, query, NumberPool.Get(54390) != 0, NumberPool.Get(54394) != 0);
                if (!IsSuccess())
                    result.Info.InfoEstatus(GetErrorCode(), GetMessage(), GetStatusCode(), (TTypeError)NumberPool.Get(54398), "");
                else
                    result.Data = items;
            }
            catch (Exception ex)
            {
                result.Info.InternalServerError(ex, NumberPool.Get(54402), "");
            }
            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion ConfigStation

        // Status and execution helpers of the *Core methods: they read the state that the base
        // class keeps for the last statement and run SQL through it.
        private void ResetStatus() => OK();

        /// <summary>
        /// True when the last statement run through the base class left it in the OK state.
        /// </summary>
        private bool IsSuccess() => IsOK;

        private int GetErrorCode() => Error;

        private string GetMessage() => Mensaje;

        private System.Net.HttpStatusCode GetStatusCode() => StatusCode;

        /// <summary>
        /// Runs a statement that returns no rows; the return value is the base call's result, and
        /// success is checked through IsSuccess.
        /// </summary>
        private int ExecNonQuery(string sCnx, string sSql, bool bIsUsarPlantilla) => Tran_Exec_SqlServer(sCnx, sSql, bIsUsarPlantilla);

        /// <summary>
        /// Returns the whole DataSet so callers can index its tables and rows themselves.
        /// </summary>
        private DataSet ExecDataSet(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla) => Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);

        private List<T> ExecToList<T>(string sCnx, string sSql, bool bIsValidarObject, bool bIsUsarPlantilla) where T : class => Get_List_SqlServer<T>(sCnx, sSql, bIsValidarObject, bIsUsarPlantilla);

        /// <summary>
        /// Forwards to the same base call with the same arguments as ExecToList, so choosing
        /// between the two doesn't change behavior.
        /// </summary>
        private List<T> ExecScriptToList<T>(string sCnx, string sSql, bool bIsValidarObject, bool bIsUsarPlantilla) where T : class => Get_List_SqlServer<T>(sCnx, sSql, bIsValidarObject, bIsUsarPlantilla);
    }
}
