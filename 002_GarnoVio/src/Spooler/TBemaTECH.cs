using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// Bematech fiscal printer (Config.Fabricante 2), which TPublic picks for documents, non-fiscal
    /// tickets, X and Z reports and the annulment of the last invoice. The first commit holds no
    /// driver and names no Bematech library, so this one talks to the printer on its serial port:
    /// each command goes out as one frame (STX, length, ESC, command number, fields, checksum)
    /// and the printer's ACK answers it.
    /// </summary>
    public class TBemaTECH : TBase_IF
    {
        private const byte STX = 0x02, ESC = 0x1B, ACK = 0x06;
        private const int CMD_ABRE_CUPOM = 0, CMD_REDUCAO_Z = 5, CMD_LEITURA_X = 6, CMD_VENDE_ITEM = 9,
            CMD_CANCELA_CUPOM = 14, CMD_RELATORIO_GERENCIAL = 20, CMD_FECHA_RELATORIO = 21,
            CMD_INICIA_FECHAMENTO = 32, CMD_TERMINA_FECHAMENTO = 34, CMD_FORMA_PAGAMENTO = 72;

        private SerialPort _oPort;

        public TBemaTECH(string sPais) : base(sPais) { PaisInterno = sPais; }
        public TBemaTECH(string sPais, TConf oConfig) : base(sPais, oConfig) { PaisInterno = sPais; }
        public TBemaTECH(string sPais, TConf oConfig, SAFACT oFact) : base(sPais, oConfig, oFact) { PaisInterno = sPais; }

        /// <summary>Sends one command: its number, then its fields separated by '|'.</summary>
        public override bool TFSendCM(string sComando, string sTraza = "")
        {
            var aParts = (sComando ?? "").Split('|');
            return SendCmd(Convert.ToInt32(aParts[0]), aParts.Length > 1 ? string.Join("", aParts, 1, aParts.Length - 1) : "");
        }

        private bool SendCmd(int nComando, string sCampos)
        {
            if (_oPort == null || !_oPort.IsOpen)
                return false;
            var oBody = new List<byte> { ESC, (byte)nComando };
            oBody.AddRange(Encoding.ASCII.GetBytes(sCampos ?? ""));
            int nSum = 0;
            foreach (byte b in oBody)
                nSum += b;
            int nLen = oBody.Count + 2;
            var oFrame = new List<byte> { STX, (byte)(nLen & 0xFF), (byte)(nLen >> 8) };
            oFrame.AddRange(oBody);
            oFrame.Add((byte)(nSum & 0xFF));
            oFrame.Add((byte)((nSum >> 8) & 0xFF));
            try
            {
                _oPort.Write(oFrame.ToArray(), 0, oFrame.Count);
                bool bOk = _oPort.ReadByte() == ACK;
                Traza($"Comando {nComando}: {(bOk ? "OK" : "rechazado")}", 1 == 2);
                return bOk;
            }
            catch (Exception ex)
            {
                Traza($"Comando {nComando}: {ex.Message}", 1 == 2);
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
                    _oPort = new SerialPort(Config.Puerto, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 3000, WriteTimeout = 3000 };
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
        /// Opens the receipt with the client's id, sells each item (code, description, tax rate,
        /// quantity, price), pays the total and closes it; a refused step cancels the receipt.
        /// </summary>
        public override void PrintDoc()
        {
            OK();
            try
            {
                if (!TFSendCM($"{CMD_ABRE_CUPOM}|{Fact.ID3}"))
                    throw new Exception("La Impresora Fiscal no abrio el cupon");
                foreach (var oItem in Fact.ITEMFAC)
                {
                    string sTasa = oItem.EsExento == 1 ? "II" : oItem.TipoIVA.ToString("00");
                    string sCampos = string.Concat(
                        (oItem.CodItem ?? "").PadRight(13).Substring(0, 13),
                        (oItem.Descrip1 ?? "").PadRight(29).Substring(0, 29),
                        sTasa,
                        ((long)Math.Round(oItem.Cantidad * 1000m)).ToString("D7"),
                        ((long)Math.Round(oItem.Precio * 100m)).ToString("D8"),
                        "00000000");
                    if (!TFSendCM($"{CMD_VENDE_ITEM}|{sCampos}"))
                        throw new Exception($"La Impresora Fiscal rechazo el item {oItem.CodItem}");
                }
                string sTotal = ((long)Math.Round(Fact.MtoTotal * 100m)).ToString("D14");
                if (!TFSendCM($"{CMD_INICIA_FECHAMENTO}|A0000") || !TFSendCM($"{CMD_FORMA_PAGAMENTO}|01{sTotal}") || !TFSendCM($"{CMD_TERMINA_FECHAMENTO}|"))
                    throw new Exception("La Impresora Fiscal no cerro el cupon");
            }
            catch (Exception ex)
            {
                TFSendCM($"{CMD_CANCELA_CUPOM}|");
                InternalServerError(ex.Message, TTypeError.IF, "");
            }
        }

        /// <summary>Prints the ticket's lines as a management report; 0 when every line went out.</summary>
        public int PrintNoFiscal(string sTicket)
        {
            OK();
            try
            {
                Validador(1);
                if (!IsOK)
                    return Error;
                foreach (string sLinea in (sTicket ?? "").Split('\n'))
                {
                    if (!TFSendCM($"{CMD_RELATORIO_GERENCIAL}|{sLinea.TrimEnd('\r')}"))
                    {
                        InternalServerError("La Impresora Fiscal rechazo la linea", TTypeError.IF, "");
                        break;
                    }
                }
                TFSendCM($"{CMD_FECHA_RELATORIO}|");
            }
            catch (Exception ex)
            {
                InternalServerError(ex.Message, TTypeError.IF, "");
            }
            finally
            {
                ClosePort();
            }
            return IsOK ? 0 : Error;
        }

        public void PrintReporteX()
        {
            PrintReporteX(() => TFSendCM($"{CMD_LEITURA_X}|"));
            ClosePort();
        }

        public void PrintReporteZ(int nNumZ = 0)
        {
            PrintReporteZ(() => TFSendCM($"{CMD_REDUCAO_Z}|"));
            ClosePort();
        }

        /// <summary>Cancels the last receipt.</summary>
        public void AnularUltFact()
        {
            OK();
            Validador(1);
            if (IsOK && !TFSendCM($"{CMD_CANCELA_CUPOM}|"))
                InternalServerError("La Impresora Fiscal no anulo la ultima factura", TTypeError.IF, "");
            ClosePort();
        }
    }
}
