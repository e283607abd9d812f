using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GartaRio
{
    /// <summary>
    /// The interface members the other pieces leave without a body. Port handling uses the
    /// driver's OpenSerialPort and CloseSerialPort, the same entry points its sibling driver
    /// dfiscal2fpi exports; every other command follows the pieces' sequence: new message, command
    /// field, data fields, send, poll while busy, read the final status and, on 0, the reply fields
    /// in the order of the return struct's fields.
    /// </summary>
    public partial class FenvalixComClass
    {
        [DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern uint OpenSerialPort(ushort wPort, uint dwBaud);

        [DllImport("fenvalix3fpi.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern uint CloseSerialPort();

        // Hidden values: the command ids of these commands. The pieces read theirs from the
        // hidden tables (TablaCadenas, TablaEnteros); these are hidden too, so each is "".
        private const string CMD_ESTADO = "", CMD_ESTADO_IMPRESORA = "", CMD_VERSION_FIRMWARE = "",
            CMD_CARACTERISTICAS_FIRMWARE = "", CMD_DATOS_SERIALIZACION = "", CMD_FECHA_HORA_SET = "",
            CMD_FECHA_HORA_GET = "", CMD_ANCHO_CARRO = "", CMD_DATOS_FISCALIZACION_SET = "", CMD_RIF_SET = "",
            CMD_REPORTE_INFORMATIVO = "", CMD_CONTADORES = "", CMD_INFO_VCOM = "";

        private const uint ERROR_EXCEPCION = 2147483688u;

        public void GetVersion(ref string sVersion)
        {
            sVersion = typeof(FenvalixComClass).Assembly.GetName().Version?.ToString() ?? "";
        }

        public bool VersionNetFrameWork(ref string sVersion)
        {
            sVersion = Environment.Version.ToString();
            return true;
        }

        /// <summary>Opens the port named "COMn" (or n) at 9600 baud.</summary>
        public uint AbrirPuerto(string sPort)
        {
            try
            {
                ushort usPort = Convert.ToUInt16((sPort ?? "").ToUpperInvariant().Replace("COM", "").Trim());
                return OpenSerialPort(usPort, 9600u);
            }
            catch (Exception)
            {
                return ERROR_EXCEPCION;
            }
        }

        public uint CerrarPuerto()
        {
            try
            {
                return CloseSerialPort();
            }
            catch (Exception)
            {
                return ERROR_EXCEPCION;
            }
        }

        public uint ObtenerEstado() => Consultar(CMD_ESTADO, ref _RetornoObtenerEstado);
        public uint ObtenerEstadoImpresora() => Consultar(CMD_ESTADO_IMPRESORA, ref _RetornoStatusImpresora);
        public uint ObtenerVersionFirmware() => Consultar(CMD_VERSION_FIRMWARE, ref _RetornoVersionFirmware);
        public uint ObtenerCaracteristicasFirmware() => Consultar(CMD_CARACTERISTICAS_FIRMWARE, ref _RetornoObtenerCaracteristicasFirmware);
        public uint ObtenerDatosSerializacion() => Consultar(CMD_DATOS_SERIALIZACION, ref _RetornoObtenerDatosSerializacion);
        public uint ObtenerFechaHora() => Consultar(CMD_FECHA_HORA_GET, ref _RetornoObtenerFechaHora);
        public uint ObtenerAnchoCarro() => Consultar(CMD_ANCHO_CARRO, ref _RetornoObtenerAnchoCarro);
        public uint ObtenerReporteInformativo() => Consultar(CMD_REPORTE_INFORMATIVO, ref _RetornoMI);
        public ushort ObtenerContadores() => (ushort)Consultar(CMD_CONTADORES, ref _RetornoContadores);
        public ushort ObtenerInfoVcom() => (ushort)Consultar(CMD_INFO_VCOM, ref _RetornoObtenerInfoVcom);

        public uint ConfigurarFechaHora(string sFecha, string sHora) => Enviar(CMD_FECHA_HORA_SET, sFecha, sHora);

        public uint ConfigurarDatosFiscalizacion(string sRazonSocialContribuyente, string sDireccionFiscalContribuyente, string sRifContribuyente, ushort usTasa1, ushort usTasa2, ushort usTasa3, uint uiKey = 0)
            => Enviar(CMD_DATOS_FISCALIZACION_SET, sRazonSocialContribuyente, sDireccionFiscalContribuyente, sRifContribuyente,
                usTasa1.ToString(), usTasa2.ToString(), usTasa3.ToString(), uiKey.ToString());

        public uint ConfigurarRif(string sRifContribuyente, uint uiKey = 0) => Enviar(CMD_RIF_SET, sRifContribuyente, uiKey.ToString());

        /// <summary>Sends a command with its data fields; answers the printer's final status.</summary>
        private uint Enviar(string sComando, params string[] aCampos)
        {
            try
            {
                NewMessage();
                string sField = sComando;
                AddMessageField(ref sField, (uint)sComando.Length);
                foreach (string sCampo in aCampos)
                {
                    sField = sCampo ?? "";
                    AddMessageField(ref sField, (uint)sField.Length);
                }
                uint uiEstado = SendSerialMessage();
                if (uiEstado > 0u)
                    return uiEstado;
                do
                {
                    uiEstado = GetCommunicationState();
                }
                while (uiEstado == 1u);
                return GetLastCommError();
            }
            catch (Exception)
            {
                return ERROR_EXCEPCION;
            }
        }

        /// <summary>
        /// Sends a query and, when it ends with 0, reads the reply fields into the struct's fields
        /// in their order (text as is, numbers parsed; an unreadable number stays 0).
        /// </summary>
        private uint Consultar<T>(string sComando, ref T oRetorno) where T : struct
        {
            uint uiEstado = Enviar(sComando);
            if (uiEstado != 0u)
                return uiEstado;
            try
            {
                object oBox = oRetorno;
                foreach (var oField in typeof(T).GetFields())
                {
                    byte[] aBuffer = new byte[1024];
                    uint uiLength = (uint)aBuffer.Length;
                    GetResponseField(aBuffer, ref uiLength, (uint)aBuffer.Length);
                    string sValor = Encoding.ASCII.GetString(aBuffer, 0, (int)Math.Min(uiLength, (uint)aBuffer.Length)).Trim('\0').Trim();
                    if (oField.FieldType == typeof(string))
                        oField.SetValue(oBox, sValor);
                    else
                    {
                        try { oField.SetValue(oBox, Convert.ChangeType(sValor, oField.FieldType)); }
                        catch (Exception) { }
                    }
                }
                oRetorno = (T)oBox;
                return uiEstado;
            }
            catch (Exception)
            {
                return ERROR_EXCEPCION;
            }
        }
    }
}
