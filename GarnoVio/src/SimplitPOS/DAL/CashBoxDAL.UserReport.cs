/*
 * Builds a cashier's cash box report and the data behind it, on a partial data-access class that
 * runs SQL text against the connection for sKey. Template loads the cashier's cash box with its
 * denominations, payment instruments, manual withdrawals, income and symbols.
 * GenerateReportUserCashBox takes that data and clears the report tables, inserts the header rows
 * and runs the SaleForInsta and SaleForItem scripts, then prints a PDF under the branch's Reports
 * folder. GetCurrencyDetailsAmount separately reads the amounts per currency for a shift window.
 * Query text comes from CashBoxQuery templates whose placeholders are replaced with escaped
 * values, and success is read from the base class's IsOK and Mensaje after each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using static GarnoVio.SimplitPOS.Model.CountryModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project.BLL;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        // Error number of a report that could not be saved.
        private const int COD_GENERIC_ERROR = 1;

        /// <summary>
        /// Returns one cashier's amounts grouped by currency for a date window. The window is the
        /// turn from turn control when the "opctr" config enables it, otherwise the one GetTurno
        /// derives from fecha and the company. Exceptions are rethrown unchanged.
        /// </summary>
        public List<CurrencyAmountDetail> GetCurrencyDetailsAmount(string sKey,string bOffice,string idcb, string coduser, string fecha)
        {
            List<CurrencyAmountDetail> lst = new List<CurrencyAmountDetail>();

            try
            {
                string _from = "" , _to = "";

                GetCompanyDetail company = this.GetCompanyDetail(sKey);
                var cnx = TFuncSP.GetCnx(sKey);
                (string _dateInit, string _dateEnd) = GetTurno(fecha, company);
                var date = Convert.ToDateTime(fecha);
                ConfigSpDAL config_dal = new ConfigSpDAL(sKey);
                Conf cnf = THelperJson.TDeserializeObjectOrDefault<Conf>(config_dal.GetConfigSP("opctr", "00", false).Result.Data);

                if (cnf.controlTurn)
                {
                    var turnDAL = new TurnDAL(sKey);
                    TurnModel turn = new TurnModel();
                    // idcb selects the turn here, while the query below filters on bOffice.
                    turn = THelperJson.TDeserializeObjectOrDefault<TurnModel>(turnDAL.GetDataTurnMult(coduser, idcb, date, false).Data,false);

                    // Turn dates are cut to yyyyMMdd, so the time of day is dropped.
                    _from = turn.dateInit.ToString("yyyyMMdd");
                    _to = turn.dateEnd.ToString("yyyyMMdd");

                    // A bound left at DateTime.MinValue means the turn gave none, and only that
                    // side falls back to GetTurno, so one bound can come from the turn and the
                    // other from GetTurno.
                    _from = turn.dateInit == DateTime.MinValue ? _dateInit : _from;
                    _to = turn.dateEnd == DateTime.MinValue ? _dateEnd : _to;
                }
                else
                {
                    _from = _dateInit;
                    _to = _dateEnd;
                }


                string query = CashBoxQuery.GetCurrencyDetail;

                // Replace changes every occurrence of each placeholder, and each value is escaped
                // first.
                query = query.Replace("@date_init", EscapeSqlValue(_from));
                query = query.Replace("@date_end", EscapeSqlValue(_to));
                query = query.Replace("@cb", EscapeSqlValue(bOffice));
                query = query.Replace("@user", EscapeSqlValue(coduser));    

                var result = this.Get_List_SqlServer<CurrencyAmountDetailGroup>(cnx, query, false);


                // Rows are grouped on the pair Currency and CurrencyName, so one code with two
                // names forms two groups, and each group keeps its rows as currencyAmountDetail.
                var reslust = result.GroupBy(x => new { x.Currency, x.CurrencyName })
                .Select(x => new
                {
                    Currency = x.Key.Currency,
                    CurrencyName = x.Key.CurrencyName,
                    currencyAmountDetail = x.ToList()
                }).ToList();

                // A JSON round trip turns the anonymous groups into CurrencyAmountDetail, so
                // Currency, CurrencyName and currencyAmountDetail must match the model's member
                // names for values to carry over.
                lst = THelperJson.TDeserializeListObjectOrDefault<CurrencyAmountDetail>
                    (THelperJson.TSerializeObjectOrDefault(reslust));

            }
            catch (Exception)
            {
                throw;
            }

            return lst;
        }

        /// <summary>
        /// Returns the report status. Exceptions in the data step become COD_GENERIC_ERROR, and the
        /// PDF step runs only while no error is recorded.
        /// </summary>
        public TInfoEstatus_DTO GenerateReportUserCashBox(string sKey, string IDate, string bOffice, string user, string lang = "ES", bool isConfirm = false,int id = 0)
        {
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            string GetCorrelativo = "", cond = "", send = "";
            string sent1 = "",sent2 = "";
            string dateInit ="";
            string dateEnd ="";
            try
            {
                // template is passed as true, so the cash box query always gets flag 1, and
                // isConfirm goes in as isExpress. Data is never null because Template starts from
                // an empty Template, but its Info is not checked here.
                var data = this.Template(sKey, IDate, bOffice, user, true, isConfirm, lang, id);

                var CurrentDate = data.Data;

                (int Cantidad, decimal Monto) = this.GetReportZvalues(sKey, IDate, bOffice);

                GetCompanyDetail company = this.GetCompanyDetail(sKey);

                // When the company is missing, dateInit and dateEnd stay empty for the header
                // query. This error is replaced by the sale reports' status if the SQL below
                // succeeds.
                if (THelperValidate.TIsNull(company))
                {
                    info.InfoEstatus(Error, Message.Message.NotFoundInfo(lang), StatusCode, TTypeError.Optional, "");
                }
                else
                {
                    (dateInit, dateEnd) = GetTurno(IDate, company);
                }

                ConfigSpDAL config_dal = new ConfigSpDAL(sKey);
                Conf cnf = new Conf();
                var result = config_dal.GetConfigSP("opctr", "00", false).Result;

                if (result.IsOK)
                {
                    cnf = THelperJson.TDeserializeObjectOrDefault<Conf>(result.Data);
                }

                var turnDAL = new TurnDAL(sKey);

                var turnModel = turnDAL.GetDataTurn(user, Convert.ToDateTime(IDate), false);

                // Turn bounds left at MinValue are set to the current time.
                if(turnModel.Data.dateInit == DateTime.MinValue)
                {
                    turnModel.Data.dateInit = DateTime.Now;
                }
                if (turnModel.Data.dateEnd == DateTime.MinValue)
                {
                    turnModel.Data.dateEnd = DateTime.Now;
                }

                // The header script takes the GetTurno window, the cash box id, the Z count and
                // amount, and the comments. "@tipo_pos" becomes "*", "@condicion" becomes empty
                // and "@user" becomes "0". The amount swaps comma for dot so a comma-decimal
                // culture still gives a SQL decimal, e.g. 1250,75 becomes 1250.75. The
                // "--Comentario" marker is replaced by the escaped comment text.
                GetCorrelativo = CashBoxQuery.GetReportCashBoxHead
                        .Replace("@Date_Init", EscapeSqlValue(dateInit))
                        .Replace("@Date_End", EscapeSqlValue(dateEnd))
                        .Replace("@cb", EscapeSqlValue(bOffice))
                        .Replace("@CashBox_ID", CurrentDate.id.ToString())
                        .Replace("@tipo_pos", "*")
                        .Replace("@condicion", "")
                        .Replace("@Cantidad_Z", Cantidad.ToString())
                        .Replace("@Monto_Cierre_Caja", Monto.ToString().Replace(",", "."))
                        .Replace("@user", "0")
                        .Replace("--Comentario", EscapeSqlValue(CurrentDate.comments));

                // Denominations are ordered by WithValue ascending, then from the largest
                // denomination down.
                CurrentDate.GetDenominationDetail = CurrentDate.GetDenominationDetail.OrderBy(x => x.WithValue).ThenByDescending(x => x.Denomination).ToList();

                CurrentDate.GetDenominationDetail.TForEach(x =>
                {
                    // A zero quantity shows "0". Otherwise the subtotal uses N2, with two decimals
                    // and the current culture's group separators, e.g. 1234.5 shows as 1,234.50
                    // under an English culture.
                    x.SubTotalStr = x.Quantity == 0 ? "0" : x.SubTotal.ToString("N2");
                });

                // Instruments, withdrawals and income follow the same rule: a zero amount shows
                // "0", otherwise N2.
                CurrentDate.GetPaymentInstrument.TForEach(x =>
                {
                    x.MontoStr = x.Monto == 0 ? "0" : x.Monto.ToString("N2");
                });

                CurrentDate.extracts.TForEach(x =>
                {
                    x.MontoStr = x.Monto == 0 ? "0" : x.Monto.ToString("N2");
                });

                CurrentDate.income.TForEach(x =>
                {
                    x.MontoStr = x.Monto == 0 ? "0" : x.Monto.ToString("N2");
                });

                // sent1, sent2, cond and send are still empty here, so only GetReportHead and the
                // header script are joined.
                GetCorrelativo = CashBoxQuery.GetReportHead + GetCorrelativo + sent1 + sent2 + cond + send;

                var csk = TFuncSP.GetCnx(sKey);

                // The report tables are cleared before the header rows are inserted. Both run on
                // the same connection, and IsOK reflects only the second.
                var res = Tran_Exec_SqlServer(csk, CashBoxQuery.GetReportDeleteTable, false);
                Tran_Exec_SqlServer(csk, GetCorrelativo, false);

                if (IsOK) {

                    // SaleForItem runs only when SaleForInsta succeeded, and info holds the status
                    // of the last one run.
                    info = GenerateReport_SaleForInsta(sKey, bOffice, IDate, user);

                    if (info.IsOK)
                        info = GenerateReport_SaleForItem(sKey, bOffice, IDate, user);

                }
                
            }
            catch (Exception ex)
            {
                info.InternalServerError(COD_GENERIC_ERROR, Message.Message.Prn_ErrorInSavePdf(lang), TTypeError.Skip, "");
            }
            finally
            {
                // The finally block runs after either the try or the catch, so the PDF is printed
                // only if info.Error is 0 at that point.
                if (info.Error == 0)
                {
                    TFreeForm_BLL freeFormBLL = new TFreeForm_BLL(sKey);
                    try
                    {
                        // The Reports folder and the branch subfolder are created if absent before
                        // the path is built.
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "Reports", false);
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "Reports" + @"/" + bOffice, false);

                        // The file name carries the branch and the current time to the second in
                        // yyyyMMddHHmmss form.
                        string paths = TFuncSP.spwebfilespath() + "Reports" + @"/" + bOffice + @"/" + @$"CashBox_{bOffice}_{DateTime.Now.ToString("yyyyMMddHHmmss")}";

                        var print = freeFormBLL.PrintFreeForm("6", paths, false, false, "free_webkit", "kind_of_file", "true", $@"spwebfiles/Reports/{bOffice}/", "");

                        // A print status of 0 is success and its message becomes the result
                        // message. Any other status gives error 30255.
                        if (print.Status == 0)
                        {
                            info.Mensaje = print.Message;
                        }
                        else
                        {
                            info.InternalServerError(30255, Message.Message.Prn_ErrorInSavePdf(lang), TTypeError.Preregister, "");
                        }
                    }
                    catch (Exception ex)
                    {

                        // A printing exception becomes an error status instead of propagating.
                        info.InternalServerError(Message.Message.Prn_ErrorInPrintPdf(lang), TTypeError.None, "");

                    }
                    finally
                    {
                        freeFormBLL = null;
                    }
                }
            }

            return info;
        }


        /// <summary>
        /// Runs the Rpt_SaleforItem script for the branch, date and user. The base class status, or
        /// an exception, is turned into a TInfoEstatus_DTO.
        /// </summary>
        public TInfoEstatus_DTO GenerateReport_SaleForItem(string sKey, string bOffice, string date, string user = "")
        {
            var cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            try
            {
                 
                string query = CashBoxQuery.Rpt_SaleforItem;
                query = query.Replace("@cb", EscapeSqlValue(bOffice));
                query = query.Replace("@date", EscapeSqlValue(date));
                query = query.Replace("@code_user", EscapeSqlValue(user));

                Tran_Exec_SqlServer(cnx, query, false);

                // IsOK and Mensaje describe the script just run, so a failure carries its message
                // through.
                if (IsOK)
                {
                    info.OK();
                }
                else
                {
                    info.InternalServerError(Mensaje, TTypeError.None, "");
                }
            }
            catch (Exception ex)
            {
                info.InternalServerError(ex.Message, TTypeError.None, "");
            }

            return info;
        }

        /// <summary>
        /// Follows the same steps as GenerateReport_SaleForItem, for the Rpt_SaleForInsta script.
        /// </summary>
        public TInfoEstatus_DTO GenerateReport_SaleForInsta(string sKey, string bOffice, string date, string user = "")
        {
            var cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            try
            {
                string query = CashBoxQuery.Rpt_SaleForInsta;
                query = query.Replace("@cb", EscapeSqlValue(bOffice));
                query = query.Replace("@date", EscapeSqlValue(date));
                query = query.Replace("@code_user", EscapeSqlValue(user));

                var result = Tran_Exec_SqlServer(cnx, query, false);

                if (IsOK)
                {
                    info.OK();
                }
                else
                {
                    info.InternalServerError(Mensaje, TTypeError.None, "");
                }
            }
            catch (Exception ex)
            {
                info.InternalServerError(ex.Message, TTypeError.None, "");
            }

            return info;
        }

        /// <summary>
        /// Sums Monto over the withdrawals whose extractaType equals extractId. A null or empty
        /// list gives 0.
        /// </summary>
        private decimal GetExtractMonto(List<ExtractsV2> extracts,int extractId)
        {
            decimal monto = 0;

            try
            {
                if (!THelperValidate.TIsNullOrEmpty(extracts))
                {
                    var elements = extracts.Where(x => x.extractaType == extractId).ToList();

                    monto = elements.TSumOrDefault( x => x.Monto);
                   
                }                   
            }
            catch (Exception)
            {
                throw;
            }

            return monto;
        }

        /// <summary>
        /// Cash box of one cashier for a day (GET api/CashBox/{date}; the audit, count and report of
        /// the cashier start from it): the cashier's cash box row, its denominations and payment
        /// instruments (the next result sets of the same call), the manual withdrawals and income of
        /// that cash box and the currency symbols. Errors come back in Info, never thrown.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, Template> Template(string sKey, string IDate, string bOffice, string user, bool template = false, bool isExpress = false, string lang = "ES", int id = 0)
        {
            // OK() resets the shared status first, so the IsOK check after the query reflects only
            // this call.
            OK();
            var DTO = new TClassGeneric_DTO<TInfoEstatus_DTO, Template>();
            DTO.Data = new Template();
            try
            {
                string cnx = TFuncSP.GetCnx(sKey);
                // The format slots are {0} the escaped user, {1} id, {2} the escaped date, and {3}
                // 1 when template or isExpress is set, otherwise 0.
                string sql = string.Format(CashBoxQuery.GetCashBoxUsu, EscapeSqlValue(user), id, EscapeSqlValue(IDate), (template || isExpress) ? 1 : 0);
                System.Data.DataSet ds = Get_DataSet_SqlServer(cnx, sql, false, false);
                if (!IsOK)
                {
                    DTO.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Err_Bd, MensajeDev);
                    return DTO;
                }
                // No result set, or an empty first table, gives a not-found status rather than an
                // exception.
                if (ds == null || ds.Tables.Count == 0 || THelperValidate.TIsNullOrEmptyTable(ds.Tables[0]))
                {
                    DTO.Info.NotFound(Message.Message.CB_NotFoundInCashBox(lang), TTypeError.Err_ObjEmpty, "");
                    return DTO;
                }
                // Only the first row of the first table is used.
                DTO.Data = THelperJson.TDeserializeListObjectOrDefault<Template>(ds.Tables[0]).FirstOrDefault() ?? new Template();
                // Denominations and instruments come from the second and third tables when
                // present. Otherwise their lists keep Template's defaults.
                if (ds.Tables.Count > 1)
                    DTO.Data.GetDenominationDetail = THelperJson.TDeserializeListObjectOrDefault<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetDenominationDetail>(ds.Tables[1]);
                if (ds.Tables.Count > 2)
                    DTO.Data.GetPaymentInstrument = THelperJson.TDeserializeListObjectOrDefault<GetPaymentInstrument>(ds.Tables[2]);
                // A nonzero id wins over the loaded row's id, e.g. id 0 with row id 57 uses 57.
                // Both lookups below also filter on bOffice.
                int idCashBox = id != 0 ? id : DTO.Data.id;
                DTO.Data.extracts = GetManualExtractsById(sKey, idCashBox, bOffice);
                DTO.Data.income = GetManualIncomeById(sKey, idCashBox, bOffice);
                DTO.Data.symbols = GetSymbol(sKey);
            }
            catch (Exception e)
            {
                // An exception is stored in Info, and Data is returned with whatever was filled so
                // far.
                DTO.Info.InternalServerError(e);
            }
            return DTO;
        }
    }
}
