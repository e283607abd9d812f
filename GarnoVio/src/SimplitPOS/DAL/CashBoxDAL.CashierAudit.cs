/*
 * Records a cashier audit in SQL Server and then prints a closing PDF. AuditoriaCajero gathers the
 * audit data from Template, the mail settings and the cashier's turn. It fills placeholders in
 * query templates with string Replace and runs each script through Tran_Exec_SqlServer. After each
 * run it reads the inherited IsOK flag into a running success flag, and it skips that check when a
 * script came out empty. The PDF is produced only when every checked step succeeded; other
 * exceptions are rethrown.
 */
using System;
using System.Data;
using System.Linq;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project.BLL;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Project;
using CodigosHTTP = Microsoft.AspNetCore.Http.StatusCodes;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {

        /// <summary>
        /// Writes the audit header, payment, wallet, instrument, movement, denomination and
        /// closing-summary rows for one cashier, office and date, then prints the PDF. The returned
        /// status holds the print message on success, or a print error on failure.
        /// </summary>
        public TInfoEstatus_DTO AuditoriaCajero(string sKey, string IDate, string bOffice, string user, string lang = "ES", bool isConfirm = false, int id =0)
        {

           string sqlMR = "", sqlPaymentT = "", sqlWallet = "", sqlInstruments = "", sqlw = "", sqlId = "", sqlMovements = "";
            string subjectNameCompany = "";
            string ms = "";
            ConfigSpDAL _ConfigSpDAL = new ConfigSpDAL(sKey);
            TInfoEstatus_DTO estatus = new TInfoEstatus_DTO();
            Model.ConfigModel.Conf _Conf = new Conf();
            Template dataAuditoria = new Template();

            try
            {
                // This connection string is used by every script execution below.
                string cnsx = TFuncSP.GetCnx(sKey);

                // The template supplies the user names, entry date, payment instruments, income,
                // extracts and denominations that fill the scripts.
                dataAuditoria = Template(sKey, IDate, bOffice, user, false, false, lang, id).Data;
                TInfo_Anonymous_DTO dtoConfigSp = _ConfigSpDAL.GetConfigSP(TipoAccion.ConfSp.Get_ConfSp_Read_Conf_Mail, _Spcons.Format.FormatoJsonNew).Result;
                if (dtoConfigSp.IsOK)
                {
                    // If reading the mail settings fails, _Conf stays a default instance.
                    _Conf = THelperJson.TDeserializeObjectOrDefault<Conf>(dtoConfigSp.Data);
                }
                TurnDAL _TurnDAL = new TurnDAL(sKey);
                // Convert.ToDateTime throws on an unparsable IDate, and the outer catch rethrows
                // it.
                var InfoCajero = _TurnDAL.GetDataTurn(user, Convert.ToDateTime(IDate), false);
                // A turn without a recorded start or end still gets a range; for example, an open
                // turn with dateEnd at MinValue ends now.
                if(InfoCajero.Data.dateInit == DateTime.MinValue)
                {
                    InfoCajero.Data.dateInit = DateTime.Now;
                }
                if(InfoCajero.Data.dateEnd == DateTime.MinValue)
                {
                    InfoCajero.Data.dateEnd = DateTime.Now;
                }

                //Insert de la cabezera
                sqlMR = CashBoxQuery.Insert_RPTV2_AuditoriaCajero;
                // The log id placeholder is cleared, and the certification placeholder is set to
                // the closing certificate word.
                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.IDBitacora, "");
                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.IDCertificacion, _Spcons.word.CertificadoPorCierre);
                // Doubling single quotes keeps an office name like O'Neil inside its SQL string
                // literal.
                sqlMR = sqlMR.Replace(_Spword.OFICINA, bOffice?.Replace("'", "''"));

               
                sqlMR = sqlMR.Replace(_Spword.FechaAuxiliar, DateTime.Now.ToString(_Spcons.Format.PatronFecha));

                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.Cajero, dataAuditoria.user);
                sqlMR = sqlMR.Replace(_Spword.CajeroINSERT, dataAuditoria.userS);
                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.FechaInicial, InfoCajero.Data.dateInit.ToString(_Spcons.Format.PatronFecha));
                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.FechaFinal, InfoCajero.Data.dateEnd.ToString(_Spcons.Format.PatronFecha));
                sqlMR = sqlMR.Replace(_Spcons.varExtrasRPTV2.FechaEntrada, dataAuditoria.cDate.ToString(_Spcons.Format.PatronFecha));
                    
                // IsOK is read right after the call because each later execution overwrites it.
                int a = Tran_Exec_SqlServer(cnsx, sqlMR, false);
                bool isOK = IsOK;

                //Obtengo tipos billetes
                var paymentT = dataAuditoria.GetPaymentInstrument
                    .TWhereIf(t => t.pytCode == "001000").ToList();

                // Sorting by cIndex sets the order of the wallet rows built below.
                dataAuditoria.GetPaymentInstrument = dataAuditoria.GetPaymentInstrument
                    .OrderBy(e => e.cIndex).ToList();

                var income = dataAuditoria.income;
                var extracts = dataAuditoria.extracts;

                paymentT = paymentT
                    .OrderBy(e => e.cIndex).ToList();

                income = income
                    .OrderBy(e => e.inrCode).ToList();

                extracts = extracts
                    .OrderBy(e => e.inrCode).ToList();

                //Insert detalle MR
                paymentT.ForEach((item) =>
                {
                    // The previous script is passed back in as the template, so each item's text
                    // builds on what the item before it produced.
                    sqlPaymentT = _Spconvert.GetQueryReplaceAuditoria(item, dataAuditoria, sqlPaymentT, InfoCajero.Data);
                    sqlPaymentT = _Spconvert.GetQueryInsertPaymentT(sqlPaymentT);
                    sqlPaymentT = sqlPaymentT.Replace(_Spword.CajeroINSERT, dataAuditoria.userS);
                });

                a = Tran_Exec_SqlServer(cnsx, sqlPaymentT, false);
                // With no matching payment items the script stays empty, and the success flag is
                // left unchanged.
                if (sqlPaymentT != "") isOK = isOK && IsOK;

                //Insert Wallet
                dataAuditoria.GetPaymentInstrument.TForEach((item) =>
                {
                    // The first instrument also produces the wallet header statement once, and
                    // every instrument then appends its own entry/exit row.
                    if (sqlWallet == "")
                    {
                        sqlWallet = _Spconvert.GetQueryReplaceAuditoria(item, dataAuditoria, _Spcons.Query.GlobalAuditoriaInsertWallet, InfoCajero.Data);
                    }
                    string query = _Spconvert.GetQueryReplaceAuditoria(item, dataAuditoria, _Spcons.InsertRptV2.AuditoriaCajero_AuxiliarSalidaEntrada_Insert, InfoCajero.Data);
                    sqlWallet += query;
                });

                a = Tran_Exec_SqlServer(cnsx, sqlWallet, false);
                if (sqlWallet != "") isOK = isOK && IsOK;

                //Instrumentos
                var listDtoT = dataAuditoria.GetPaymentInstrument
                .Select(t => t.tpiCodigo<15?1:t.tpiCodigo).ToList().
                Distinct().ToList().OrderBy(d => d);

                listDtoT.TForEach((item) =>
                {
                    // One instrument-type insert is appended per distinct code, keyed by the
                    // turn's inrCode.
                    sqlInstruments += _Spconvert.GetQueryReplaceAuditoria(item, InfoCajero.Data.inrCode.ToInt(), dataAuditoria, _Spcons.Query.GlobalAuditoriaInsertTypeInstrumentType);
                });

                a = Tran_Exec_SqlServer(cnsx, sqlInstruments, false);
                if (sqlInstruments != "") isOK = isOK && IsOK;

                //Insert Ingresos
                income.ForEach((item) =>
                {
                    // Income and extract rows accumulate in sqlMovements together with
                    // denominations, and all of them run in one execution later.
                    sqlMovements += _Spconvert.GetQueryReplaceAuditoria(item, InfoCajero.Data.inrCode.ToInt(), dataAuditoria, _Spcons.Query.GlobalAuditoriaInsertIncome);
                });

                //Insert Retiros
                extracts.ForEach((item) =>
                {
                    sqlMovements += _Spconvert.GetQueryReplaceAuditoria(item, InfoCajero.Data.inrCode.ToInt(), dataAuditoria, _Spcons.Query.GlobalAuditoriaInsertExtract);
                });

                // Si es confirmarión actualizo la info de los ingresos y retiros
                var isOk = true;
                if (sqlId != "")
                {
                    Tran_Exec_SqlServer(cnsx, sqlId, false);
                    isOk = IsOK;
                }
                
                //Insert Denominación
                var denominations = dataAuditoria.GetDenominationDetail
                    .OrderBy(c => c.cIndex)
                    .ThenByDescending(c => c.Amount).ToList();
                // Rows are ordered by index and then by amount descending, so within one index 500
                // comes before 100.
                denominations.TForEach((item) =>
                {
                    sqlMovements += _Spconvert.GetQueryReplaceAuditoria(item, dataAuditoria, _Spcons.Query.GlobalAuditoriaInsertDenominationDetail);
                });

                // All movement and denomination inserts run as a single batch; its result counts
                // only when the batch is non-empty.
                Tran_Exec_SqlServer(cnsx, sqlMovements, false);
                if (sqlMovements != "") isOK = isOK && IsOK;

                //Insert CC
                sqlw = CashBoxQuery.Insert_RPTV2_ResumenCierre;
                // These dates use the default ToString format, unlike the header, which uses
                // PatronFecha.
                sqlw = sqlw.Replace(_Spcons.varExtrasRPTV2.FechaIniClosse, InfoCajero.Data.dateInit.ToString());
                sqlw = sqlw.Replace(_Spcons.varExtrasRPTV2.FechaFinClosse, InfoCajero.Data.dateEnd.ToString());
                sqlw = sqlw.Replace(_Spword.OFICINA, bOffice?.Replace("'", "''"));
                // The user name gets the same quote doubling as the office.
                sqlw = sqlw.Replace(_Spcons.varMail.UserName, user?.Replace("'", "''"));
                _Conf = THelperJson.TDeserializeObjectOrDefault<Conf>(_ConfigSpDAL.GetConfigSP(TipoAccion.ConfSp.Get_ConfSp_Read_Conf_Mail, _Spcons.Format.FormatoJsonNew).Result.Data);
                sqlw = sqlw.Replace(_Spcons.varMail.emailForm, _Spcons.varMail.FormatMailForm);
                // The closing summary always runs, and its IsOK is always folded into the result.
                int bw = Tran_Exec_SqlServer(cnsx, sqlw, false);
                isOK = isOK && IsOK;


                 // A failure in any checked step skips printing and reports a print error instead.
                 if (isOK)
                 {
                            TFreeForm_BLL _FreeFormBLL = new TFreeForm_BLL(sKey);
                            try
                            {
                                // Makes sure the PDF folder under the web files path exists before
                                // printing.
                                TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "PDF\\", true);

                                // The file name is the user plus a stamp of year, month, day,
                                // minutes and seconds, with no hour field.
                                var sqlHrmlPrint = TFuncSP.spwebfilespath() +
                                                  _Spcons.Routes.CashClosed + "\\" + user+"_"
                                                  + DateTime.Now.ToString( ("yyyyMMddmmss")) + ".pdf";
                                // The office is wrapped between EspecificOfficeFields markers for
                                // the print call, on letter-size paper.
                                var tuple = _FreeFormBLL.PrintFreeForm(TipoAccion.Print.Print_FreeForm, sqlHrmlPrint, "", "", "", "", _Spcons.varPrint.letterPaperSize, 
                                    $"{_Spcons.varPrint.EspecificOfficeFields}{bOffice}{_Spcons.varPrint.EspecificOfficeFields}", "");

                                // Item1 of zero means the PDF was saved, and Item3 becomes the
                                // status message; any other value yields a 400 status with the
                                // save error.
                                if (tuple.Item1 == 0)
                                {
                                    estatus.Mensaje = tuple.Item3;
                                }
                                else
                                {
                                    estatus.InternalServerError(CodigosHTTP.Status400BadRequest, CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInSavePdf(lang), TTypeError.Custom);
                                }
                            }
                            catch (Exception)
                            {
                                // Exceptions while printing are turned into a status error rather
                                // than thrown, so the database work stands.
                                estatus.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInPrintPdf(lang), TTypeError.Custom);

                    }
                            finally
                            {
                                // Drops the print helper reference whether printing succeeded or
                                // not.
                                _FreeFormBLL = null;
                    }
                 }
                 else
                 {
                    estatus.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Prn_ErrorInPrintPdf(lang), TTypeError.Custom);
                 }
            }
            catch (Exception e)
            {
                // The bare throw rethrows and keeps the original stack trace.
                throw;
            }


            // Reaching here means no exception escaped; success or failure is carried in estatus.
            return estatus;
            }        
        
        }
}
