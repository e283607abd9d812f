/*
 * Reads and saves a point-of-sale back office's multi-currency settings. It returns currencies
 * with their decrypted denominations and payment instruments, saves factors, activity flags and
 * instrument links, updates one factor behind a stored password, and re-encrypts denominations. It
 * also fetches a public exchange feed and runs a sales migration. Each database step fills
 * "{name}" placeholders in MultiCurrencyQuery templates by string replacement, runs the text on
 * this.BD, and then reads the inherited IsOK and Mensaje. Several methods first load a Conf
 * through ConfigSpDAL.GetConfigSP and use its country. The async methods start a cold Task and set
 * the en-US culture inside it, so decimals are written with a dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.Api;
using GarnoVio.Package.DAL;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using System.Data.SqlClient;

using GarnoVio.PelvavexPOS;
using GarnoVio.PelvavexPOS.Model;
using System.Threading;
using System.Data;
using Newtonsoft.Json;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Uses the inherited Key, BD, IsOK and Mensaje, so each status check reflects only the most
    /// recent SQL call made on this instance.
    /// </summary>
    public class MultiCurrencyDAL : TBaseProyectDAL
    {
        // Error number of a failed denomination save and the error kind of a failed exchange procedure.
        private static class CodError
        {
            internal const int C30030 = 30030;
        }

        private static class TypeErrorSP
        {
            internal const TTypeError ERROR_IN_BDD = TTypeError.Err_Bd;
        }

        public MultiCurrencyDAL() : base()
        {

        }
        /// <summary>
        /// The key given here becomes this.Key, which each method passes to ConfigSpDAL and
        /// TFuncSP.GetBoffice to pick the configuration and the back office code.
        /// </summary>
        public MultiCurrencyDAL(string sKey) : base(sKey)
        {

        }
        /// <summary>
        /// The task's Data is a GetMultiCurrency whose currency list carries each currency's
        /// denominations, plus the payment instruments of the configured country; if anything
        /// throws, Data is left unset and GET_ERROR is reported.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDenom(string lang)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();

                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OnTraza(">Inicio: Get lista de currency");


                try
                {
                    // The result of this statement is not checked, so the reads below run even if
                    // it fails.
                    int res = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.TranTableMultiCurrencyAdd);

                    ConfigSpDAL sp = new ConfigSpDAL(this.Key);
                    Conf config = new Conf();

                    // config starts as a new Conf and is also passed by ref; only on an OK result
                    // is it replaced by the deserialized Data, otherwise config.country may be
                    // empty when it is substituted below.
                    var result_sp = sp.GetConfigSP("CurrencyNotRate", "POS.Currency_TPM", ref config).Result;
                    if (result_sp.IsOK)
                    {
                        config = THelperJson.TDeserializeObjectOrDefault<Conf>(result_sp.Data);
                    }
                    GetMultiCurrency multiCurrency = new GetMultiCurrency();

                    List<GetCurrency> currency = new List<GetCurrency>();
                    string sSql = MultiCurrencyQuery.TranGetCountry;
                    sSql = sSql.Replace("{country}", config.country);
                    List<ListCurrency> currencys = Get_List_SqlServer<ListCurrency>(this.BD, sSql);
                    sSql = MultiCurrencyQuery.TranGetDenom;
                    // Denominations are filtered by back office, not by country, and are matched
                    // to currencies in memory below.
                    sSql = sSql.Replace("{Boffice}", TFuncSP.GetBoffice(this.Key));
                    List<ListDenom> denoms = Get_List_SqlServer<ListDenom>(this.BD, sSql);
                    if (!THelperValidate.TIsNullOrEmpty(currencys))
                    {
                        currencys.ForEach(p =>
                        {
                            List<Denom> denom = new List<Denom>();
                            if (!THelperValidate.TIsNullOrEmpty(denoms))
                            {
                                // A denomination belongs to a currency when its idCountry equals
                                // the currency's id, for example rows with idCountry 3 go under
                                // currency id 3; rows with an empty key are skipped and the rest
                                // are decrypted, deserialized and given idDenom as their id.
                                THelperLinq.TToList(THelperLinq.TWhereIf(denoms, r => r.idCountry == p.id)).ForEach(d =>
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(d.key))
                                    {
                                        Denom deno = THelperJson.TDeserializeObjectOrDefault<Denom>(THelper_Encrypt_Compress.TDecrypting(d.key));
                                        deno.id = d.idDenom;
                                        denom.Add(deno);
                                    }
                                });
                            }
                            // The currency row whose own country equals the configured country is
                            // reported inactive, whatever its stored flag.
                            if (p.idCountry == config.country)
                            {
                                p.active = false;
                            }
                            // idCountry is always the configured country, while oriCountry keeps
                            // the row's own country, so callers can tell the two apart.
                            currency.Add(new GetCurrency()
                            {
                                name = p.name,
                                factor = p.factor,
                                id = p.id,
                                active = p.active,
                                denoms = denom,
                                idCountry = config.country,
                                symbol = p.symbol,
                                typeDecimal = p.typeDecimal,
                                oriCountry = p.idCountry
                            });
                        });
                    }

                    // Payment instruments are read for the configured country and returned
                    // alongside the currencies, independent of whether any currency was found.
                    sSql = MultiCurrencyQuery.GetPaymentInstrument;
                    sSql = sSql.Replace("{country}", config.country);
                    List<GetInstrumentPay> paymentMethods = Get_List_SqlServer<GetInstrumentPay>(this.BD, sSql);
                    multiCurrency.paymentMethods = paymentMethods;


                    multiCurrency.currency = currency;
                    info.Data = multiCurrency;
                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN(MessageQuery.GET_ERROR);

                    OnTraza(">" + ex.Message);
                }
                finally
                {
                    OnTraza(">Fin: Get lista de currency");
                }
                return info;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Saves the whole body in up to three SQL calls: a batch of currency rows, then a batch of
        /// payment-instrument links, and then an optional password. It finishes by adding or
        /// removing the rounding services. A missing country ends early with "Pass terminal
        /// invalid", and a failed config read gives the "not configured" message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostFactor(string lang, GetMultiCurrency OBody)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();

                // The thread runs en-US, so p.factor.ToString() below yields a dot separator, for
                // example 36.5m becomes "36.5".
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OnTraza(">Inicio: Actualizar denominación");
                string sSql = string.Empty;
                try
                {

                    ConfigSpDAL sp = new ConfigSpDAL(this.Key);
                    Conf config = new Conf();

                    var result_sp = sp.GetConfigSP("CurrencyNotRate", "POS.Currency_TPM", ref config).Result;
                    if (result_sp.IsOK)
                    {
                        config = THelperJson.TDeserializeObjectOrDefault<Conf>(result_sp.Data);
                        if (THelperValidate.TIsNullOrEmpty(config.country))
                        {
                            info.InternalServerError_EN("Pass terminal invalid");
                            return info;
                        }
                        // When isTPM reports true, the stored procedure used by Exec_SpTPM is
                        // created first if it is absent.
                        if (sp.isTPM())
                        {
                            Initiialize_TPM();

                        }
                        int ret = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.TranTableMultiCurrencyAdd);
                        // The batch starts with the declare template and grows by one
                        // TranInsertTaspCurrency per currency; two currencies give declare plus
                        // two inserts, sent in a single call.
                        string sSqlGetCurrency = MultiCurrencyQuery.TranDeclareTaspCurrency;
                        sSql = "";
                        string sSqlInsCurrencyInst = MultiCurrencyQuery.InsertCurrencyInstDeclare;
                        string sSqlInsCurrencyInstbase = "";
                        OBody.currency.ForEach(p =>
                        {

                            // The back office replacement runs on the accumulated batch, not on
                            // the per-currency insert text.
                            sSqlGetCurrency = sSqlGetCurrency.Replace("{Boffice}", TFuncSP.GetBoffice(this.Key));
                            sSql = MultiCurrencyQuery.TranInsertTaspCurrency;
                            sSql = sSql.Replace("{id}", p.id.ToString());
                            sSql = sSql.Replace("{country}", config.country.ToString());
                            // A zero factor is written as "0", because a decimal zero with scale,
                            // such as 0.00m, would otherwise print "0.00".
                            sSql = sSql.Replace("{factor}", p.factor == decimal.Zero ? "0" : p.factor.ToString());
                            sSql = sSql.Replace("{active}", p.active.ToString());
                            sSql = sSql.Replace("{TypeDecimal}", p.typeDecimal.ToString());

                            sSqlGetCurrency += sSql;


                        });

                        // Only the inherited IsOK is consulted; a failure here stops before any
                        // payment-instrument link is written.
                        Tran_Exec_SqlServer(this.BD, sSqlGetCurrency);
                        if (!IsOK)
                        {
                            info.InternalServerError_EN(Message.ErrorInCreate(lang));
                        }
                        else
                        {

                            // Each instrument adds two statements, the link insert and the
                            // payment-instrument insert; single quotes in id and codTaxs are
                            // doubled, and a null id or codTaxs removes its placeholder because
                            // Replace with null inserts nothing.
                            OBody.paymentMethods.ForEach(x =>
                            {
                                // Reset on every item so only the current instrument's statements
                                // are appended to the batch.
                                sSqlInsCurrencyInstbase = MultiCurrencyQuery.InsertCurrencyInst;
                                sSqlInsCurrencyInstbase = sSqlInsCurrencyInstbase.Replace("{currencyId}", x.currencyId.ToString());
                                sSqlInsCurrencyInstbase = sSqlInsCurrencyInstbase.Replace("{idInst}", x.id?.Replace("'", "''"));
                                sSqlInsCurrencyInstbase = sSqlInsCurrencyInstbase + MultiCurrencyQuery.InsertTaSpPaymentInstruments.Replace("{codTax}", x.codTaxs?.Replace("'", "''")).Replace("{currencyId}", x.currencyId.ToString()).Replace("{idInst}", x.id?.Replace("'", "''"));

                                sSqlInsCurrencyInst += sSqlInsCurrencyInstbase;
                            });

                            // Runs as its own call after the currency batch, so a failure here
                            // reports an error while the currency rows have already been executed.
                            Tran_Exec_SqlServer(this.BD, sSqlInsCurrencyInst);
                            if (IsOK)
                            {
                                // Success is set before the password step, so a later password
                                // failure overwrites it with an error.
                                info.OK_EN(Message.RegisterSucces(lang));
                                if (!THelperValidate.TIsNullOrEmpty(OBody.password))
                                {
                                    sSql = MultiCurrencyQuery.PostPass;
                                    sSql = sSql.Replace("{Boffice}", TFuncSP.GetBoffice(this.Key));
                                    // The password goes through TToAlgoritNumber and then
                                    // TEncrypt; FactorValidation applies the same TToAlgoritNumber
                                    // to the input and compares it with the decrypted stored
                                    // value, so both sides must keep this pipeline.
                                    sSql = sSql.Replace("{password}", THelper_Encrypt_Compress.TEncrypt(THelperConvert.TToAlgoritNumber(OBody.password)));
                                    Tran_Exec_SqlServer(this.BD, sSql);
                                    if (!IsOK)
                                    {
                                        info.InternalServerError_EN(Message.ErrorInCreate(lang));
                                    }

                                }

                                // Any currency with typeDecimal above zero inserts the rounding
                                // service and its tax; otherwise the rounding service is deleted.
                                // These results are not checked, so info stays OK either way.
                                if (OBody.currency.Where(x => x.typeDecimal > 0).ToList().Count > 0)
                                {
                                    var v = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.InsertRedondeoService);
                                    var v1 = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.InsertRedondeoServiceTax);
                                }
                                else
                                {
                                    var v = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.DeleteRedondeoService);
                                }
                            }
                            else
                            {

                                info.InternalServerError_EN(Message.ErrorInCreate(lang));
                            }
                        }
                    }
                    else
                    {
                        info.InternalServerError_EN("Terminal discount components is not configured");
                    }
                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN(MessageQuery.CREATE_ERROR);

                    OnTraza(">" + ex.Message);
                }
                finally
                {
                    OnTraza(">Fin: Postear actualizacion de denominación");
                }
                return info;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Changes the factor of the currency with the given id, but only after the password check
        /// passes. For id 5 on a TPM setup it also runs the factor procedure, and an error from
        /// that call replaces the success message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutFactor(string lang, int id, PostCurrencyFactor oBody)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OnTraza(">Inicio: Actualizar factor de moneda");

                try
                {
                    ConfigSpDAL sp = new ConfigSpDAL(this.Key);

                    // FactorValidation also returns true when no password is stored, so the update
                    // proceeds without one.
                    if (FactorValidation(oBody.password))
                    {
                        Conf config = new Conf();

                        var result_sp = sp.GetConfigSP("CurrencyNotRate", "POS.Currency_TPM", ref config).Result;
                        if (result_sp.IsOK)
                        {
                            // Without an OK result, config.country may be empty when substituted
                            // into the update below.
                            config = THelperJson.TDeserializeObjectOrDefault<Conf>(result_sp.Data);
                        }

                        string sSql = MultiCurrencyQuery.UpdateFactor;

                        // Same zero handling as PostFactor: 0.00m is written as "0", any other
                        // factor uses its en-US text.
                        if (oBody.factor == decimal.Zero)
                        {
                            sSql = sSql.Replace("{factor}", "0");
                        }
                        else
                        {
                            sSql = sSql.Replace("{factor}", oBody.factor.ToString());
                        }



                        sSql = sSql.Replace("{Boffice}", TFuncSP.GetBoffice(this.Key));
                        sSql = sSql.Replace("{country}", config.country);
                        sSql = sSql.Replace("{id}", id.ToString());
                        Tran_Exec_SqlServer(this.BD, sSql);
                        // The executed update text is logged under the "Exec_SpTPM" label before
                        // IsOK is checked.
                        THelperLog.LogWrite("Exec_SpTPM", sSql);
                        if (IsOK)
                        {
                            if (sp.isTPM())
                            {
                                if (id == 5)
                                {
                                    // Exec_SpTPM receives the raw factor and roundQty and
                                    // reformats them itself; its error message is copied into
                                    // info.
                                    TInfoEstatus_DTO dto_tpm = Exec_SpTPM(oBody.codUser, oBody.factor, oBody.roundQty);
                                    if (!dto_tpm.IsOK)
                                    {
                                        info.InternalServerError_EN(dto_tpm.Mensaje);
                                    }
                                }

                            }
                            // info is still OK unless the procedure call above set an error, so
                            // the success message only follows a clean run.
                            if (info.IsOK)
                            {
                                info.OK_EN(Message.UpdateSucces(lang));
                            }
                        }
                        else
                        {

                            info.InternalServerError_EN(Message.ErrorInUpdate(lang));
                        }
                    }
                    else
                    {
                        info.InternalServerError_EN(Message.IncorrectPass(lang));
                    }

                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN(MessageQuery.IDENT_ERROR);

                    OnTraza(">" + ex.Message);
                }
                finally
                {
                    OnTraza(">Fin: Actualizar factor de moneda");
                }
                return info;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Synchronous reverse of the denomination read in GetDenom. Each Denom is serialized with
        /// a dd-MM-yyyy date format, encrypted, and placed into one UpdateDenoms statement. All
        /// statements follow UpdateDenomsDeclare in a single call, and an empty list runs the
        /// declare text alone. Exceptions propagate to the caller.
        /// </summary>
        public TInfoEstatus_DTO PutDenomDetail(string lang, List<Denom> denoms)
        {
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                string sSql = "";
                string sSql1 = MultiCurrencyQuery.UpdateDenomsDeclare;
                sSql = "";

                denoms.ForEach(p =>
                {
                    sSql = MultiCurrencyQuery.UpdateDenoms;
                    sSql = sSql.Replace("{id}", p.id.ToString());
                    sSql = sSql.Replace("{denomination}", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(p, "dd-MM-yyyy")));

                    sSql1 += sSql;


                });
                int resRes = Tran_Exec_SqlServer(this.BD, sSql1, true);
                if (IsOK)
                {

                    info.OK(Message.RegisterSucces(lang));
                }
                else
                {

                    // The failure carries the inherited Mensaje and error number 30030.
                    info.InternalServerError(Mensaje, CodError.C30030, "");

                }
            }
            catch (Exception)
            {
                throw;
            }
            return info;
        }
        /// <summary>
        /// Lighter form of GetDenom that returns a plain list of active currencies. Denominations
        /// and payment instruments are left out, and no row is forced inactive.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetDenom_Active(string lang)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();

                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                OnTraza(">Inicio: Get lista de currency");


                try
                {
                    int res = Tran_Exec_SqlServer(this.BD, MultiCurrencyQuery.TranTableMultiCurrencyAdd);

                    ConfigSpDAL sp = new ConfigSpDAL(this.Key);
                    Conf config = new Conf();

                    var result_sp = sp.GetConfigSP("CurrencyNotRate", "POS.Currency_TPM", ref config).Result;
                    if (result_sp.IsOK)
                    {
                        config = THelperJson.TDeserializeObjectOrDefault<Conf>(result_sp.Data);
                    }


                    List<GetCurrency> currency = new List<GetCurrency>();
                    string sSql = MultiCurrencyQuery.TranGetCountry;
                    sSql = sSql.Replace("{country}", config.country);
                    // IsOK here reflects the TranTableMultiCurrencyAdd statement run on this
                    // instance, since the config read goes through a separate ConfigSpDAL object.
                    if (IsOK)
                    {
                        List<ListCurrency> currencys = Get_List_SqlServer<ListCurrency>(this.BD, sSql);
                        // Keeps only rows whose active flag is true; an empty result still returns
                        // an empty list as Data.
                        currencys = THelperLinq.TToList(THelperLinq.TWhereIf(currencys, r => r.active));

                        if (!THelperValidate.TIsNullOrEmpty(currencys))
                        {
                            currencys.ForEach(p =>
                            {
                                currency.Add(new GetCurrency()
                                {
                                    name = p.name,
                                    factor = p.factor,
                                    id = p.id,
                                    active = p.active,
                                    idCountry = config.country,
                                    symbol = p.symbol,
                                    typeDecimal = p.typeDecimal,
                                });
                            });
                        }


                        info.Data = currency;
                    }
                    else
                    {
                        info.InternalServerError_EN(MessageQuery.GET_ERROR, MessageQuery.GET_ERROR_CATCH);
                    }
                }
                catch (Exception ex)
                {
                    info.InternalServerError_EN(MessageQuery.GET_ERROR);

                    OnTraza(">" + ex.Message);
                }
                finally
                {
                    OnTraza(">Fin: Get lista de currency");
                }
                return info;
            });
            task.Start();
            return task;
        }
        /// <summary>
        /// Synchronous GET of a public JSON feed whose body is deserialized into DolarTodayApi. A
        /// failed request returns the client's message, and exceptions propagate.
        /// </summary>
        public TInfo_Anonymous_DTO GetDolar(string lang)
        {
            TInfo_Anonymous_DTO info = new TInfo_Anonymous_DTO();
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                TInvokeWS_45 sw = new TInvokeWS_45();
                sw.Url = "https://s3.amazonaws.com/dolartoday/data.json";
                sw.Get();

                if (sw.IsOK)
                {
                    DolarTodayApi oTareaResp = THelperJson.TDeserializeObjectOrDefault<DolarTodayApi>(sw.StrResponse);

                    info.Data = oTareaResp;
                }
                else
                {

                    info.InternalServerError(sw.Mensaje);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return info;
        }


        /// <summary>
        /// Runs the migrateIpavta template for the configured country with a start date eight days
        /// back, for example 10-03 formatted as dd-MM-yyyy when today is 18-03. A card-code scalar
        /// chooses whether rows with or without CodTarjCred are included. No status is returned and
        /// exceptions propagate.
        /// </summary>
        public void MigrateIpaVta()
        {
            DateTime fecha = DateTime.Now.AddDays(-8);

            // A null scalar converts to 0 and selects the IS NULL filter; a value above Int16
            // range throws here.
            int cardCodes = Convert.ToInt16(Get_Scalar_SqlServer(this.BD, SalesQuery.CodTarjExist));
            ConfigSpDAL sp = new ConfigSpDAL(this.Key);
            Conf config = new Conf();

            var result_sp = sp.GetConfigSP("CurrencyNotRate", "POS.Currency_TPM", ref config).Result;
            if (result_sp.IsOK)
            {
                config = THelperJson.TDeserializeObjectOrDefault<Conf>(result_sp.Data);
            }
            string query = MultiCurrencyQuery.migrateIpavta;
            query = query.Replace("{country}", config.country);
            query = query.Replace("{fecha}", fecha.ToString("dd-MM-yyyy"));
            if (cardCodes != 0)
            {
                query = query.Replace("{cardCodes}", "ipavta.CodTarjCred IS NOT NULL");
            }
            else
            {
                query = query.Replace("{cardCodes}", "ipavta.CodTarjCred IS NULL");
            }
            int resRes = Tran_Exec_SqlServer(this.BD, query, true);
        }
        /// <summary>
        /// Returns true when no password is stored, or when TToAlgoritNumber of the input equals
        /// the decrypted stored value. Any exception returns false. If the query fails, the stored
        /// side stays empty and the comparison decides.
        /// </summary>
        private bool FactorValidation(string passwordDec)
        {
            bool error = false;

            string pass_dec = string.Empty;
            try
            {
                string sSql = MultiCurrencyQuery.GetPass;
                sSql = sSql.Replace("{Boffice}", TFuncSP.GetBoffice(this.Key));

                object o = Get_Scalar_SqlServer(this.BD, sSql);
                if (IsOK)
                {
                    if (!THelperValidate.TIsNull(o))
                    {
                        pass_dec = THelper_Encrypt_Compress.TDecrypting(o.ToString());
                    }
                    else
                    {
                        return true;
                    }
                }

                if (THelperConvert.TToAlgoritNumber(passwordDec) == pass_dec)
                {
                    return true;
                }
                else
                {
                    return error;
                }

            }
            catch (Exception)
            {
                return error;
            }
        }

        /// <summary>
        /// Creates the factor stored procedure only when the existence query returns a non-null 0;
        /// a null or non-zero result leaves it as is, and exceptions are rethrown.
        /// </summary>
        public void Initiialize_TPM()
        {
            try
            {
                object o = Get_Scalar_SqlServer(this.BD, MultiCurrencyQuery.Exist_spPelvavexPosActualizarFactor);

                if (!THelperValidate.TIsNull(o) && Convert.ToInt16(o) == 0)
                {
                    string sSql = MultiCurrencyQuery.CreateSp_spPelvavexPosActualizarFactor;

                    Tran_Exec_SqlServer(this.BD, sSql);
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fills the procedure call with the user (single quotes doubled), the factor as "monto"
        /// and the rounding digits. The comma-to-dot replacement keeps a value such as 36,5 as
        /// "36.5" in the SQL text. Database and thrown errors both come back as ERROR_IN_BDD
        /// instead of propagating.
        /// </summary>
        public TInfoEstatus_DTO Exec_SpTPM(string user, decimal factor, int round)
        {

            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            try
            {
                // Runs the existence check before every execution, so the procedure is present
                // even when PostFactor has not run.
                Initiialize_TPM();
                // The culture is set before the factor is formatted below, so decimals print with
                // a dot.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                string sSql = MultiCurrencyQuery.Exec_spPelvavexPosActualizarFactor;

                sSql = sSql.Replace("{user}", user?.Replace("'", "''"));
                sSql = sSql.Replace("{monto}", factor.ToString().Replace(",", "."));
                sSql = sSql.Replace("{decimal_}", round.ToString());


                int resRes = Tran_Exec_SqlServer(this.BD, sSql);
                THelperLog.LogWrite("Exec_SpTPM", ">=>"+sSql);

                if (IsOK)
                {
                    info.OK();
                }
                else
                {
                    info.InternalServerError(Mensaje, TypeErrorSP.ERROR_IN_BDD);

                }
            }
            catch (Exception ex)
            {
                info.InternalServerError(ex.Message, TypeErrorSP.ERROR_IN_BDD);
            }
            return info;
        }

        ~MultiCurrencyDAL()
        {
        }
    }
}
