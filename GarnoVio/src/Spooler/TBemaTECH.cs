using System;
using System.Globalization;
using System.IO.Ports;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// Bematech fiscal printer (Config.Fabricante 2), which TPublic picks for documents, non-fiscal
    /// tickets, X and Z reports and the annulment of the last invoice. The code holds no other
    /// driver and names no Bematech library, so this one writes its commands to the printer's
    /// serial port (System.IO.Ports), one text line each. The maker's command texts are not in the
    /// code either: each command is a placeholder in the notation of TBase_TheFactory.cs
    /// ("&lt;cmd-...&gt;") followed by its data; non-fiscal lines go through TBase_IF.FactNoFiscal.
    /// </summary>
    public class TBemaTECH : TBase_IF
    {
        private SerialPort _oPort;

        public TBemaTECH(string sPais) : base(sPais) { PaisInterno = sPais; }
        public TBemaTECH(string sPais, TConf oConfig) : base(sPais, oConfig) { PaisInterno = sPais; }
        public TBemaTECH(string sPais, TConf oConfig, SAFACT oFact) : base(sPais, oConfig, oFact) { PaisInterno = sPais; }

        /// <summary>Writes one command line to the port; false when the port is closed or the write fails.</summary>
        public override bool TFSendCM(string sComando, string sTraza = "")
        {
            if (_oPort == null || !_oPort.IsOpen)
                return false;
            try
            {
                _oPort.WriteLine(sComando ?? "");
                Traza($"Enviar: {sComando} {sTraza}", 1 == 2);
                return true;
            }
            catch (Exception ex)
            {
                Traza($"Comando rechazado: {sComando}: {ex.Message}", 1 == 2);
                return false;
            }
        }

        public override void Open(short nOpc = 0)
        {
            OK();
            try
            {
                if (_oPort == null || !_oPort.IsOpen)
                {
                    _oPort = new SerialPort(Config.Puerto) { WriteTimeout = 3000 };
                    _oPort.Open();
                }
            }
            catch (Exception ex)
            {
                _oPort = null;
                InternalServerError($"No se pudo abrir el puerto {Config.Puerto} de la Impresora Fiscal: {ex.Message}", TTypeError.IF, "");
            }
        }

        public override void Close()
        {
            Close(ClosePort);
        }

        /// <summary>Frees the port after each job without touching the job's status.</summary>
        private void ClosePort()
        {
            _oPort?.Close();
            _oPort = null;
        }

        public override TInfoEstatus_DTO Print()
        {
            try
            {
                return base.Print();
            }
            finally
            {
                ClosePort();
            }
        }

        public override void GetEstado()
        {
            OK();
            Estado = new string[Constant.PRINT + 1];
            Estado[Constant.PRINT] = _oPort != null && _oPort.IsOpen ? Constant.sOK : Constant.sERROR;
            if (Estado[Constant.PRINT] != Constant.sOK)
                InternalServerError("No hay comunicacion con la Impresora Fiscal", TTypeError.IF, "");
        }

        // The printer's serial, counters and amount due are not read back by this driver.
        public override void GetSerial() => GetSerial(() => Serial);
        public override void GetNumeroZ() => GetNumeroZ(() => NumeroZ);
        public override void GetNumeroF(string sTipoFact) => OK();
        public override void GetAcumIF() => OK();
        public override void GetPagDoc() => OK();

        /// <summary>
        /// Sends Fact as one fiscal document: the client's id, one line per item (code, tax rate,
        /// price, quantity, description), then the close.
        /// </summary>
        public override void PrintDoc()
        {
            OK();
            if (!TFSendCM("<cmd-abrir-doc>" + Fact.ID3))
            {
                InternalServerError("La Impresora Fiscal no abrio el documento", TTypeError.IF, "");
                return;
            }
            foreach (var oItem in Fact.ITEMFAC)
            {
                string sLinea = "<cmd-item>" + string.Join("/", oItem.CodItem,
                    oItem.EsExento == 1 ? 0 : oItem.TipoIVA,
                    oItem.Precio.ToString(CultureInfo.InvariantCulture),
                    oItem.Cantidad.ToString(CultureInfo.InvariantCulture),
                    oItem.Descrip1);
                if (!TFSendCM(sLinea))
                {
                    InternalServerError($"La Impresora Fiscal rechazo el item {oItem.CodItem}", TTypeError.IF, "");
                    return;
                }
            }
            if (!TFSendCM("<cmd-cerrar-doc>"))
                InternalServerError("La Impresora Fiscal no cerro el documento", TTypeError.IF, "");
        }

        /// <summary>Prints the ticket's lines as one non-fiscal document; 0 when it went out.</summary>
        public int PrintNoFiscal(string sTicket)
        {
            try
            {
                FactNoFiscal((sTicket ?? "").Replace("\r", "").Split('\n'));
            }
            finally
            {
                ClosePort();
            }
            return IsOK ? 0 : Error;
        }

        public void PrintReporteX()
        {
            PrintReporteX(() => TFSendCM("<cmd-reporte-x>"));
            ClosePort();
        }

        /// <summary>Prints the Z report; a number reprints that Z report.</summary>
        public void PrintReporteZ(int nNumZ = 0)
        {
            PrintReporteZ(() => TFSendCM(nNumZ == 0 ? "<cmd-reporte-z>" : "<cmd-reimprimir-z>" + nNumZ));
            ClosePort();
        }

        /// <summary>Annuls the last invoice.</summary>
        public void AnularUltFact()
        {
            OK();
            Validador(1);
            if (IsOK && !TFSendCM("<cmd-anular>"))
                InternalServerError("La Impresora Fiscal no anulo la ultima factura", TTypeError.IF, "");
            ClosePort();
        }
    }
}
