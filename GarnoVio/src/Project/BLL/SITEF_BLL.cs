 /*
  * Connects the app to the SiTef payment web service and keeps a local SQLite copy of its bank
  * list. Bank data comes from a SQL Server query whose first cell holds encrypted JSON. BankSync
  * copies that query's rows into SQLite so that GetBanks can read the same kind of payload
  * offline. SitefCashback and SitefCheckPayment each call getSitefToken first, take a bearer value
  * from the returned token text, post a request model to a URL built from the decrypted wsSitef
  * app setting, and translate the JSON reply into _oResp. Every public method runs its work
  * through Task.Run and returns _oResp, the response field this class shares with its base, so
  * calls on one instance read and overwrite the same state.
  */
 using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using GarnoVio.Project.Model;
using GarnoVio.Project.Sql;
using GarnoVio.Package.Api;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using Newtonsoft.Json.Linq;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Each method writes its result into the single inherited _oResp object, so two calls running
    /// at once on one instance would write into the same response.
    /// </summary>
    public class SITEF_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// MSJ_AUTENT is used only by getSitefToken. MSJ_ERROR goes to the trace output and to
        /// SQLite failures, MSJ_DATA_ERROR to bad input or replies, and MSJ_GET_DB to failures in
        /// the SQL Server read.
        /// </summary>
        private const string MSJ_AUTENT = "Error de autenticación con el servicio SiTef.";
        private const string MSJ_ERROR = "Error en la base de datos local de bancos SiTef.";
        private const string MSJ_DATA_ERROR = "Error en los datos del pago SiTef.";
        private const string MSJ_GET_DB = "Error consultando los bancos en la base de datos.";

        /// <summary>
        /// The key is passed to the base class, and the inherited Key later decides the offline
        /// database path through PathOfflineDB.
        /// </summary>
        public SITEF_BLL(string key) : base(key)
        { }

        public async Task<TInfo_Anonymous_DTO> GetBanks(bool isOffline = false)
        {
            return await Task.Run(new Func<TInfo_Anonymous_DTO>(() =>
            {
                try
                {
                    List<Bank_Model> list = new List<Bank_Model>();
                    if (isOffline == false)
                    {
                        // Only the first column of the first row of the query is read, decrypted
                        // and deserialized as a JSON list of Bank_Model. An empty result throws on
                        // Rows[0] and ends in the data error below.
                        list = THelperJson.TDeserializeListObjectOrDefault<Bank_Model>(THelper_Encrypt_Compress.TDecrypting(Get_DataSet_SqlServer(BD, SITEF_SQL.getBanks).Tables[0].Rows[0].ItemArray[0].ToString()));
                        // Drops the first entry, then the entry three from the end of the
                        // shortened list. With 10 banks, index 0 goes and leaves 9, then index 6
                        // goes and leaves 8. A list with fewer than four entries makes one of
                        // these RemoveAt calls throw.
                        list.RemoveAt(0);
                        list.RemoveAt(list.Count - 3);
                        _oResp.Data = list;
                    }
                    else
                    {
                        TDBMSQLite bd = new TDBMSQLite();
                        // This is the same SQLite path that getBanks creates and fills.
                        String path = TFuncSP.PathOfflineDB(Key, FilesToCreateInBase.Table_Agroups);
                        List<Bank_Model> info = bd.GetList<Bank_Model>(path);
                        // The empty reply is used only when SQLite flags an error and also returns
                        // no rows. With no error and no rows, info[0] below throws and the catch
                        // reports the data error.
                        if (bd.Error > TDBMSQLite.CodError.NO_ERROR && info.Any() == false)
                            _oResp.Data = new List<string>();
                        else
                        {
                            // Only the first cached row is used; its key field is decrypted and
                            // trimmed exactly like the online payload.
                            list = THelperJson.TDeserializeListObjectOrDefault<Bank_Model>(THelper_Encrypt_Compress.TDecrypting(info[0].key));
                            list.RemoveAt(0);
                            list.RemoveAt(list.Count - 3);
                            _oResp.Data = list;
                        }
                    }
                }
                catch (Exception)
                {
                    // Every failure, such as a missing row or a short list, ends here with the
                    // generic data message, and the exception detail is dropped.
                    _oResp.InternalServerError(MSJ_DATA_ERROR);
                }
                return _oResp;
            }));
        }

        public async Task<TInfo_Anonymous_DTO> SitefCashback(CashBack_Model model)
        {
            return await Task.Run(new Func<TInfo_Anonymous_DTO>(() =>
            {
                try
                {
                    // A null model is rejected before any network call.
                    if (THelperValidate.TIsNull(model)) _oResp.InternalServerError(MSJ_DATA_ERROR);

                    else
                    {
                       // getSitefToken writes into the same _oResp field, so after this call info
                       // and _oResp refer to the same object, and on success its Data holds the
                       // token text. Result blocks this worker thread until the token call
                       // finishes.
                       TInfo_Anonymous_DTO info = getSitefToken(model.username, model.password).Result;
                        if (info.IsOK == false) { _oResp = info; }
                        else
                        {
                            // The token text is split on spaces and its second part becomes the
                            // bearer value. Text without a space makes respSplit[1] throw into the
                            // catch. The whole unsplit text is MD5-hashed into the request's token
                            // field.
                            string[] respSplit = info.GetData.ToString().Split(' ');
                            var wsSitef = THelper_Encrypt_Compress.TDecrypting(THelperApp.GetAppsetting("wsSitef"));
                            // Only the first two dot-separated parts form the invoice number, so
                            // "120.45.7" is sent as "120.45". An id without a dot makes
                            // idTransaction[1] throw.
                            var idTransaction = model.uniqueSpId.Split('.');
                            // Leading zeros are stripped, so "0102" is sent as bank 102. An
                            // all-zero code becomes empty and Convert.ToInt32 throws.
                            model.bankCode = model.bankCode.TrimStart('0');
                            // Math.Round to two digits uses the to-even rule at midpoints, so
                            // 10.125 becomes 10.12 when amount is a decimal.
                            model.amount = Math.Round(model.amount,2);
                            SITEFCashback_Model modelSend = new SITEFCashback_Model
                            {
                                amount = model.amount
                                ,codeStall = model.codeStall
                                ,destinationBank = Convert.ToInt32(model.bankCode.TrimStart('0'))
                                ,destinationId = model.id3
                                ,destinationMobileNumber = model.recPhoneNumber
                                ,idBranch = model.idBranch
                                ,invoiceNumber = idTransaction[0] + '.' + idTransaction[1]
                                ,username = model.username
                                ,token = THelperApp.EncryptToMD5(info.GetData.ToString())
                            };
                            // The request is traced in encrypted form before sending, and the
                            // reply is traced the same way after a successful post.
                            Traza(THelper_Encrypt_Compress.TEncrypt_Object(modelSend), true);
                            TInvokeWS_45 _WS = new TInvokeWS_45();
                            _WS.Url = wsSitef + "sitef/cashback";
                            _WS.Bearer = respSplit[1];
                            _WS.TypeAuthorizationWS = TypeAuthorizationWS.Bearer;
                            _WS.AuthorizationWS = respSplit[1];
                            _WS.StrRequest = THelperJson.TSerializeObjectOrDefault(modelSend);
                            _WS.Post();
                            // When the post fails, the raw response text becomes the error
                            // message.
                            if (_WS.IsOK == false)
                                _oResp.InternalServerError(_WS.StrResponse);
                            else
                            {
                                Traza(THelper_Encrypt_Compress.TEncrypt(_WS.StrResponse), true);
                                JObject res = JObject.Parse(_WS.StrResponse);
                                //[MODIFICACION][20-02-24] Se impide el error, cuando no se respeta el DTO de Error
                                string error_object = "";
                                int errorStartPosition = 0;
                                string error_object_jobject = "";
                                JArray errors_jobject = new JArray();
                                //inicio formateo de error de mala praxis
                                try
                                {
                                    // Some replies carry "response" as a string with an error
                                    // array after its first brace. The text after that brace is
                                    // parsed as a JSON array, and with no brace IndexOf gives -1,
                                    // so the whole string is parsed. If "response" is an object or
                                    // the text does not parse, the empty catch leaves
                                    // errors_jobject empty and the object branch handles the
                                    // reply.
                                    error_object = (String)res["response"];
                                    errorStartPosition = error_object.IndexOf("{") + 1;
                                    error_object_jobject = error_object.Substring(errorStartPosition).Trim();
                                    errors_jobject = JArray.Parse(error_object_jobject);
                                }
                                catch (Exception)
                                {
                                }
                                //fin
                                if (THelperValidate.TIsNullOrEmpty(errors_jobject) == false)
                                {
                                    // Each array item must be a JSON object, or the cast throws
                                    // into the outer catch. SendError is called once for every
                                    // item whose first error_code is nonzero.
                                    foreach (JObject jObject in errors_jobject)
                                    {
                                        if (jObject.ContainsKey("error"))
                                            if (Convert.ToInt32(jObject["error"][0]["error_code"].ToString()) != 0)
                                                _oResp.SendError(Convert.ToInt32(jObject["error"][0]["error_code"].ToString()), jObject["error"][0]["error_desc"].ToString());
                                    }
                                }
                                else
                                {
                                    // For an object reply, a nonzero error code becomes the error.
                                    // A zero code, or a missing "response" key, sets nothing and
                                    // leaves _oResp as getSitefToken left it. No "error" key means
                                    // success, with total_trns.trn_res as the message and the
                                    // encrypted raw reply as data.
                                    if (res.ContainsKey("response"))
                                    {
                                        JObject _error_object = (JObject)res["response"];
                                        if (_error_object.ContainsKey("error"))
                                        {
                                            if (Convert.ToInt32(_error_object["error"][0]["error_code"].ToString()) != 0)
                                                _oResp.SendError(Convert.ToInt32(_error_object["error"][0]["error_code"].ToString()), _error_object["error"][0]["error_desc"].ToString());
                                        }
                                        else
                                            _oResp.SendResponse(CodeHttp.OK, (_error_object["total_trns"]["trn_res"].ToString() == "Aprobado" ? "Aprobado" : _error_object["total_trns"]["trn_res"].ToString()), THelper_Encrypt_Compress.TEncrypt(_WS.StrResponse));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Format and index failures from the steps above also end here.
                    _oResp.InternalServerError(MSJ_DATA_ERROR);
                }
                finally
                {
                    // This runs after every outcome, success included.
                    Imprimir_Traza(MSJ_ERROR, true, true);
                }
                return _oResp;
            }));
        }

        public async Task<TInfo_Anonymous_DTO> SitefCheckPayment(CheckPayment_Model model)
        {
            return await Task.Run(new Func<TInfo_Anonymous_DTO>(() =>
            {
                try
                {

                    if (THelperValidate.TIsNull(model)) _oResp.InternalServerError(MSJ_DATA_ERROR);

                    else
                    {
                       // The token flow is the same as in SitefCashback: info is the shared
                       // _oResp, and the second space-separated part of its text is the bearer
                       // value.
                       TInfo_Anonymous_DTO info = getSitefToken(model.username, model.password).Result;
                        if (info.IsOK == false) { _oResp = info; }
                        else
                        {
                            model.amount = Math.Round(model.amount,2);
                            string[] respSplit = info.GetData.ToString().Split(' ');
                            var wsSitef = THelper_Encrypt_Compress.TDecrypting(THelperApp.GetAppsetting("wsSitef"));
                            
                            // Both phone numbers must be digit strings that fit in a long.
                            // Anything else throws FormatException or OverflowException, which is
                            // reported as a data error.
                            SITEFCheckPayment_Model modelSend = new SITEFCheckPayment_Model
                            {
                                amount = model.amount
                                ,codeStall = model.codeStall
                                ,destinationMobileNumber = Convert.ToInt64(model.recPhone)
                                ,telefonoDebito = Convert.ToInt64(model.sendPhone)
                                ,idBranch = model.idBranch
                                ,paymentReference = model.reference
                                ,token = THelperApp.EncryptToMD5(info.GetData.ToString())
                                ,username = model.username
                                ,trxDate = model.tranDate
                            };

                            // Unlike the cashback trace, the model is serialized to JSON first,
                            // and that string is what gets encrypted.
                            Traza(THelper_Encrypt_Compress.TEncrypt_Object(THelperJson.TSerializeObjectOrDefault(modelSend)), true);
                            TInvokeWS_45 _WS = new TInvokeWS_45();
                            _WS.Url = wsSitef + "sitef/checkPayment";
                            _WS.Bearer = respSplit[1];
                            _WS.TypeAuthorizationWS = TypeAuthorizationWS.Bearer;
                            _WS.AuthorizationWS = respSplit[1];
                            _WS.StrRequest = THelperJson.TSerializeObjectOrDefault(modelSend);
                            _WS.Post();
                            if (_WS.IsOK == false)
                                _oResp.InternalServerError(_WS.StrResponse);
                            else
                            {
                                Traza(THelper_Encrypt_Compress.TEncrypt(_WS.StrResponse), true);
                                JObject res = JObject.Parse(_WS.StrResponse);
                                // The reply's "response" object replaces res. If it is missing,
                                // the cast yields null and ContainsKey throws into the catch.
                                res = (JObject)res["response"];
                                if (res.ContainsKey("error"))
                                {
                                    // A zero error code sets nothing, so _oResp keeps the token
                                    // state.
                                    if (Convert.ToInt32(res["error"][0]["error_code"].ToString()) != 0)
                                        _oResp.SendError(Convert.ToInt32(res["error"][0]["error_code"].ToString()), res["error"][0]["error_desc"].ToString());
                                }
                                else
                                {
                                    // When resMessage is anything but the literal text
                                    // "resMessage", it is joined with the first movement's
                                    // trn_res, so "OK" and "Approved" give "OK, Approved".
                                    // Otherwise trn_res alone is the message, and trn_res is
                                    // always the data.
                                    _oResp.SendResponse(CodeHttp.OK, (!res["resMessage"].ToString().Equals("resMessage")) ? String.Format("{0}, {1}", res["resMessage"], res["movements"][0]["trn_res"]) : String.Format("{0}", res["movements"][0]["trn_res"]), res["movements"][0]["trn_res"]);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    _oResp.InternalServerError(MSJ_DATA_ERROR);
                }
                finally
                {
                    Imprimir_Traza(MSJ_ERROR, true, true);
                }
                return _oResp;
            }));
        }

        public async Task<TInfo_Anonymous_DTO> getSitefToken(string user, string password)
        {
            return await Task.Run(new Func<TInfo_Anonymous_DTO>(() =>
            {
                try
                {
                    // The password is MD5-hashed before it goes into the JSON body, while the user
                    // name is sent as given. Only the content and HTTP status of the tuple
                    // returned by Post are used.
                    String URI = THelper_Encrypt_Compress.TDecrypting(THelperApp.GetAppsetting("wsSitef")) + "sitef/getToken";
                    String st = THelperJson.TSerializeObjectOrDefault(new SitefToken_Model { username = user, password = THelperApp.EncryptToMD5(password) });
                    (int code, string header, String content, System.Net.HttpStatusCode httpStatusCode, bool isApi) resp = Post(URI, st, false);
                    // Any status other than 200 replaces _oResp with the DTO deserialized from the
                    // reply body, and callers see that object through info.IsOK.
                    if (!(resp.httpStatusCode == System.Net.HttpStatusCode.OK))
                    {
                        _oResp = THelperJson.TDeserializeObjectOrDefault<TInfo_Anonymous_DTO>(resp.content);
                    }
                    else
                    {
                        JObject anons = JObject.Parse(resp.content);
                        // On 200 the token text is taken from response.resFormat.
                        _oResp.Data = anons["response"]["resFormat"].ToString();
                    }
                }
                catch (Exception)
                {
                    // Network, parse and missing-field failures all produce the authentication
                    // message.
                    _oResp.InternalServerError(MSJ_AUTENT);
                }
                return _oResp;

            }));
        }

        public async Task<TInfo_Anonymous_DTO> BankSync()
        {
            // The synchronous getBanks runs on a worker thread, and it fills the SQLite table that
            // GetBanks reads when isOffline is true.
            return await Task.Run(new Func<TInfo_Anonymous_DTO>(() =>
            {
                return getBanks();
            }));
        }

        ~SITEF_BLL()
        {
        }

        /// <summary>
        /// Refreshes the local SQLite bank cache in stages: create the database file, create the
        /// Bank_Model table, read the query from SQL Server, then replace the rows. It stops at the
        /// first stage that reports an error in bd.Error and puts that stage's message in _oResp.
        /// </summary>
        private TInfo_Anonymous_DTO getBanks()
        {
            try
            {
                TDBMSQLite bd = new TDBMSQLite();
                String path = TFuncSP.PathOfflineDB(Key, FilesToCreateInBase.Table_Agroups);
                // CreateBD and CreateTable are judged by bd.Error, not by their returned flags.
                Boolean isOk = bd.CreateBD(path);
                if (bd.Error > TDBMSQLite.CodError.NO_ERROR)
                    _oResp.SendError(CodeHttp.InternalServerError, MSJ_ERROR, null);
                else
                {
                    isOk = bd.CreateTable<Bank_Model>(path);
                    if (bd.Error > TDBMSQLite.CodError.NO_ERROR)
                        _oResp.SendError(CodeHttp.InternalServerError, MSJ_ERROR, null);
                    else
                    {
                        // Every row of the query is converted to Bank_Model, whereas GetBanks
                        // online reads only the first cell.
                        List<Bank_Model> info = THelperConvert.TDataTableToListOrDefault<Bank_Model>(Get_DataSet_SqlServer(BD, SITEF_SQL.getBanks).Tables[0]);
                        // This is the inherited IsOK status, not the one on _oResp.
                        if (!IsOK)
                            _oResp.SendError(CodeHttp.InternalServerError, MSJ_GET_DB, null);
                        else
                        {
                            // The cached rows are replaced, as the offline reader only ever uses the first row.
                            bd.DeleteAll<Bank_Model>(path);
                            // Success is decided by bd.Error alone and gives an OK response with
                            // an empty message and no data.
                            int result = bd.InsertAll(path, info);
                            if (bd.Error > TDBMSQLite.CodError.NO_ERROR)
                                _oResp.SendError(CodeHttp.InternalServerError, MSJ_DATA_ERROR, null);
                            else
                                _oResp.SendResponse(CodeHttp.OK, "", null);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions at any stage, the SQL Server read included, report the database query
                // message.
                _oResp.SendError(CodeHttp.InternalServerError, MSJ_GET_DB, null);
            }
            return _oResp;
        }

    }
}
