/*
 * Builds a consolidated cash box report for one date and office, stores its SQL rows, then renders
 * it to a PDF file. GetReport first loads the HTML configuration and runs the consolidation query,
 * whose result tables hold header, denomination and detail rows. It then fills a header template
 * with turn, office, opening and closing amounts and the comment. The delete and insert scripts
 * run together in one transaction. Only when no error was recorded does the finally block print
 * the PDF, using IsInsideFolder to keep the output file inside the report folder. Progress between
 * steps is tracked through the base class's IsOK, Error, Mensaje and StatusCode state.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using System.Linq;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Project;
namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL:TBase_ExecScript_DAL
    {
        /// <summary>
        /// sKey picks the SQL Server connection; iDate and boffice filter every query and also name
        /// the PDF; lang selects the message texts; comment is written into the report header. The
        /// outcome is carried in result.Info, and on success Info.Cadena holds the PDF string
        /// returned by the printer.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated> GetReport(string sKey, string iDate, string boffice, string lang = "ES", string comment = "")
        {
            // Changes the culture of the calling thread for the rest of its life, not just this
            // call. It fixes how the decimal z-values and DateTime.Now are turned into text below.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-MX");
            this.OK();
            TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated> result = new TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated>();
            IEnumerable<CashBoxEncrypt> templates = new List<CashBoxEncrypt>();
            IEnumerable<CashBoxDenomEncrypt> templatesDenom = new List<CashBoxDenomEncrypt>();
            IEnumerable<CashBoxDetEncryptV2> templatesDet = new List<CashBoxDetEncryptV2>();
            List<GetDenominationDetailC> detailDenom = new List<GetDenominationDetailC>();
            List<GetPaymentInstrumentC> detailPayInst = new List<GetPaymentInstrumentC>();
            GetSaintValues lista = new GetSaintValues();
            string rspCollectorPrint = String.Empty;
            string rspCollectorsHeadPrint = String.Empty;
            string rspCollectorsSinInfo = String.Empty;
            string rspCollectors = String.Empty;
            var turnHour = "";
            var turnDate = "";
            string reportHtml = "";
            string sPaymentInstrument = "";
            string rptPaymentInstrumentHead = "";
            string rptPaymentInstrumentGenerico = "";
            string rptExtractGenerico = "", rptIncomenGenerico = "";

            // Connection string used by every query and transaction in this method.
            string cnx = TFuncSP.GetCnx(sKey);
            string resultado = "";
            decimal totalCashbox = 0;
            decimal totalOther = 0;
            decimal totalExtract = 0;
            decimal totalIncome = 0;
            decimal totalINgrensos = 0;
            string turnCode = "";
            decimal totalCashboxV = 0;
            decimal totalOtherV = 0;
            decimal totalalExtractV = 0;
            try
            {
                ///Obtiene configuracion
                ConfigModel.Conf conf = new ConfigModel.Conf();
                var rCnf = new ConfigSpDAL(sKey).GetConfigSP(0, Variables.usuCodeHTMLConfig).Result;
                // If the configuration lookup fails, conf keeps its default-constructed values.
                if (rCnf.IsOK) conf = rCnf.Data.TDeserializeObjectOrDefault<ConfigModel.Conf>();

                // Single quotes are doubled so the values fit inside SQL string literals in the
                // query templates. For example, O'Hara becomes O''Hara. A null input stays null,
                // and String.Replace with a null new value removes the placeholder.
                string sqlDate = iDate?.Replace("'", "''");
                string sqlOffice = boffice?.Replace("'", "''");
                string sqlComment = comment?.Replace("'", "''");

                // Tables[0], Tables[1] and Tables[2] below are read by position, so the order of
                // result sets returned by this query must match that reading.
                string GetCashBoxCons = CashBoxQuery.GetCashBoxCons.Replace("@iDate", sqlDate).Replace("@bOffice", sqlOffice);
                DataSet ds = base.Get_DataSet_SqlServer(cnx, GetCashBoxCons);
                string Get_RptSpConsolPayInst = CashBoxQuery.Get_RptSpConsolPayInst.Replace("@iDate", sqlDate).Replace("@bOffice", sqlOffice);
                var paymentInstrumentSp = base.Get_List_SqlServer<GenericInfoModel.GetGenericKey>(cnx, Get_RptSpConsolPayInst);// Datos de spRpt_ConsolPayInst
                
                templatesDenom = ds.Tables[1].TDeserializeListObjectOrDefault<CashBoxDenomEncrypt>(); // Lista de consolidado de denominaciones
                CountryModel.GetCompanyDetail company = GetCompanyDetail(sKey);
                // When the company lookup fails, the error goes into result.Info but execution
                // continues. turnHour and turnDate then stay empty in the header.
                if (!this.IsOK){
                    result.Info.InfoEstatus(this.Error, Message.NotFoundInfo(lang),this.StatusCode);
                }
                else
                {
                    (turnHour, turnDate) = GetTurno(iDate, company);
                }

                // Obtiene z valores
                var zvalues = GetReportZvalues(sKey, iDate, boffice, Variables.usuCodeHTMLConfig);

                rspCollectorsHeadPrint = CashBoxQuery.GetReportCashBoxHead
                                 .Replace("@turnHour", turnHour)
                                 .Replace("@turnDate", turnDate)
                                 .Replace("@bOffice", sqlOffice)
                                 .Replace("@screen", "")
                                 .Replace("@screenName", Variables.idSPANISH)
                                 .Replace("@initialAmount", zvalues.Item1.ToString())
                                 .Replace("@finalAmount", zvalues.Item2.ToString())
                                 .Replace("@comment", sqlComment);
                var rspCollectorPrintNew = TemplateConsolidated(sKey, iDate, boffice, false, Variables.idENGLISH);
                foreach (var group in from x in templatesDenom
                     
                                      group x by x.screenItemCode into groupedDenom
                                      orderby groupedDenom.Key
                                      select groupedDenom)
                {
                    int screenId = group.Key;
                    // Obtiene la denominación de la pestaña detalle
                    var dDenom = detailDenom.FirstOrDefault(x => x.iDenomComId == screenId);
                    var denom = "";
                }
                detailDenom.ForEach(delegate (GetDenominationDetailC person)
                {
                });

                templatesDet = ds.Tables[2].TDeserializeListObjectOrDefault<CashBoxDetEncryptV2>();

                foreach (var group in from x in templatesDet
                                      group x by new { x.screenItemCode, x.posId, x.userId } into groupedDet
                                      orderby groupedDet.Key.screenItemCode
                                      select groupedDet)

                {
                    int screenId = group.Key.screenItemCode;
                }
                List<PostCashBox> postCashBox = ds.Tables[0].TDeserializeListObjectOrDefault<PostCashBox>();

                //Obtener el detalle de Precortes Manuales
                List<ExtractsV2> Extracts = GetManualExtracts(sKey, iDate, boffice);

                //Obtiene el detalle de los ingresos manuales
                List<ExtractsV2> Incomes = GetManualIncome(sKey, iDate, boffice);

                
                detailPayInst.ForEach(delegate (GetPaymentInstrumentC paymentIns)
                {
                    
                });

                
                Extracts.ForEach(delegate (ExtractsV2 extractManual)
                {
                });
                

                Incomes.ForEach(delegate (ExtractsV2 income)
                {
                });

                string sPrinter = CashBoxQuery.Get_RptSpC_RptSpPayInstUser.Replace("@iDate", sqlDate).Replace("@bOffice", sqlOffice);
                TurnDAL turnDAL = new TurnDAL(sKey);
                
                List<CashBoxDetEncryptUser> userListV = base.Get_List_SqlServer<CashBoxDetEncryptUser>(cnx, GetCashBoxCons);
                // A failed read records the status error and skips the loop without stopping the
                // method.
                if (!this.IsOK) result.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode);
                else userListV.ForEach(delegate (CashBoxDetEncryptUser turn)
                {
                });
                var commisionV = base.Get_List_SqlServer<CashBoxDetEncryptUser>(cnx, GetCashBoxCons);
                if (!this.IsOK) result.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode);
                else commisionV.ForEach(delegate (CashBoxDetEncryptUser turn)
                {
                });
                var queryDelete = CashBoxQuery.GetReportDeleteTable;
                var queryInsert = CashBoxQuery.GetReportHead;
                // Elimina el reporte en tabla
                string strSqlTran2;
                // Concatenation order is execution order inside the single batch: the delete text
                // runs before the insert and header texts. Fragments that are still empty add
                // nothing.
                strSqlTran2 = string.Concat(queryDelete,
                                            queryInsert,
                                            rspCollectorsHeadPrint,
                                            rspCollectors,
                                            rspCollectorPrint,
                                            rspCollectorsSinInfo,
                                            rptPaymentInstrumentHead,
                                            rptPaymentInstrumentGenerico,
                                            rptExtractGenerico,
                                            rptIncomenGenerico);
                base.Tran_Exec_SqlServer(cnx, strSqlTran2);
                // This failure is recorded through result.InternalServerError, while the other
                // branches set result.Info. The finally block decides whether to print by checking
                // result.Info.Error only.
                if (!this.IsOK) result.InternalServerError(Variables.errAtSqlCli, Message.ErrorInRequest(lang));
                else if (string.IsNullOrEmpty(reportHtml)) result.Info.OK(Message.Succes(lang));
                else
                {
                    // Guarda en tabla 
                    var reporte = queryInsert + reportHtml;
                    // The insert script is run again, this time with the rendered HTML appended.
                    int response = base.Tran_Exec_SqlServer(cnx, reporte);

                    if (!this.IsOK) result.Info.InternalServerError(Variables.errAtSqlExe, Message.ErrorInCreate(lang));
                    else result.Info.OK(Message.Succes(lang));
                }
            }
            catch (Exception e)
            {
                // Any exception in the steps above ends up here. The PDF step is then gated only
                // by whatever this call leaves in result.Info.Error.
                result.Info.InternalServerError(e);

            }
            finally
            {
                // Runs in finally, so printing is attempted even after a caught exception whenever
                // Error is still zero.
                if ((result.Info.Error == 0))
                {
                    TFreeForm_BLL freeform = new TFreeForm_BLL(sKey);
                    try {
                        // Creates the report folder if it is missing, so the PDF can be written
                        // there.
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + Variables.rptstr08);
                        string reportDir = TFuncSP.spwebfilespath() + Variables.rptstr08;
                        // For boffice 12 the name is reportDir/12-, then verBase, rptstrfile08,
                        // the current date in rptDateFormat3 and rptstrfileTime, each joined by a
                        // dash, followed by rptPDF. boffice goes in without any escaping.
                        string body = reportDir + "/" +
                                 boffice +  "-" + Variables.verBase + "-" +
                                 Variables.rptstrfile08 + "-" + DateTime.Now.ToString(Variables.rptDateFormat3) + "-" +
                                 Variables.rptstrfileTime + "" + Variables.rptPDF;
                        // For reportDir /srv/rpt and boffice ../x, the path resolves outside
                        // /srv/rpt and is rejected before anything is printed.
                        if (!IsInsideFolder(reportDir, body))
                        {
                            result.Info.InternalServerError(Variables.errAtLocPrnSavePDF, Message.Prn_ErrorInSavePdf(lang));
                        }
                        else
                        {
                            (int status, string pdfName, string pdfstr) pdf = freeform.PrintFreeForm(Variables.rptstrwkpdf, body, Variables.idSPANISH, Variables.usuCodeHTMLFreeForm, Variables.rptstrPulmon, Variables.rptstrPorcentSign, Variables.rptPulmonHTMLRoot, Variables.rptstrwf + boffice + Variables.rptstrwf);

                            // A status of 0 means the PDF was produced. The messages are then
                            // cleared so the caller gets only the PDF string in Cadena.
                            if (pdf.status == 0)
                            {
                                result.Info.Mensaje = "";
                                result.Mensaje = "";
                                result.Info.Cadena = pdf.pdfstr;
                            }
                            else result.Info.InternalServerError(Variables.errAtLocPrnSavePDF, Message.Prn_ErrorInSavePdf(lang));
                        }
                    }
                    catch (Exception)
                    {
                    // Any exception from folder creation, path resolution or printing is reported
                    // as a print error, and the exception details are dropped.
                    result.Info.InternalServerError(Message.Prn_ErrorInPrintPdf(lang));
                    }
                    finally
                    {
                        freeform = null;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Both paths are resolved with Path.GetFullPath, so relative parts such as .. are resolved
        /// before the prefix test. An empty baseDir stands for the current directory. GetFullPath
        /// can throw on a null or invalid path, and the caller's catch turns that into a print
        /// error.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Trailing separators are trimmed and exactly one is added back. This way /srv/rpt
            // does not match /srv/rpt2/a.pdf, because the root being tested is /srv/rpt/. As a
            // result, a path equal to the folder itself also fails.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            // The ordinal comparison is case-sensitive, so a path that differs from the root only
            // by letter case is rejected.
            return full.StartsWith(root, StringComparison.Ordinal);
        }

    }
}
