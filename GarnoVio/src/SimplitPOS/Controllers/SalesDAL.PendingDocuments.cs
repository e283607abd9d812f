using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Project;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using static GarnoVio.SimplitPOS.Model.PrinterRetryModel;
using static GarnoVio.SimplitPOS.Model.SalesModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    // The steps the spooler print flow of SalesDAL.Printing (Update_Pend_Safact, Reprint) runs.
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Sets the send state of the sale's document (its invoice code as NRO_FISCAL) in the
        /// operations database's send list TBL_InvoicesToSend: bSend false leaves it pending, so it is
        /// sent again. Values go as parameters; a failure comes back in the status.
        /// </summary>
        private TInfo_Anonymous_DTO Update(string sCnx, TDatosConex_DTO oCn, Sales oDto, bool bSend)
        {
            var oInfo = new TInfo_Anonymous_DTO();
            try
            {
                this.Traza("Update TBL_InvoicesToSend " + oDto.invoiceCode, oCn.DOLOG_APLICA);
                using (var cn = new System.Data.SqlClient.SqlConnection(sCnx))
                using (var cmd = new System.Data.SqlClient.SqlCommand("UPDATE TBL_InvoicesToSend SET DOCUMENTO_SEND = @Send WHERE NRO_FISCAL = @NroFiscal", cn))
                {
                    cmd.Parameters.AddWithValue("@Send", bSend ? 1 : 0);
                    cmd.Parameters.AddWithValue("@NroFiscal", oDto.invoiceCode ?? "");
                    cn.Open();
                    cmd.ExecuteNonQuery();
                }
                oInfo.OK();
            }
            catch (Exception ex)
            {
                oInfo.InternalServerError(ex);
            }
            return oInfo;
        }

        /// <summary>
        /// Prints the published document oDSPending names (Id, TipoFac, NroDoc) on the fiscal
        /// printer: its SAINT document (SalesQuery.GetBill, number and type as parameters) on the key's
        /// database, with sClavee as its note (_Print). When the print fails, the sale's code sClave
        /// goes to the retry queue with the caller's printer address HostName.
        /// </summary>
        private TInfoEstatus_DTO PrintPendingDocument(DataSet oDSPending, Sales oDto, string sKey, string sClave, decimal totalAPagar, TDatosConex_DTO oCn, string sClavee = "", string HostName = "")
        {
            TInfoEstatus_DTO oInfo;
            try
            {
                DataRow oRow = oDSPending.Tables[0].Rows[0];
                string sTipoFac = oRow["TipoFac"].ToString();
                string sNroDoc = oRow["NroDoc"].ToString();
                this.Traza($"Imprimiendo {sTipoFac} {sNroDoc} ({sClave}, {totalAPagar})", oCn.DOLOG_APLICA);
                string sCnx = TFuncSP.GetCnx(sKey);
                DataSet ds = Get_DataSet_SqlServer(sCnx, SalesQuery.GetBill.Replace("'@IdDoc'", "{0}").Replace("'@DocType'", "{1}"), sNroDoc, sTipoFac);
                if (!IsOK)
                    return new TInfoEstatus_DTO(Error, Mensaje, StatusCode);
                SAFACT oDoc = THelperConvert.TDataTableToListOrDefault<SAFACT>(ds.Tables[0])[0];
                oDoc.ITEMFAC = THelperConvert.TDataTableToListOrDefault<SAITEMFAC>(ds.Tables[1]);
                oDoc.IPAVTA = THelperConvert.TDataTableToListOrDefault<SAIPAVTA>(ds.Tables[2]);
                oDoc.SERIALES = THelperConvert.TDataTableToListOrDefault<SASEPRFAC>(ds.Tables[3]);
                var oFact = new FactModel { safact = oDoc, conex = sCnx.TBase64EncodeOrDefault(), numeroD = oDoc.NumeroD };
                oInfo = _Print(sKey, THelper_Encrypt_Compress.TEncrypt(sKey), oFact, sClavee, oDto);
                if (!oInfo.IsOK)
                {
                    CommonModelDao.ExecuteCmd(CommonModelDao.insertQueueQuery, true, ExtBDSqlite.SqliteMySistema, new InsertQueueParams
                    {
                        SKey = sKey,
                        InfoTaxpayer = "",
                        NroFiscal = sClave,
                        OnlyCmd = false,
                        isReprint = 0,
                        UrlPrinter = HostName
                    });
                }
            }
            catch (Exception ex)
            {
                oInfo = THelperInfoEstatus.TException(ex, "Error al imprimir el documento publicado");
            }
            return oInfo;
        }

        /// <summary>
        /// The sale stored on this station under the code sCodItem (its document number, or its key),
        /// from the local sales database or else its history; null when neither holds it.
        /// </summary>
        private Sales Get_One_Sales(string sKey, string sCodItem)
        {
            foreach (string sBd in new[] { THelperApp._DBGarnoVioSale, THelperApp._DBGarnoVioHistorySale })
            {
                var oDB = new TDBMSQLite();
                List<TSale_Model> lSales = oDB.GetList<TSale_Model>(sBd, x => x.NumberDApp == sCodItem || x.Key == sCodItem, true,
                    ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);
                TSale_Model oSale = oDB.Error == 0 ? lSales?.FirstOrDefault() : null;
                if (oSale != null && !string.IsNullOrEmpty(oSale.JsonSale))
                    return THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(oSale.JsonSale));
            }
            return null;
        }

        /// <summary>
        /// Prints the document oInfo names on the free-form printer sPrinter with the key's
        /// connection data (ImpFormaLibre); cod 1 when it printed, else 0 with the printer's message.
        /// </summary>
        private Task<Print_AsyncResult> thPrintForFormaLibre(string sKey, string sPrinter, FreePrinter oInfo)
        {
            return Task.Run(() =>
            {
                var oResult = new Print_AsyncResult();
                try
                {
                    TDatosConex_DTO oCn = TFuncSP.StringCnxToObject(sKey);
                    using (var oImp = new ImpFormaLibre())
                    {
                        TInfoEstatus_DTO oPrint = oImp.Print(oCn.Server, oCn.DB, oCn.User, oCn.Pass, oInfo.sIsGenRep, oInfo.sFormatName, sPrinter,
                            oInfo.sCopy, oInfo.sfldnames, oInfo.sCondition, oInfo.sTipoFact, oInfo.sNumeroD);
                        oResult.cod = oPrint.IsOK ? 1 : 0;
                        oResult.Mensaje = oPrint.Mensaje;
                    }
                }
                catch (Exception ex)
                {
                    oResult.cod = 0;
                    oResult.Mensaje = ex.Message;
                }
                return oResult;
            });
        }

        /// <summary>
        /// The spooler that prints on oSpooler.printName: the station's spooler configuration
        /// (TblConfigSpooler) must be there and the printer named; null when the printer is not
        /// assigned. The answer's message is the printer's name.
        /// </summary>
        private Task<InfoSpooler> GetImpFiscalSpooler(InfoSpooler oSpooler, string sKey)
        {
            return Task.Run(() =>
            {
                if (oSpooler == null || string.IsNullOrWhiteSpace(oSpooler.printName))
                    return null;
                var oDB = new TDBMSQLite();
                List<TblConfigSpooler> lConfig = oDB.GetList<TblConfigSpooler>(TFuncSP._sBD, true, ExtBDSqlite.SqliteMySistema);
                if (oDB.Error != 0 || lConfig == null || lConfig.Count == 0)
                    return null;
                oSpooler.Mensaje = oSpooler.printName;
                return oSpooler;
            });
        }

        /// <summary>
        /// Sends the sale to the active fiscal printer sPrinter: the spooler document of the sale
        /// (SimplitToSpooler) printed directly (_PrintDirectSpooler). The status is the print's, and
        /// the one row tells the document and its error.
        /// </summary>
        private TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors> InsertSpoolerActive(string sPrinter, string sKey, Sales oDto)
        {
            var oRet = new TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>();
            TInfoEstatus_DTO oPrint;
            var oFact = SimplitToSpooler(oDto, sKey);
            oPrint = oFact.Info.IsOK ? _PrintDirectSpooler(sKey, oFact.Data) : oFact.Info;
            oRet.Data.Add(new ResponsePrintErrors
            {
                idDoc = string.IsNullOrEmpty(oDto.numberD) ? oDto.invoiceCode : oDto.numberD,
                docType = oDto.salesType,
                error = oPrint.IsOK ? 0 : (oPrint.Error != 0 ? oPrint.Error : 1),
                message = oPrint.Mensaje,
                cause = sPrinter
            });
            if (oPrint.IsOK)
                oRet.OK();
            else
                oRet.InternalServerError(oPrint.Mensaje, TTypeError.InternalServerError, "");
            return oRet;
        }

        /// <summary>
        /// Free-format reprint of a queued sale under the code clave, on the sale's format and
        /// printer (RegularPrinterFormat). The taxpayer data kept with the queue entry fill the sale's
        /// empty client phone, address and e-mail; safact and conex are the document the caller checked.
        /// </summary>
        private TInfoEstatus_DTO ReqFreeFormat(string sKey, Sales oDto, string clave, SAFACT safact, TConf conex, string button, InfoTaxpayer infoTaxpayer)
        {
            var oInfo = new TInfoEstatus_DTO();
            oInfo.OK();
            this.Traza($"{button}: forma libre {clave}", false);
            if (infoTaxpayer != null)
            {
                if (string.IsNullOrEmpty(oDto.clientPhone)) oDto.clientPhone = infoTaxpayer.Phone;
                if (string.IsNullOrEmpty(oDto.clientAddress1)) oDto.clientAddress1 = infoTaxpayer.Address;
                if (string.IsNullOrEmpty(oDto.clientEmail)) oDto.clientEmail = infoTaxpayer.Email;
            }
            var oPrint = RegularPrinterFormat(sKey, oDto, clave, oDto.formatName, oDto.printerName);
            if (!oPrint.IsOK)
                oInfo.InternalServerError(oPrint.GetDataJson, TTypeError.Exclamacion, "");
            return oInfo;
        }
    }
}
