/*
 * Connects a payment pin pad and its remote gateway to the point-of-sale data. It lists menu and
 * type options, reads a station's transactions for a day from SQL Server and merges in locally
 * stored merchant entries, and runs sale, annulment, reset and clear operations through
 * MerchantPOS.POS.Cliente and an HTTP service whose URL is read encrypted from a JSON config file.
 * Every public operation builds a Task, starts it at once and returns it, so callers get work
 * already queued on the thread pool. Sale and annulment both replace the inherited _oResp field at
 * their start and return it at the end. After the gateway accepts a request, each one stores the
 * merchant record and can forward it to the station's invoicer.
 */
namespace GarnoVio.Project.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using GarnoVio.Package;
    using GarnoVio.Package.DTO;
    using GarnoVio.Package.UTIL;
    using GarnoVio.Project.Model;
    using GarnoVio.SimplitPOS.DAL;
    using GarnoVio.SimplitPOS.Model;
    using GarnoVio.SimplitPOS.Query;

    /// <summary>
    /// Relies on members it does not declare: Get_DataSet_SqlServer and Tran_Exec_SqlServer for SQL
    /// access, IsOK, StatusCode, Error and Mensaje for the last query's outcome, Key and BOffice
    /// for station lookups, OnTraza for tracing, and the shared _oResp response object.
    /// </summary>
    public class TSolvaTia_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Database argument for both the transaction query in GetFactsNew20220210 and the row
        /// update in Post_Annullment. The value is passed unchanged to the inherited SQL helpers.
        /// </summary>
        private string BD = "9qnG9HlqjkzPuoREYBZW2yhLm943yr5J";
        /// <summary>
        /// The constructors differ only in what they forward to the base constructor; none sets up
        /// state of its own.
        /// </summary>
        public TSolvaTia_BLL() : base()
        {
        }
        public TSolvaTia_BLL(string sKey) : base(sKey)
        {
        }

        public TSolvaTia_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        /// <summary>
        /// Returns this host's public IP as reported by a JSON lookup service, taken from the
        /// service's "query" field. The URL comes from the GARNOVIO_IPLOOKUP_URL environment
        /// variable, or ip-api.com when that variable is unset. Any exception, such as a network
        /// failure or unreadable JSON, is swallowed and gives "". Post_Transact treats "" as the
        /// service being unavailable.
        /// </summary>
        public string GetIp()
        {
            try
            {
                WebClient client = new WebClient();
                // DownloadString blocks the calling thread until the full body arrives, so the
                // sale task waits on this lookup before anything is sent to the gateway.
                string json = client.DownloadString(Environment.GetEnvironmentVariable("GARNOVIO_IPLOOKUP_URL") ?? "http://ip-api.com/json");

                // The anonymous object only gives the deserializer the shape to fill. Of the
                // reply, only the query property is read.
                var convert = new { query = "" };
                convert = THelperJson.TDeserializeObjectAnonymousOrDefault(json, convert);
                return convert.query;
            }
            catch { }

            return "";
        }

        /// <summary>
        /// Yields a one-entry list whose id is 1 and whose two text slots both hold the translation
        /// for key 1102.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetMenu(string lang = TLanguage.ES)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var Resp = new TInfo_Anonymous_DTO();

                var Lo_Lista = new List<ResultSet<int, string, string>>();

                Lo_Lista.Add(new ResultSet<int, string, string>(1, TLang.Value(1102), TLang.Value(1102)));

                Resp.Data = Lo_Lista;

                return Resp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Yields nine entries in a fixed order. Ids run 1 to 9, and the third slot holds a
        /// zero-based position from 0 to 8, so entry 5 carries position 4. Because of this method,
        /// calling GetType() with no arguments on a variable typed as this class binds here and
        /// returns a Task, not the runtime type from object.GetType(). Cast to object when the
        /// runtime type is wanted.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetType(string lang = TLanguage.ES)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var Resp = new TInfo_Anonymous_DTO();

                var Lo_Lista = new List<ResultSet<int, string, int>>();

                Lo_Lista.Add(new ResultSet<int, string, int>(1, TLang.Value(1102), 0));
                Lo_Lista.Add(new ResultSet<int, string, int>(2, TLang.Value(1103), 1));
                Lo_Lista.Add(new ResultSet<int, string, int>(3, TLang.Value(1196), 2));
                Lo_Lista.Add(new ResultSet<int, string, int>(4, TLang.Value(1199), 3));
                Lo_Lista.Add(new ResultSet<int, string, int>(5, TLang.Value(1104), 4));
                Lo_Lista.Add(new ResultSet<int, string, int>(6, TLang.Value(1134), 5));
                Lo_Lista.Add(new ResultSet<int, string, int>(7, TLang.Value(1137), 6));
                Lo_Lista.Add(new ResultSet<int, string, int>(8, TLang.Value(1132), 7));
                Lo_Lista.Add(new ResultSet<int, string, int>(9, TLang.Value(1135), 8));

                Resp.Data = Lo_Lista;

                return Resp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Returns a station's transactions and adds merchant entries recorded outside the
        /// database. Online, it runs the SQL template for one date range and appends the matching
        /// external entries. Offline, it returns only the external entries. With defaultDate true,
        /// the range is today from 00:00:00 to 23:59:59; a call at 14:30 covers that whole calendar
        /// day.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetFactsNew20220210(string sationId, bool defaultDate = true, string lang = TLanguage.ES, bool isOffline = false)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                // These defaults apply when defaultDate is false. The range then spans
                // DateTime.MinValue to DateTime.MaxValue, so the query is not limited by date in
                // practice.
                var dateInitial = DateTime.MinValue.ToString(TKeyEncodingApp.TF_DATE_24_H_GLOBAL);
                var dateFinish = DateTime.MaxValue.ToString(TKeyEncodingApp.TF_DATE_24_H_GLOBAL);
                
                if (defaultDate)
                {
                    if (!isOffline)
                    {
                        dateInitial = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString(TKeyEncodingApp.TF_DATE_24_H_GLOBAL);
                        dateFinish = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59).ToString(TKeyEncodingApp.TF_DATE_24_H_GLOBAL);
                    }
                    else
                    {
                        // The offline branch formats with TFormat.TF_DATE_24_H instead of the
                        // global format used online.
                        dateInitial = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString(TFormat.TF_DATE_24_H);
                        dateFinish = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59).ToString(TFormat.TF_DATE_24_H);
                    }
                }

                var Lo_Resp = new TInfo_Anonymous_DTO();
                var Lo_Models = new List<TSolvatiaResponseOffLine_Model>();

                try
                {
                    if (!isOffline)
                    {
                        // The template contains the placeholders #StationId, #DateInitial and
                        // #DateFinish, which are replaced as plain text. Whatever quoting the
                        // template puts around them decides how each value is read by SQL Server.
                        var Ls_Query = InitSolvaTia.GetSolvaTia;
                        // Doubling single quotes keeps a quote inside the station id within a
                        // T-SQL string literal: O'Neil becomes O''Neil. A null station id makes
                        // the Replace argument null, which strips the placeholder and leaves an
                        // empty value in its place.
                        Ls_Query = Ls_Query.Replace("#StationId", sationId?.Replace("'", "''"));
                        Ls_Query = Ls_Query.Replace("#DateInitial", dateInitial);
                        Ls_Query = Ls_Query.Replace("#DateFinish", dateFinish);

                        var Ld_Ds = Get_DataSet_SqlServer(this.BD, Ls_Query);
                        // The inherited status is copied into the response before IsOK is checked.
                        // A failed query therefore still reports its code and message to the
                        // caller, with Data left unset.
                        Lo_Resp.Set_Notif_Error_Message(this.StatusCode, this.Error, this.Mensaje);

                        if (this.IsOK)
                        {
                            // Any exception while converting rows or merging is swallowed here.
                            // Data then stays unset while the status copied above still reports
                            // success.
                            try
                            {
                                var Lo_List = Ld_Ds.Tables[0].TDataTableToListOrDefault<TSolvatiaResponseOffLine_Model>();

                                // The external entries are filtered against the lots of the
                                // database rows, so they are gathered before either list is added
                                // to the result. Database rows come first in the combined list,
                                // followed by the external ones.
                                var side_list = GetOnlyExternalTransactions(Lo_List, sationId);


                                if (!THelperValidate.TIsNullOrEmpty(Lo_List))
                                {
                                    Lo_Models.AddRange(Lo_List);
                                }

                                if (!THelperValidate.TIsNullOrEmpty(side_list))
                                {
                                    Lo_Models.AddRange(side_list);
                                }

                                Lo_Resp.Data = Lo_Models;
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // Passing null skips the lot filter, so every qualifying external entry
                        // for the station is returned.
                        Lo_Resp.Data = GetOnlyExternalTransactions(null, sationId);
                    }
                }
                catch (Exception ex)
                {

                    // Any other exception, including one from the SQL helper, replaces the
                    // response status with an internal error carrying the exception message.
                    Lo_Resp.InternalServerError_EN(ex.Message);
                }
                finally
                {
                    // Runs on every path, including errors, so each call leaves one trace entry.
                    this.OnTraza("OnGetSolvaTiaTransaction");
                };

                return Lo_Resp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Turns stored merchant records for one station into response models. When _object has
        /// entries, only records whose Key matches some lot in it are kept. For example, lots "A"
        /// and "B" keep records keyed "A" or "B". The first pass adds every record whose status is
        /// OK and marks it isSalesOrHistory 2. The second pass adds gift-card records again, marked
        /// 3. Post_Annullment later uses these markers to choose how to undo an entry.
        /// </summary>
        private List<TSolvatiaResponseOffLine_Model> GetOnlyExternalTransactions(List<TSolvatiaResponseOffLine_Model> _object, string sationId)
        {
            var Lo_Models = new List<TSolvatiaResponseOffLine_Model>();

            (int, string, List<TMerchant_Model>) lstMerchant = (0, "", new List<TMerchant_Model>());

            if (lstMerchant.Item1 == TApiException.OK)
            {
                if (lstMerchant.Item3.Count > 0)
                {
                    // GetOnlySolvaTia is a lazy iterator, so the station filter and its JSON
                    // parsing run while the loop below enumerates, and run again in the second
                    // pass.
                    var Lo_Query = this.GetOnlySolvaTia(lstMerchant.Item3, sationId);

                    if (!THelperValidate.TIsNullOrEmpty(Lo_Query))
                    {
                        if (!THelperValidate.TIsNullOrEmpty(_object))
                        {
                            // A lot that appears more than once in _object has no effect beyond a
                            // single match, because Contains only tests membership.
                            var keys = _object.Select(a => a.lot).ToArray();
                            Lo_Query = Lo_Query.Where(a => keys.Contains(a.Key));
                        }

                        foreach (var item in Lo_Query)
                        {
                            // Each record's JSON is parsed again here to read the amount, client
                            // identity and gateway reply. Only records whose stored status equals
                            // TJsnSolvaTia.OK become models.
                            var Lo_JsonSolvaTia = THelperJson.TDeserializeObjectOrDefault<TObjResponseSolvaTia_Model>(item.JsonMerchant);

                            if (Lo_JsonSolvaTia.status == TJsnSolvaTia.OK)
                            {
                                // Fields that come only from sales rows, such as document number,
                                // sale type and office, are left as empty strings. Records built
                                // here carry only the values stored with the merchant entry.
                                Lo_Models.Add(new TSolvatiaResponseOffLine_Model()
                                {
                                    idTable = item.Id,
                                    dateReg = item.DateRecords,
                                    numberD = "",
                                    salesType = "",
                                    bOffice = "",
                                    function = item.TypeMerchant,
                                    lot = item.Key,
                                    stationId = sationId,
                                    codClie = Lo_JsonSolvaTia.identify,
                                    client = "",
                                    id3 = "",
                                    amount = Lo_JsonSolvaTia.amount,
                                    idIP = Lo_JsonSolvaTia.respopnseIP.id,
                                    datablock = Lo_JsonSolvaTia.datablock,
                                    isSalesOrHistory = 2,
                                    numSeq = Lo_JsonSolvaTia.respopnseIP.approval
                                });
                            }
                        }
                    }
                }
            }

            if (lstMerchant.Item1 == TApiException.OK)
            {
                if (lstMerchant.Item3.Count > 0)
                {
                    var Lo_Query = this.GetOnlySolvaTia(lstMerchant.Item3, sationId);

                    if (!THelperValidate.TIsNullOrEmpty(Lo_Query))
                    {
                        if (!THelperValidate.TIsNullOrEmpty(_object))
                        {
                            var keys = _object.Select(a => a.lot).ToArray();
                            Lo_Query = Lo_Query.Where(a => keys.Contains(a.Key));
                        }                        

                        foreach (var item in Lo_Query)
                        {
                            var Lo_JsonSolvaTia = THelperJson.TDeserializeObjectOrDefault<TObjResponseSolvaTia_Model>(item.JsonMerchant);

                            if (Lo_JsonSolvaTia.status == TJsnSolvaTia.OK)
                            {
                                // Only records whose TypeMerchant is GiftCard get this second
                                // entry, marked isSalesOrHistory 3.
                                if (item.TypeMerchant == (int)TFunctionSolvatia.GiftCard)
                                {
                                    Lo_Models.Add(new TSolvatiaResponseOffLine_Model()
                                    {
                                        idTable = item.Id,
                                        dateReg = item.DateRecords,
                                        numberD = "",
                                        salesType = "",
                                        bOffice = "",
                                        function = item.TypeMerchant,
                                        lot = item.Key,
                                        stationId = sationId,
                                        codClie = Lo_JsonSolvaTia.identify,
                                        client = "",
                                        id3 = "",
                                        amount = Lo_JsonSolvaTia.amount,
                                        idIP = Lo_JsonSolvaTia.respopnseIP.id,
                                        datablock = Lo_JsonSolvaTia.datablock,
                                        isSalesOrHistory = 3,
                                        numSeq = Lo_JsonSolvaTia.respopnseIP.approval
                                    });
                                }
                            }
                        }
                    }
                }
            }

            return Lo_Models;
        }

        /// <summary>
        /// Lazily yields the merchants whose Type is SolvaTia and whose stored JSON names exactly
        /// the given station. The comparison uses string equality, so it is case-sensitive and a
        /// null station id only matches a null stored value. Nothing runs until the result is
        /// enumerated, so a null list throws during enumeration, not at the call.
        /// </summary>
        private IEnumerable<TMerchant_Model> GetOnlySolvaTia(List<TMerchant_Model> _lstMerchant, string sationId)
        {
            foreach (var item in _lstMerchant)
            {
                if (item.Type == (int)TFunctionSolvatia.SolvaTia)
                {
                    var Lo_JsonSolvaTia = THelperJson.TDeserializeObjectOrDefault<TObjResponseSolvaTia_Model>(item.JsonMerchant);

                    if (Lo_JsonSolvaTia.stationId == sationId)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a sale. The steps run in this order: the input is checked, the public IP is found,
        /// the config file is read, a data block is built on the pin pad, the request is posted to
        /// the decrypted gateway URL, the merchant record is stored on success, and the record is
        /// forwarded to the invoicer. The pin pad is then cleared. Each failing step stops the
        /// chain and records its error through ErrorHandling.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> Post_Transact(TParamTransIstaP obj)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var typeError = 0;
                var messageError = "";

                // Records the latest code and message. For any code other than TApiException.OK,
                // it also writes an internal-error status with that code into _oResp, so the last
                // error recorded is the one the caller sees.
                void ErrorHandling(int code, string message)
                {
                    typeError = code;
                    messageError = message;

                    if (code != TApiException.OK)
                    {
                        this._oResp.InternalServerError_EN(typeError, message);
                    }
                }

                // A fresh response is stored in the shared field at the start of each call, and
                // the same field is returned at the end.
                this._oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // The checks run in order and only the first failure is reported. Only an
                    // amount of exactly zero is turned away here.
                    if (THelperValidate.TIsNull(obj))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.publicKey))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.privateKey))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.identify))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (obj.amount == 0)
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.AmountGtZero);
                    }
                    else
                    {
                        // The IP found here is sent to the gateway as ipPinPad. An empty result
                        // stops the sale before the config file is read.
                        var ip = this.GetIp();

                        if (THelperValidate.TIsNullOrEmpty(ip))
                        {
                            ErrorHandling(TApiException.InternalServerError, TMessage.ServiceUnavailable);
                        }
                        else
                        {
                            // The config file is looked up in the application's base directory
                            // under the fixed name from TKeyEncodingApp.
                            var jsonPath = $"{AppDomain.CurrentDomain.BaseDirectory}{TKeyEncodingApp.TC_FILE_API_CONFIG}";

                            if (!System.IO.File.Exists(jsonPath))
                            {
                                ErrorHandling(TApiException.FileNotFound, TMessage.FileNotFound);
                            }
                            else
                            {
                                var json = THelperFile.FileRead(jsonPath);

                                if (THelperValidate.TIsNullOrEmpty(json))
                                {
                                    ErrorHandling(TApiException.FileIsNull, TMessage.FileIsNull);
                                }
                                else
                                {
                                    // The url in this config is stored encrypted and is only
                                    // decrypted when the request is sent.
                                    var configInigtanada = THelperJson.TDeserializeObjectOrDefault<TConfigSolvaTia_Model>(json);

                                    if (THelperValidate.TIsNull(configInigtanada))
                                    {
                                        ErrorHandling(TApiException.FailedSerializingObject, TMessage.FailedSerializingObject);
                                    }
                                    else if (THelperValidate.TIsNullOrEmpty(configInigtanada.url))
                                    {
                                        ErrorHandling(TApiException.NotEspecified, "La clave Url (base de datos), no existe en la aplicacion");
                                    }
                                    else
                                    {
                                        // The same terminal number goes into both the pin pad data
                                        // block and the terminalStrMag tag, so the two stay in
                                        // step.
                                        var bodyTerminal = "000000001";
                                        var posInstatagram = new MerchantPOS.POS.Cliente();
                                        // Describes a card-present purchase for the requested
                                        // amount. The additional amount is 0, operation is 1, and
                                        // obj.type is the account type.
                                        var dataBlockStructure = new MerchantPOS.Objetos.Merchant()
                                        {
                                            Expiracion = string.Empty,
                                            Monto = obj.amount,
                                            MontoAdicional = 0,
                                            Operacion = 1,
                                            Tarjeta = string.Empty,
                                            Terminal = bodyTerminal,
                                            TipoCuenta = obj.type
                                        };

                                        // When the pin pad cannot build the packet, its own
                                        // message becomes the error and nothing is sent to the
                                        // gateway.
                                        var dataBlock = posInstatagram.GenerarPaquetePresente(dataBlockStructure);

                                        if (!dataBlock.Exito)
                                        {
                                            ErrorHandling(TApiException.Exception, dataBlock.Mensaje);
                                        }
                                        else
                                        {
                                            // The lot is the station id followed by the current
                                            // time in the TF_ID_SINCRO format, so two sales at the
                                            // same formatted time on one station share a lot. It
                                            // goes into the request, while the stored record below
                                            // uses obj.lot.
                                            var lot = obj.stationId + DateTime.Now.ToString(TFormat.TF_ID_SINCRO);

                                            #region Send Stream
                                            // The body is a sequence of tag-style fields: keys,
                                            // mobile flag, identity, terminal, pin pad IP, lot and
                                            // the data block. It is sent as a StringContent
                                            // labelled application/json.
                                            StringBuilder cadena = new StringBuilder();
                                            cadena.Clear();
                                            cadena.Append($"<NroCon>{obj.privateKey}</NroCon>");
                                            cadena.Append($"<NroSer>{obj.publicKey}</NroSer>");
                                            cadena.Append($"<movil>1</movil>");
                                            cadena.Append($"<cedula>{obj.identify}</cedula>");
                                            cadena.Append($"<terminalStrMag>{bodyTerminal}</terminalStrMag>");
                                            cadena.Append($"<nbb>");
                                            cadena.Append($"<ipPinPad>{ip}</ipPinPad>");
                                            cadena.Append($"<nbb>");
                                            cadena.Append($"<lote>{lot}</lote>");
                                            cadena.Append($"<datablock>{dataBlock.Paquete}");

                                            // Each sale creates and disposes its own HttpClient.
                                            using (var client = new HttpClient())
                                            {
                                                var content = new StringContent(cadena.ToString(), Encoding.UTF8, "application/json");

                                                // Result blocks the task until the gateway replies.
                                                // A network failure surfaces as an exception that
                                                // the outer catch turns into an error status with
                                                // its message.
                                                HttpResponseMessage responseData = client.PostAsync(THelper_Encrypt_Compress.TDecrypting(configInigtanada.url), content).Result;
                                                #endregion

                                                if (THelperValidate.TIsNull(responseData))
                                                {
                                                    ErrorHandling(TApiException.Exception, TMessage.RequestError);
                                                }
                                                else
                                                {
                                                    var responseResult = responseData.Content.ReadAsStringAsync().Result;

                                                    if (THelperValidate.TIsNullOrEmpty(responseResult))
                                                    {
                                                        ErrorHandling(TApiException.Exception, TMessage.EmptyServiceResponse);
                                                    }
                                                    else
                                                    {
                                                        // The raw reply is parsed into the gateway's
                                                        // response type and also passed to the pin pad's
                                                        // ProcesarRespuesta together with the packet that
                                                        // was sent.
                                                        var json_response = JsonConvert.DeserializeObject<MerchantPOS.POS.REST.SolvaTiaResponse>(responseResult);
                                                        var transactionPos = posInstatagram.ProcesarRespuesta(dataBlock.Paquete, responseResult);

                                                        if (THelperValidate.TIsNull(json_response))
                                                        {
                                                            ErrorHandling(TApiException.NullObject, TMessage.NullObject);
                                                        }
                                                        else if (!json_response.success)
                                                        {
                                                            ErrorHandling(TApiException.Exception, json_response.message);
                                                        }
                                                        else
                                                        {
                                                            // On success the response carries the gateway's
                                                            // approval code as ticket. This is set before the
                                                            // record is stored, so a later exception overwrites
                                                            // it with an error.
                                                            this._oResp.Response(HttpStatusCode.OK, new { Message = TMessage.SaleError, ticket = json_response.approval });

                                                            // This record holds what GetOnlyExternalTransactions
                                                            // later reads back: identity, amount, station, the
                                                            // gateway reply (its id and approval) and the data
                                                            // block. The status is OK, so the record passes that
                                                            // method's status check.
                                                            var obj_model = new TObjResponseSolvaTia_Model()
                                                            {
                                                                status = TJsnSolvaTia.OK,
                                                                publicKey = obj.publicKey,
                                                                privateKey = obj.privateKey,
                                                                identify = obj.identify,
                                                                amount = obj.amount,
                                                                type = obj.type,
                                                                stationId = obj.stationId,
                                                                lot = obj.lot,
                                                                respopnseIP = json_response,
                                                                datablock = dataBlock.Paquete
                                                            };

                                                            // The merchant entry is stored under the function
                                                            // SolvaTia with the gateway voucher. Item3 of the
                                                            // result is what gets encrypted for the invoicer.
                                                            var InsertRecord_merchant = THelperApp.TInsertMerchant(obj.lot, (int)TFunctionSolvatia.SolvaTia, (int)TMerchantType.SolvaTia, json_response.voucher, obj_model);

                                                            var configStationDAL = new ConfigStationDAL();
                                                            // Result blocks on the station lookup. The invoicer
                                                            // is the first entry of configPrint.Factura, so an
                                                            // empty list or missing config throws here. The
                                                            // outer catch then turns the response into an error,
                                                            // even though the sale has already been stored.
                                                            var configStation = configStationDAL.GetConfigStationDetailEncryptV2(this.Key, this.BOffice, obj.stationId, TApp.APP_NAME_DEVELOPMENT_VALUE, TKeyApp.ALL).Result.Data;

                                                            string ipInvoicer = configStation.configPrint.Factura[0].ip;

                                                            if (!THelperValidate.TIsNullOrEmpty(ipInvoicer))
                                                            {
                                                                if (!ipInvoicer.Contains("127.0.0.1"))
                                                                {
                                                                    var g_model = new TGeneric_Model();
                                                                    g_model.method = TMethod.IPTransactionSolvaTia;
                                                                    g_model.OnEncrypt(InsertRecord_merchant.Item3);

                                                                    TGeneric_BLL generic_bll = new TGeneric_BLL();

                                                                    // The internal API call goes to the invoicer's
                                                                    // address with the SolvaTiaInvocer route appended,
                                                                    // using the default API key.
                                                                    var generic_resp = generic_bll.InvokeInternalApi(this.Key, $"{ipInvoicer}{TBind.SolvaTiaInvocer}", g_model, TToken.API_KEY_DEFAULT_TOTAL_POS);

                                                                    // In a sale, the invoicer's reply is parsed but does
                                                                    // not change _oResp, so invoicer errors do not fail
                                                                    // the sale. Post_Annullment reports such errors.
                                                                    if (generic_resp.isOK)
                                                                    {
                                                                        var value = new { error = 0, message = "" };
                                                                        value = THelperJson.TDeserializeObjectAnonymousOrDefault(generic_resp.sResultJson, value);
                                                                    }

                                                                    configInigtanada = null;
                                                                    generic_bll = null;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Clears the pin pad once the gateway exchange is
                                            // done, whether it succeeded or failed. It is skipped
                                            // when the data block could not be built or an
                                            // exception escaped the send block.
                                            var responseClear = posInstatagram.LimpiarPinPad();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandling(TApiException.Exception, ex.Message);
                }

                return this._oResp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Cancels an earlier transaction. The input must carry keys, identity, the gateway id
        /// (idIP) and the original data block; the amount is not checked. The cancellation is sent
        /// as an HTTP DELETE to the configured gateway. On success the record is stored under the
        /// Cancellation function, forwarded to the invoicer, and the earlier entry is marked
        /// undone, either in SQL or through ResolverDeleting.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> Post_Annullment(TParamTransIstaP obj)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var typeError = 0;
                var messageError = "";

                // Unlike the sale version, this one writes only the message into _oResp. It still
                // records the code, which the finally block reads.
                void ErrorHandling(int code, string message)
                {
                    typeError = code;
                    messageError = message;

                    if (code != TApiException.OK)
                    {
                        this._oResp.InternalServerError_EN(message);
                    }
                }

                this._oResp = new TInfo_Anonymous_DTO();

                try
                {
                    if (THelperValidate.TIsNull(obj))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.publicKey))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.privateKey))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.identify))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.InvalidModel);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.idIP))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.NumIdentIPI);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.datablock))
                    {
                        ErrorHandling(TApiException.BadRequest, TMessage.DatablockIPInvalid);
                    }
                    else
                    {
                        var jsonPath = $"{AppDomain.CurrentDomain.BaseDirectory}{TKeyEncodingApp.TC_FILE_API_CONFIG}";

                        if (!System.IO.File.Exists(jsonPath))
                        {
                            ErrorHandling(TApiException.FileNotFound, TMessage.FileNotFound);
                        }
                        else
                        {
                            var json = THelperFile.FileRead(jsonPath);

                            if (THelperValidate.TIsNullOrEmpty(json))
                            {
                                ErrorHandling(TApiException.FileIsNull, TMessage.FileIsNull);
                            }
                            else
                            {
                                var configInigtanada = THelperJson.TDeserializeObjectOrDefault<TConfigSolvaTia_Model>(json);

                                if (THelperValidate.TIsNull(configInigtanada))
                                {
                                    ErrorHandling(TApiException.FailedSerializingObject, TMessage.FailedSerializingObject);
                                }
                                else if (THelperValidate.TIsNullOrEmpty(configInigtanada.url))
                                {
                                    ErrorHandling(TApiException.NotEspecified, "La clave Url (base de datos), no existe en la aplicacion");
                                }
                                else
                                {
                                    #region Send Stream
                                    // The cancellation body reuses the values returned by the
                                    // original sale: idIP goes into NumIdentIPI and the stored
                                    // datablock is sent back.
                                    StringBuilder cadena = new StringBuilder();
                                    cadena.Clear();
                                    cadena.Append($"<NroCon>{obj.privateKey}</NroCon>");
                                    cadena.Append($"<NroSer>{obj.publicKey}</NroSer>");
                                    cadena.Append($"<NumIdentIPI>{obj.idIP}</NumIdentIPI>");
                                    cadena.Append($"<datablock>{obj.datablock}");

                                    var getStream = new StringContent(cadena.ToString(), Encoding.UTF8, "application/json");
                                    // The body travels with a DELETE request, which SendAsync
                                    // allows when the message is built by hand like this.
                                    HttpRequestMessage authenticateRequestMessage = new HttpRequestMessage()
                                    {
                                        Content = getStream,
                                        Method = HttpMethod.Delete,
                                        RequestUri = new Uri(THelper_Encrypt_Compress.TDecrypting(configInigtanada.url))
                                    };

                                    using (var clientApi = new HttpClient())
                                    {
                                        HttpResponseMessage resultApi = clientApi.SendAsync(authenticateRequestMessage).Result;
                                        #endregion

                                        if (THelperValidate.TIsNull(resultApi))
                                        {
                                            ErrorHandling(TApiException.Exception, TMessage.RequestError);
                                        }
                                        else
                                        {
                                            var responseResult = resultApi.Content.ReadAsStringAsync().Result;

                                            if (THelperValidate.TIsNullOrEmpty(responseResult))
                                            {
                                                ErrorHandling(TApiException.Exception, TMessage.EmptyServiceResponse);
                                            }
                                            else
                                            {
                                                // No ProcesarRespuesta call is made here; the
                                                // gateway reply alone decides success.
                                                var json_response = JsonConvert.DeserializeObject<MerchantPOS.POS.REST.SolvaTiaResponse>(responseResult);

                                                if (THelperValidate.TIsNull(json_response))
                                                {
                                                    ErrorHandling(TApiException.NullObject, TMessage.NullObject);
                                                }
                                                else if (!json_response.success)
                                                {
                                                    ErrorHandling(TApiException.Exception, json_response.message);
                                                }
                                                else
                                                {
                                                    var obj_model = new TObjResponseSolvaTia_Model()
                                                    {
                                                        status = TJsnSolvaTia.OK,
                                                        publicKey = obj.publicKey,
                                                        privateKey = obj.privateKey,
                                                        identify = obj.identify,
                                                        amount = obj.amount,
                                                        type = obj.type,
                                                        stationId = obj.stationId,
                                                        lot = obj.lot,
                                                        respopnseIP = json_response,
                                                        idIP = obj.idIP,
                                                        datablock = obj.datablock
                                                    };

                                                    // Stored under the function Cancellation, while the
                                                    // sale used SolvaTia. The record also keeps idIP,
                                                    // which the sale record does not set.
                                                    var InsertRecord_merchant = THelperApp.TInsertMerchant(obj.lot, (int)TFunctionSolvatia.Cancellation, (int)TMerchantType.SolvaTia, json_response.voucher, obj_model);

                                                    var configStationDAL = new ConfigStationDAL();
                                                    var configStation = configStationDAL.GetConfigStationDetailEncryptV2(this.Key, this.BOffice, obj.stationId, TApp.APP_NAME_DEVELOPMENT_VALUE, TKeyApp.ALL).Result.Data;

                                                    string ipInvoicer = configStation.configPrint.Factura[0].ip;

                                                    if (!THelperValidate.TIsNullOrEmpty(ipInvoicer))
                                                    {
                                                        if (!ipInvoicer.Contains("127.0.0.1"))
                                                        {
                                                            var g_model = new TGeneric_Model();
                                                            g_model.method = TMethod.IPTransactionSolvaTia;
                                                            g_model.OnEncrypt(InsertRecord_merchant.Item3);

                                                            TGeneric_BLL generic_bll = new TGeneric_BLL();

                                                            var generic_resp = generic_bll.InvokeInternalApi(this.Key, $"{ipInvoicer}{TBind.SolvaTiaInvocer}", g_model, TToken.API_KEY_DEFAULT_TOTAL_POS);

                                                            if (generic_resp.isOK)
                                                            {
                                                                var value = new { error = 0, message = "" };
                                                                value = THelperJson.TDeserializeObjectAnonymousOrDefault(generic_resp.sResultJson, value);

                                                                // An error code returned by the invoicer is reported
                                                                // to the caller. The cancellation has already been
                                                                // stored by this point.
                                                                if (value.error != TApiException.OK)
                                                                {
                                                                    ErrorHandling(TApiException.Exception, value.message);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A failed call to the invoicer is also reported,
                                                                // with the NotResponseInvoicer message.
                                                                ErrorHandling(TApiException.Exception, TMessage.NotResponseInvoicer);
                                                            }

                                                            configInigtanada = null;
                                                            generic_bll = null;
                                                        }
                                                    }

                                                    // Picks how to undo the original entry. When online,
                                                    // a positive isSalesOrHistory, which is 2 or 3 on
                                                    // entries built by GetOnlyExternalTransactions, goes
                                                    // to ResolverDeleting. When online, 0 runs the SQL
                                                    // update on idTable. When offline, ResolverDeleting
                                                    // always runs.
                                                    if (!obj.isOffline)
                                                    {
                                                        if (obj.isSalesOrHistory > 0)
                                                        {
                                                            TSolvaTia_BLL.ResolverDeleting(obj.isSalesOrHistory);
                                                        }
                                                        else
                                                        {
                                                            var QueryTran = InitSolvaTia.TranUpdateSolvaTia;
                                                            // idTable is written as a plain number, so the
                                                            // placeholder needs no quoting.
                                                            QueryTran = QueryTran.Replace("#id", obj.idTable.ToString());
                                                            var z = this.Tran_Exec_SqlServer(this.BD, QueryTran, true);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        TSolvaTia_BLL.ResolverDeleting(obj.isSalesOrHistory);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandling(TApiException.Exception, ex.Message);
                }
                finally
                {
                    // OK_EN runs only while typeError still equals TApiException.OK. Any
                    // ErrorHandling call with another code, including one from the catch, stops
                    // the success message.
                    if (typeError == TApiException.OK)
                    {
                        this._oResp.OK_EN(TMessage.SaleError);
                    }
                };

                return this._oResp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Sends a restart to the pin pad through Reiniciar. Any exception gives a Spanish error
        /// message, and the reply object itself is not examined.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetReset(string lang = TLanguage.ES)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var Resp = new TInfo_Anonymous_DTO();
                var posInstatagram = new MerchantPOS.POS.Cliente();

                try
                {
                    var responseReset = posInstatagram.Reiniciar();
                    Resp.OK_EN(TMessage.ExecutedCorrectly);
                }
                catch (Exception)
                {
                    Resp.InternalServerError_ES(TMessage.OccurredError);

                }
                finally
                {
                    posInstatagram = null;

                }
                return Resp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Clears the pin pad as Post_Transact does after each sale. Any exception gives the
        /// Spanish error message.
        /// </summary>
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> GetClear(string lang = TLanguage.ES)
        {
            var Lo_Task = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                var Resp = new TInfo_Anonymous_DTO();
                var posInstatagram = new MerchantPOS.POS.Cliente();

                try
                {
                    var responseReset = posInstatagram.LimpiarPinPad();
                    Resp.OK_EN(TMessage.ExecutedCorrectly);
                }
                catch (Exception)
                {
                    Resp.InternalServerError_ES(TMessage.OccurredError);
                }
                finally
                {
                    posInstatagram = null;
                }
                return Resp;
            });
            Lo_Task.Start();
            return Lo_Task;
        }

        /// <summary>
        /// Marks a stored merchant entry as annulled. It goes on only when the token passed,
        /// isSalesOrHistory from Post_Annullment, exceeds the AES member of TCodingHelpers as an
        /// integer. It then needs the read to have succeeded and the list to hold more entries than
        /// the MD5 member's value. It takes the entry at the index given by SHA1 and requires its
        /// Id to exceed SHA256. If all hold, it sets the status to AN and writes the entry back
        /// through TUpdateMerchant.
        /// </summary>
        internal static void ResolverDeleting(long token)
        {
            if (token > (int)TCodingHelpers.AES)
            {
                (int, string, List<TMerchant_Model>) readFile = (0, "", new List<TMerchant_Model>());

                if (readFile.Item1 == TApiException.OK)
                {
                    if (readFile.Item3.Count > (int)TCodingHelpers.MD5)
                    {
                        var item = readFile.Item3[(int)TCodingHelpers.SHA1];

                        if (item.Id > (int)TCodingHelpers.SHA256)
                        {
                            var NobjRead = THelperJson.TDeserializeObjectOrDefault<TObjResponseSolvaTia_Model>(item.JsonMerchant);

                            // Only the status changes. The rest of the stored JSON, such as amount
                            // and gateway reply, is serialized back with the global date format.
                            NobjRead.status = TJsnSolvaTia.AN;
                            item.JsonMerchant = THelperJson.TSerializeObjectOrDefault(NobjRead, TKeyEncodingApp.TF_DATE_24_H_GLOBAL);

                            var Isok = THelperApp.TUpdateMerchant(item);
                        }
                    }
                }
            }
        }
    }
}
