/*
 * Builds a per-user cash-box reconciliation report for one branch and date, then prints it to a
 * PDF. It loads the company details to work out the shift window and reads the Z-report values. It
 * then fills SQL templates by text replacement, loads the user's cash-box data and sums
 * denominations and payment instruments by id. Next it runs the delete and header scripts and
 * generates the sales reports by instrument and by item. Status moves through the inherited IsOK,
 * Error, Mensaje and StatusCode after each database call, and into defaultValues.Info, which the
 * caller receives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.BLL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Objeto Data Access Layer
    /// </summary>
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        public TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated> GetReportByUser(string sKey, string idUser, string iDate, string boffice, string lang = "ES", string comment = "")
        {
            // Sets the thread culture to es-PA, so later formatting follows that culture,
            // including decimal.ToString for @DECSUBTOT; the setting stays on the thread after the
            // method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-PA");

            // Resets the inherited status, so each later IsOK check reflects only the calls made
            // in this method.
            this.OK();
            var defaultValues = new TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated>();
            var listDenominationEnc = new List<CashBoxDenomEncrypt> { };
            var listCashDetail = new List<CashBoxDetEncryptV2> { };
            var listDenominationDetail = new List<GetDenominationDetailC> { };
            var listPaymInstrumentResume = new List<GetPaymentInstrumentC> { };
            string QrCode = "", txtheadform = "", txtfullform = "", CurrencySymbol = "", lblTicketRefund = "", txtExtraField = "";
            string StructCom = "";
            string stBegin = "";
            string stEnd = "";
            CountryModel.GetCompanyDetail objCompany;
            // The connection string comes from the key and is used for every SQL Server call
            // below.
            string cnx = TFuncSP.GetCnx(sKey);
            try
            {
                //************************************************
                //Consultando datos de la Compañía registrada en TP
                objCompany = this.GetCompanyDetail(sKey);

                // If the company lookup failed, the method returns early with a not-found message,
                // so GetTurno only runs with a loaded company.
                if (!this.IsOK)
                {
                    defaultValues.Info.InfoEstatus(this.Error, Message.NotFoundInfo(lang), this.StatusCode, TTypeError.Error, "");
                    return defaultValues;
                }
                else
                {
                    (stBegin, stEnd) = this.GetTurno(iDate, objCompany);
                }

                (int iZNro, decimal decSaleWithTax) = this.GetReportZvalues(sKey, iDate, boffice);

                //***********************
                //Carga de Cabecera en TP
                StructCom = Query.CashBoxQuery.GetReportCashBoxHead;
                // @SFDATEEND must be replaced before @SFDATE, because @SFDATE is a prefix of it;
                // in the other order a begin value "X" would turn "@SFDATEEND" into "XEND".
                StructCom = StructCom.Replace("@SFDATEEND", stEnd);
                StructCom = StructCom.Replace("@SFDATE", stBegin);
                // Single quotes are doubled so that the branch and comment can sit inside SQL
                // string literals; a null value removes the placeholder, since string.Replace with
                // a null replacement deletes each match.
                StructCom = StructCom.Replace("@SBOFFICE", boffice?.Replace("'", "''"));
                StructCom = StructCom.Replace("@IZNRO", iZNro.ToString());
                StructCom = StructCom.Replace("@DECSUBTOT", decSaleWithTax.ToString());
                StructCom = StructCom.Replace("@COMMENT", comment?.Replace("'", "''"));

                //*********************
                //Arqueo desde el Model
                var strcashbox = Query.CashBoxQuery.GetCashBoxCons_User;
                // The date is inserted as given, without quote doubling, unlike the branch and
                // user id.
                strcashbox = strcashbox.Replace("@SFDATE", iDate);
                strcashbox = strcashbox.Replace("@SBOFFICE", boffice?.Replace("'", "''"));
                strcashbox = strcashbox.Replace("@IDUSER", idUser?.Replace("'", "''"));

                // Each flag is an enum member converted to int and compared with zero, so it is
                // true only when that member's underlying value is nonzero.
                DataSet dSetresult = this.Get_DataSet_SqlServer(cnx, strcashbox, Convert.ToInt32(ECashBoxReg.cb) != 0, Convert.ToInt32(DBGenFilter.ApplyFilter) != 0);

                //****************************************************************

                //Llenado de Valores en Zero del request
                this.FillSpDenominationDetailUser(sKey, iDate, boffice, "", "");

                // Reads the table named tblAuxDoD from the data set returned above.
                listDenominationEnc = THelperJson.TDeserializeListObjectOrDefault<CashBoxDenomEncrypt>(dSetresult.Tables["tblAuxDoD"]);

                // Groups rows by ItemId in ascending order. Quantity is the sum of Amount,
                // Subtotal is the sum of Amount times Denomination, and the name comes from the
                // last row of the group. For example, two rows with Denomination 5 and amounts 2
                // and 4 give Quantity 6 and Subtotal 30.
                foreach (var item in listDenominationEnc.GroupBy(x => x.ItemId).OrderBy(x => x.Key))
                {
                    var name = "";
                    decimal amount = 0;
                    var subtotal = 0.0m;
                    foreach (var sameDenominationId in item)
                    {
                        name = sameDenominationId.Name;
                        amount += sameDenominationId.Amount;
                        subtotal += sameDenominationId.Amount * sameDenominationId.Denomination;
                    }
                    listDenominationDetail.Add(new GetDenominationDetailC
                    {
                        Cajero = "",
                        Quantity = amount,
                        Description = name,
                        Subtotal = subtotal
                    });
                }

                THelperLinq.TForEach(listDenominationDetail, x => THelperLinq.TWhere(listDenominationDetail, finder => finder.Description == x.Description));
                
                // Reads the per-user payment table, tblSpPayementUser, from the same data set.
                listCashDetail = THelperJson.TDeserializeListObjectOrDefault< CashBoxDetEncryptV2 >(dSetresult.Tables["tblSpPayementUser"]);

                // Groups rows by paymcod in ascending order and sums MONEDA into Currency,
                // monrtopmt into Quantity and monrtoorg into Subtotal; paymcod itself is not kept.
                // For example, monrtopmt values of 10 and 15 give Quantity 25.
                foreach (var rawPaymentList in listCashDetail.GroupBy(x => x.paymcod).OrderBy(x => x.Key))
                {
                    var sumCurrency = 0.0m;
                    var sumPaymentAmount = 0.0m;
                    var sumPaymentAmountOriginal = 0.0m;
                    foreach(var paymentDetail in rawPaymentList)
                    {
                        sumCurrency += paymentDetail.MONEDA;
                        sumPaymentAmount += paymentDetail.monrtopmt;
                        sumPaymentAmountOriginal += paymentDetail.monrtoorg;
                    }
                    listPaymInstrumentResume.Add(new GetPaymentInstrumentC
                    {
                        Cajero = "",
                        Currency = sumCurrency,
                        Description = "",
                        Quantity = sumPaymentAmount,
                        Subtotal = sumPaymentAmountOriginal
                    });
                }

                // Fills the same three placeholders as the cash-box query, on the user payment
                // template.
                var strListUserOrNot = Query.CashBoxQuery.Get_RptSpC_RptSpPayInstUser_User;
                strListUserOrNot = strListUserOrNot.Replace("@SFDATE", iDate);
                strListUserOrNot = strListUserOrNot.Replace("@SBOFFICE", boffice?.Replace("'", "''"));
                strListUserOrNot = strListUserOrNot.Replace("@IDUSER", idUser?.Replace("'", "''"));

                var listRsSpPayInstUser = this.Get_List_SqlServer< CashBoxDetEncryptUser >(cnx, strListUserOrNot, Convert.ToInt32(ECashBoxReg.cb) != 0, Convert.ToInt32(DBGenFilter.ApplyFilter) != 0);

                // A failure here records the error in Info but does not stop the method; the next
                // query and the delete script still run.
                if (!this.IsOK)
                {
                    defaultValues.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.Error, "");
                }
                else
                {
                    THelperLinq.TForEach(listRsSpPayInstUser, x => THelperLinq.TWhere(listRsSpPayInstUser, finder => finder != null));
                }

                var listRsSpCashDenomUser = this.Get_List_SqlServer< CashBoxDetEncryptUser >(cnx, strListUserOrNot, Convert.ToInt32(ECashBoxReg.cb) != 0, Convert.ToInt32(DBGenFilter.ApplyFilter) != 0);

                // As above, a failed query only sets the error in Info and execution goes on.
                if (!this.IsOK)
                {
                    defaultValues.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, TTypeError.Error, "");
                }
                else
                {
                    
                    THelperLinq.TForEach(listRsSpCashDenomUser, x => THelperLinq.TWhere(listRsSpCashDenomUser, finder => finder != null));
                }

                var sDelData = "";
                var StructDelTable = Query.CashBoxQuery.GetReportDeleteTable;
                var StructComHead = Query.CashBoxQuery.GetReportHead;
                // Concatenates the table delete, the report head and the filled header into one
                // batch, which a single transactional call runs.
                sDelData = StructDelTable + StructComHead + StructCom + txtheadform + QrCode + lblTicketRefund + txtfullform + CurrencySymbol;

                //Eliminando data en infoformato
                var iRet = this.Tran_Exec_SqlServer(cnx, sDelData, Convert.ToInt32(TypeReg.Fiscal) != 0);

                // If the delete batch fails, the method records a server error and skips table
                // creation and report generation.
                if (!this.IsOK)
                {
                    defaultValues.InternalServerError((int)EStatusCode.InternalServerError, Message.ErrorInRequest(lang), TTypeError.Error, "");
                }
                else
                {
                    // The creation step runs the report head again, followed by any extra field
                    // text.
                    var strStructCom = string.Concat(StructComHead, txtExtraField);

                    //Creacion en tabla InfoFormato
                    this.Tran_Exec_SqlServer(cnx, strStructCom, Convert.ToInt32(TypeReg.Fiscal) != 0);

                    if (!this.IsOK)
                    {
                        defaultValues.Info.InternalServerError((int)EStatusCode.InternalServerError, Message.ErrorInCreate(lang), TTypeError.Error, "");
                    }
                    else
                    {
                        // Generates sales by instrument, and then sales by item only if the first
                        // succeeded; each call replaces Info, so the success message is set only
                        // when both succeed.
                        defaultValues.Info = this.GenerateReport_SaleForInsta(sKey, boffice, iDate, "");
                        if (defaultValues.Info.IsOK)
                        {
                            defaultValues.Info = this.GenerateReport_SaleForItem(sKey, boffice, iDate, "");
                        }

                        if (defaultValues.Info.IsOK)
                        {
                            defaultValues.Info.OK(Message.Succes(lang));
                        }
                        else
                        {
                            defaultValues.Info.InternalServerError((int)EStatusCode.InternalServerError, Message.ErrorInCreate(lang), TTypeError.Error, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is stored in Info as a server error; the finally block still runs
                // afterwards.
                defaultValues.Info.InternalServerError(ex, (int)EStatusCode.InternalServerError, "");
            }
            finally
            {
                // Printing runs on both the normal path and the caught-exception path, but only
                // while defaultValues.Error is zero.
                if (defaultValues.Error == 0)
                {
                    var objReport = new Project.BLL.TFreeForm_BLL(sKey);
                    try
                    {
                        // Makes sure the base Formas folder exists before the branch subfolder is
                        // created under it.
                        string filePath = TFuncSP.spwebfilespath() + "Formas/";
                        TFuncSP.CheckAndCreateIfNotExistPatth(filePath, Convert.ToInt32(DirectoryType.Only) != 0);

                        // The folder is named by branch and by the current time as HHmmss, so runs
                        // for the same branch in the same second, even on different days, share
                        // one folder.
                        var FilePath = TFuncSP.spwebfilespath() + "Formas/" + boffice + "/" + DateTime.Now.ToString("HHmmss") + "/";
                        TFuncSP.CheckAndCreateIfNotExistPatth(FilePath, Convert.ToInt32(DirectoryType.Only) != 0);

                        // A zero iret means the form printed, and its result becomes the message
                        // returned to the caller; any other code sets a save-PDF error.
                        var (iret, sErrorMss, result) = objReport.PrintFreeForm("CRC", FilePath, "Z", "Z", "", "", "Reporte_Arqueo", "MINIMON" + boffice + "MINIMON", "");

                        if (iret == 0)
                        {
                            defaultValues.Info.Mensaje = result;
                        }
                        else
                        {
                            defaultValues.Info.InternalServerError((int)EStatusCode.InternalServerError, Message.Prn_ErrorInSavePdf(lang), TTypeError.Error, "");
                        }
                    }
                    catch (Exception)
                    {
                        // An exception during printing is caught here, so it replaces the message
                        // with a print error instead of escaping the method.
                        defaultValues.Info.InternalServerError(Message.Prn_ErrorInPrintPdf(lang), TTypeError.Error, "");
                    }

                }

            }
            // Every path except the early company-lookup return ends here, with status and message
            // in defaultValues.Info.
            return defaultValues;
        }
    }
}
