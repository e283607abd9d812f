/*
 * Defines the COM-visible contract of a fiscal printer driver class: result structs, one interface
 * and one implemented command, ObtenerRevision. Command methods return a numeric status code,
 * while their output data is held in fields meant to be read through the interface's Retorno
 * properties. ObtenerRevision shows this pattern: it fills _RetornoObtenerRevision and returns
 * only its status. It runs a fixed sequence on a serial message: purge, add the command field,
 * send, poll the communication state, check the last comm error, then read the reply field. The
 * static Mid, Len and Left helpers copy the VB string functions, but they throw where VB would
 * clip or return a default.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace DfiscalCom
{
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
    {
        /// <summary>
        /// Sequential layout keeps fields in declaration order when marshaled, so reordering,
        /// inserting or retyping fields in any of these structs changes their unmanaged layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoAbrirCF
        {
            public uint uiNumeroDocumento;
        }

        /// <summary>
        /// Both values are unsigned 32-bit, so the total cannot hold a negative amount and tops out
        /// at 4294967295.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoCerrarCF
        {
            public uint uiNumeroDocumento;
            public uint uiMontoTotal;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoCerrarCNF
        {
            public uint uiNumeroDocumento;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoComentarioCF
        {
            public ushort usCantLineasImpresas;
        }

        /// <summary>
        /// Twenty-eight byte slots whose names match the bParam arguments of ConfigurarFormato.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoConfigFormato
        {
            public byte bParam1;
            public byte bParam2;
            public byte bParam3;
            public byte bParam4;
            public byte bParam5;
            public byte bParam6;
            public byte bParam7;
            public byte bParam8;
            public byte bParam9;
            public byte bParam10;
            public byte bParam11;
            public byte bParam12;
            public byte bParam13;
            public byte bParam14;
            public byte bParam15;
            public byte bParam16;
            public byte bParam17;
            public byte bParam18;
            public byte bParam19;
            public byte bParam20;
            public byte bParam21;
            public byte bParam22;
            public byte bParam23;
            public byte bParam24;
            public byte bParam25;
            public byte bParam26;
            public byte bParam27;
            public byte bParam28;
        }

        /// <summary>
        /// Mirrors the three arguments of ConfigurarFuente.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoConfigFuente
        {
            public byte bFuente;
            public byte bAnchoCarro;
            public byte bTamPapel;
        }

        /// <summary>
        /// The string fields have no MarshalAs attribute, so they are marshaled as references
        /// rather than inline characters, and the struct is not a fixed-size byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoDatosDetalleTransacciones
        {
            public ushort usTipo;
            public string sCodigo;
            public uint uiCantidad;
            public string sDescripcion;
            public uint uiPrecio;
            public byte bTipoImpuesto;
        }

        /// <summary>
        /// Amounts use one exempt field plus five numbered venta/impuesto pairs, the same five-slot
        /// layout as stRetornoSubtotalCF.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoDatosMaestroTransacciones
        {
            public ushort usTipoDocumento;
            public uint uiNumeroDocumento;
            public string sFechaDocumento;
            public string sHoraDocumento;
            public string sRucComprador;
            public ushort usDvComprador;
            public string sNombreComprador;
            public uint uiMontoExento;
            public uint uiMontoVenta1;
            public uint uiMontoImpuesto1;
            public uint uiMontoVenta2;
            public uint uiMontoImpuesto2;
            public uint uiMontoVenta3;
            public uint uiMontoImpuesto3;
            public uint uiMontoVenta4;
            public uint uiMontoImpuesto4;
            public uint uiMontoVenta5;
            public uint uiMontoImpuesto5;
            public uint uiMontoDescuento;
            public ushort usCantidadItems;
            public byte bIndicadorAnulacion;
            public uint uiNumeroDocumentoReferencia;
            public string sSerialReferencia;
        }

        /// <summary>
        /// Repeats the exempt-plus-five-pairs amount layout three times, for facturas, notas de
        /// crédito and notas de débito, then adds counters and first/last document numbers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoDatosMemoriaFiscal
        {
            public ushort usNumeroZ;
            public string sFechaZ;
            public string sHoraZ;
            public string sFechaInicioZ;
            public string sHoraInicioZ;
            public uint uiMontoExentoFacturas;
            public uint uiMontoFacturas1;
            public uint uiMontoImpuestoFacturas1;
            public uint uiMontoFacturas2;
            public uint uiMontoImpuestoFacturas2;
            public uint uiMontoFacturas3;
            public uint uiMontoImpuestoFacturas3;
            public uint uiMontoFacturas4;
            public uint uiMontoImpuestoFacturas4;
            public uint uiMontoFacturas5;
            public uint uiMontoImpuestoFacturas5;
            public uint uiMontoExentoNotasCredito;
            public uint uiMontoNotasCredito1;
            public uint uiMontoImpuestoNotasCredito1;
            public uint uiMontoNotasCredito2;
            public uint uiMontoImpuestoNotasCredito2;
            public uint uiMontoNotasCredito3;
            public uint uiMontoImpuestoNotasCredito3;
            public uint uiMontoNotasCredito4;
            public uint uiMontoImpuestoNotasCredito4;
            public uint uiMontoNotasCredito5;
            public uint uiMontoImpuestoNotasCredito5;
            public uint uiMontoExentoNotasDebito;
            public uint uiMontoNotasDebito1;
            public uint uiMontoImpuestoNotasDebito1;
            public uint uiMontoNotasDebito2;
            public uint uiMontoImpuestoNotasDebito2;
            public uint uiMontoNotasDebito3;
            public uint uiMontoImpuestoNotasDebito3;
            public uint uiMontoNotasDebito4;
            public uint uiMontoImpuestoNotasDebito4;
            public uint uiMontoNotasDebito5;
            public uint uiMontoImpuestoNotasDebito5;
            public uint uiCantidadDescuentos;
            public uint uiMontoDescuentos;
            public uint uiNumeroFacturaInicial;
            public uint uiNumeroFacturaFinal;
            public uint uiCantidadDocumentosAnulados;
            public uint uiCantidadNotasCredito;
            public uint uiCantidadNotasDebito;
            public uint uiCantidadNoFiscales;
            public uint uiUltimaNotaCredito;
            public uint uiUltimaNotaDebito;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoDescuentoCF
        {
            public uint uiSubtotalParcial;
            public ushort usCantLineasImpresas;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoIniciarReporte
        {
            public uint uiCantidadRegistros;
        }

        /// <summary>
        /// All three counters are ushort, limited to 0 to 65535.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoItemCF
        {
            public ushort usCantidadItems;
            public ushort usTotalItem;
            public ushort usCantLineasImpresas;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoLecturaMICR
        {
            public string sDatos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoLineaCNF
        {
            public ushort usCantLineasImpresas;
        }

        /// <summary>
        /// The firmware version is split into separate high and low ushort parts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerCaracteristicasPC
        {
            public string sIdPais;
            public ushort usVersionFwH;
            public ushort usVersionFwL;
            public string sMarca;
            public string sModelo;
            public ushort usIdMecanismo;
            public uint uiCapacidadMf;
            public uint uiCapacidadMa;
            public uint usCapacidadRestanteMf;
            public string sCapacidadRestanteMa;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerDatosFiscalizacion
        {
            public string sRazonSocialContribuyente;
            public string sDireccionFiscalContribuyente;
            public string sRucContribuyente;
            public ushort usDvContribuyente;
            public string sNombreComercial;
            public string sRazonSocialDistribuidor;
            public string sRucDistribuidor;
            public ushort usDvDistribuidor;
            public ushort usTasa1;
            public ushort usTasa2;
            public ushort usTasa3;
            public ushort usTasa4;
            public ushort usTasa5;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerDatosSerializacion
        {
            public string sSerialFiscal;
            public string sSerialPrinter;
            public string sSerialKit;
            public string sSerialMf;
            public string sSerialMa;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerEstado
        {
            public ushort usCodigoRespuesta;
            public ushort usEstado;
            public string sStatusFiscal;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerEstadoMecanismo
        {
            public ushort usEstadoMecanismo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerFechaHora
        {
            public string sFecha;
            public string shora;
        }

        /// <summary>
        /// Used by both RetornoObtenerLineasEncabezado and RetornoObtenerLineasCola, which return
        /// this same one-string struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerLineas
        {
            public string sLinea;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoObtenerRevision
        {
            public string sRevision;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoPagoCF
        {
            public uint uiMontoPorPagar;
            public uint uiMontoCambio;
            public ushort usCantLineasImpresas;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoReporteZ
        {
            public uint uiNumeroReporte;
        }

        /// <summary>
        /// The last two fields are ushort, limited to 0 to 65535, while the amount fields above
        /// them are uint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct stRetornoSubtotalCF
        {
            public uint uiMontoExento;
            public uint uiMontoVenta1;
            public uint uiMontoImpuesto1;
            public uint uiMontoVenta2;
            public uint uiMontoImpuesto2;
            public uint uiMontoVenta3;
            public uint uiMontoImpuesto3;
            public uint uiMontoVenta4;
            public uint uiMontoImpuesto4;
            public uint uiMontoVenta5;
            public uint uiMontoImpuesto5;
            public uint uiMontoTotal;
            public ushort uiCantidadItems;
            public ushort uiCantLineasImpresoras;
        }

        /// <summary>
        /// ComVisible together with a fixed Guid lets COM clients bind to this interface by
        /// identity, so changing the Guid or any DispId breaks clients built against them.
        /// </summary>
        [ComVisible(true)]
        [Guid("424d61ea-62de-4e83-b436-b5dac05648c8")]
        public interface _DfiscalComClass
        {
            /// <summary>
            /// Properties use DispIds 1 to 26 and methods use 27 to 76 with no gaps. The literals
            /// switch between decimal and hex, so check any new id against 0x4c (76), the highest
            /// one in use.
            /// </summary>
            [DispId(1)]
            stRetornoObtenerEstado RetornoObtenerEstado { [DispId(1)] get; }
            [DispId(2)]
            stRetornoObtenerCaracteristicasPC RetornoObtenerCaracteristicasPC { [DispId(2)] get; }
            [DispId(3)]
            stRetornoObtenerDatosSerializacion RetornoObtenerDatosSerializacion { [DispId(3)] get; }
            [DispId(4)]
            stRetornoObtenerFechaHora RetornoObtenerFechaHora { [DispId(4)] get; }
            [DispId(5)]
            stRetornoObtenerDatosFiscalizacion RetornoObtenerDatosFiscalizacion { [DispId(5)] get; }
            [DispId(6)]
            stRetornoObtenerLineas RetornoObtenerLineasEncabezado { [DispId(6)] get; }
            [DispId(7)]
            stRetornoObtenerLineas RetornoObtenerLineasCola { [DispId(7)] get; }
            [DispId(8)]
            stRetornoObtenerEstadoMecanismo RetornoObtenerEstadoMecanismo { [DispId(8)] get; }
            [DispId(9)]
            stRetornoAbrirCF RetornoAbrirCF { [DispId(9)] get; }
            [DispId(10)]
            stRetornoItemCF RetornoItemCF { [DispId(10)] get; }
            [DispId(11)]
            stRetornoSubtotalCF RetornoSubtotalCF { [DispId(11)] get; }
            [DispId(12)]
            stRetornoDescuentoCF RetornoDescuentoCF { [DispId(12)] get; }
            [DispId(13)]
            stRetornoPagoCF RetornoPagoCF { [DispId(13)] get; }
            [DispId(14)]
            stRetornoCerrarCF RetornoCerrarCF { [DispId(14)] get; }
            [DispId(15)]
            stRetornoComentarioCF RetornoComentarioCF { [DispId(15)] get; }
            [DispId(0x10)]
            stRetornoDatosMaestroTransacciones RetornoDatosMaestroTransacciones { [DispId(0x10)] get; }
            [DispId(0x11)]
            stRetornoDatosDetalleTransacciones RetornoDatosDetalleTransacciones { [DispId(0x11)] get; }
            [DispId(0x12)]
            stRetornoLineaCNF RetornoLineaCNF { [DispId(0x12)] get; }
            [DispId(0x13)]
            stRetornoCerrarCNF RetornoCerrarCNF { [DispId(0x13)] get; }
            [DispId(20)]
            stRetornoReporteZ RetornoReporteZ { [DispId(20)] get; }
            [DispId(0x15)]
            stRetornoLecturaMICR RetornoLecturaMICR { [DispId(0x15)] get; }
            [DispId(0x16)]
            stRetornoDatosMemoriaFiscal RetornoDatosMemoriaFiscal { [DispId(0x16)] get; }
            [DispId(0x17)]
            stRetornoIniciarReporte RetornoIniciarReporte { [DispId(0x17)] get; }
            [DispId(0x18)]
            stRetornoConfigFuente RetornoConfigFuente { [DispId(0x18)] get; }
            [DispId(0x19)]
            stRetornoConfigFormato RetornoConfigFormato { [DispId(0x19)] get; }
            [DispId(0x1a)]
            stRetornoObtenerRevision RetornoObtenerRevision { [DispId(0x1a)] get; }

            /// <summary>
            /// GetVersion and VersionNetFrameWork return their text through a ref string instead of
            /// through a Retorno property.
            /// </summary>
            [DispId(0x1b)]
            void GetVersion(ref string sVersion);
            [DispId(0x1c)]
            bool VersionNetFrameWork(ref string sVersion);
            /// <summary>
            /// Only AbrirPuerto takes a port number and baud rate. ObtenerRevision sends with no
            /// port argument, so the opened port is state shared across calls.
            /// </summary>
            [DispId(0x1d)]
            uint AbrirPuerto(ushort wPort, uint dwBaud);
            [DispId(30)]
            uint CerrarPuerto();
            [DispId(0x1f)]
            uint ObtenerEstado();
            [DispId(0x20)]
            uint ObtenerCaracteristicasPc();
            [DispId(0x21)]
            uint ObtenerDatosSerializacion();
            [DispId(0x22)]
            uint ConfigurarFechaHora(string sFecha, string sHora);
            [DispId(0x23)]
            uint ObtenerFechaHora();
            [DispId(0x24)]
            uint ObtenerDatosFiscalizacion();
            [DispId(0x25)]
            uint ConfigurarLineasEncabezado(ushort usLinea, string sTexto);
            /// <summary>
            /// Only the line number is passed, and the call returns a uint status, so the line text
            /// is not part of its return value.
            /// </summary>
            [DispId(0x26)]
            uint ObtenerLineasEncabezado(ushort usLinea);
            [DispId(0x27)]
            uint ConfigurarLineasCola(ushort usLinea, string sTexto);
            [DispId(40)]
            uint ObtenerLineasCola(ushort usLinea);
            [DispId(0x29)]
            uint Reset();
            [DispId(0x2a)]
            uint AvanzarPapel(ushort usLineas);
            [DispId(0x2b)]
            uint AbrirCajonDinero(byte bCajon);
            /// <summary>
            /// Ten positional ushort arguments with no defaults; the x, y, dx and dy values are
            /// each passed as low and high parts.
            /// </summary>
            [DispId(0x2c)]
            uint IniciarCargaPapel(ushort usEstacion, ushort usRotacion, ushort usXl, ushort usXh, ushort usYl, ushort usYh, ushort usDxl, ushort usDxh, ushort usDyl, ushort usDyh);
            [DispId(0x2d)]
            uint ExpulsarPapel();
            [DispId(0x2e)]
            uint LecturaMICR(byte bFormato);
            /// <summary>
            /// Only bFuente is required; bAnchoCarro and bTamPapel default to 0.
            /// </summary>
            [DispId(0x2f)]
            uint ConfigurarFuente(byte bFuente, byte bAnchoCarro = 0, byte bTamPapel = 0);
            [DispId(0x30)]
            uint ObtenerConfigFuente();
            /// <summary>
            /// Only the last two parameters are optional. bParam27 is a short with a default of -1,
            /// which lies outside the byte range the other parameters use.
            /// </summary>
            [DispId(0x31)]
            uint ConfigurarFormato(byte bParam1, byte bParam2, byte bParam3, byte bParam4, byte bParam5, byte bParam6, byte bParam7, byte bParam8, byte bParam9, byte bParam10, byte bParam11, byte bParam12, byte bParam13, byte bParam14, byte bParam15, byte bParam16, byte bParam17, byte bParam18, byte bParam19, byte bParam20, byte bParam21, byte bParam22, byte bParam23, byte bParam24, byte bParam25, byte bParam26, short bParam27 = -1, byte bParam28 = 0);
            [DispId(50)]
            uint ObtenerConfigFormato();
            [DispId(0x33)]
            uint ObtenerEstadoMecanismo();
            /// <summary>
            /// Ten required arguments with no defaults, including the reference invoice, date and
            /// serial.
            /// </summary>
            [DispId(0x34)]
            uint AbrirCF(byte bTipo, string sSucursal, string sCaja, string sRazonSocial, string sRuc, ushort usDv, string sFacturaReferencia, string sFechaReferencia, string sSerialReferencia, ushort usLogo);
            /// <summary>
            /// Only the last two string arguments are optional.
            /// </summary>
            [DispId(0x35)]
            uint ItemCF(ushort usTipoItem, string sDescripcionItem, string sCodigoItem, uint uiCantidadItem, string sUnidades, uint uiPrecioItem, byte bTipoImpuesto, string sDecCantidad = "", string sDecPrecio = "");
            [DispId(0x36)]
            uint SubtotalCF(byte bModo);
            [DispId(0x37)]
            uint DescuentoCF(byte bTipoDescuento, string sDescripcionDescuento, ushort usPorcentajeDescuento);
            [DispId(0x38)]
            uint PagoCF(byte bTipoPago, ushort usFormaPago, string sDescripcionPago, uint uiMontoPago);
            [DispId(0x39)]
            uint CerrarCF();
            [DispId(0x3a)]
            uint CancelarCF();
            /// <summary>
            /// ComentarioCF and LineaCNF share the same trailing formatting parameters, which
            /// default to 0 and false, so a call can pass only the text.
            /// </summary>
            [DispId(0x3b)]
            uint ComentarioCF(string sLinea, byte bAtributo = 0, byte bTipo = 0, byte bAncho = 0, byte bAlto = 0, bool boImprCaracteres = false);
            [DispId(60)]
            uint InformacionCF();
            [DispId(0x3d)]
            uint AbrirCNF();
            [DispId(0x3e)]
            uint LineaCNF(string sLinea, byte bAtributo = 0, byte bTipo = 0, byte bAncho = 0, byte bAlto = 0, bool boImprCaracteres = false);
            [DispId(0x3f)]
            uint CerrarCNF();
            [DispId(0x40)]
            uint ReporteZ();
            [DispId(0x41)]
            uint ReporteX();
            /// <summary>
            /// Only this Mf date-range variant takes a bTipo. The Ma range variants take a ulong
            /// filter instead.
            /// </summary>
            [DispId(0x42)]
            uint IniciarReporteMfRangoFechas(byte bTipo, string sFechaInicio, string sFechaFin);
            [DispId(0x43)]
            uint IniciarReporteMfRangoCierresZ(ushort usNumeroInicio, ushort usNumeroFin);
            [DispId(0x44)]
            uint ObtenerDatosReporteMf();
            [DispId(0x45)]
            uint FinalizarReporteMf();
            [DispId(70)]
            uint IniciarReporteMaRangoFechas(string sFechaInicio, string sFechaFin, ulong usFiltroTransacciones);
            [DispId(0x47)]
            uint IniciarReporteMaRangoCierresZ(ushort usNumeroInicio, ushort usNumeroFin, ulong usFiltroTransacciones);
            [DispId(0x48)]
            uint ObtenerDatosReporteMa();
            [DispId(0x49)]
            uint FinalizarReporteMa();
            [DispId(0x4a)]
            uint BusquedaReimpresionMa(byte bModo, byte bTipo, uint uiNumDoc);
            [DispId(0x4b)]
            uint CalcularTiempo(uint comando);
            /// <summary>
            /// The only method here that returns a string rather than a uint; the status code is
            /// formatted as decimal text.
            /// </summary>
            [DispId(0x4c)]
            string ObtenerRevision();
        }

        /// <summary>
        /// Returns the status as decimal text: the GetLastCommError code if it is nonzero,
        /// otherwise the GetMessageField result, which is 0 when the revision was read and stored.
        /// </summary>
        public string ObtenerRevision()
        {
            PurgeMessage();
            // Builds a one-character string from code point 0x1A00 and adds it as field 4 of the
            // outgoing message.
            string sDatos = Conversions.ToString(char.ConvertFromUtf32(0x1a00));
            uint uiRet = AddMessageField(ref sDatos, 4);
            uint uiSendRet = SendSerialMessage();
            // Keeps polling GetCommunicationState, with no delay or limit, until it returns
            // something other than 0x10; the reply is read only after that.
            do
            {
                uiRet = GetCommunicationState();
            }
            while (uiRet == 0x10);
            // The values from AddMessageField and the polling loop are overwritten here, so only
            // the last comm error decides whether the reply is read.
            uiRet = GetLastCommError();
            if (uiRet == 0)
            {
                // A 512-space buffer. uiNumBytes passes in its size and, since it is passed by
                // ref, comes back holding the count that is then used to trim the buffer.
                string sRevision = new string(' ', 0x200);
                uint uiNumBytes = 0x200;
                // Reads reply field 0x1a01. A nonzero result stays in uiRet and is returned
                // unchanged, and _RetornoObtenerRevision keeps its previous value.
                uiRet = GetMessageField(ref sRevision, ref uiNumBytes, 0x1a01);
                if (uiRet == 0)
                {
                // Keeps only the filled prefix, so for 20 bytes returned, Mid(sRevision, 1, 20) yields
                // characters 0 to 19. The checked cast throws OverflowException if the count
                // exceeds int.MaxValue. Mid throws if the count exceeds the buffer length.
                _RetornoObtenerRevision.sRevision = Mid(sRevision, 1, checked((int)uiNumBytes));
                // Reported as success only when the read call returned 0.
                uiRet = 0;
                }
            }
            return Conversions.ToString(uiRet);
        }

        /// <summary>
        /// A 1-based substring like VB Mid: Mid("ABCDEF", 2, 3) calls Substring(1, 3) and yields
        /// "BCD". Unlike VB, it does not clip, so a = 0, a negative b, or a + b - 1 past the end
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static string Mid(string s, int a, int b)
        {
            return s.Substring(a - 1, b);
        }

        /// <summary>
        /// Throws NullReferenceException on null, where VB Len returns 0.
        /// </summary>
        public static int Len(string s)
        {
            return s.Length;
        }

        /// <summary>
        /// Left("ABCDEF", 2) yields "AB". A count above the length throws
        /// ArgumentOutOfRangeException, where VB Left would return the whole string.
        /// </summary>
        public static string Left(string s, int count)
        {
            return s.Substring(0, count);
        }
    }
}
