/*
 * Stores and reads the point-of-sale configuration, which is kept as one encrypted JSON document
 * in a single row, along with Peru and Colombia document numbering and the scripts that turn
 * Sitef, Vpos, SolvaTia and IGTF on or off. PostConfigSP serializes and encrypts the whole
 * configuration into the insert script. Only when that insert succeeds does it write numbering
 * through the PostCorrel overloads and run the on or off scripts. GetConfigSP decrypts the stored
 * document, fills missing parts with empty defaults and adds hours, command data, numbering and
 * country from further queries. On first use it writes a default configuration and reads it again.
 * Both task methods and the mail readers write the shared response field _oResp, so a nested call
 * replaces what its caller will return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using static GarnoVio.SimplitPOS.Model.CountryModel;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Database access, Key, BD, IsOK, Mensaje, _oResp and OnTraza are not declared in this class;
    /// every method below uses them as shared state, and IsOK is read after each query to judge it.
    /// </summary>
    public class ConfigSpDAL : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        /// <summary>
        /// Log name used by ImpTraza, built from the construction day as day, month and four-digit
        /// year with no separators. An object that outlives that day keeps writing under the old
        /// name.
        /// </summary>
        private string Name_Log;

        public ConfigSpDAL()
            : base()
        {
            Name_Log = "ConfigSpDAL_" + DateTime.Now.ToString("ddMMyyyy");
        }

        /// <summary>
        /// Passes sKey to the base constructor; GetConfigSP later builds CommandDAL from Key so
        /// that helper works with the same key.
        /// </summary>
        public ConfigSpDAL(string sKey)
            : base(sKey)
        {
            Name_Log = "ConfigSpDAL_" + DateTime.Now.ToString("ddMMyyyy");
        }

        /// <summary>
        /// Método para registrar las configuraciones en sp
        /// </summary>        
        /// <param name="oDto"></param>
        /// <param name="lang"></param>
        /// <param name="isPostCorr"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> PostConfigSP(Conf oDto, string lang = "ES", bool isPostCorr = true)
        {
            // The work is wrapped in a cold task and started at the end of the method, so the
            // caller gets a task that is already running. Callers that need the value block on
            // Result, as GetConfigSP does.
            var tarea = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // Resets the shared response. The final status is written onto whatever object
                // _oResp holds at the end, and that can be a numbering result from the Colombia
                // step.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Inicio PostConfigSP");

                try
                {
                    // Branch office code derived from Key; every numbering insert below is scoped
                    // to it.
                    string sBoffice = TFuncSP.GetBoffice(Key);
                    string sSql = string.Empty;
                    sSql = ConfigSpQuery.Tran_Insert_ConfigSp;
                    bool bCorrelOK = true;

                    // A null configuration stops here with an empty-fields error; nothing is
                    // inserted and no later step runs.
                    if (GarnoVio.Package.THelperValidate.TIsNull(oDto))
                    {
                        InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.EmptyFields(lang), GarnoVio.Package.TTypeError.Low);
                    }
                    else
                    {
                        // The whole configuration is serialized to JSON, encrypted and placed into
                        // the !SEtData! slot of the insert script. The stored row then holds the
                        // full object that GetConfigSP decrypts later.
                        sSql = sSql.Replace("!SEtData!", GarnoVio.Package.THelper_Encrypt_Compress.TEncrypt(GarnoVio.Package.THelperJson.TSerializeObjectOrDefault(oDto)));
                        List<ConfigSpDocs> lstConfigSpDocs = new List<ConfigSpDocs>();

                        #region "Comandera"
                        // The document-list slot is filled with an empty string, so the script
                        // runs with no document entries.
                        sSql = sSql.Replace("!sLstDocs!", "");
                        Tran_Exec_SqlServer(BD, sSql);
                        // Every later step runs only when the main configuration insert succeeded.
                        // Peru and Colombia numbering, and the Sitef, Vpos, SolvaTia and IGTF
                        // switches, are all skipped on failure.
                        if (_oResp.IsOK)
                        {
                            #endregion


                            #region "Facturacion Peru"
                            // isPostCorr gates both the Peru and the Colombia numbering, since the
                            // Colombia block sits inside this if. With false, only the main insert
                            // and the on or off scripts run.
                            if (isPostCorr)
                            {
                                if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.peru))
                                {
                                    if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.peru.ticket))
                                    {
                                        if (oDto.peru.ticket.active)
                                        {
                                            var res = this.PostCorrel(oDto.peru.ticket, sBoffice, lang);
                                            // bCorrelOK starts true and is ANDed with each
                                            // numbering result, so one failure makes the whole
                                            // save report an error. For example, ticket OK and
                                            // boleta failed gives true & true & false = false.
                                            bCorrelOK &= res.IsOK;
                                        }
                                    }

                                    if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.peru.boleta))
                                    {
                                        if (oDto.peru.boleta.active)
                                        {
                                            var res = this.PostCorrel(oDto.peru.boleta, sBoffice, lang);
                                            bCorrelOK &= res.IsOK;
                                        }
                                    }
                                }
                                #endregion

                                #region "Facturacion Sencilla Colombia"
                                if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.colombia))
                                {
                                    // For electronic invoicing, an extra client table script runs
                                    // first, then demographic data is loaded through TDemografia
                                    // against the same database. The object that call returns is
                                    // not inspected.
                                    if (oDto.colombia.isFE)
                                    {
                                        int iResInser = Tran_Exec_SqlServer(BD, ConfigSpQuery.CreateSaClieAdic);
                                        // A failed script records the error and throws. The outer
                                        // catch turns that into an error response, which skips the
                                        // Colombia numbering and every later on or off script.
                                        if (!IsOK)
                                        {
                                            _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                                            throw new Exception(Mensaje);
                                        }
                                        using (GarnoVio.Spooler.FE.CO.TDemografia oDemo = new GarnoVio.Spooler.FE.CO.TDemografia())
                                        {
                                            TInfoEstatus_DTO oResPost = oDemo.CO_Demografia(BD);
                                        }
                                    }

                                    if (_oResp.IsOK)
                                    {
                                        // Unlike the Peru calls, each Colombia call passes the
                                        // document name explicitly and also writes the start and
                                        // end of the range.
                                        if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.colombia.fact))
                                        {
                                            // This replaces _oResp with the numbering result. A
                                            // failed numbering insert is recorded, so the final
                                            // response reports it to the caller.
                                            _oResp = PostCorrel(oDto.colombia.fact, "FACTURA DE VENTA", sBoffice, lang);
                                            bCorrelOK &= _oResp.IsOK;
                                        }

                                        if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.colombia.devF))
                                        {
                                            _oResp = PostCorrel(oDto.colombia.devF, "DEVOLUCION FACTURA", sBoffice, lang);
                                            // If fact fails and devF succeeds, _oResp now holds
                                            // the successful devF result. bCorrelOK is already
                                            // false, though, so the final status still reports the
                                            // error.
                                            bCorrelOK &= _oResp.IsOK;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region "Sitef"
                            // When sitef is absent nothing runs. isSitef true runs the init script
                            // and false runs the card deactivation script.
                            if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.sitef))
                            {
                                if (oDto.sitef.isSitef)
                                {
                                    int iResSitef1 = Tran_Exec_SqlServer(BD, InitSitef.TranInitSitef);
                                }
                                else
                                {
                                    int iResSitef2 = Tran_Exec_SqlServer(BD, InitSitef.TranDesactiveSitefTarj);
                                }
                            }
                            #endregion

                            #region "Vpos"
                            // Vpos has no absent case because isVpos is a plain flag, so each save
                            // that reaches here runs either the create or the deactivate script.
                            // The returned counts of these on or off scripts are not checked.
                            if (oDto.isVpos)
                            {
                                int iResVpos1 = Tran_Exec_SqlServer(BD, Vpos.TranCreateTaspVpos);
                            }
                            else
                            {
                                int iResVpos2 = Tran_Exec_SqlServer(BD, Vpos.TranDesactiveVposTarj);
                            }
                            #endregion

                            #region "SolvaTia"
                            // When solvaTia is absent, SolvaTia is left untouched. This is the
                            // same rule as for Sitef.
                            if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.solvaTia))
                            {
                                // True runs the SolvaTia init script; false runs its deactivation
                                // script.
                                if (oDto.solvaTia.isSolvaTia)
                                {
                                    int iResInit = Tran_Exec_SqlServer(BD, InitSolvaTia.TranInitSolvaTia);
                                }
                                else
                                {
                                    int iResInsta2 = Tran_Exec_SqlServer(BD, InitSolvaTia.TranDesactiveInstapafoTarj);
                                }
                            }
                            #endregion

                            #region "IGTF"
                            if (!GarnoVio.Package.THelperValidate.TIsNull(oDto.isIGTF))
                            {
                                // True runs the IGTF init script; false runs its deactivation
                                // script.
                                if (oDto.isIGTF)
                                {
                                    int iResIgtf1 = Tran_Exec_SqlServer(BD, InitIGTF.TranInitIGTF);
                                }
                                else
                                {
                                    int iResIgtf2 = Tran_Exec_SqlServer(BD, InitIGTF.TranDesactivateIGTF);
                                }
                            }
                            #endregion

                            try
                            {
                                // The final status depends only on bCorrelOK and carries the
                                // localized success or error message for lang.
                                if (bCorrelOK)
                                    _oResp.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang));
                                else
                                    _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                            }
                            catch (Exception)
                            {
                                _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                            }
                        }
                        else
                        {
                            // The main insert failed, so none of the numbering or on or off
                            // scripts ran.
                            _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception, including the one thrown on the Colombia failure, becomes a
                    // generic error for lang. The exception text goes only to the trace.
                    _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                    OnTraza("[Error]." + ex.Message);
                }
                finally
                {
                    OnTraza("Fin PostConfigSP");
                }
                return _oResp;
            });

            // Start schedules the task, and the method returns without waiting for it.
            tarea.Start();

            return tarea;
        }


        /// <summary>
        /// Método para obtener las configuraciones en sp
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="lang"></param>
        /// <param name="isDefault"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetConfigSP(int rec = 0, string lang = "ES", bool isDefault = true)
        {
            // rec counts self-calls. With 0, a missing row leads to a default insert and a second
            // read with rec 1. That read cannot repeat the insert, so the recursion stops after
            // one level.
            var tarea = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                // oDto is used only when no row exists, as the default configuration to insert.
                Conf oDto = new Conf();
                OnTraza("Inicio GetConfigSP");

                try
                {
                    string SqlComa = string.Empty;
                    SqlComa = ConfigSpQuery.Select_ConfigSp;
                    string sBoffice = TFuncSP.GetBoffice(Key);

                    // The stored configuration is expected in a table named UData, and only its
                    // first row is used.
                    DataSet ObjDs = Get_DataSet_SqlServer(BD, SqlComa);
                    if (IsOK)
                    {
                        if (ObjDs.Tables["UData"].Rows.Count > 0)
                        {
                            // SDATA holds the encrypted JSON written by PostConfigSP; it is
                            // decrypted and then deserialized into Conf.
                            string sJson = ObjDs.Tables["UData"].Rows[0]["SDATA"].ToString();
                            Conf oResponse = GarnoVio.Package.THelperJson.TDeserializeObjectOrDefault<Conf>(GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(sJson));
                            // The checks that follow replace missing arrays and nested objects
                            // with empty ones, so the numbering reads below can set members
                            // without null checks. For example, a stored document with no peru
                            // gets new Peru, Ticket and Boleta objects before the ticket values
                            // are assigned.
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.emails))
                            {
                                oResponse.emails = new string[0];
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.sitef))
                            {
                                oResponse.sitef = new SitefConfigSp();
                            }

                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.emailsCashier))
                            {
                                oResponse.emailsCashier = new string[0];
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.sheets))
                            {
                                oResponse.sheets = new string[0];
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.peru))
                            {
                                oResponse.peru = new Peru();
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.peru.ticket))
                            {
                                oResponse.peru.ticket = new Ticket();
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.peru.boleta))
                            {
                                oResponse.peru.boleta = new Boleta();
                            }
                            // A stored hour equal to DateTime.MinValue counts as unset and is
                            // taken from the company detail returned by GetHourConfig.
                            GetCompanyDetail oCompanyDetail = GetHourConfig();
                            if (oResponse.initialHour == DateTime.MinValue)
                            {
                                oResponse.initialHour = oCompanyDetail.initialHour;
                            }
                            if (oResponse.finalHour == DateTime.MinValue)
                            {
                                oResponse.finalHour = oCompanyDetail.finalHour;
                            }

                            // Command settings are not read from the stored JSON. In this path
                            // they are fetched each time through CommandDAL and overwrite
                            // isCommand and commandDocs.
                            CommandDAL comandDal = new CommandDAL(Key);

                            oResponse.isCommand = comandDal.IsCommand();
                            oResponse.commandDocs = comandDal.GetCommandByTypeDoc();

                            comandDal.Dispose();

                            // Current Peru numbering for the sale note. The query must return at
                            // least three tables, each with a row, holding VALUE, LENVALUE and
                            // PREFIX in that order. An empty table throws, and the whole read then
                            // ends as an error.
                            string sSqlParams = ConfigSpQuery.getvaluesCorrel;
                            sSqlParams = sSqlParams.Replace("!sBoffice!", sBoffice);
                            sSqlParams = sSqlParams.Replace("!sDocument!", "NOTA DE VENTA");
                            DataSet oQueryCorrelB = Get_DataSet_SqlServer(sSqlParams);
                            // When this read fails, the ticket keeps the values from the stored
                            // JSON or the empty defaults set above.
                            if (IsOK)
                            {

                                oResponse.peru.ticket.value = Convert.ToInt32(oQueryCorrelB.Tables[0].Rows[0]["VALUE"]);
                                oResponse.peru.ticket.lenValue = Convert.ToInt32(oQueryCorrelB.Tables[1].Rows[0]["LENVALUE"]);
                                oResponse.peru.ticket.prefix = oQueryCorrelB.Tables[2].Rows[0]["PREFIX"].ToString();

                            }
                            sSqlParams = ConfigSpQuery.getvaluesCorrel;
                            sSqlParams = sSqlParams.Replace("!sBoffice!", sBoffice);
                            // Same read for the boleta document, reusing the same template with a
                            // different document name.
                            sSqlParams = sSqlParams.Replace("!sDocument!", "BOLETA DE VENTA");
                            oQueryCorrelB = Get_DataSet_SqlServer(sSqlParams);
                            if (IsOK)
                            {
                                oResponse.peru.boleta.value = Convert.ToInt32(oQueryCorrelB.Tables[0].Rows[0]["VALUE"]);
                                oResponse.peru.boleta.lenValue = Convert.ToInt32(oQueryCorrelB.Tables[1].Rows[0]["LENVALUE"]);
                                oResponse.peru.boleta.prefix = oQueryCorrelB.Tables[2].Rows[0]["PREFIX"].ToString();
                            }
                            //COLOMBIA
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.colombia))
                            {
                                oResponse.colombia = new Colombia();
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.colombia.fact))
                            {
                                oResponse.colombia.fact = new Fact_Dev();
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.colombia.devF))
                            {
                                oResponse.colombia.devF = new Fact_Dev();
                            }
                            if (GarnoVio.Package.THelperValidate.TIsNull(oResponse.colombia.provFEList))
                            {
                                // With no stored provider list, a one-entry default list is
                                // supplied.
                                oResponse.colombia.provFEList = new List<GetGenericInfoI>();
                                oResponse.colombia.provFEList.Add(new GetGenericInfoI { id = 18, name = "Amazonas" });
                            }

                            // Colombia numbering uses a query that returns five tables: VALUE,
                            // LENVALUE, PREFIX, INIVALUE and FINVALUE, each read from its first
                            // row.
                            sSqlParams = ConfigSpQuery.GetValuesCorrelColombia;
                            sSqlParams = sSqlParams.Replace("!sBoffice!", sBoffice);
                            sSqlParams = sSqlParams.Replace("!sDocument!", "FACTURA DE VENTA");
                            oQueryCorrelB = Get_DataSet_SqlServer(sSqlParams);
                            if (IsOK)
                            {

                                oResponse.colombia.fact.value = Convert.ToInt32(oQueryCorrelB.Tables[0].Rows[0]["VALUE"]);
                                oResponse.colombia.fact.lenValue = Convert.ToInt32(oQueryCorrelB.Tables[1].Rows[0]["LENVALUE"]);
                                oResponse.colombia.fact.prefix = oQueryCorrelB.Tables[2].Rows[0]["PREFIX"].ToString();
                                oResponse.colombia.fact.iniValue = Convert.ToInt32(oQueryCorrelB.Tables[3].Rows[0]["INIVALUE"]);
                                oResponse.colombia.fact.finValue = Convert.ToInt32(oQueryCorrelB.Tables[4].Rows[0]["FINVALUE"]);
                            }

                            sSqlParams = ConfigSpQuery.GetValuesCorrelColombia;
                            sSqlParams = sSqlParams.Replace("!sBoffice!", sBoffice);
                            // Same read for invoice returns.
                            sSqlParams = sSqlParams.Replace("!sDocument!", "DEVOLUCION FACTURA");
                            oQueryCorrelB = Get_DataSet_SqlServer(sSqlParams);
                            if (IsOK)
                            {
                                oResponse.colombia.devF.value = Convert.ToInt32(oQueryCorrelB.Tables[0].Rows[0]["VALUE"]);
                                oResponse.colombia.devF.lenValue = Convert.ToInt32(oQueryCorrelB.Tables[1].Rows[0]["LENVALUE"]);
                                oResponse.colombia.devF.prefix = oQueryCorrelB.Tables[2].Rows[0]["PREFIX"].ToString();
                                oResponse.colombia.devF.iniValue = Convert.ToInt32(oQueryCorrelB.Tables[3].Rows[0]["INIVALUE"]);
                                oResponse.colombia.devF.finValue = Convert.ToInt32(oQueryCorrelB.Tables[4].Rows[0]["FINVALUE"]);
                            }

                            // Country comes from the stored document. Only when it is empty is it
                            // read from the company record for the branch office, and a null
                            // result leaves it empty.
                            if (GarnoVio.Package.THelperValidate.TIsNullOrEmpty(oResponse.country))
                            {
                                string SqlCountry = GarnoVio.SimplitPOS.Query.ConfigSpQuery.GetCountryCompany.Replace("!Boffice!", TFuncSP.GetBoffice(Key));
                                object oCountryB = Get_Scalar_SqlServer(BD, SqlCountry);
                                if (!GarnoVio.Package.THelperValidate.TIsNull(oCountryB))
                                {
                                    oResponse.country = oCountryB.ToString();
                                }
                            }

                            // isSheetPwd is only set to true here. A non-empty sheetPwd turns it
                            // on; an empty one leaves the stored value as it was.
                            if (!GarnoVio.Package.THelperValidate.TIsNullOrEmpty(oResponse.sheetPwd))
                            {
                                oResponse.isSheetPwd = true;
                            }

                            if (!GarnoVio.Package.THelperValidate.TIsNull(oResponse))
                            {
                                // A serverImage equal to this one fixed address is replaced by the
                                // GARNOVIO_DOWNLOADFILES_URL environment variable, or by a second
                                // fixed address when that variable is unset. Any other value is
                                // returned as stored.
                                if (oResponse.serverImage == "http://203.0.113.10:8080/Apps/Pos/api/DownloadFiles/Get")
                                {
                                    oResponse.serverImage = Environment.GetEnvironmentVariable("GARNOVIO_DOWNLOADFILES_URL") ?? "http://203.0.113.10:7001/api/DownloadFiles/Get";
                                }
                            }

                            // The Conf object itself is the response data, and GetConfigSPV2 and
                            // the ref overload depend on Data being a Conf.
                            _oResp.Response(GlobalConfig.sSTATUS_CREATED, oResponse);

                        }
                        else if (rec == 0)
                        {
                            // Defaults for a first-time configuration: the listed flags are off
                            // and the mail and sheet lists are empty. Other members keep whatever
                            // the Conf constructor gives them.
                            oDto.controlTurn = false;
                            oDto.isExpress = false;
                            oDto.useImages = false;
                            oDto.isVpos = false;

                            oDto.emailsCashier = new string[0];
                            oDto.emails = new string[0];
                            oDto.isSheet = false;
                            oDto.sheets = new string[0];

                            // PostConfigSP runs with isPostCorr true, so its numbering steps run
                            // for any country members the new Conf already holds. Both methods
                            // write the shared _oResp, so if this insert fails, the outer task
                            // returns the failed insert's response.
                            if (PostConfigSP(oDto, lang).Result.IsOK)
                            {
                                // The second read uses rec 1. If it also finds no row, nothing is
                                // assigned in it, and its fresh, empty response is returned here.
                                _oResp = GetConfigSP(1, "0", true).Result;
                            }

                        }

                    }
                    else
                    {
                        // isDefault matters only when the query itself fails. True sets only Data
                        // to a fixed default object; false records an error.
                        if (isDefault)
                        {
                            _oResp.Data = new
                            {
                                isCommand = false,
                                isExpress = false,
                                isVpos = false,
                                isOrderSeat = false,
                                emails = new string[0],
                                sheets = new string[0]
                            };
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                        }

                        OnTraza("Error = No hay registros!");
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                    OnTraza("[Error]." + ex.Message);
                }
                finally
                {
                    OnTraza("Fin GetConfigSP");
                }
                return _oResp;
            });

            tarea.Start();

            return tarea;
        }

        /// <summary>
        /// Método para obtener los correos consolidados del restaurante
        /// </summary>
        /// <returns></returns>
        public string[] GetMailsConsol(string lang = "ES")
        {
            // Synchronous read of the same row, but from the CDATA column. It returns the emails
            // array, which can be null when the stored document has none, because no empty default
            // is applied here. It also sets _oResp. A missing row, a failed query or an exception
            // returns null.
            _oResp = new TInfo_Anonymous_DTO();
            Conf oConfigSP = new Conf();
            string[] Mails = null;
            OnTraza("Inicio GetMailsConsol");

            try
            {
                string SqlComa = string.Empty;
                SqlComa = ConfigSpQuery.Select_ConfigSp;

                DataSet ObjDs = Get_DataSet_SqlServer(BD, SqlComa);
                if (IsOK)
                {
                    if (ObjDs.Tables["UData"].Rows.Count > 0)
                    {
                        string sJson = ObjDs.Tables["UData"].Rows[0]["CDATA"].ToString();
                        Conf oResponse = GarnoVio.Package.THelperJson.TDeserializeObjectOrDefault<Conf>(GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(sJson));

                        Mails = oResponse.emails;
                        _oResp.Response(GlobalConfig.sSTATUS_CREATED, oResponse.emails);
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));
                    }
                }
                else
                {
                    _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin GetMailsConsol");
            }
            return Mails;
        }

        /// <summary>
        /// Same read as GetMailsConsol but returns emailsCashier, which is likewise null on any
        /// failure, a missing row or an absent list.
        /// </summary>
        public string[] GetMailsCasher(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            Conf oConfigSP = new Conf();
            string[] Mails = null;
            OnTraza("Inicio GetMailsCasher");

            try
            {
                string SqlComa = string.Empty;
                SqlComa = ConfigSpQuery.Select_ConfigSp;

                DataSet ObjDs = Get_DataSet_SqlServer(BD, SqlComa);
                if (IsOK)
                {
                    if (ObjDs.Tables["UData"].Rows.Count > 0)
                    {
                        string sJson = ObjDs.Tables["UData"].Rows[0]["CDATA"].ToString();
                        Conf oResponse = GarnoVio.Package.THelperJson.TDeserializeObjectOrDefault<Conf>(GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(sJson));

                        Mails = oResponse.emailsCashier;
                        _oResp.Response(GlobalConfig.sSTATUS_CREATED, oResponse.emailsCashier);
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang));
                    }

                }
                else
                {
                    _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin GetMailsCasher");
            }
            return Mails;
        }


        /// <summary>
        /// Método para registrar los correlativos en sp
        /// </summary>
        /// <param name="bOffice"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO PostCorrel(Ticket oBody, string bOffice = "000000", string lang = "ES")
        {
            // Returns its own response object rather than _oResp, so PostConfigSP decides whether
            // to adopt it. This form always writes the sale note document, with empty terminal,
            // complete, zero-length and range slots.
            TInfo_Anonymous_DTO oResponse = new TInfo_Anonymous_DTO();
            OnTraza("Inicio PostCorrel()");

            try
            {
                // Slots are filled by text replacement. Quotes in the prefix are doubled, so A'B
                // is written as A''B inside the SQL literal. A null prefix removes the slot,
                // because string.Replace with a null new value deletes each match.
                string SqlComa = ConfigSpQuery.Tran_InsertCorrel;
                SqlComa = SqlComa.Replace("!sBoffice!", bOffice);
                SqlComa = SqlComa.Replace("!sTerminal!", "");
                SqlComa = SqlComa.Replace("!sDocument!", "NOTA DE VENTA");

                SqlComa = SqlComa.Replace("!iValue!", oBody.value.ToString());
                SqlComa = SqlComa.Replace("!iLenValue!", oBody.lenValue.ToString());
                SqlComa = SqlComa.Replace("!sPrefix!", oBody.prefix?.Replace("'", "''"));
                SqlComa = SqlComa.Replace("!sComplete!", "");
                SqlComa = SqlComa.Replace("!sLenZero!", "");
                SqlComa = SqlComa.Replace("!iINI!", "");
                SqlComa = SqlComa.Replace("!iFIN!", "");

                int iRes = Tran_Exec_SqlServer(BD, SqlComa);
                // Success is judged by IsOK after the execution, not by the returned count iRes;
                // on failure the trace includes Mensaje.
                if (IsOK)
                {
                    oResponse.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang));
                    OnTraza("Registro exitoso!!");
                }
                else
                {
                    oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
                    OnTraza("Error al registrar!" + Mensaje);
                }
            }
            catch (Exception ex)
            {
                oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin PostCorrel");
            }
            return oResponse;
        }

        /// <summary>
        /// Método para registrar los correlativos en sp
        /// </summary>
        /// <param name="bOffice"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO PostCorrel(Boleta oBody, string bOffice = "000000", string lang = "ES")
        {
            // Same steps as the Ticket form, but for the boleta document.
            TInfo_Anonymous_DTO oResponse = new TInfo_Anonymous_DTO();
            OnTraza("Inicio PostCorrel");

            try
            {
                string SqlComa = ConfigSpQuery.Tran_InsertCorrel;
                SqlComa = SqlComa.Replace("!sBoffice!", bOffice);
                SqlComa = SqlComa.Replace("!sTerminal!", "");
                SqlComa = SqlComa.Replace("!sDocument!", "BOLETA DE VENTA");

                SqlComa = SqlComa.Replace("!iValue!", oBody.value.ToString());
                SqlComa = SqlComa.Replace("!iLenValue!", oBody.lenValue.ToString());
                SqlComa = SqlComa.Replace("!sPrefix!", oBody.prefix?.Replace("'", "''"));
                SqlComa = SqlComa.Replace("!sComplete!", "");
                SqlComa = SqlComa.Replace("!sLenZero!", "");
                SqlComa = SqlComa.Replace("!iINI!", "");
                SqlComa = SqlComa.Replace("!iFIN!", "");

                int iRes = Tran_Exec_SqlServer(BD, SqlComa);
                if (IsOK)
                {
                    oResponse.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang));
                    OnTraza("Registro exitoso!!");
                }
                else
                {
                    oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
                    OnTraza("Error al registrar!" + Mensaje);
                }
            }
            catch (Exception ex)
            {
                oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin PostCorrel");
            }
            return oResponse;
        }

        /// <summary>
        /// Método para registrar los correlativos en sp
        /// </summary>
        /// <param name="bOffice"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO PostCorrel(Fact_Dev oBody, string document, string bOffice = "000000", string lang = "ES")
        {
            // The caller supplies the document name, and the range start and end are written as
            // well. PostConfigSP uses this form for invoice and invoice-return numbering.
            TInfo_Anonymous_DTO oResponse = new TInfo_Anonymous_DTO();
            OnTraza("Inicio PostCorrel");

            try
            {
                string SqlComa = ConfigSpQuery.Tran_InsertCorrel;
                SqlComa = SqlComa.Replace("!sBoffice!", bOffice);
                SqlComa = SqlComa.Replace("!sTerminal!", "");
                SqlComa = SqlComa.Replace("!sDocument!", document);

                SqlComa = SqlComa.Replace("!iValue!", oBody.value.ToString());
                SqlComa = SqlComa.Replace("!iLenValue!", oBody.lenValue.ToString());
                SqlComa = SqlComa.Replace("!sPrefix!", oBody.prefix?.Replace("'", "''"));
                SqlComa = SqlComa.Replace("!sComplete!", "");
                SqlComa = SqlComa.Replace("!sLenZero!", "");
                // Range ends go in as the text of the numbers. A range from 1 to 5000 fills !iINI!
                // with 1 and !iFIN! with 5000.
                SqlComa = SqlComa.Replace("!iINI!", oBody.iniValue.ToString());
                SqlComa = SqlComa.Replace("!iFIN!", oBody.finValue.ToString());

                int iRes = Tran_Exec_SqlServer(BD, SqlComa);
                if (IsOK)
                {
                    oResponse.OK_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang));
                    OnTraza("Registro exitoso!!");
                }
                else
                {
                    oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
                    OnTraza("Error al registrar!" + Mensaje);
                }
            }
            catch (Exception ex)
            {
                oResponse.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin PostCorrel");
            }
            return oResponse;
        }

        public GetCompanyDetail GetHourConfig()
        {
            // The company record is one encrypted JSON string in the key field of the row,
            // decrypted and then deserialized. A failed query or an exception returns the empty
            // GetCompanyDetail created here.
            GetCompanyDetail oCompany = new GetCompanyDetail();
            OnTraza("Inicio GetHourConfig()");

            try
            {
                string sql = ConfigSpQuery.GetCompanyDetail;
                sql = sql.Replace("!BOffice!", TFuncSP.GetBoffice(Key));

                GetGenericKey res = Get_Object_SqlServer<GetGenericKey>(BD, sql);
                if (IsOK)
                {
                    oCompany = GarnoVio.Package.THelperJson.TDeserializeObjectOrDefault<GetCompanyDetail>(GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(res.key));
                }
            }
            catch (Exception ex)
            {
                // The error is written to the shared _oResp, which inside GetConfigSP is the
                // response being built. The message uses the default language, not the caller's
                // lang.
                _oResp.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage());
                OnTraza("[Error]." + ex.Message);
            }
            finally
            {
                OnTraza("Fin GetHourConfig");
            }
            return oCompany;
        }

        /// <summary>
        /// True only when the ExistApp scalar is non-null and above zero. A null result, zero, a
        /// failed query or any exception gives false.
        /// </summary>
        public bool isTPM()
        {
            try
            {
                var sql = ConfigSpQuery.ExistApp;
                sql = sql.Replace("!BOffice!", TFuncSP.GetBoffice(Key));

                object oRta = Get_Scalar_SqlServer(BD, sql);
                if (IsOK)
                {
                    if (!GarnoVio.Package.THelperValidate.TIsNull(oRta))
                    {
                        int rta = Convert.ToInt32(oRta);

                        if (rta > 0)
                            return true;
                        else
                            return false;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {

            }

            return false;
        }

        public void ImpTraza(String sMensaje)
        {
            // Appends a local timestamp, day first with a 12-hour clock and AM or PM marker, then
            // writes the line to the log named by Name_Log.
            sMensaje = sMensaje + " - " + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss tt");
            THelperLog.LogWrite(Name_Log, sMensaje);
        }

        /// <summary>
        /// Forms that name a section and a key of the configuration. The configuration is one stored
        /// JSON document, so they read it whole, as GetConfigSP(int, string, bool) does.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigSP(string sSection, string sKey, bool isDefault = true)
        {
            // The language is fixed to ES and rec to 0, so a missing row still triggers the
            // default insert.
            return GetConfigSP(0, "ES", isDefault);
        }

        /// <summary>
        /// Blocks on the task, then copies the result into oConfig only when Data is a Conf. On a
        /// failed read oConfig keeps its incoming value.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigSP(string sSection, string sKey, ref Conf oConfig)
        {
            var task = GetConfigSP(0, "ES", true);
            if (task.Result.Data is Conf oRead) oConfig = oRead;
            return task;
        }

        /// <summary>
        /// The configuration as an object for the BLLs (Zelle, Zinli, fingerprint): code 0 and the
        /// configuration when it was read, otherwise 1 and the error notice.
        /// </summary>
        public (int, string, Conf) GetConfigSPV2(string lang = "ES")
        {
            // Blocks on GetConfigSP with rec 0, so a first call can also insert the default
            // configuration.
            var oResp = GetConfigSP(0, lang, true).Result;
            if (oResp.IsOK && oResp.Data is Conf oConf)
                return (0, "", oConf);
            // A null Conf is never returned: the error branch pairs code 1 with the response data
            // as JSON and an empty Conf.
            return (1, oResp.GetDataJson, new Conf());
        }

        ~ConfigSpDAL()
        {
        }
    }
}
