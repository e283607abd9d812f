/*
 * Records deleted POS item lines for a document. The request is checked field by field. It is then
 * either written to SQL Server as one batch built from text templates or, when flagged offline,
 * serialized, encrypted and stored locally under its uniqueSpId. PostItemDelete does the work on a
 * task that it starts itself, fills the shared _oResp field and returns it, tracing start and end
 * through OnTraza. TSqlText doubles single quotes in each text value placed inside the SQL
 * templates.
 */
using static GarnoVio.Project.Model.TItemDelete_DTO;
using GarnoVio.Project.Sql;
using System;
using System.Globalization;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using static GarnoVio.Project.Model.TItemDelete_Sqlite;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.PelvavexPOS.Util;

namespace GarnoVio.Project.BLL
{
    public class TItemDelete_BLL : TBase_GarnoVioProject
    {
        #region constructor
        public TItemDelete_BLL() : base() { }
        public TItemDelete_BLL(string sKey) : base(sKey) { }
        public TItemDelete_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        ~TItemDelete_BLL() { }
        #endregion

        #region POST *******************************************************************
        public Task<TInfo_Anonymous_DTO> PostItemDelete(TITemDelete_Model obj)
        {
            // The task is created unstarted, so the body runs only after task.Start below; whoever
            // awaits it gets the _oResp instance that the body fills.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(delegate
            {
                //Declaration
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza(TTraducir_BLL.GetTranslate(Lang, TranslateConstant.PostItem));

                // The checks form one else-if chain, so only the first missing value is reported,
                // in the order object, uniqueSpId, userId, stationId, typeDoc, listItem; sellerId
                // and deleteType are not checked here.
                try
                {
                    //Validation
                    if (THelperValidate.TIsNull(obj))
                        _oResp.InternalServerError_EN(TTraducir_BLL.GetTranslate(Lang, TranslateConstant.ItemHaveReceive));

                    else if (THelperValidate.TIsNullOrEmpty(obj.uniqueSpId))
                        _oResp.InternalServerError_EN($"UniqueSpId {TTraducir_BLL.GetTranslate(Lang, TranslateConstant.CheckTheData)}");

                    else if (THelperValidate.TIsNullOrEmpty(obj.userId))
                        _oResp.InternalServerError_EN($"UserId {TTraducir_BLL.GetTranslate(Lang, TranslateConstant.CheckTheData)}");

                    else if (THelperValidate.TIsNullOrEmpty(obj.stationId))
                        _oResp.InternalServerError_EN($"StationId {TTraducir_BLL.GetTranslate(Lang, TranslateConstant.CheckTheData)}");

                    else if (THelperValidate.TIsNullOrEmpty(obj.typeDoc))
                        _oResp.InternalServerError_EN($"TypeDoc {TTraducir_BLL.GetTranslate(Lang, TranslateConstant.CheckTheData)}");

                    else if (THelperValidate.TIsNullOrEmpty(obj.listItem))
                        _oResp.InternalServerError_EN($"Lines {TTraducir_BLL.GetTranslate(Lang, TranslateConstant.CheckTheData)}");

                    // The save runs only if the response still reports IsOK after the checks
                    // above.
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            if (obj.isOffline == false)
                            {
                                // Placeholders are swapped by plain string replacement; a null
                                // field makes TSqlText return null, and string.Replace with a null
                                // new value removes the placeholder, leaving that spot empty in
                                // the SQL.
                                var sql = TItemDelete_SQL.TItemDeletePostHead
                                .Replace("<#BD#>", this.BOffice)
                                .Replace("<#uniqueSpId#>", TSqlText(obj.uniqueSpId))
                                .Replace("<#typeDoc#>", TSqlText(obj.typeDoc))
                                .Replace("<#stationId#>", TSqlText(obj.stationId))
                                .Replace("<#userId#>", TSqlText(obj.userId))
                                .Replace("<#sellerId#>", TSqlText(obj.sellerId))
                                .Replace("<#deleteType#>", TSqlText(obj.deleteType))
                                .Replace("<#BD#>", this.BOffice)
                                ;
                                var sqlLine = "";

                                // Each line appends one filled copy of the insert template, so two
                                // lines give head + insert1 + insert2, all run in a single call
                                // below.
                                foreach (var line in obj.listItem)
                                {
                                    var value = "";
                                    // Numbers use the invariant culture, so a price of 12.5 is
                                    // written as 12.5 and not 12,5 under a comma-decimal culture,
                                    // where the comma would split the SQL value.
                                    value = TItemDelete_SQL.TItemInsert
                                        .Replace("<#itemId#>", TSqlText(line.itemId))
                                        .Replace("<#isServ#>", line.isServ.ToString())
                                        .Replace("<#price#>", Convert.ToString(line.price, CultureInfo.InvariantCulture))
                                        .Replace("<#cost#>", Convert.ToString(line.cost, CultureInfo.InvariantCulture))
                                        .Replace("<#quantity#>", Convert.ToString(line.quantity, CultureInfo.InvariantCulture))
                                        .Replace("<#quantityO#>", Convert.ToString(line.quantityO, CultureInfo.InvariantCulture))
                                        .Replace("<#storageId#>", TSqlText(line.storageId));
                                    sqlLine += value;
                                }

                                // The head and all line inserts go to the server in one execution;
                                // its outcome is read afterwards from the base class IsOK, Mensaje
                                // and MensajeDev.
                                Tran_Exec_SqlServer(BD, sql + sqlLine, false);

                                if (IsOK == false)
                                {
                                    _oResp.InternalServerError_EN(Mensaje + " -> " + MensajeDev);
                                }
                                else
                                {
                                    _oResp.OK_EN("OK");
                                }
                            }
                            else
                            {
                                // Offline requests keep the whole model as encrypted JSON keyed by
                                // uniqueSpId, without reaching SQL Server; a nonzero cod from this
                                // insert counts as failure and its message is returned.
                                var resInsert = TItemDeleteSqlite.TInsertItemDelete(new TItemDelete_Model
                                {
                                    Json = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj)),
                                    Key = obj.uniqueSpId,
                                });

                                if (resInsert.cod != 0)
                                {
                                    _oResp.InternalServerError_EN(resInsert.message);
                                }
                                else
                                {
                                    _oResp.OK_EN("OK");
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from either save path becomes the generic
                            // ErrorSaveItem message, and the exception text is not traced here.
                            _oResp.InternalServerError_EN(TTraducir_BLL.GetTranslate(Lang, TranslateConstant.ErrorSaveItem));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions outside the save path are reported the same way but also traced
                    // with their message.
                    _oResp.InternalServerError_EN(TTraducir_BLL.GetTranslate(Lang, TranslateConstant.ErrorSaveItem));
                    OnTraza($"Exception Post: {ex.Message}");
                }
                finally
                {
                    // Runs on every outcome, so each start trace gets a matching end trace.
                    OnTraza(TTraducir_BLL.GetTranslate(Lang, TranslateConstant.EndPostItem));
                }

                return _oResp;
            }
            );
            // Without this Start the returned task would never complete, and an awaiting caller
            // would wait forever.
            task.Start();

            return task;
        }

        private static string TSqlText(string value)
        {
            // Doubles each single quote so the value stays inside its SQL string literal, for
            // example O'Neil becomes O''Neil; null passes through as null.
            return value?.Replace("'", "''");
        }
        #endregion
    }
}
