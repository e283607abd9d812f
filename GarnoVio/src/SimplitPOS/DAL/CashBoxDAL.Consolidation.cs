/*
 * Records a consolidated cash-box closing, works out business-hour windows, reads report Z totals
 * and runs a few lookups and migrations against SQL Server. Each query is a template from
 * CashBoxQuery whose placeholders are filled by string replacement, with string values passed
 * through EscapeSqlValue first. PostConsolidated validates the company and then either confirms an
 * existing cash box or inserts a new one holding the encrypted, serialized request. It then runs
 * the daily close for the same date and mails the close's message. Success after each SQL call is
 * read from the inherited IsOK state rather than from return values.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;


using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;

using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using CalvoTia.GarnoVio.SimplitPOS.Util.SendMail;
using static GarnoVio.Package.THelper;
using Newtonsoft.Json;
using CalvoTia.GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;
using System.Threading;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL: TBase_ExecScript_DAL
    {
        #region PUBLICS
        public TInfoEstatus_DTO PostConsolidated(string sKey, TemplateConsolidated oDto,string lang = "ES") {
            // Sets the thread's culture to es-ES, and it stays set after the method returns, so
            // later culture-sensitive parsing and formatting on this thread (Convert.ToDecimal,
            // Convert.ToDateTime, ToString) follows Spanish separators.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");


            // base.OK() is called before any SQL work, and the outcome of that work is later read
            // through IsOK.
            base.OK();
            string query = "";
            TInfoEstatus_DTO oDTO = new TInfoEstatus_DTO();
            string cnx = TFuncSP.GetCnx(sKey);
            try
            {
                // A company whose consolidated closing is already generated gets the validation's message.
                var (existCompay, msgError) = ValidateCashboxConsol(sKey, lang);
                if (!existCompay)
                {
                    oDTO.InternalServerError(msgError, TTypeError.BadRequest);
                }
                else if (oDto.cashier.Count > 0)
                {
                    // A nonzero id means an existing cash box, whose row is updated with
                    // confirm=1. An id of 0 inserts a new consolidated row with confirm=0.
                    if (oDto.id != 0)
                    {


                        query = CashBoxQuery.TranUpdateUnconfirmCashBox;
                        query = query.Replace("__idCashbox__", oDto.id.ToString());
                        query = query.Replace("__confirm__", "1");

                    }
                    else
                    {

                        // Only the user is quote-escaped. The date is formatted with
                        // THelperDateTime.spanish, and the whole request DTO is serialized to JSON
                        // and encrypted into the rendicion placeholder.
                        query = CashBoxQuery.TranInsertCashBoxCons;
                        query = query.Replace("__user__", EscapeSqlValue(oDto.user));
                        query = query.Replace("__date__", oDto.date.ToString(THelperDateTime.spanish));
                        query = query.Replace("__rendicion__", Package.THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oDto)));

                        query = query.Replace("__confirm__", "0");
                    }

                    // The traces log the request and the final query only in encrypted form.
                    ImpTraza("Insertando en base de datos " + DateTime.Now.ToString());
                    ImpTraza("ENCRIPTACION DE DATA PARA METER EN DB JSON ENTRADA= " + Package.THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(oDto)));
                    ImpTraza("ENCRIPTACION DE DATA PARA METER EN DB QUERY = " + Package.THelper_Encrypt_Compress.TEncrypt(query));

                    // The returned row count is not consulted; success is judged by IsOK on the
                    // next line.
                    int rows = Tran_Exec_SqlServer(cnx, query);

                    if (!IsOK)
                    {
                        oDTO.InternalServerError(Message.ErrorInCreate(lang), TTypeError.BadRequest);
                    }
                    else
                    {

                        // Runs the daily close for the same date, formatted yyyy-MM-dd, with the
                        // branch office from TFuncSP.GetBoffice. If it fails, the response carries
                        // code 474, but the cash-box row written above is not undone here.
                        var db = CierreDiario(sKey, oDto.date.ToString("yyyy-MM-dd"), TFuncSP.GetBoffice(sKey), false, lang);
                        if (!db.IsOK)
                        {
                            oDTO.InternalServerError(474, Message.ErrorInCreate(lang), TTypeError.BadRequest);
                        }
                        else
                        {
                            // The mail result is not checked, so the response reports success once
                            // the close succeeds. The close's message is also returned in Cadena
                            // with HTTP 205 (ResetContent).
                            var sendEmailObj = new MailManagment().SendeMailCashBox(db.Mensaje, sKey);                           

                            oDTO.Cadena = db.Mensaje;
                            oDTO.StatusCode = System.Net.HttpStatusCode.ResetContent;
                            oDTO.Error = 0;
                            oDTO.Mensaje = Message.RegisterSucces(lang);
                        }
                        

                    }


                }
                else
                {
                    // Reached when the company validates but the cashier list is empty.
                    oDTO.InternalServerError(Message.CB_UserNotFound(lang), TTypeError.BadRequest);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a NullReferenceException from a null oDto or cashier
                // list, is turned into an error response instead of propagating.
                oDTO.InternalServerError(ex);
            }
            return oDTO;
        }


		#region Method Get date considering the company's time

		/// <summary>
		/// Method the shifts 
		/// </summary>
		/// <param name="Fecha">Date</param>
		/// <param name="oHorario">Hour</param>
		/// <returns>Return Initial and final time</returns>
		public (string, string) GetTurno(string Fecha, CountryModel.GetCompanyDetail oHorario)
		{
            try
            {
                // Convert.ToDateTime parses with the current thread culture, so the same text can
                // read differently after PostConsolidated has set es-ES on this thread.
                DateTime auxDate = Convert.ToDateTime(Fecha);
                // Each configured hour is placed on the day of Fecha. A missing hour falls back to
                // DateTime.Now on the next lines, which is the full current date and time rather
                // than that day.
                DateTime initialDate = (oHorario.initialHour == null) ? DateTime.MinValue : new DateTime(auxDate.Year, auxDate.Month, auxDate.Day, oHorario.initialHour.Hour, oHorario.initialHour.Minute, oHorario.initialHour.Second);
                DateTime finalDate = oHorario.finalHour == null ? DateTime.MinValue : new DateTime(auxDate.Year, auxDate.Month, auxDate.Day, oHorario.finalHour.Hour, oHorario.finalHour.Minute, oHorario.finalHour.Second);

                initialDate = (initialDate == DateTime.MinValue) ? DateTime.Now : initialDate;
                finalDate = (finalDate == DateTime.MinValue) ? DateTime.Now : finalDate;

                string initDate = initialDate.ToString("yyyy-MM-dd HH:mm:ss");
                string endDate = finalDate.ToString("yyyy-MM-dd HH:mm:ss");

                // A window that crosses midnight ends on the next day. With hours 22:00 and 06:00
                // on day D, the result is D 22:00 to D+1 06:00. Equal start and end hours give a
                // 24-hour window.
                if (initialDate >= finalDate)
                {
                    endDate = finalDate.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
                }

                return (initDate, endDate);

            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace, so parse failures reach the
                // caller unchanged.
                throw;
            }
		}

		#endregion

		/// <summary>
		/// Runs the report Z query for a date and branch and reads key/value rows. "Business"
		/// supplies the int and "Cash" the decimal; other keys are ignored, and a repeated key
		/// overwrites the earlier value. It returns (0, 0) when no rows come back, when IsOK is
		/// false, or when any exception occurs, since the catch is empty.
		/// </summary>
		public (int, decimal) GetReportZvalues(string sKey, string date, string bOffice, string lang = "ES")
		{
            (int, decimal) result = (0, 0);
            TInfo_Anonymous_DTO res = new TInfo_Anonymous_DTO();
            string db = TFuncSP.GetCnx(sKey);
            result.Item1 = 0;
            result.Item2 = 0;
            OnTraza("INFO: INICIANDO PROCESO EXTRACTOS MANUALES");
            try
            {
                string query = CashBoxQuery.GetReportZ;
                query = query.Replace("__date__", EscapeSqlValue(date));
                query = query.Replace("__BOFFICE__", EscapeSqlValue(bOffice));

                var reportZ = Get_List_SqlServer<GetGenericKey>(db, query);

                if (IsOK)
                {
                    if (reportZ.Count > 0)
                    {                       
                        THelperLinq.TForEach(reportZ, oData =>
                        {
                            switch (oData.Key)
                            {
                                case "Business":
	                                // A null Value gives 0. Otherwise the text is converted with
	                                // the current culture: under es-ES, a Cash value of "12,50"
	                                // becomes 12.5m.
	                                var businessValue = oData.Value?.ToString();
                                    result = (
		                                businessValue != null ? Convert.ToInt32(businessValue) : 0, 
		                                result.Item2
	                                );
	                                break;
	                                case "Cash":
	                                var cashValue = oData.Value?.ToString();
	                                result = (
		                                result.Item1, 
		                                cashValue != null ? Convert.ToDecimal(cashValue) : 0m
	                                );
	                                break;

                            }
                        });

                        res.Data = new Tuple<int, decimal>(result.Item1, result.Item2);

                    }
                    else
                    {
                        res.InternalServerError_EN((byte)TTypeError.ERROR, Message.NotFoundInfo(lang));
                    }
                }
            }
            catch(Exception)
            {
            }

            return (result.Item1, result.Item2);
        }
		/// <summary>
		/// Runs Get_ExtractsManualByDate for the given date and branch, which defaults to "00000".
		/// Exceptions are logged through OnTraza and not rethrown, and the finally block always
		/// logs the end trace.
		/// </summary>
		public List<ExtractsV2> GetManualExtracts(string sKey, string date, string boffice= "00000")
        {
            List<ExtractsV2> rendiciones = new List<ExtractsV2>();
            decimal id;
            string db = TFuncSP.GetCnx(sKey);
            OnTraza("INFO: INICIANDO PROCESO EXTRACTOS MANUALES");
            try
            {
                string query = CashBoxQuery.Get_ExtractsManualByDate;

                query = query.Replace("__date__", EscapeSqlValue(date.ToString()));
                query = query.Replace("__BOFFICE__", EscapeSqlValue(boffice));

                var meInfo = Get_List_SqlServer<GetGenericKey>(db, query);

                if (IsOK)
                {
                    var result = meInfo;
                    if (result.Count >0)
                    {
                        THelperLinq.TForEach(result, oData =>
                        {
                           
                        });
                    }
                }
            }
            catch (Exception error)
            {
                OnTraza("INFO: Excepcion" + error.Message);
            }
            finally
            {
                OnTraza("INFO: TERMINANDO PROCESO EXTRACTOS MANUALES");
            }
            return rendiciones;
        }

        /// <summary>
        /// Uses the same query, placeholders and trace texts as GetManualExtracts, and handles
        /// errors the same way.
        /// </summary>
        public List<ExtractsV2> GetManualIncome(string sKey, string date, string boffice = "00000")
        {
            var rendiciones = new List<ExtractsV2>();
            decimal id;
            string db = TFuncSP.GetCnx(sKey);
            OnTraza("INFO: INICIANDO PROCESO EXTRACTOS MANUALES");
            try
            {
                string query = CashBoxQuery.Get_ExtractsManualByDate;

                query = query.Replace("__date__", EscapeSqlValue(date.ToString()));
                query = query.Replace("__BOFFICE__", EscapeSqlValue(boffice));

                var meInfo = Get_List_SqlServer<GetGenericKey>(db, query);

                if (IsOK)
                {
                    var result = meInfo;
                    if (result.Count > 0)
                    {
                        THelperLinq.TForEach(result, oData =>
                        {
                           

                        });
                    }

                }
            }
            catch (Exception error)
            {
                OnTraza("INFO: Excepcion" + error.Message);
            }
            finally
            {
                OnTraza("INFO: TERMINANDO PROCESO EXTRACTOS MANUALES");
            }
            return rendiciones;
        }
        /// <summary>
        /// Returns true only when the turn/POS query yields a null or empty list. Any returned
        /// rows, or an exception, lead to false. idcb is an int, so it is inserted without
        /// escaping.
        /// </summary>
        public bool GetStatusFromCasher(string sKey, string id, int idcb)
        {

            try
            {
                int isOpen = 0;
                var db = TFuncSP.GetCnx(sKey);

                string query = CashBoxQuery.GetStatusTurnFromCasher;
                query = query.Replace("__IdTurn__", EscapeSqlValue(id));
                query = query.Replace("__posId__", idcb.ToString());

                isOpen = 0;

                var lstInfo = Get_List_SqlServer<GetGenericKey>(db, query);

                if(THelperValidate.TIsNullOrEmpty(lstInfo))
                {
                    return true;
                }
                else
                {
                    THelperLinq.TForEach(lstInfo, oData =>
                    {
                       
                    });
                }

                if (isOpen > 0)
                {
                    return false;
                }


            }
            catch (Exception error)
            {
                OnTraza("INFO: Excepcion" + error.Message);
            }
            finally
            {
                OnTraza("INFO: TERMINANDO PROCESO EXTRACTOS MANUALES");
            }
            return false;
        }

        /// <summary>
        /// Reads the businessHour setting through ConfigSpDAL, blocking on .Result, and copies the
        /// initial and final hours from the deserialized Conf. If the read fails or deserialization
        /// yields null, the hours stay at their defaults, which GetTurno replaces with the current
        /// time when they are null. Exceptions are rethrown.
        /// </summary>
        public CountryModel.GetCompanyDetail GetCompanyDetail(string sKey)
        {
            
            CountryModel.GetCompanyDetail res = new CountryModel.GetCompanyDetail();
            try
            {
                ConfigSpDAL oSp = new ConfigSpDAL(sKey);
                var response = oSp.GetConfigSP(TEnumsApp.ConfigSp.businessHour).Result; 
                if (response.IsOK)
                {
                    Model.ConfigModel.Conf auxConfiguration = THelperJson.TDeserializeObjectOrDefault<Model.ConfigModel.Conf>(response.Data);
                   
					if(!THelperValidate.TIsNull(auxConfiguration))
					{
                        res.initialHour = auxConfiguration.initialHour;
                        res.finalHour = auxConfiguration.finalHour;
					}

                }

                

            }
            catch (Exception)
            {

                throw;
            }
            return res;
        }

        /// <summary>
        /// The existing factor list is read before AddFactorTaspCashboxDet runs, and then the
        /// factor is set from the configured country. There is no try/catch, so exceptions
        /// propagate to the caller.
        /// </summary>
        public void MigrateCashBox(string sKey)
        {
            string cnx = TFuncSP.GetCnx(sKey);

            ConfigSpDAL oSp = new ConfigSpDAL(sKey);
            Model.ConfigModel.Conf auxConfiguration = new Model.ConfigModel.Conf();
            var response = oSp.GetConfigSP(TEnumsApp.ConfigSp.businessHour).Result;

            if ( response.IsOK)
            {
               // If the setting is not read successfully, the fresh Conf from above is kept. Its
               // country then goes through EscapeSqlValue, and a null there makes Replace remove
               // the placeholder.
               auxConfiguration  = THelperJson.TDeserializeObjectOrDefault<Model.ConfigModel.Conf>(response.Data);
            }

            string query = CashBoxQuery.VerifityFactorTaspCashboxDet;
            var listFactorTasp = Get_List_SqlServer<GetGenericKey>(cnx, query);


            Tran_Exec_SqlServer(cnx, CashBoxQuery.AddFactorTaspCashboxDet);

            Tran_Exec_SqlServer(cnx, CashBoxQuery.UpdateFactorTaspCashboxDet.Replace("__factorTasp__", EscapeSqlValue(auxConfiguration.country)));

            THelperLinq.TForEach(listFactorTasp, oData =>
            {
               
            });


            
        }

        /// <summary>
        /// Returns the symbol rows. Any exception is swallowed, leaving the empty list created
        /// here.
        /// </summary>
        public List<GetGenericInfo> GetSymbol(string sKey)
        {
            List<GetGenericInfo> symbol = new List<GetGenericInfo>();
            try
            {
                
                string cnx = TFuncSP.GetCnx(sKey);

                string query = CashBoxQuery.GetSymbol;
                    
                symbol = Get_List_SqlServer<GetGenericInfo>(cnx, query);
                
               
            }
            catch (Exception)
            {
            }
            return symbol;
        }
        #endregion  

        #region PRIVATES
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s. A null input returns null. This only protects placeholders that the
        /// template encloses in single quotes.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
        #endregion
    }

}
