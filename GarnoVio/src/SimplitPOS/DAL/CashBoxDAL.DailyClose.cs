/*
 * Runs the cash box daily close and looks up a user's paid transactions for a shift. CierreDiario
 * loads the consolidated day data, fills placeholders in CashBoxQuery templates with values from
 * it, and sends each batch of statements through Tran_Exec_SqlServer in a fixed order: close
 * header, non-cash instruments, cash count, division buttons, summary, cashiers, reversal and
 * denomination detail. It then writes a PDF. GetTransationByUser works out a start and end time
 * from the office shift or from a turn record and runs one query for a user. Both methods read the
 * status fields inherited from the base class (IsOK, Error, Mensaje, StatusCode) after their
 * lookups. Every text value placed in SQL passes through EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using System.Data;
using System.Globalization;
using System.Threading;
using GarnoVio.Package;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project.BLL;
using static CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using static GarnoVio.Package.THelperJson;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package.LINQ;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Project;
using static GarnoVio.Package.THelper;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        #region STORAGE PROCEDURE

        #region END OF DAY

        /// <summary>
        /// STORAGE PROCEDURE FOR END OF DAY
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="IDate">Fecha Inicio</param>
        /// <param name="bOffice">Oficina</param>
        /// <returns></returns>
        public TInfoEstatus_DTO CierreDiario(string sKey, string IDate, string bOffice, bool isExpress, string lang = "ES")
        {
            // The response stays with its default status unless the early lookup fails or the PDF
            // step sets a message or an error.
            TInfoEstatus_DTO response = new TInfoEstatus_DTO();
            try
            {
                // Every statement in this method runs on this one connection string, which comes
                // from the key.
                string Cnx = TFuncSP.GetCnx(sKey);
                // Each of these strings collects the text of one batch; the lambdas below append
                // one templated statement per row to them.
                string Sql_ = "", sql_InsButtons = "", sBut = "", sSqlArqueo = "", _sqlIns = "", sqlIns_Cashier = "", sqlIns_Invoice = "", _sqlREv = "", deat = "", istarth = "", isendh = "";

                // The day's data (instruments, cashiers, denominations, user) comes from
                // TemplateConsolidated. The not-found message is passed in for the case where
                // nothing is found.
                GarnoVio.PelvavexPOS.Model.CashBoxModel.TemplateConsolidated dataUser = TemplateConsolidated(sKey, IDate, bOffice, isExpress, TAppMessages.Info.NotFoundInfo(lang)).Data;

                // The office details are needed only to get the shift start and end through
                // GetTurno.
                CountryModel.GetCompanyDetail oOffice = GetCompanyDetail(sKey);

                // IsOK is the inherited status left by the lookups above. If it is false, the
                // method returns the error at once and nothing is inserted. Otherwise the shift
                // bounds are worked out.
                if (!IsOK) { response.InfoEstatus(Error, CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), StatusCode, TTypeError.DataBase); return response; }
                else (istarth, isendh) = GetTurno(IDate, oOffice);

                Sql_ = CashBoxQuery.Insert_RPTV2_CierreDiario;
                Sql_ = Sql_.Replace("<AppSoft.Version>", "");
                Sql_ = Sql_.Replace("<AppSoft.Version>", TFuncSP.version());
                Sql_ = Sql_.Replace("<Sp.Country>", EscapeSql(bOffice));
                // The close date is taken from the server clock at run time, not from IDate. The
                // start and end dates come from the shift bounds.
                Sql_ = Sql_.Replace("<cdd.fechacierre>", System.DateTime.Now.ToString("yyyyMMdd"));
                Sql_ = Sql_.Replace("<cdd.iniciocierre>", Convert.ToDateTime(istarth).ToString("yyyyMMdd"));
                Sql_ = Sql_.Replace("<cdd.fincierre>", Convert.ToDateTime(isendh).ToString("yyyyMMdd"));
                Sql_ = Sql_.Replace("<save.Modif>", EscapeSql(dataUser.user));
                // The close header goes in first, on its own, before any detail rows are built.
                Tran_Exec_SqlServer(Cnx, Sql_, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                #region CarrierCD
                //Construcción del script
                bool success = IsOK;
                // This keeps a local reference to the instrument list; the filtered list below
                // replaces only the local variable.
                List<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetPaymentInstrumentC> paymentInstrument = dataUser.paymentInstrument;
                // Instruments whose upper-cased name is "EFECTIVO" are left out, so the button
                // rows below cover the other instruments only.
                paymentInstrument = paymentInstrument.TWhereIf(x => x.Instrument.ToUpper() != "EFECTIVO").ToList();

                // Sorting by division sets the order in which the insert statements are appended,
                // so rows are inserted division by division.
                paymentInstrument = paymentInstrument.OrderBy(x => x.Division).ToList();
                dataUser.income = dataUser.income.OrderBy(x => x.division).ToList();
                dataUser.extracts = dataUser.extracts.OrderBy(x => x.division).ToList();

                // Each instrument adds one statement to a single batch. Decimal commas are turned
                // into dots so that amounts written in a comma culture stay valid SQL numbers. For
                // example, 1234,5 becomes 1234.5.
                paymentInstrument.ForEach(c => sql_InsButtons += CashBoxQuery.Insert_RPTV2_Botones.Replace("<cd.divicion>", c.Division.ToString())
                                                                                                    .Replace("<cd.instrumento>", EscapeSql(c.Instrument))
                                                                                                    .Replace("<cd.cantidad>", c.CountTran.ToString())
                                                                                                    .Replace("<cd.monto>", c.BillAmount.ToString().Replace(",", "."))
                                                                                                    .Replace("<cd.isWay>", c.IsWay.ToString())
                                                                                                    .Replace("<save.Modif>", EscapeSql(dataUser.user)));

                // All the button rows go to the server in one call.
                int ADxcdi = Tran_Exec_SqlServer(Cnx, sql_InsButtons, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                // The full list, cash included, is sorted again here, because the cash-count rows
                // below cover every instrument.
                dataUser.paymentInstrument = dataUser.paymentInstrument.OrderBy(x => x.Division).ToList();
                dataUser.paymentInstrument.TForEach(c =>
                {
                    decimal amount = 0;
                    if (c.BillAmount % 0.001m > 0) amount = Convert.ToDecimal(c.BillAmount) * 1000;

                    // Each instrument gives one cash-count row. The amount is taken from the
                    // scaled value when that is above zero, otherwise from BillAmount. The
                    // extraction is stored with its sign flipped, so 50 becomes -50. The country
                    // code is written on each row.
                    sSqlArqueo += CashBoxQuery.Insert_RPTV2_CierreDiario_Arqueo
                                            .Replace("<cd.divicion>", c.Division.ToString())
                                            .Replace("<cd.instrumento>", EscapeSql(c.Instrument))
                                            .Replace("<cd.cantidad>", c.CountTran.ToString())
                                            .Replace("<cd.monto>", (amount > 0 ? amount : c.BillAmount).ToString().Replace(",", "."))
                                            .Replace("<cd.percepcion>", c.Intake.ToString().Replace(",", "."))
                                            .Replace("<cd.extraccion>", (c.Extract * -1).ToString().Replace(",", "."))
                                            .Replace("<cd.motivo>", EscapeSql(c.ReasonTip))
                                            .Replace("<cd.pais>", EscapeSql(bOffice))
                                            .Replace("<save.Modif>", EscapeSql(dataUser.user));
                });

                // Only the division numbers are taken from the full instrument list.
                var instrumntList = from d in dataUser.paymentInstrument select d.Division;
                // Duplicates are removed and the rest sorted, so one division statement is made
                // per division. For example, divisions 3, 1, 3 give statements for 1 and then 3.
                instrumntList = instrumntList.Distinct().ToList().OrderBy(x => x);
                instrumntList.TForEach(c => sBut += CashBoxQuery.Insert_RPTV2_Botones_C
                                                .Replace("<cd.divicion>", c.ToString()));

                // The cash-count batch runs before the division batch.
                int Ardc = Tran_Exec_SqlServer(Cnx, sSqlArqueo, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                int MMBot = Tran_Exec_SqlServer(Cnx, sBut, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                // The summary template takes the shift start and end as they come from GetTurno,
                // not formatted as dates.
                _sqlIns = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_ResumenCierreCD;
                _sqlIns = _sqlIns.Replace("<g.fechainicio>", istarth.ToString());
                _sqlIns = _sqlIns.Replace("<g.fechafin>", isendh.ToString());
                _sqlIns = _sqlIns.Replace("<Sp.Country>", EscapeSql(bOffice));
                ConfigSpDAL icleDAL = new ConfigSpDAL(sKey);
                // The REPORTECIERREV2 configuration is read by blocking on the task's Result. Its
                // conf text then replaces the (XXXRD) marker in the summary statement.
                var vs = TDeserializeObjectOrDefault<ConfigModel.Conf>(icleDAL.GetConfigSP("(REPORTECIERREV2)", Lenguaje().RtnString(), Lenguaje().RtnBooleanS()).Result.Data, true);
                _sqlIns = _sqlIns.Replace("(XXXRD)", vs.conf);
                // The summary runs after the button, cash-count and division rows have been sent.
                int _RCCD = Tran_Exec_SqlServer(Cnx, _sqlIns, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);
                #endregion CarrierCD

                // Each cashier row gives one statement, with the close date as yyyyMMdd and the
                // hour taken from the same ClosingDate value.
                dataUser.cashier.ForEach(c => sqlIns_Cashier += CashBoxQuery.Insert_RPTV2_CierreDiario_Cajero
                                            .Replace("<cd.fechacierre>", c.ClosingDate.ToString("yyyyMMdd"))
                                            .Replace("<cd.horacierre>", c.ClosingDate.ToHour())
                                            .Replace("<cd.usuario>", EscapeSql(c.User))
                                            .Replace("<cd.cajaNumero>", EscapeSql(c.CashBox))
                                            .Replace("<cd.cajaNombre>", EscapeSql(c.CashBoxName))
                                            .Replace("<cd.moneda>", EscapeSql(c.Currency))
                                            .Replace("<cd.divicion>", c.Division.ToString())
                                            .Replace("<cd.instrumento>", EscapeSql(c.Instrument))
                                            .Replace("<cd.cantidad>", c.CountTran.ToString())
                                            .Replace("<cd.monto>", c.BillAmount.ToString().Replace(",", "."))
                );
                // All cashier rows are sent as one batch.
                int _RCCD_Cash = Tran_Exec_SqlServer(Cnx, sqlIns_Cashier, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                if (sqlIns_Invoice != "")
                {
                    int _RCCD_Fac = Tran_Exec_SqlServer(Cnx, sqlIns_Invoice, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);
                }

                #region ROOLBACK
                // The reversal statement is keyed on the IDate passed in by the caller, with
                // quotes escaped.
                _sqlREv = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_ReversoCD;
                _sqlREv = _sqlREv.Replace("<cdd.fechacierre>", EscapeSql(IDate));
                // The reversal runs before the denomination detail rows are inserted.
                Tran_Exec_SqlServer(Cnx, _sqlREv, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                var denominationDetailC1 = dataUser.denominationDetail;
                // Rows are ordered by cash box and then by denomination code, from highest to
                // lowest, so each box's denominations are inserted together.
                denominationDetailC1 = denominationDetailC1.OrderBy(x => x.CashBox).ThenByDescending(x => x.BillDenominationCode).ToList();
                // Each denomination row gives one statement. Flags are written as 1 or 0, and
                // every amount and rate has its decimal commas turned into dots.
                denominationDetailC1.TForEach(c => deat += CashBoxQuery.Insert_RPTV2_DetalleDenominacionesCierreDiario.Replace("<cd.fechacierre>", c.ClosingDate.ToString())
                                                                                                                 .Replace("<cd.cajaNumero>", EscapeSql(c.CashBox))
                                                                                                                 .Replace("<cd.division>", c.Division.ToString())
                                                                                                                 .Replace("<cd.instrumento>", EscapeSql(c.Instrument))
                                                                                                                 .Replace("<cd.billDenominacionCode>", EscapeSql(c.BillDenominationCode))
                                                                                                                 .Replace("<cd.billDenominacionName>", EscapeSql(c.BillDenominationName))
                                                                                                                 .Replace("<cd.moneda>", EscapeSql(c.Currency))
                                                                                                                 .Replace("<cd.cantidad>", c.Quantity.ToString().Replace(",", "."))
                                                                                                                 .Replace("<cd.montodivisa>", c.BillCurrencyValue.ToString().Replace(",", "."))
                                                                                                                 .Replace("<cd.montodolar>", c.BillValueDollar.ToString().Replace(",", "."))
                                                                                                                 .Replace("<cd.tipodecambio>", c.BankSaleRate.ToString().Replace(",", "."))
                                                                                                                 .Replace("<cd.monto>", c.Amount.ToString().Replace(",", "."))
                                                                                                                 .Replace("<cd.anulada>", c.BillCanceled ? "1" : "0")
                                                                                                                 .Replace("<cd.incluirArqueo/>", c.IncludeArqueo ? "1" : "0")
                                                                                                                 .Replace("<save.Modif>", EscapeSql(dataUser.user)));
                // The denomination detail is the last batch before the PDF step.
                int _RCCD_deat = Tran_Exec_SqlServer(Cnx, deat, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);
                #endregion ROOLBACK

                // success holds IsOK as it stood right after the close header insert, so the PDF
                // is made or skipped based on that point.
                if (success)
                {
                    TFreeForm_BLL PD = new TFreeForm_BLL(sKey);
                    try
                    {
                        // The RECAP_CLOSING folder under the web files path is created if it does
                        // not exist, before a file path inside it is built.
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "RECAP_CLOSING/");
                        string[] workFiles = new string[]{
                        TFuncSP.spwebfilespath(),
                        "RECAP_CLOSING/",
                        dataUser.user,
                        FolderName.LOGS,
                        DateTime.Now.ToString("yyyyMMdd"),
                        FileName.DAILY_CLOSING
                        };

                        // The parts are joined with no separator added; any slashes must already
                        // be in the parts. The result is root + RECAP_CLOSING/ + user + logs
                        // folder + today's yyyyMMdd + file name.
                        string file = string.Concat(workFiles);

                        (int PDF_CLose, string PDF_File, string PDF_Error) = PD.PrintFreeForm("FEED", file, Message.Process.Title, Message.Process.Content, "", "", "", NameFreeForm.ClosingDay + bOffice + ".pdf");
                        // A first tuple value of 0 puts the PDF_Error text into the response
                        // message. Any other value marks the response as a save error.
                        if (PDF_CLose == 0)
                            response.Mensaje = PDF_Error;
                        else
                            response.InternalServerError(Message.Process.Id, Prn_ErrorInSavePdf(lang), TTypeError.NoTypeError);
                    }
                    catch (Exception)
                    {
                        // A failure while printing is reported in the response rather than thrown,
                        // so the database work above still stands.
                        response.InternalServerError(Prn_ErrorInPrintPdf(lang), TTypeError.NoTypeError);
                    }
                    finally
                    {
                        // The printing object's reference is cleared whether printing worked or
                        // not.
                        PD = null;
                    }
                }
            }
            catch (Exception)
            {
                // Errors from the data lookups and the inserts are rethrown unchanged to the
                // caller.
                throw;
            }

            return response;
        }

        #endregion

        #region ConsultVoucher
        /// <summary>
        /// MÉTODO PARA OBTENER LAS TRANSACCIONES PAGADAS O LIQUIDADAS POR USUARIO
        /// </summary>
        /// <param name="sDate">FECHA DEL TRABAJO - YYYYMMDD</param>
        /// <param name="_User">USUARIO A CONSULTAR</param>
        /// <param name="numberTurn">TURNO</param>
        /// <returns></returns>
        private TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetTranValues> GetTransationByUser(string sKey, string sDate, string _UserSaint, string _User = "", string numberTurn = "0")
        {
            // These start as empty and take the office shift bounds unless a turn record overrides
            // them.
            string start = "", end = "";
            // The current thread's culture is switched to en-US, which changes how the date below
            // is parsed. It also stays in force on this thread after the method returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // OK() runs before any lookup; the IsOK checks that follow read the inherited status.
            OK();
            TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetTranValues> response = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetTranValues>();
            string Sql = "";
            try
            {
                string Cnx = TFuncSP.GetCnx(sKey);
                CountryModel.GetCompanyDetail oOffice = GetCompanyDetail(sKey);
                // If the company lookup fails, the error details go into Info and Data is left
                // unset.
                if (!IsOK) response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.DataBase);
                else
                {
                    (string, string) turn = GetTurno(sDate, oOffice);
                    (start, end) = turn;
                    DateTime sDateTime = Convert.ToDateTime(sDate);

                    ConfigSpDAL icleDAL = new ConfigSpDAL(sKey);
                    ConfigModel.Conf cct_list = TDeserializeObjectOrDefault<ConfigModel.Conf>(icleDAL.GetConfigSP("(CONTROLTURNO)", Lenguaje().RtnString(), Lenguaje().RtnBooleanS()).Result.Data, true);

                    // Shift control comes from the CONTROLTURNO configuration. When it is off, the
                    // office shift bounds are used as they are.
                    if (cct_list.controlTurn)
                    {
                        TurnDAL TDAL = new TurnDAL(sKey);
                        CalvoTia.GarnoVio.SimplitPOS.Models.CashBox.TurnModel _turn = new CalvoTia.GarnoVio.SimplitPOS.Models.CashBox.TurnModel();
                        // A turn number of 0 or 1 reads a single turn; higher numbers read the
                        // given turn among several. Text that is not a number throws, and the
                        // catch below reports it.
                        if (Convert.ToInt32(numberTurn) <= 1)
                            _turn = TDeserializeObjectOrDefault<TurnModel>(TDAL.GetDataTurn(_User, sDateTime).Data, true);
                        else
                            _turn = TDeserializeObjectOrDefault<TurnModel>(TDAL.GetDataTurnMult(_User, numberTurn, sDateTime).Data, true);


                        // Turn times are formatted as hours and minutes, for example 08:30.
                        start = _turn.dateInit.ToString(@"HH\:mm");
                        end = _turn.dateEnd.ToString(@"HH\:mm");
                        // A DateTime.MinValue in the turn record means there is no time, so the
                        // office shift bound is used in its place.
                        start = _turn.dateInit == DateTime.MinValue ? turn.Item1 : start;
                        end = _turn.dateEnd == DateTime.MinValue ? turn.Item2 : end;
                    }
                    Sql = CashBoxQuery.GetSaintTRanByUser;
                    Sql = Sql.Replace("<g.fechainicio>", start);
                    Sql = Sql.Replace("<g.fechafin>", end);
                    // <Sp.Country> takes the _UserSaint value, while <Sp.CountryCD> takes _User.
                    Sql = Sql.Replace("<Sp.Country>", EscapeSql(_UserSaint));
                    Sql = Sql.Replace("<Sp.CountryCD>", EscapeSql(_User));

                    // The single query result is mapped to GetTranValues. Whether it succeeded is
                    // then read from IsOK, not from the returned value.
                    var res = Get_Object_SqlServer<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetTranValues>(Cnx, Sql, true, Lenguaje().RtnString() == TAppMessages.LabelsSettings.Defaults);

                    if (!IsOK) response.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.DataBase);
                    else response.Data = res;
                }
            }
            catch (Exception e)
            {
                // Any exception, including a bad date or turn number, ends up as an internal
                // server error in Info instead of being thrown.
                response.Info.InternalServerError(e, CalvoTia.GarnoVio.SimplitPOS.Message.Message.OtherErrors);
            }
            return response;
        }
        #endregion

        #endregion STORAGE PROCEDURE

        /// <summary>Settings group and default flag the daily close reads its configuration and runs its SQL with.</summary>
        private static LenguajeSettings Lenguaje() => new LenguajeSettings();

        /// <summary>
        /// Each call makes a new instance. RtnString always returns the defaults label, so every
        /// comparison with it in this file is true. RtnBooleanS always returns false.
        /// </summary>
        private sealed class LenguajeSettings
        {
            public string RtnString() => TAppMessages.LabelsSettings.Defaults;
            public bool RtnBooleanS() => false;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// a'b becomes a''b. A null input gives null back.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
