using System.Collections.Generic;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// The helpers the other TPublic pieces call: the backing fields of TPublic.Properties' properties,
    /// the country load (pPais under the names the pieces use) and the copy of a driver's outcome
    /// onto the result.
    /// </summary>
    public partial class TPublic
    {
        // Backing fields of the properties in TPublic.Properties; the others (_Config, _FACT,
        // _NumeroD, _TipoFac, _CodSucu) are the fields TPublic.cs holds.
        private string _NewKey;
        private string _Key;
        private string _Conex_SAINT;
        private string _JsonFact;
        private string _NumeroZ;
        private string _NumeroP;
        private string _NumeroF;
        private string _Pais;
        private bool _IsOffline;

        // The pieces load the country from Config under these names before they pick a driver.
        private void CargarPais() => pPais();
        private void TObtenerPais() => pPais();
        private void ReadConfig() => pPais();
        private void Get_Config() => pPais();
        private void SetConexion() => pPais();
        private void SetConnection() => pPais();

        /// <summary>A ticket-wide line of one character (the 40-column width of CompleteSpace_40).</summary>
        private string TPrintCharTitle(char cChar) => CompleteSpace_40(0, cChar);

        /// <summary>A driver's outcome as the pieces copy it.</summary>
        public class TTupla
        {
            public int Error { get; set; }
            public string Mensaje { get; set; }
            public HttpStatusCode StatusCode { get; set; }
            public string Traza { get; set; }
        }

        private TTupla TLeer_Tupla_Port(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza)
            => new TTupla { Error = nError, Mensaje = sMensaje, StatusCode = oStatus, Traza = sTraza };

        /// <summary>Keeps a driver's outcome on this instance.</summary>
        private void AsignarEstatus(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza)
        {
            base.InfoEstatus(nError, sMensaje, oStatus);
            base.Traza(sTraza, false);
        }

        private void prvTransformarErrorHttpStatus(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza)
            => AsignarEstatus(nError, sMensaje, oStatus, sTraza);

        private static void TGet_Error(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza, ref TInfoEstatus_DTO oInfo)
        {
            if (oInfo == null)
                oInfo = new TInfoEstatus_DTO();
            oInfo.InfoEstatus(nError, sMensaje, oStatus);
            oInfo.Traza(sTraza, false);
        }

        private static void prvTransformarErrorHttpStatus(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza, ref TInfoEstatus_DTO oInfo)
            => TGet_Error(nError, sMensaje, oStatus, sTraza, ref oInfo);

        private static void prvTransformarErrorHttpStatus<T>(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza, ref TClassGeneric_DTO<TInfoEstatus_DTO, T> oRet) where T : class, new()
        {
            var oInfo = oRet.Info;
            TGet_Error(nError, sMensaje, oStatus, sTraza, ref oInfo);
            oRet.Info = oInfo;
        }

        private static void ValidarResultado(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza, ref TInfoEstatus_DTO oInfo)
            => TGet_Error(nError, sMensaje, oStatus, sTraza, ref oInfo);

        /// <summary>Copies the driver's outcome and keeps the printed document's numbers.</summary>
        private void ValidarResultado(int nError, string sMensaje, HttpStatusCode oStatus, string sTraza, string sNumeroZ, string sNumeroP, string sNumeroF, ref TInfoEstatus_DTO oInfo)
        {
            NumeroZ = sNumeroZ;
            NumeroP = sNumeroP;
            NumeroF = sNumeroF;
            TGet_Error(nError, sMensaje, oStatus, sTraza, ref oInfo);
        }

        /// <summary>The Z report's number and its total (sales and taxes of every rate).</summary>
        private GenericInfoModel.GetGenericInfoValue prvTransformar_SH(TReportData oReport)
            => TGetCurrentFiscalNumbersXIVA10(oReport);

        /// <summary>Writes a driver's trace to the spooler log under a title.</summary>
        private void Traza(string sTitulo, string sTraza)
            => THelperLog.LogWrite("Spooler", string.Concat(sTitulo, ": ", sTraza), true, true);

        private void Log_Delete(string sTitulo, string sTraza) => Traza(sTitulo, sTraza);

        private void GrabarLog(string sMensaje, string sDocumento) => Traza(sDocumento, sMensaje);
        /// <summary>Marks the document as sent to the fiscal printer in the ERP (UpdateSaint).</summary>
        private bool TUpdateStatus_ImprFiscal(string sNumeroD, string sTipoFac, string sCodSucu)
        {
            UpdateSaint(sTipoFac, sCodSucu);
            return IsOK;
        }

        /// <summary>Annuls the last invoice (the annulment task).</summary>
        private TInfoEstatus_DTO Exec_Tarea_Sistema() => AnularUltFact();

        /// <summary>Prints a merchant's pending Z report.</summary>
        private TInfoEstatus_DTO TPrint_Z2(GarnoVio.Project.Model.TMerchant_Model oMerchant) => PrintReporteZ(0).Info;

        /// <summary>Prints a merchant's pending X report.</summary>
        private TInfoEstatus_DTO TPrint_X2(GarnoVio.Project.Model.TMerchant_Model oMerchant) => PrintReporteX();

        /// <summary>Prints Z report nNumZ again.</summary>
        private TInfoEstatus_DTO T_Print_Z(int nNumZ, bool bIsNuevo) => PrintReporteZ(nNumZ).Info;

        /// <summary>Records the Z report the printer has just closed.</summary>
        private void hacerImpresionZ(string sNumeroP, string sNumeroZ) => GrabarLog("Reporte Z " + sNumeroZ, sNumeroP);

        /// <summary>Sends a pending document (its print JSON) to the fiscal printer.</summary>
        private TInfoEstatus_DTO TPostInvoicesAsync(string sJson)
            => TPostInvoicesAsync(THelperJson.TDeserializeObjectOrDefault<PrintJson>(sJson));

        private TInfoEstatus_DTO TPostInvoicesAsync(PrintJson objP)
        {
            if (objP == null || objP.Fact == null)
                return new TInfoEstatus_DTO(TMsg.TError, TMsg.TVal_MsgRequest, HttpStatusCode.UnprocessableEntity);
            return Print(objP.Key, objP.Key, objP, 0, objP.Fact.IsOffLine);
        }

        /// <summary>Creates the print queue tables (BD/PRINTER.s3db) when they are missing.</summary>
        private void TOpenDB()
        {
            var oDB = new GarnoVio.Package.SQLite.TDBMSQLite();
            oDB.CreateTable<TFact_Temp>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
            if (oDB.Error == 0)
                oDB.CreateTable<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
            if (oDB.Error != 0)
                InternalServerError(oDB.Mensaje, TTypeError.SQLITE, "");
        }

        /// <summary>Empties the print queue: the document printing now and the waiting ones.</summary>
        private TInfoEstatus_DTO TLimpiarColaNcf_()
        {
            var oRet = new TInfoEstatus_DTO();
            oRet.OK();
            try
            {
                TOpenDB();
                if (!IsOK)
                    return new TInfoEstatus_DTO(Error, Mensaje, StatusCode);
                var oDB = new GarnoVio.Package.SQLite.TDBMSQLite();
                string sFile = TDBMSQLite_BDPath.TFile((byte)SQLite_BDPath.BD_Printer);
                oDB.DeleteAll<TFact_Temp>(sFile, false);
                if (oDB.Error == 0)
                    oDB.DeleteAll<TFact_En_Cola>(sFile, false);
                if (oDB.Error != 0)
                    oRet.InternalServerError(oDB.Mensaje, TTypeError.SQLITE, "");
            }
            catch (System.Exception ex)
            {
                oRet.InternalServerError(ex);
            }
            return oRet;
        }

        /// <summary>Where document numeroD of type saleType stands in the print queue.</summary>
        private TClassGeneric_DTO<TInfoEstatus_DTO, StatusPrintModel.GetStatus> FactQueue(string numeroD, string saleType)
        {
            var oRet = new TClassGeneric_DTO<TInfoEstatus_DTO, StatusPrintModel.GetStatus>();
            oRet.Info.OK();
            oRet.Data = new StatusPrintModel.GetStatus();
            try
            {
                var oDB = new GarnoVio.Package.SQLite.TDBMSQLite();
                oDB.CreateTable<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
                var aCola = oDB.GetList<TFact_En_Cola>(THelperSpooler._sBD, (byte)SQLite_BDPath.BD_Printer);
                if (oDB.Error != 0)
                {
                    oRet.Info.InternalServerError(oDB.Mensaje, TTypeError.SQLITE, "");
                    return oRet;
                }
                int nPos = aCola.FindIndex(x => string.Equals(x.NumeroD?.Trim(), numeroD?.Trim(), System.StringComparison.OrdinalIgnoreCase)
                    && string.Equals(x.TipoFac, saleType, System.StringComparison.OrdinalIgnoreCase));
                oRet.Data.totalRequest = aCola.Count;
                oRet.Data.currentPosition = nPos + 1;
                oRet.Data.message = nPos < 0 ? "El documento no esta en la cola" : $"Documento {nPos + 1} de {aCola.Count} en la cola";
            }
            catch (System.Exception ex)
            {
                oRet.Info.InternalServerError(ex);
            }
            return oRet;
        }
        /// <summary>Records a document kept in the offline table.</summary>
        private void fgrabar_Log(string sNumeroD, string sTipoFac, string sCodSucu)
            => GrabarLog($"Documento pendiente {sTipoFac} {sCodSucu}", sNumeroD);
        /// <summary>
        /// Reads the Z reports of the Venezuelan printer. With no model it only identifies the
        /// printer (model, serial, last Z); with one it returns the Z reports after LastZ up to the
        /// printer's last.
        /// </summary>
        public (int, string, string, string, int, List<TfhkaNet.IF.VE.ReportData>, List<GarnoVio.Project.Model.TReportZ_Model>) TExtractZ(string sModel, string sNAH, int LastZ, int timeout, bool IsReturnMockup)
        {
            var lReports = new List<TfhkaNet.IF.VE.ReportData>();
            var lReportsZ = new List<GarnoVio.Project.Model.TReportZ_Model>();
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                pPais();
                using (var oVE = new VE.TheFactory(Pais, Config))
                {
                    var oLast = oVE.GetInfoLastReportZ();
                    if (!oVE.IsOK)
                        return (oVE.Error, oVE.Mensaje, sModel, sNAH, LastZ, lReports, lReportsZ);
                    if (string.IsNullOrEmpty(sModel))
                    {
                        oVE.GetSerial();
                        return (oVE.Error, oVE.Mensaje, oLast.Modelo, oVE.Serial, oLast.DailyClosureCounter, lReports, lReportsZ);
                    }
                    lReports = oVE.GetZReports(LastZ + 1, oLast.DailyClosureCounter);
                    return (oVE.Error, oVE.Mensaje, sModel, sNAH, oLast.DailyClosureCounter, lReports, lReportsZ);
                }
            }
            catch (System.Exception ex)
            {
                return (TMsg.TException, ex.Message, sModel, sNAH, LastZ, lReports, lReportsZ);
            }
        }
        /// <summary>
        /// One detail line of the mini document that RegularPrinterFormat writes with
        /// SalesQuery.TranMiniFact: item, name, quantity and amount. Text is quoted with its quotes
        /// doubled and numbers are written only as parsed numbers.
        /// </summary>
        private string fcSqlDetalle(string sKey, GarnoVio.PerSimplitPos.Model.PostAdvacItem oSale, GarnoVio.PerPelvavexPos.Model.PostAdvacItemDet oDet)
        {
            string Num(string sValor)
            {
                decimal nValor;
                return decimal.TryParse((sValor ?? "").Replace(",", ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out nValor)
                    ? nValor.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";
            }
            return "INSERT INTO TaspMiniFactDet (NumeroD, TipoFac, CodSucu, CodItem, Descrip, Cantidad, Monto) VALUES ('"
                + fcSqlText(oSale.saleId) + "', '" + fcSqlText(oSale.salesType) + "', '" + fcSqlText(GarnoVio.SimplitPOS.TFuncSP.GetBoffice(sKey)) + "', '"
                + fcSqlText(oDet.itemId) + "', '" + fcSqlText(oDet.name) + "', " + Num(oDet.qty) + ", " + Num(oDet.amount) + ");\n";
        }
        /// <summary>
        /// This machine's motherboard name (WMI Win32_BaseBoard), which the sales path compares
        /// with the back office's to skip printing on the same machine. WMI needs Windows;
        /// elsewhere, or on any failure, the name is empty.
        /// </summary>
        public static string GetNameMotherBoard()
        {
            try
            {
                using (var oSearcher = new System.Management.ManagementObjectSearcher("SELECT Product FROM Win32_BaseBoard"))
                {
                    foreach (System.Management.ManagementObject oBoard in oSearcher.Get())
                        return oBoard["Product"]?.ToString() ?? "";
                }
            }
            catch (System.Exception)
            {
            }
            return "";
        }
    }

    /// <summary>A pair of values handed back as one result (document name and printed text).</summary>
    public class T2<A, B>
    {
        public T2(A item1, B item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public A Item1 { get; set; }
        public B Item2 { get; set; }
    }
}
