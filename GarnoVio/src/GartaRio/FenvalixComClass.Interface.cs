/*
 * Declares the COM dispatch interface through which clients drive a device reached over a serial
 * port, together with the value structures that its read-only properties return. It also
 * implements the firmware update command. ActualizarFw builds a message field by field with the
 * class's message methods, sends it, waits for the exchange to finish and then reports an error
 * code. The order matters: NewMessage, then the fields with a separator between them, then the
 * send, then the polling. The interface covers status queries, document and report commands,
 * network settings and the firmware update, each numbered for COM dispatch.
 */
using System;
using System.Runtime.InteropServices;
using QRCoder;
using System.Net.NetworkInformation;
using System.IO.Ports;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        // Funciones Generales - Actualizar FW
        public ushort ActualizarFw(object sFwName)
        {
            // Any exception raised in this block ends in the catch and becomes the return value 1
            // instead of reaching the COM caller. That includes an OverflowException from a
            // checked cast when a returned value exceeds 65535.
            try
            {
                // Called before any field is added, so the command is assembled in a fresh
                // message.
                NewMessage();
                // The first field is the single character with code 0x55, turned into a
                // one-character string, so the length passed with it is 1.
                string sCampo = Convert.ToChar(0x55).ToString();
                // The length comes from the string itself, converted to uint, so the whole field
                // is passed.
                AddMessageField(ref sCampo, (uint)sCampo.Length);
                // Puts a separator between the command field and the file name field.
                AgregarSeparador();
                // The object argument is converted with ToString, so a COM caller may pass any
                // variant; a null argument throws here and the method returns 1.
                sCampo = sFwName.ToString();
                AddMessageField(ref sCampo, (uint)sCampo.Length);
                // Sending returns a status, which the checked cast holds to the ushort range.
                ushort usEstado = checked((ushort)SendSerialMessage());
                // A non-zero send status is handed back unchanged, and the wait for the exchange
                // is skipped.
                if (usEstado > 0)
                {
                    return usEstado;
                }
                // Reads the communication state repeatedly, with no pause and no timeout, while it
                // equals 1, so the calling thread stays blocked until any other value appears.
                do
                {
                    usEstado = checked((ushort)GetCommunicationState());
                } while (usEstado == 1);
                // The result is the last communication error, not the state value that ended the
                // loop; for example, a state of 0 followed by an error code of 3 returns 3.
                return checked((ushort)GetLastCommError());
            }
            catch (Exception)
            {
                // Every caught exception, whatever its type, yields 1.
                return 1;
            }
        }

        /// <summary>
        /// Returns the text unchanged when it is shorter than iLongitud, and otherwise its first
        /// iLongitud characters. With "ABCDEF" and 4 the result is "ABCD", and a text of exactly 4
        /// characters comes back whole through Substring(0, 4). A null text throws
        /// NullReferenceException, and a negative length throws ArgumentOutOfRangeException from
        /// Substring.
        /// </summary>
        private string Truncar(string sTexto, int iLongitud)
        {
            return sTexto.Length < iLongitud ? sTexto : sTexto.Substring(0, iLongitud);
        }

        /// <summary>
        /// ComVisible and the fixed Guid give this interface a stable COM identity, and each member
        /// carries an explicit DispId from 1 to 78, the number that late-bound clients call it by.
        /// Changing the Guid or a DispId, or reusing a number, breaks clients bound to the old
        /// values. The first nineteen members are read-only properties returning the structures
        /// declared below. The rest are commands, most returning a uint status and some a ushort.
        /// </summary>
        [ComVisible(true)]
        [Guid("50794679-686e-46c0-9d1a-64172e3da0de")]
        public interface _FenvalixComClass
        {
            // Estructuras - Retornos
            [DispId(1)]
            stRetornoStatus RetornoObtenerEstado { get ; }
            /// <summary>
            /// The result structures are value types, so each property read gives the caller a
            /// copy; changing a field of that copy does not touch the value it came from.
            /// </summary>
            [DispId(2)]
            stRetornoStatusImpresora RetornoStatusImpresora { get; } 
            [DispId(3)]
            stRetornoObtenerVersionFirmware RetornoVersionFirmware { get; } 
            [DispId(4)]
            stRetornoObtenerCaracteristicasFirmware RetornoObtenerCaracteristicasFirmware { get; } 
            [DispId(5)]
            stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion { get; } 
            [DispId(6)]
            stRetornoObtenerFechaHora RetornoObtenerFechaHora { get; } 
            [DispId(7)]
            stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion { get; } 
            [DispId(8)]
            stRetornoAbrirFactura RetornoAbrirFactura { get; } 
            [DispId(9)]
            stRetornoMF RetornoMF { get; } 
            [DispId(10)]
            stRetornoMF2 RetornoMF2 { get; } 
            [DispId(11)]
            stRetornoMI RetornoMI { get; } 
            [DispId(12)]
            stRetornoContadores RetornoContadores { get; } 
            [DispId(13)]
            stRetornoSubtotal RetornoSubtotal { get; } 
            [DispId(14)]
            stRetornoObtenerInfoVcom RetornoObtenerInfoVcom { get; } 
            [DispId(15)]
            stRetornoObtenerInfoRed RetornoObtenerInfoRed { get; } 
            [DispId(16)]
            stRetornoObtenerEstadoConexion RetornoObtenerEstadoConexion { get; } 
            [DispId(17)]
            stRetornoObtenerUrl RetornoObtenerUrl { get; } 
            [DispId(18)]
            stRetornoObtenerListaRedes RetornoObtenerListaRedes { get; } 
            [DispId(19)]
            stRetornoSubtotalIT RetornoSubtotalIT { get; }

            // Funciones Generales
            [DispId(20)]
            void GetVersion(ref string sVersion);
            [DispId(21)]
            bool VersionNetFrameWork(ref string sVersion);
            [DispId(22)]
            uint AbrirPuerto(string sPort);
            [DispId(23)]
            uint CerrarPuerto();
            [DispId(24)]
            uint ObtenerEstado();
            [DispId(25)]
            uint ObtenerEstadoImpresora();
            [DispId(26)]
            uint ObtenerVersionFirmware();
            [DispId(27)]
            uint ObtenerCaracteristicasFirmware();
            [DispId(28)]
            uint ObtenerDatosSerializacion();
            [DispId(29)]
            uint ConfigurarFechaHora(string sFecha, string sHora);
            [DispId(30)]
            uint ObtenerFechaHora();
            [DispId(31)]
            uint ObtenerAnchoCarro();
            [DispId(32)]
            uint ConfigurarDatosFiscalizacion(string sRazonSocialContribuyente, string sDireccionFiscalContribuyente, string sRifContribuyente, ushort usTasa1, ushort usTasa2, ushort usTasa3, uint uiKey = 0);
            [DispId(33)]
            uint ConfigurarRif(string sRifContribuyente, uint uiKey = 0);
            [DispId(34)]
            uint ObtenerDatosFiscalizacion();
            [DispId(35)]
            uint ConfigurarLineasEncabezado(ushort usNumLinea, string sTexto);
            [DispId(36)]
            uint ObtenerLineasEncabezado(ushort usNumLinea);
            [DispId(37)]
            uint ConfigurarLineasCola(ushort usNumLinea, string sTexto);
            [DispId(38)]
            uint ObtenerLineasCola(ushort usNumLinea);
            [DispId(39)]
            uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0);
            [DispId(40)]
            uint ObtenerFuente();
            [DispId(41)]
            uint ObtenerInfoSD();
            [DispId(42)]
            uint Reset();
            [DispId(43)]
            uint AvanzarLinea();
            [DispId(44)]
            uint AbrirCajonDinero(byte bCajon);

            // Funciones de Facturas
            [DispId(45)]
            uint AbrirCF(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 40);
            [DispId(46)]
            uint Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [DispId(47)]
            uint ItemDesc(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [DispId(48)]
            uint ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40);
            [DispId(49)]
            uint Subtotal();

            [DispId(50)]
            uint SubtotalT_sinRetorno(string sMontoPago);
            [DispId(51)]
            uint SubtotalT(string sMontoPago);
            /// <summary>
            /// Only sMontoP is optional, defaulting to an empty string; RecargoCF takes the same
            /// arguments with the same default.
            /// </summary>
            [DispId(52)]
            uint DescuentoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "");
            [DispId(53)]
            uint RecargoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "");
            [DispId(54)]
            ushort PagoCF(string sMontoPago, string sDescripcionPago, int sTipo);
            [DispId(55)]
            uint Cancelar();
            [DispId(56)]
            uint Cerrar();
            [DispId(57)]
            uint ReimprimirDocumento(string sTipo, string sNumero);

            // Funciones de Documento No Fiscal
            [DispId(58)]
            uint AbrirDNF();
            [DispId(59)]
            uint CerrarDNF();
            [DispId(60)]
            uint TextoNoFiscal(string sLinea);

            // Funciones de Reporte
            [DispId(61)]
            uint AbrirGavetaDinero(string sOption = "0");
            [DispId(62)]
            uint ReporteX();
            [DispId(63)]
            uint ReporteZ();
            [DispId(64)]
            uint ReporteMfNumZ(string sNumZini, string sNumZfin);
            [DispId(65)]
            uint ReporteMfFecha(string sFechaZini, string sFechaZfin);
            [DispId(66)]
            ushort ObtenerReporteMf(string sNumZ);
            [DispId(67)]
            ushort ObtenerReporteMf2(string sNumZ);
            [DispId(68)]
            uint ObtenerReporteInformativo();
            [DispId(69)]
            ushort ObtenerContadores();
            [DispId(70)]
            ushort ObtenerInfoVcom();
            [DispId(71)]
            ushort ObtenerInfoRed();
            [DispId(72)]
            ushort ObtenerEstadoConexion();
            [DispId(73)]
            ushort EstablecerRedInalambrica(string sSsid, string sPassw);
            [DispId(74)]
            ushort ObtenerUrl();
            [DispId(75)]
            ushort ObtenerListaRedes();
            [DispId(76)]
            ushort EstablecerUrl(string sUrl);
            [DispId(77)]
            ushort EstablecerClave(string sKey);

            // Funciones Generales - Actualizar FW
            [DispId(78)]
            ushort ActualizarFw(object sFwName);
        }

        // Estructuras de parametros
        public struct stRetornoAbrirFactura 
        {
            public uint uiNumeroFactura;
            public uint uiUltNumeroCancelado;
        }

        /// <summary>
        /// Four unsigned counters; a new instance holds 0 in each until it is filled.
        /// </summary>
        public struct stRetornoContadores
        {
            public uint uiUltFacturaAbierta;
            public uint uiUltFacturaAnulada;
            public uint uiUltNCAbierta;
            public uint uiUltNCAnulada;
        }

        /// <summary>
        /// Each total appears twice for each suffix E, G, R and A: once in the uint fields and once
        /// in the double fields, where the double set can hold fractional amounts that a uint
        /// cannot. In a new instance every number is 0 and every string is null.
        /// </summary>
        public struct stRetornoMF
        {
            public uint   uiUltNumZ;
            public string sFechaHoraUltNumZ;
            public uint   uiTotVenta_E;
            public uint   uiTotVenta_G;
            public uint   uiTotVenta_R;
            public uint   uiTotVenta_A;
            public uint   uiTotDev_E;
            public uint   uiTotDev_G;
            public uint   uiTotDev_R;
            public uint   uiTotDev_A;
            public uint   uiTotDes_E;
            public uint   uiTotDes_G;
            public uint   uiTotDes_R;
            public uint   uiTotDes_A;
            public double llTotVenta_E;
            public double llTotVenta_G;
            public double llTotVenta_R;
            public double llTotVenta_A;
            public double llTotDev_E;
            public double llTotDev_G;
            public double llTotDev_R;
            public double llTotDev_A;
            public double llTotDes_E;
            public double llTotDes_G;
            public double llTotDes_R;
            public double llTotDes_A;
            public int  uiAlicuota_G;
            public int  uiAlicuota_R;
            public int  uiAlicuota_A;
            public uint   uiTotalFacturasEmitidas;
            public string sFechaHoraUltFactura;
            public uint   uiTotalFacturasDiarias;
            public uint   uiTotalNCDiarias;
            public uint uiNumDecimales;
            public string sAbreviacionMoneda;
            public string sSerial;
            public string sFechaHoraActual;
            public uint uiTotPercibidoFc;
            public uint uiTotPercibidoNc;
            public uint uiPagoDivisas;
            public double llTasaIGTF;
            public double llBaseIGTFFactura;
            public double llImpuestoIGTFFactura;
            public double llBaseIGTFNC;
            public double llImpuestoIGTFNC;
        }

        /// <summary>
        /// Unlike stRetornoMF, every amount here is a double, and the structure begins with the
        /// string field sData.
        /// </summary>
        public struct stRetornoMF2
        {
            public string sData;
            public uint uiUltNumZ;
            public string sFechaHoraUltNumZ;
            public double llBiVenta_E;
            public double llBiVenta_G;
            public double llBiVenta_R;
            public double llBiVenta_A;
            public double llIvaVenta_G;
            public double llIvaVenta_R;
            public double llIvaVenta_A;
            public double llBiDev_E;
            public double llBiDev_G;
            public double llBiDev_R;
            public double llBiDev_A;
            public double llIvaDev_G;
            public double llIvaDev_R;
            public double llIvaDev_A;
            public double llBiDes_E;
            public double llBiDes_G;
            public double llBiDes_R;
            public double llBiDes_A;
            public double llIvaDes_G;
            public double llIvaDes_R;
            public double llIvaDes_A;
            public double llAlicuota_G;
            public double llAlicuota_R;
            public double llAlicuota_A;
            public uint uiTotalFacturasEmitidas;
            public string sFechaHoraUltFactura;
            public uint uiTotalFacturasDiarias;
            public uint uiUltimoNf;
            public uint uiTotalNfDiarias;
            public string sFechaHoraUltNf;
            public uint uiTotalFacturasAnulDiarias;
            public uint uiUltimaFacturaAnulada;
            public uint uiTotalNcDiarias;
            public uint uiTotalNcEmitidas;
            public string sFechaHoraUltNc;
            public uint uiTotalNcAnulDiarias;
            public uint uiUltimaNcAnulada;
            public uint uiTotalRmf;
            public uint uiUltimoRmf;
            public string sFechaHoraUltRmf;
            public uint uiNumDecimales;
            public string sAbreviacionMoneda;
            public string sSerial;
            public string sFechaHoraActual;
            public double llTotPercibidoFc;
            public double llTotPercibidoNc;
            public double llPagoDivisas;
            public string sEstadoEnvio;
            public double llTasaIGTF;
            public double llBaseIGTFFactura;
            public double llImpuestoIGTFFactura;
            public double llBaseIGTFNC;
            public double llImpuestoIGTFNC;
        }

        /// <summary>
        /// sTasa_1 to sTasa_3 and sNumDecimales are uint despite their s prefix; every other field
        /// is a string.
        /// </summary>
        public struct stRetornoMI
        {
            public string sDescriptorOrganismoHacienda;
            public string sRif;
            public uint sTasa_1;
            public uint sTasa_2;
            public uint sTasa_3;
            public uint sNumDecimales;
            public string sDescMoneda;
            public string sAbreviacionMoneda;
            public string sMetodoImpuesto;
            public string sSerial;
            public string sFecha;
            public string sHora;
            public string sTasaIGTF;
        }

        public struct stRetornoObtenerAnchoCarro
        {
            public uint uiCW;
        }

        /// <summary>
        /// The version parts and mechanism id are ushort and the capacities uint, while
        /// sCapacidadRestanteMa is a string.
        /// </summary>
        public struct stRetornoObtenerCaracteristicasFirmware
        {
            public string sIdPais;
            public ushort   usVersionFwH;
            public ushort   usVersionFwL;
            public string sMarca;
            public string sModelo;
            public ushort   usIdMecanismo;
            public uint     uiCapacidadMf;
            public uint     uiCapacidadMa;
            public uint     usCapacidadRestanteMf;
            public string sCapacidadRestanteMa;
        }

        public struct stRetornoObtenerDatosFiscalizacion
        {
            public string sRazonSocialContribuyente;
            public string sDireccionFiscalContribuyente;
            public string sRifContribuyente;
            public ushort usTasa1;
            public ushort usTasa2;
            public ushort usTasa3;
        }

        public struct stRetornoObtenerDatosSerializacion
        {
            public string sSerialFiscal;
            public string sSerialPrinter;
            public string sSerialKit;
            public string sSerialMf;
            public string sSerialMa;
        }

        public struct stRetornoObtenerEstadoConexion
        {
            public string sEstado;
        }

        public struct stRetornoObtenerFechaHora
        {
            public string sFecha;
            public string sHora;
        }

        public struct stRetornoObtenerInfoRed
        {
            public string sIpAddress;
            public string sSsid;
            public string sSignalQty;
        }

        public struct stRetornoObtenerInfoSD
        {
            public string sSerial;
            public string sRif;
            public uint uiID;
            public uint uiEspacio;
            public string sTamaño;
        }

        public struct stRetornoObtenerInfoVcom
        {
            public string sModelo;
            public string sVersion;
            public string sTerminalId;
            public string sMacAddr;
        }

        public struct stRetornoObtenerLineas
        {
            public string sLinea;
        }

        public struct stRetornoObtenerListaRedes
        {
            public string sListaRedes;
        }

        public struct stRetornoObtenerUrl
        {
            public string sUrl;
        }

        public struct stRetornoObtenerVersionFirmware
        {
            public string sVersionFw;
        }

        /// <summary>
        /// One string followed by seven byte fields, each holding a value from 0 to 255.
        /// </summary>
        public struct stRetornoStatus
        {
            public string sStatusFiscal;
            public byte   bCK_STI;
            public byte   bCK_STV;
            public byte   bCK_IMP;
            public byte   bCK_PRT;
            public byte   bCK_INT;
            public byte   bCK_SI2;
            public byte   bCK_VAL;
        }

        public struct stRetornoStatusImpresora
        {
            public string sStatus;
        }

        /// <summary>
        /// The same subtotal is kept both as an unsigned integer and as a double.
        /// </summary>
        public struct stRetornoSubtotal
        {
            public uint uiSubtotal;
            public double llSubtotal;
        }

        /// <summary>
        /// Every amount is a double; only uiCantidadItems is an integer count.
        /// </summary>
        public struct stRetornoSubtotalIT
        {
            public double llSubtotal;
            public double llTotVenta_E;
            public double llTotVenta_G;
            public double llTotAlicuotaG;
            public double llTotVenta_R;
            public double llTotAlicuotaR;
            public double llTotVenta_A;
            public double llTotAlicuotaA;
            public double llTotVenta_P;
            public uint uiCantidadItems;
            public double llTotIGTF;
        }
    }
}
