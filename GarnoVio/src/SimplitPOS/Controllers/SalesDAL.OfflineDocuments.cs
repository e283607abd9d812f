/*
 * Sales recorded while the point of sale was offline are turned into SQL text or resent to the
 * station's offline transaction service. TSimplit_SqlFormat fills SalesQuery templates for each
 * sale line and payment and returns the joined text with flat item and payment lists. The two
 * CheckDocsOffline methods each run on a thread-pool task. One takes documents from the local
 * SQLite offline table and the other takes unsynced backup sales from THelperApp. Both post each
 * sale as JSON to "/simplitizar" and clear or mark it only after a successful post, pausing 200 ms
 * between posts. GetSalesContingency collects one day's stored sale JSON from the same offline
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.Api;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Project;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {

        /// <summary>
        /// Each detail line and then each payment gets its own copy of a SalesQuery template with
        /// its placeholders replaced, and all copies are appended in that order. For example, two
        /// items and one payment give three template copies, an item list of 2 and a payment list
        /// of 1. uniqueId fills the closing-date placeholder in both templates.
        /// </summary>
        public (string Json_Simplit_Sql, List<TListItem_FormatTrans> LstItem_Format, List<TListPayFormatTrans> LstPay_Format) TSimplit_SqlFormat(Sales model, string uniqueId)
        {
            string Json_Simplit_Sql = "";
            List<TListItem_FormatTrans> LstItem_Format = new List<TListItem_FormatTrans>();
            List<TListPayFormatTrans> LstPay_Format = new List<TListPayFormatTrans>();
            string textDetail = "";
            string textPayment = "";
            foreach (SalesDetail item_Detail in model.detail)
            {
                textDetail = SalesQuery.TranMiniDetailFact;
                textDetail = textDetail.Replace("#{_FECHA_CIERRE_}#", uniqueId);
                textDetail = textDetail.Replace("#{_TIPO_OPERACION_}#", model.salesType);
                textDetail = textDetail.Replace("#{_NRO_COMERCIO_}#", model.bOffice.ToString());
                // Only the item name and the item code pass through TEscapeSql before they are
                // placed in the text; the other values are written as their ToString text.
                textDetail = textDetail.Replace("#{_REGISTRO_}#", TEscapeSql(item_Detail.itemName));
                textDetail = textDetail.Replace("#{_CODIGO_BARRA_}#", TEscapeSql(item_Detail.itemId));
                textDetail = textDetail.Replace("#{_VALOR_VENTA_}#", item_Detail.amount.ToString());
                textDetail = textDetail.Replace("#{_CANTIDAD_VENTA_}#", item_Detail.qty.ToString());
                Json_Simplit_Sql += textDetail;
                // The item list follows the detail rows one-to-one and in the same order as the
                // SQL text appended above.
                TListItem_FormatTrans item_Format = new TListItem_FormatTrans();
                item_Format.amount = item_Detail.amount;
                item_Format.cant = item_Detail.qty;
                item_Format.id = item_Detail.itemId;
                item_Format.item = item_Detail.itemName;
                LstItem_Format.Add(item_Format);
            }
            // Payments are read with an explicit enumerator in lstPayment order; the extra braces
            // only form a block and change nothing.
            var paymentEnumerator = model.lstPayment.GetEnumerator();
            {
                while (paymentEnumerator.MoveNext())
                {
                    DetItPag item_payment = paymentEnumerator.Current;
                    textPayment = SalesQuery.TranMiniPayment;
                    textPayment = textPayment.Replace("#{_FECHA_CIERRE_}#", uniqueId);
                    textPayment = textPayment.Replace("#{_TIPO_OPERACION_}#", model.salesType);
                    textPayment = textPayment.Replace("#{_NRO_COMERCIO_}#", model.bOffice.ToString());
                    textPayment = textPayment.Replace("#{_FORMA_PAGO_}#", item_payment.name);
                    textPayment = textPayment.Replace("#{_MONTO_PAGADO_}#", item_payment.amount.ToString());
                    Json_Simplit_Sql += textPayment;
                    TListPayFormatTrans payment_Format = new TListPayFormatTrans();
                    payment_Format.name = item_payment.name;
                    payment_Format.amount = item_payment.amount;
                    LstPay_Format.Add(payment_Format);
                }
            }
            // The tuple elements take the names declared in the method signature, so callers can
            // read Json_Simplit_Sql, LstItem_Format and LstPay_Format by name.
            return ValueTuple.Create<string, List<TListItem_FormatTrans>, List<TListPayFormatTrans>>(Json_Simplit_Sql, LstItem_Format, LstPay_Format);
        }
        /// <summary>
        /// All work runs inside Task.Run, and any exception is caught and reported through the
        /// returned info rather than thrown. The key is used both to load the station configuration
        /// and to build the Basic authorization header.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> TSimplit_CheckDocsOffline(string key)
        {
            return Task.Run(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
                OnTraza("CheckDocsOffline");
                try
                {
                    TIDBMSQLite dbSqlite = new TDBMSQLite();
                    // The table is created if needed before it is counted or read, so a first run
                    // on an empty store still works; the returned flag is not used.
                    bool created = dbSqlite.CreateTable<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline);
                    int cantDocs = dbSqlite.ExecuteScalar<int>(TFuncSP._sBDSpooler, "Select COUNT(*) cant from TblDocOffline ", true, ExtBDSqlite.Simplit_Offline);
                    if (cantDocs == 0)
                    {
                        int execute_sql = dbSqlite.ExecuteTran(TFuncSP._sBDSpooler, "DELETE FROM TblDocOffline", true, ExtBDSqlite.Simplit_Offline);
                    }
                    List<TblDocOffline> lstDocs = dbSqlite.GetList<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline);
                    var configStationDAL = new ConfigStationDAL();
                    if (!THelperValidate.TIsNullOrEmpty<TblDocOffline>(lstDocs))
                    {
                        // Documents without sale JSON are dropped here and stay in the table
                        // untouched.
                        lstDocs = lstDocs.TWhereIf(FilterDocOffline).ToList();
                        lstDocs.ForEach(delegate (TblDocOffline docOffline)
                        {
                            Sales model = THelperJson.TDeserializeObjectOrDefault<Sales>(docOffline.Json_Pelvavex);
                            // isCheckDocs marks the deserialized sale as a resend before it is
                            // posted.
                            model.isCheckDocs = true;
                            // The offline data list is read again from THelperSpooler._sBD for
                            // every document inside the loop.
                            List<TblOfflineData> lstDocsOffIn = dbSqlite.GetList<TblOfflineData>(THelperSpooler._sBD, true, ExtBDSqlite.Simplit);
                            // For printer type 0 the F, P and Z numbers are copied from the stored
                            // record that matches NumeroD and TipoFac. If no record matches, First
                            // throws, the exception leaves ForEach and reaches the outer catch,
                            // and later documents are not sent in this call.
                            if (model.printerType == 0)
                            {
                                TblOfflineData docIn = lstDocsOffIn.TWhereIf(it => it.NumeroD == model.numberD && it.TipoFac == model.salesType).First<TblOfflineData>();
                                model.numF = docIn.NumeroF;
                                model.numP = docIn.NumeroP;
                                model.numZ = docIn.NumeroZ;
                            }
                            // Result blocks this task's thread until the configuration call
                            // completes.
                            StationDetailV2 stationConfigDetail = configStationDAL.GetConfigStationDetailEncryptV2(key, model.bOffice, model.stageId, "1", true).Result.Data;
                            if (!THelperValidate.TIsNull(stationConfigDetail) && (THelperValidate.TIsNullOrEmpty(stationConfigDetail.ipOfflineTransaction) || stationConfigDetail.ipOfflineTransaction == "http://"))
                            {
                                stationConfigDetail.ipOfflineTransaction = "http://127.0.0.1:5011";
                            }
                            if (!THelperValidate.TIsNull(stationConfigDetail) && !THelperValidate.TIsNullOrEmpty(stationConfigDetail.ipOfflineTransaction))
                            {
                                // isOffline and printerType are set before serialization, so the
                                // endpoint receives these values whatever the stored sale held.
                                model.isOffline = 1;
                                model.printerType = 0;
                                // The Basic credential is the UTF-8 bytes of key + ":xyz" in
                                // Base64; the body is the whole serialized sale.
                                TInvokeWS_45 request = new TInvokeWS_45
                                {
                                    Url = stationConfigDetail.ipOfflineTransaction + "/simplitizar",
                                    ContentType = GarnoVioContentType.ApplicationJson,
                                    TypeAuthorizationWS = TypeAuthorizationWS.Basic,
                                    AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":xyz")),
                                    StrRequest = THelperJson.TSerializeObjectOrDefault(model),
                                    ServerCertificateCustomValidation = true
                                };
                                request.Post();
                                // Only a successful post removes the row, matched on NumeroD,
                                // TipoFac and Tipo 'VN' with single quotes doubled. A failed post
                                // leaves the document in the table for the next call.
                                if (request.IsOK)
                                {
                                    string sql = "DELETE FROM TblDocOffline WHERE NumeroD = '" + docOffline.NumeroD?.Replace("'", "''") + "' AND TipoFac = '" + docOffline.TipoFac?.Replace("'", "''") + "' AND Tipo = 'VN'";
                                    int execute_sql = dbSqlite.ExecuteTran(TFuncSP._sBDSpooler, sql, true, ExtBDSqlite.Simplit_Offline);
                                }
                                // The 200 ms pause follows every post attempt, successful or not.
                                Thread.Sleep(200);
                            }
                            return;
                        });
                    }
                    // OK is reported once the loop ends, even if some posts failed.
                    info.OK_EN("");
                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN("Error - " + ex.Message);
                    OnTraza("Error - " + ex.Message);
                }
                finally
                {
                    OnTraza("CheckDocsOffline - Finalizo");
                }
                return info;
            });
        }
        /// <summary>
        /// Unlike the table-based check, this one resends backup sales from THelperApp. The trace
        /// is written on the calling thread before the task starts.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> TSimplit_CheckDocsOffline_tbn(string key)
        {
            OnTraza("CheckDocsOffline_knx");
            return Task.Run(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
                try
                {
                    (string keyNetworkPos, string rifPos, string appId, string key) valuesKey = THelperApp.GetValuesKey(key);
                    ValueTuple<int, string, List<TSale_Model>> documents = THelperApp.TGetALLSaleNotSync();
                    // An Item1 of 0 means the backup sales were read; any other value is reported
                    // as having no backup sales.
                    if (documents.Item1 == 0)
                    {
                        List<TSale_Model> lstDocs = documents.Item3;
                        var configStationDAL = new ConfigStationDAL();
                        try
                        {
                            foreach (var d_knx in lstDocs)
                            {
                                try
                                {
                                    // The stored sale is decrypted and then deserialized. Its
                                    // fiscal numbers come from the backup record rather than from
                                    // a lookup in the offline data.
                                    Sales modelRequest = THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(d_knx.JsonSale));
                                    modelRequest.numF = d_knx.NumberF;
                                    modelRequest.numP = d_knx.NumberP;
                                    modelRequest.numZ = d_knx.NumberZ;
                                    modelRequest.isCheckDocs = true;
                                    // Any failure for one document is caught by the inner empty
                                    // catch, so the loop moves on to the next document and info
                                    // records no error.
                                    StationDetailV2 stationConfigDetail = configStationDAL.GetConfigStationDetailEncryptV2(key, modelRequest.bOffice, modelRequest.stageId, "1", true).Result.Data;
                                    bool noIP = false;
                                    if (THelperValidate.TIsNullOrEmpty(stationConfigDetail.ipOfflineTransaction) || stationConfigDetail.ipOfflineTransaction == "http://")
                                    {
                                        noIP = true;
                                    }

                                    if (!noIP)
                                    {
                                        if (!THelperValidate.TIsNull(stationConfigDetail))
                                        {
                                            if (!THelperValidate.TIsNullOrEmpty(stationConfigDetail.ipOfflineTransaction))
                                            {
                                                modelRequest.isOffline = 1;
                                                modelRequest.printerType = 0;
                                                // isCommand is set only in this path, together with
                                                // the offline and printer values.
                                                modelRequest.isCommand = true;
                                                TInvokeWS_45 request = new TInvokeWS_45
                                                {
                                                    Url = stationConfigDetail.ipOfflineTransaction + "/simplitizar",
                                                    ContentType = GarnoVioContentType.ApplicationJson,
                                                    TypeAuthorizationWS = TypeAuthorizationWS.Basic,
                                                    AuthorizationWS = Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":xyz")),
                                                    StrRequest = THelperJson.TSerializeObjectOrDefault(modelRequest),
                                                    ServerCertificateCustomValidation = true
                                                };
                                                request.Post();
                                                if (request.IsOK)
                                                {
                                                    // A document is marked through TCheckDocsOffline by
                                                    // its uniqueSpId only when the post succeeded with
                                                    // code 200 or 500. Any other outcome leaves it
                                                    // unsynced for a later call.
                                                    if (request.HttpCode == HttpStatusCode.OK || request.HttpCode == HttpStatusCode.InternalServerError)
                                                    {
                                                        var resultDel = THelperApp.TCheckDocsOffline(modelRequest.uniqueSpId);
                                                    }
                                                }
                                                Thread.Sleep(200);
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        info.InternalServerError_EN("Error - No tiene ventas backup");
                    }
                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN("Error - " + ex.Message);
                }
                return info;
            });
        }
     
        /// <summary>Only offline documents that carry the sale (its JSON) can be resent.</summary>
        private static bool FilterDocOffline(TblDocOffline docOffline) => !string.IsNullOrEmpty(docOffline?.Json_Pelvavex);
            /// <summary>
        /// Sales of the contingency for a day (TContingeny_BLL's sync file): the sale JSON of every
        /// offline document registered that day in the local offline store. Returns the error code
        /// (0, or 500 with the message), the day read, the file's sub-folder ("") and the batch.
        /// </summary>
        public static (int, string, string, string, GarnoVio.Project.Model.TSync_File_Model) GetSalesContingency(string sKey, string sDate)
        {
            var oSync = new GarnoVio.Project.Model.TSync_File_Model();
            try
            {
                // Parsing follows Convert.ToDateTime. A string that cannot be parsed goes to the
                // catch, which returns 500, the message and the raw sDate.
                DateTime dDate = Convert.ToDateTime(sDate);
                TIDBMSQLite dbSqlite = new TDBMSQLite();
                // The table is created if missing so that reading a store with no offline
                // documents gives an empty batch instead of failing.
                dbSqlite.CreateTable<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline);
                List<TblDocOffline> lstDocs = dbSqlite.GetList<TblDocOffline>(TFuncSP._sBDSpooler, true, ExtBDSqlite.Simplit_Offline);
                // Only the date part is compared, so any time in sDate or in FechaReg is ignored.
                foreach (TblDocOffline doc in lstDocs)
                    if (doc.FechaReg.Date == dDate.Date && FilterDocOffline(doc))
                        oSync.Json.Add(doc.Json_Pelvavex);
                // The day read is returned in yyyy-MM-dd form, whatever format sDate used.
                return (0, "", dDate.ToString("yyyy-MM-dd"), "", oSync);
            }
            catch (Exception ex)
            {
                return (500, ex.Message, sDate, "", oSync);
            }
        }
    }
}
