/*
 * Reads and writes country, currency-denomination and company-country records held in SQL Server,
 * where most records are JSON encrypted by THelper_Encrypt_Compress and stored in a key column.
 * Each task-returning method builds its work as an unstarted Task, starts it and returns it at
 * once, so the caller awaits a body that runs on the thread pool. A typical body resolves a
 * connection string from sKey through TFuncSP, fills a CountryQuery template by replacing
 * placeholders such as |P1|, runs it through a SQL helper and then reads IsOK to decide which
 * status to report. Exceptions raised inside the try blocks are written into the returned DTO and
 * do not reach the awaiting caller. The ds field is shared: every method that loads a DataSet
 * overwrites it from its own task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// The query helpers and the IsOK, Error, Mensaje and StatusCode members used below are not
    /// declared here; they are reached through the TBaseProyectDAL base.
    /// </summary>
    public class CountryDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Holds the DataSet from the latest Get_DataSet_SqlServer call made by any method. Because
        /// it is an instance field, two tasks started on the same instance write to the same slot,
        /// and each method reads ds.Tables only after its own assignment.
        /// </summary>
        DataSet ds;

        public CountryDAL() { }

        /// <summary>
        /// Passes sKey on to the base constructor, while the methods below still take their own
        /// sKey for connection lookups.
        /// </summary>
        public CountryDAL(string sKey) : base(sKey) { }

        /// <summary>
        /// Builds one INSERT into the Countries key column for each country in the JSON carried by
        /// a new CountryModel.AddCountry, and hands the whole script to the result's trace.
        /// Example: a list of two countries yields two "INSERT INTO Countries ([key])VALUES (...);"
        /// statements joined into one string.
        /// </summary>
        public Task<TInfoEstatus_DTO> addCountry(string sKey)
        {
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();

                TInfoEstatus_DTO result = new TInfoEstatus_DTO();
                try
                {
                    // add Country
                    CountryModel.AddCountry Addcountry = new CountryModel.AddCountry();
                    // The country list comes from jsonCountry on a freshly created AddCountry, not
                    // from any argument, so the script depends only on what that model holds when
                    // it is constructed.
                    List<CountryModel.GetCountryDetail> Country = Addcountry.jsonCountry.TDeserializeListObjectOrDefault<CountryModel.GetCountryDetail>();
                    // Starts empty, so a list with no countries leaves an empty trace script.
                    string sQueryCountry = "";
                    Country.TForEach(x =>
                    {
                        sQueryCountry += "INSERT INTO Countries ([key])";
                        // Each country is serialized to JSON and encrypted as a whole before being
                        // placed in the VALUES clause, which is the same form the read methods
                        // decrypt from the key column.
                        sQueryCountry += "VALUES (" + THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(x)) + ");";
                    });

                    result.Traza(sQueryCountry);
                    result.Imprimir_Traza();
                }
                catch (Exception e)
                {
                    // Name-resolution and connection-refused failures both map to the
                    // connection-refused status, message and error number. After this block,
                    // InternalServerError(e) still runs for every exception, including these two.
                    if (e.HResult == (int)TTypeError.ERROR_NAME_RESOLUTION || e.HResult == (int)TTypeError.ERROR_CONNECTION_REFUSED)
                    {
                        result.StatusCode = (HttpStatusCode)TTypeError.ERROR_CONNECTION_REFUSED;
                        result.StatusCode = (HttpStatusCode)TTypeError.ERROR_CONNECTION_REFUSED;

                        result.Mensaje = Message.ERROR_CONNECTION_REFUSED;
                        result.Error = (int)TTypeError.ERROR_CONNECTION_REFUSED;
                    }

                    result.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Returns every row of the CountryQuery.GetCountry query, mapped straight to GetCountry
        /// objects with no decryption step; sKey only selects the connection string.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountry>> GetCountry(string sKey)
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountry>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountry>>(() =>
            {
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountry> result = new TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountry>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    string queryCountry = CountryQuery.GetCountry;

                    result.Data = Get_List_SqlServer<CountryModel.GetCountry>(cnx, queryCountry, false, false);
                    // After a failed query, the base Error, Mensaje and StatusCode are copied into
                    // result.Info and tagged as internal; whatever Get_List_SqlServer returned
                    // stays in result.Data.
                    if (!IsOK)
                    {
                        result.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.INTERNAL);
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Loads one country by id for the branch office tied to sKey and decrypts its stored
        /// record. It then sets the currency factor: 1 for multi-currency countries, otherwise a
        /// per-license value read from the database.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> GetCountryDetail(string sKey, int id)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail> result = new TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    string queryCountryDetail = CountryQuery.GetCountryDetail;
                    // |P1| takes the numeric id and |P2| the branch office resolved from sKey; the
                    // same |P2| substitution is repeated for the factor query below.
                    queryCountryDetail = queryCountryDetail.Replace("|P1|", id.ToString());
                    queryCountryDetail = queryCountryDetail.Replace("|P2|", TFuncSP.GetBoffice(sKey));

                    ds = Get_DataSet_SqlServer(cnx, queryCountryDetail, false, false);

                    if (!IsOK)
                    {
                        // On failure the status is copied both onto the result itself and into
                        // result.Info, so callers reading either place see the same error.
                        result.StatusCode = StatusCode;
                        result.Error = Error;
                        result.Mensaje = Mensaje;
                        result.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.INTERNAL);
                    }
                    else
                    {
                        List<GenericInfoModel.GetGenericKey> listKey = ds.Tables[0].TDataTableToListOrDefault<GenericInfoModel.GetGenericKey>();
                        // Only the first row's key is used. An empty first table makes listKey[0]
                        // throw, and the outer catch reports that as an internal server error.
                        result.Data = THelper_Encrypt_Compress.TDecrypting(listKey[0].key).TDeserializeObjectOrDefault<CountryModel.GetCountryDetail>();

                        if (!result.Data.multiCurrency)
                        {
                            // The factor query is keyed by the decrypted license code from sKey
                            // plus the branch office, not by the country id.
                            string code = TFuncSP.GetDecryptingLicencia(sKey);

                            string queryFactor = CountryQuery.GetFactor;
                            queryFactor = queryFactor.Replace("|P1|", code);
                            queryFactor = queryFactor.Replace("|P2|", TFuncSP.GetBoffice(sKey));

                            object factorCurrency = Get_Scalar_SqlServer(cnx, queryFactor, false);
                            if (IsOK)
                            {
                                // A null scalar leaves result.Data.factor at whatever value the
                                // decrypted record carried; a non-null value is unboxed below.
                                switch (factorCurrency == null)
                                {
                                    case false:
                                        try
                                        {
                                            // The cast is an unboxing conversion, so it succeeds
                                            // only when the boxed value is exactly a decimal. A
                                            // boxed int, double or DBNull.Value throws
                                            // InvalidCastException, which is reported in
                                            // result.Info while the rest of result.Data stays
                                            // filled.
                                            result.Data.factor = (decimal)factorCurrency;
                                        }
                                        catch (Exception e)
                                        {
                                            result.Info.InternalServerError(e);
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                        else
                            result.Data.factor = 1m;
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Builds a new active denomination for idcountry from the given name and value and
        /// substitutes it into the jsonDenomination template of a new AddDenomination. The
        /// resulting text is written to the log under "queryDenomination".
        /// </summary>
        public Task<TInfoEstatus_DTO> addDenomination(int idcountry, string name, decimal value)
        {
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                OK();

                TInfoEstatus_DTO result = new TInfoEstatus_DTO();
                try
                {
                    CountryModel.AddDenomination oDto = new CountryModel.AddDenomination();

                    CountryModel.GetDenominationDetail denomination = new CountryModel.GetDenominationDetail();
                    denomination.active = true;
                    denomination.idCountry = idcountry;
                    denomination.name = name;
                    denomination.value = value;

                    // add Denomination
                    string queryDenomination = oDto.jsonDenomination;
                    // |P3| gets the country id, |P4| the encrypted JSON of the denomination and
                    // |P2| its plain JSON. The plain-JSON substitution runs last, so placeholder
                    // text typed into the name, such as "|P3|", is not rewritten by an earlier
                    // step.
                    queryDenomination = queryDenomination.Replace("|P3|", idcountry.ToString());
                    queryDenomination = queryDenomination.Replace("|P4|", "" + denomination.TSerializeObjectOrDefault().TEncrypt() + "");
                    queryDenomination = queryDenomination.Replace("|P2|", "" + denomination.TSerializeObjectOrDefault() + "");

                    THelperLog.LogWrite("queryDenomination", queryDenomination);
                }
                catch (Exception e)
                {
                    // As in addCountry, name-resolution and connection-refused exceptions set the
                    // connection-refused status first, and InternalServerError(e) then runs for
                    // every exception.
                    if (e.HResult == (int)TTypeError.ERROR_NAME_RESOLUTION || e.HResult == (int)TTypeError.ERROR_CONNECTION_REFUSED)
                    {
                        result.StatusCode = (HttpStatusCode)TTypeError.ERROR_CONNECTION_REFUSED;
                        result.StatusCode = (HttpStatusCode)TTypeError.ERROR_CONNECTION_REFUSED;

                        result.Mensaje = Message.ERROR_CONNECTION_REFUSED;
                        result.Error = (int)TTypeError.ERROR_CONNECTION_REFUSED;
                    }

                    result.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Loads a country and its denominations by id from a three-table result: table 0 holds the
        /// encrypted country record, table 1 the currency name and table 2 the denomination rows. A
        /// result with fewer tables makes an index throw, which the outer catch reports.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> GetDenominationDetail(string sKey, int id, string lang = "ES")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>>(() =>
            {
                // Fixes this task's thread culture to en-US, so culture-sensitive formatting and
                // parsing in this body treats 1.5 with a dot rather than 1,5, whatever the server
                // locale.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail> result = new TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>();
                try
                {
                    string code = TFuncSP.GetDecryptingLicencia(sKey);
                    string cnx = TFuncSP.GetCnx(sKey);

                    string queryCountryDetail = CountryQuery.GetDenominationDetail;
                    queryCountryDetail = queryCountryDetail.Replace("|P1|", id.ToString());
                    queryCountryDetail = queryCountryDetail.Replace("|P2|", TFuncSP.GetBoffice(sKey));

                    ds = Get_DataSet_SqlServer(cnx, queryCountryDetail, false, false);
                    // When the detail query reports failure, one GetCountryDetail is read instead
                    // from the GetFactorConf query filled with the license code. That object
                    // becomes result.Data, and no error status is set.
                    if (!IsOK)
                    {
                        string queryFactor = CountryQuery.GetFactorConf;
                        queryFactor = queryFactor.Replace("|P1|", code);
                        queryFactor = queryFactor.Replace("|P1|", id.ToString());

                        CountryModel.GetCountryDetail denominationCurrency = Get_Object_SqlServer<CountryModel.GetCountryDetail>(cnx, queryFactor, false, false);
                        result.Data = denominationCurrency;
                    }
                    else
                    {
                        if (!ds.Tables[0].TIsNullOrEmptyTable())
                        {
                            // The country comes from the decrypted key, and its id is then taken
                            // from the row's id column, overriding any id inside the encrypted
                            // JSON.
                            CountryModel.GetCountrykey denomination = ds.Tables[0].TDeserializeObjectOrDefault<CountryModel.GetCountrykey>();
                            result.Data = THelper_Encrypt_Compress.TDecrypting(denomination.key).TDeserializeObjectOrDefault<CountryModel.GetCountryDetail>();
                            result.Data.id = Convert.ToInt32(denomination.id);
                        }

                        if (!ds.Tables[1].TIsNullOrEmptyTable())
                        {
                            // Only the first row of table 1 is read, and its nomen column becomes
                            // the currency name.
                            result.Data.currency = ds.Tables[1].Rows[0]["nomen"].ToString();
                        }

                        // A fresh list replaces any DenominationDetail that came from the
                        // decrypted country record, so only table 2 rows end up in it.
                        result.Data.DenominationDetail = new List<CountryModel.GetDenominationDetail>();
                        List<CountryModel.GetDenominationDetailKey> CacheDetail = ds.Tables[2].TDeserializeListObjectOrDefault<CountryModel.GetDenominationDetailKey>();
                        CacheDetail.TForEach(x =>
                        {
                            try
                            {
                                // Each row's key is decrypted into a denomination, then id,
                                // idCountry and active are overwritten from the row's own columns,
                                // so the columns win over the encrypted copy. A row that fails any
                                // step is dropped by the empty catch without touching the status,
                                // so the list can be shorter than table 2.
                                CountryModel.GetDenominationDetail zen = THelper_Encrypt_Compress.TDecrypting(x.key).TDeserializeObjectOrDefault<CountryModel.GetDenominationDetail>();
                                zen.id = Convert.ToInt32(x.id);
                                zen.idCountry = Convert.ToInt32(x.idCountry);
                                zen.active = x.active;
                                result.Data.DenominationDetail.Add(zen);
                            }
                            catch { }
                        });
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// List form of GetDenominationDetail: every row of table 0 from the same detail query
        /// becomes one decrypted GetCountryDetail carrying that row's id, and tables 1 and 2 are
        /// not read.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> GetDenominationDetailV2(string sKey, int id, string lang = "ES")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>>(() =>
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail> result = new TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryDetail>();
                try
                {
                    string code = TFuncSP.GetDecryptingLicencia(sKey);
                    string cnx = TFuncSP.GetCnx(sKey);

                    // INICIO agregar denomminaciones
                    string queryCountryDetail = CountryQuery.GetDenominationDetail;
                    queryCountryDetail = queryCountryDetail.Replace("|P1|", id.ToString());
                    queryCountryDetail = queryCountryDetail.Replace("|P2|", TFuncSP.GetBoffice(sKey));
               
                    ds = Get_DataSet_SqlServer(cnx, queryCountryDetail, false, false);
                    List<CountryModel.GetCountrykey> listKey = ds.Tables[0].TDeserializeListObjectOrDefault<CountryModel.GetCountrykey>();
                    listKey.TForEach(x =>
                   {
                       try
                       {
                           // A row that fails to decrypt records an internal server error in
                           // result.Info, but the loop continues. Later rows are still added, so
                           // the list can be partial while carrying an error status.
                           CountryModel.GetCountryDetail detail = THelper_Encrypt_Compress.TDecrypting(x.key).TDeserializeObjectOrDefault<CountryModel.GetCountryDetail>();
                           detail.id = x.id;

                           result.Data.Add(detail);
                       }
                       catch (Exception e)
                       {
                           result.Info.InternalServerError(e);
                       }
                   });
                    // FIN agregar denomminaciones


                    // INICIO monedas
                    if (!IsOK)
                    {
                        // Runs only when the detail query reported failure; IsOK is read after the
                        // decrypt loop, so that loop has already run over whatever table 0 held.
                        string queryFactor = CountryQuery.GetFactorConf;

                        queryFactor = queryFactor.Replace("|P1|", code);
                        queryFactor = queryFactor.Replace("|P1|", id.ToString());
                        List<CountryModel.GetCountrykey> denominationCurrency = Get_List_SqlServer<CountryModel.GetCountrykey>(cnx, queryFactor, false, false);
                    }
                    // FIN monedas

                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Looks up the GetGenericInfo record for the denomination id through
        /// CountryQuery.GetCountryDenom and returns it unchanged. Only |P1| is filled, so the
        /// branch office from sKey plays no part.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> GetDenomCountry(string sKey, int id, string lang)
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>>(() =>
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> result = new TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();
                try
                {
                    string code = TFuncSP.GetDecryptingLicencia(sKey);
                    string cnx = TFuncSP.GetCnx(sKey);

                    string queryIdCountryDenom = CountryQuery.GetCountryDenom;
                    queryIdCountryDenom = queryIdCountryDenom.Replace("|P1|", id.ToString());
                    GenericInfoModel.GetGenericInfo idCountry = Get_Object_SqlServer<GenericInfoModel.GetGenericInfo>(cnx, queryIdCountryDenom, false, false);
                    if (!IsOK)
                    {
                        // Failure keeps the base Error and StatusCode but replaces the message
                        // with the not-found text in the requested lang, and result.Data is left
                        // unset.
                        result.Info.InfoEstatus(Error, Message.NotFoundInfo(lang), StatusCode, TTypeError.INTERNAL);
                    }
                    else
                    {
                        result.Data = idCountry;
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Returns every company-country record from CountryQuery.GetCompanyDetail. Each row's key
        /// is decrypted, then id, regDate, upDate and bOffice are overwritten from the row's own
        /// columns. The template is used as is, with no placeholder replaced.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCompanyDetail>> GetCompanyDetail(string sKey, string boffice = "00000", string lang = "ES")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCompanyDetail>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCompanyDetail>>(() =>
            {
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCompanyDetail> result = new TListGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCompanyDetail>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    string queryCompanyDetail = CountryQuery.GetCompanyDetail;

                    ds = Get_DataSet_SqlServer(cnx, queryCompanyDetail, false, false);

                    List<CountryModel.GetCompanyDetailkey> listKey = ds.Tables[0].TDeserializeListObjectOrDefault<CountryModel.GetCompanyDetailkey>();
                    listKey.TForEach(x =>
                    {
                        try
                        {
                            // As in GetDenominationDetailV2, a row that fails to decrypt records
                            // an internal server error, but later rows are still added.
                            CountryModel.GetCompanyDetail detail = THelper_Encrypt_Compress.TDecrypting(x.key).TDeserializeObjectOrDefault<CountryModel.GetCompanyDetail>();
                            detail.id = x.id;
                            detail.regDate = x.regDate;
                            detail.upDate = x.upDate;
                            detail.bOffice = x.bOffice;

                            result.Data.Add(detail);
                        }
                        catch (Exception e)
                        {
                            result.Info.InternalServerError(e);
                        }
                    });

                    // IsOK is checked only after the loop, so a failed query is reported with the
                    // localized not-found message in place of Mensaje.
                    if (!IsOK)
                    {
                        result.Info.InfoEstatus(Error, Message.NotFoundInfo(lang), StatusCode, TTypeError.INTERNAL);
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Saves a company-country record and its denominations by concatenating one script and
        /// running it in a single Tran_Exec_SqlServer call. Success returns Created with the
        /// localized success message; failure returns NotFound with the localized not-found
        /// message.
        /// </summary>
        public Task<TInfoEstatus_DTO> PostCompanyDetail(string sKey, CountryModel.PostCompanyDetail oDto, string lang = "ES")
        {
            Task<TInfoEstatus_DTO> oTask = new Task<TInfoEstatus_DTO>(() =>
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                String queryCountryDetail = "";
                string queryDenomination = "";
                string upQuery = DateTime.Now.ToString();
                CountryModel.PostCompanyDetail oPostDto = new CountryModel.PostCompanyDetail();

                OK();

                TInfoEstatus_DTO result = new TInfoEstatus_DTO();
                // The incoming DTO is traced as JSON before the try block, so it is recorded even
                // when building or running the script fails.
                result.Traza(THelperJson.TSerializeObjectOrDefault(oDto));
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);

                    oPostDto = oDto;

                    queryCountryDetail = CountryQuery.TranPostCountryCompany;
                    // |B0| takes the record id, |P1| the country id, |P2| the branch office and
                    // |F3| the factor. The two strings have single quotes doubled for SQL
                    // literals, so 12'5 becomes 12''5. A null string stays null through ?., and
                    // string.Replace with a null replacement removes the placeholder.
                    queryCountryDetail = queryCountryDetail.Replace("|B0|", oDto.id.ToString());
                    queryCountryDetail = queryCountryDetail.Replace("|P1|", oDto.idCountry.ToString());
                    queryCountryDetail = queryCountryDetail.Replace("|P2|", oDto.bOffice?.Replace("'", "''"));
                    queryCountryDetail = queryCountryDetail.Replace("|F3|", oDto.factor?.Replace("'", "''"));
                    // |P3| holds the whole DTO encrypted as one object, matching the
                    // PostCompanyDetail shape that GetCountryComp decrypts from a key.
                    queryCountryDetail = queryCountryDetail.Replace("|P3|", THelper_Encrypt_Compress.TEncrypt_Object(oPostDto));

                    List<string> listlQuery = new List<string>();

                    // Tran currency dnomination
                    oDto.DenominationDetail.TForEach(x =>
                    {
                        // Each pass appends a fresh TranPostCurrencyDenomination template and then
                        // runs Replace over the whole accumulated text. Earlier fragments have no
                        // placeholders left, so only the new fragment is filled: with two
                        // denominations, pass one fills fragment one and pass two fills only
                        // fragment two. Encrypted JSON goes into |P5| and the active flag's
                        // ToString text into |P4|.
                        queryDenomination += CountryQuery.TranPostCurrencyDenomination;
                        queryDenomination = queryDenomination.Replace("|B0|", x.id.ToString());
                        queryDenomination = queryDenomination.Replace("|P4|", x.active.ToString());
                        queryDenomination = queryDenomination.Replace("|P5|", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(x)));
                    });

                    // Denomination fragments follow the company-country statement in the script,
                    // and an empty DenominationDetail list adds nothing.
                    queryCountryDetail += queryDenomination;

                    int queryD = Tran_Exec_SqlServer(cnx, queryCountryDetail);
                    if (!IsOK)
                    {
                        // Any failure of the script is reported as NotFound rather than with the
                        // base StatusCode, while Error is kept from the base.
                        result.InfoEstatus(Error, Message.NotFoundInfo(lang), HttpStatusCode.NotFound, TTypeError.INTERNAL);
                    }
                    else
                    {
                        result.Created(Message.Succes(lang));
                    }
                }
                catch (Exception e)
                {
                    result.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        /// <summary>
        /// Reads the company's country record through the BD connection instead of an sKey lookup
        /// and decrypts its key into a PostCompanyDetail. It copies the factor and multi-currency
        /// flag, and for multi-currency companies fills id2, nomen2 and currency2 from the second
        /// currency's row.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryComp>> GetCountryComp(string lang = "ES")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryComp>> oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryComp>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryComp> result = new TClassGeneric_DTO<TInfoEstatus_DTO, CountryModel.GetCountryComp>();
                try
                {
                    string queryCountryComp = CountryQuery.GetCountryComp;
                    result.Data = Get_Object_SqlServer<CountryModel.GetCountryComp>(BD, queryCountryComp, false, false);

                    // A null result.Data makes the .key access throw, which the outer catch
                    // reports. If resultKey is null, factor, multi and the second-currency fields
                    // are left unset.
                    CountryModel.PostCompanyDetail resultKey = THelperJson.TDeserializeObjectOrDefault<CountryModel.PostCompanyDetail>(result.Data.key.TDecrypting());

                    if (!THelperValidate.TIsNull(resultKey))
                    {
                        // The string factor is parsed by Convert.ToDecimal under the thread's
                        // current culture, which this task does not set to en-US. A null factor
                        // gives 0, and "1.5" reads as 1.5 only under a culture that uses a dot.
                        result.Data.factor = Convert.ToDecimal(resultKey.factor);
                        result.Data.multi = resultKey.multiCurrency;

                        if (resultKey.multiCurrency == true)
                        {
                            // secondIdCurrency fills |P1| of GetCountryCompId, and the returned
                            // row supplies the second currency's id, nomen and currency.
                            CountryModel.GetCountryComp denominationCurrency = Get_Object_SqlServer<CountryModel.GetCountryComp>(BD, CountryQuery.GetCountryCompId.Replace("|P1|", resultKey.secondIdCurrency.ToString()), false, false);

                            result.Data.id2 = denominationCurrency.id;
                            result.Data.nomen2 = denominationCurrency.nomen;
                            result.Data.currency2 = denominationCurrency.currency;
                        }
                    }

                    // Checked after both queries, so a failure in either is reported with the
                    // localized not-found message.
                    if (!IsOK)
                    {
                        result.Info.InfoEstatus(Error, Message.NotFoundInfo(lang), StatusCode, TTypeError.INTERNAL);
                    }
                }
                catch (Exception e)
                {
                    result.Info.InternalServerError(e);
                }

                return result;
            });

            //Iniciamos la tarea
            oTask.Start();
            //Retornamos la tarea
            return oTask;
        }

        ~CountryDAL() { }
    }
}
