using System;
using System.Collections.Generic;
using System.Globalization;
using GarnoVio.Package;
using GarnoVio.Spooler.DTO;
using TfhkaNet.IF;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// The device steps every TheFactory driver shares (VE, DO and PA differ only in their SDK
    /// handle): open the port, read the state, serial and counters, send a command, print the
    /// document and close.
    /// </summary>
    public abstract partial class TBase_TheFactory
    {
        /// <summary>The country's SDK handle (THelperTF.ImpTF of VE, DO or PA).</summary>
        protected abstract TfhkaBase Imp { get; }

        /// <summary>Creates the country's SDK handle.</summary>
        protected abstract void NewImp();

        public override bool TFSendCM(string sComando, string sTraza = "")
        {
            Traza($"Enviar: {sComando} {sTraza}", 1 == 2);
            bool bRet = Imp != null && Imp.Send(sComando);
            if (!bRet)
                Traza($"Comando rechazado: {sComando}", 1 == 2);
            return bRet;
        }

        public override void Open(short nOpc = 0)
        {
            OK();
            try
            {
                if (string.IsNullOrEmpty(ModeloImp))
                    ModeloImp = Config.sModel ?? "";
                if (Imp == null)
                    NewImp();
                if (!Imp.IsOpen && !Imp.OpenFpCtrl(Config.Puerto))
                    InternalServerError($"No se pudo abrir el puerto {Config.Puerto} de la Impresora Fiscal", TTypeError.IF, "");
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
            }
        }

        public override void Close()
        {
            Close(() => Imp?.CloseFpCtrl());
        }

        /// <summary>
        /// The printer is ready when the SDK reports it (IsReady); otherwise there is no
        /// communication and the document is not sent.
        /// </summary>
        public override void GetEstado()
        {
            OK();
            Estado = new string[Constant.PRINT + 1];
            if (Imp != null && Imp.IsReady())
                Estado[Constant.PRINT] = Constant.sOK;
            else
            {
                Estado[Constant.PRINT] = Constant.sERROR;
                InternalServerError("No hay comunicacion con la Impresora Fiscal", TTypeError.IF, "");
            }
        }

        public override void GetSerial()
        {
            GetSerial(() => Imp.GetCounters().Serial);
        }

        public override void GetNumeroZ()
        {
            GetNumeroZ(() => Imp.GetCounters().LastZReport.ToString());
        }

        public override void GetNumeroF(string sTipoFact)
        {
            OK();
            try
            {
                var oS1 = Imp.GetCounters();
                NumeroF = (sTipoFact == "B" ? oS1.LastCreditNote : oS1.LastInvoice).ToString();
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
            }
        }

        public override void GetAcumIF()
        {
            GetPagDoc();
            if (IsOK)
                _dAcumMonto = _dAmountPayable;
        }

        public override void GetPagDoc()
        {
            GetPagDoc(() => Imp.GetCounters().AmountDue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sends Fact as one fiscal document: the client's id and name (a return also names the
        /// invoice it returns), one line per item (tax rate, price, quantity, description cut to the
        /// model's item width), then the close; then the document number is read back. The maker's
        /// command texts are not in this code, so each command is a placeholder in the
        /// notation of TBase_TheFactory.cs ("&lt;cmd-...&gt;") followed by its data.
        /// </summary>
        public override void PrintDoc()
        {
            OK();
            try
            {
                bool bDevol = Fact.TipoFac == "B";
                if (!string.IsNullOrEmpty(Fact.ID3))
                    TFSendCM("<cmd-rif>" + Fact.ID3);
                if (!string.IsNullOrEmpty(Fact.Descrip))
                    TFSendCM("<cmd-cliente>" + Fact.Descrip);
                if (bDevol && !string.IsNullOrEmpty(Fact.NumeroR))
                    TFSendCM("<cmd-factura-afectada>" + Fact.NumeroR);
                foreach (var oItem in Fact.ITEMFAC)
                {
                    string sDesc = oItem.Descrip1 ?? "";
                    if (MaxIF != null && MaxIF.Item > 0 && sDesc.Length > MaxIF.Item)
                        sDesc = sDesc.Substring(0, MaxIF.Item);
                    string sLinea = (bDevol ? "<cmd-item-devolucion>" : "<cmd-item>") + string.Join("/",
                        oItem.EsExento == 1 ? 0 : oItem.TipoIVA,
                        oItem.Precio.ToString(CultureInfo.InvariantCulture),
                        oItem.Cantidad.ToString(CultureInfo.InvariantCulture),
                        sDesc);
                    if (!TFSendCM(sLinea))
                    {
                        InternalServerError($"La Impresora Fiscal rechazo el item {oItem.CodItem}", TTypeError.IF, "");
                        return;
                    }
                }
                if (!TFSendCM("<cmd-cerrar-doc>"))
                {
                    InternalServerError("La Impresora Fiscal no cerro el documento", TTypeError.IF, "");
                    return;
                }
                GetNumeroF(Fact.TipoFac);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
            }
        }

        public void PrintReporteX()
        {
            PrintReporteX(() => TFSendCM("<cmd-reporte-x>"));
        }

        /// <summary>Prints the Z report; a number reprints that Z report.</summary>
        public void PrintReporteZ(int nNumZ = 0)
        {
            PrintReporteZ(() => TFSendCM(nNumZ == 0 ? "<cmd-reporte-z>" : "<cmd-reimprimir-z>" + nNumZ));
        }

        /// <summary>The model and the number of the last Z report.</summary>
        public TS1PrinterData GetInfoLastReportZ()
        {
            var oRet = new TS1PrinterData();
            Validador(1);
            if (IsOK)
            {
                oRet.Modelo = ModeloImp;
                oRet.DailyClosureCounter = Imp.GetCounters().LastZReport;
            }
            oRet.Info.InfoEstatus(Error, Mensaje, StatusCode);
            return oRet;
        }

        /// <summary>The totals of Z report nNumZ as the printer keeps them.</summary>
        public TReportData Get_Solicit_ReportZ(int nNumZ)
        {
            var oRet = new TReportData();
            Validador(1);
            if (!IsOK)
                return oRet;
            var oZ = Imp.ReadZReport(nNumZ);
            oRet.NumberOfLastZReport = oZ.NumberOfLastZReport;
            oRet.ZReportDate = oZ.ZReportDate;
            oRet.NumberOfLastInvoice = oZ.NumberOfLastInvoice;
            oRet.LastInvoiceDate = oZ.LastInvoiceDate;
            oRet.NumberOfLastCreditNote = oZ.NumberOfLastCreditNote;
            oRet.NumberOfLastDebitNote = oZ.NumberOfLastDebitNote;
            oRet.NumberOfLastNonFiscal = oZ.NumberOfLastNonFiscal;
            oRet.FreeSalesTax = oZ.FreeSalesTax;
            oRet.GeneralRate1Sale = oZ.GeneralRate1Sale;
            oRet.GeneralRate1Tax = oZ.GeneralRate1Tax;
            oRet.ReducedRate2Sale = oZ.ReducedRate2Sale;
            oRet.ReducedRate2Tax = oZ.ReducedRate2Tax;
            oRet.AdditionalRate3Sale = oZ.AdditionalRate3Sale;
            oRet.AdditionalRate3Tax = oZ.AdditionalRate3Tax;
            oRet.FreeTaxDevolution = oZ.FreeTaxDevolution;
            oRet.GeneralRateDevolution = oZ.GeneralRateDevolution;
            oRet.GeneralRateTaxDevolution = oZ.GeneralRateTaxDevolution;
            oRet.ReducedRateDevolution = oZ.ReducedRateDevolution;
            oRet.ReducedRateTaxDevolution = oZ.ReducedRateTaxDevolution;
            oRet.AdditionalRateDevolution = oZ.AdditionalRateDevolution;
            oRet.AdditionalRateTaxDevolution = oZ.AdditionalRateTaxDevolution;
            oRet.FreeTaxDebit = oZ.FreeTaxDebit;
            oRet.GeneralRateDebit = oZ.GeneralRateDebit;
            oRet.GeneralRateTaxDebit = oZ.GeneralRateTaxDebit;
            oRet.ReducedRateDebit = oZ.ReducedRateDebit;
            oRet.ReducedRateTaxDebit = oZ.ReducedRateTaxDebit;
            oRet.AdditionalRateDebit = oZ.AdditionalRateDebit;
            oRet.AdditionalRateTaxDebit = oZ.AdditionalRateTaxDebit;
            return oRet;
        }

        /// <summary>The printer's Z reports from nDesde to nHasta, as the SDK reads them.</summary>
        public List<TfhkaNet.IF.VE.ReportData> GetZReports(int nDesde, int nHasta)
        {
            var oRet = new List<TfhkaNet.IF.VE.ReportData>();
            Validador(1);
            if (IsOK)
                for (int n = nDesde; n <= nHasta; n++)
                    oRet.Add(Imp.ReadZReport(n));
            return oRet;
        }

        /// <summary>Sends a command to the port and keeps the printer's answer in sFile.</summary>
        public void U4FC(string sCmd, string sFile)
        {
            Validador(1);
            if (IsOK && !Imp.SendAndKeepAnswer(sCmd, sFile))
                InternalServerError($"La Impresora Fiscal no respondio al comando {sCmd}", TTypeError.IF, "");
        }
    }
}
