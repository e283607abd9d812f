/*
 * Builds the hex-text payloads sent to the PIN pad and parses the replies it returns.
 * ConstruirMensajeVerifone turns ISO amounts and fixed screen texts into hex. For purchases it
 * fills static fields of Estructuras, which Escribe joins by reflection. Banda and Chip set the
 * capture-specific debit fields in that same shared static state, so they must run before the
 * debit block is written. DesgloseMensajeVerifone splits a reply into an operation code and data,
 * routes it to the chip or stripe path, fills the MensajeISO and the Iso8583 for the host, and
 * maps codes through Formateo. The remaining classes turn codes into user texts or check them
 * against fixed lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MerchantPOS;
using MerchantPOS.Trazas;
using OpenIsoBanesco;
using MerchantPOS.Modo_Captura;
using MerchantPOS.Generalidades_PinPad;

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Base for the capture modes. It keeps the ISO message, and each subclass returns its own hex
    /// fragment from Datos, setting shared debit fields in Estructuras as a side effect.
    /// </summary>
    abstract class Captura
    {
        /// <summary>
        /// ISO message passed to the subclasses; of the two shown, only Banda reads it, taking
        /// DE002.
        /// </summary>
        protected MensajeISO x;

        public Captura(MensajeISO x)
        {
            this.x = x;
        }

        /// <summary>
        /// Returns a hex-text fragment for the PIN pad command. The overrides shown also overwrite
        /// static Estructuras.Débito fields, so the order of Datos and Escribe matters.
        /// </summary>
        public abstract string Datos();
    }
    class Banda : Captura
    {
        public Banda(MensajeISO x) : base(x) { }

        public override string Datos()
        {
            // Nulling the working key and the 3DES flag makes Escribe(true) append nothing for
            // them, so a stripe debit block lacks both items.
            Estructuras.Débito.LlaveTrabajo = null;
            // The processing text has a leading separator only; Chip adds a trailing one as well.
            Estructuras.Débito.MensajeProcesado = Estructuras.separador + Utilidades.StringToHexa("PROCESANDO");
            Estructuras.Débito.Flag3DES = null;
            // The card number from DE002 goes as hex between the fixed prefix and a separator.
            return "2E" + Utilidades.StringToHexa(x.DE002)+ Estructuras.separador;
        }
    }
    class Chip : Captura
    {
        public Chip(MensajeISO x) : base(x) { }
        public override string Datos()
        {
            // For chip reads the key label, the processing text enclosed by separators and the
            // 3DES flag are all present in the debit block.
            Estructuras.Débito.LlaveTrabajo = Utilidades.StringToHexa("DUKPT ENCRYPTION");
            Estructuras.Débito.MensajeProcesado = Estructuras.separador + Utilidades.StringToHexa("PROCESANDO") + Estructuras.separador;
            Estructuras.Débito.Flag3DES = Utilidades.StringToHexa("1");
            // The chip fragment carries no card number, only hex of 0.
            return Utilidades.StringToHexa("0");
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Static fields whose values, in field order, form the credit and debit blocks of a purchase
    /// command. All values are hex text, so the blocks can be joined and turned into bytes in one
    /// step.
    /// </summary>
    internal class Estructuras
    {
        internal class Crédito
        {
            /// <summary>
            /// Set from ConstruirMensajeVerifone.MontoT before each write of the credit block.
            /// While it is null, Escribe appends nothing for it.
            /// </summary>
            public static string MontoTransaccion;
            public static string MontoAdicional;
            /// <summary>
            /// Read from the TipoTransaccionEMV setting when Crédito is first used, so a later
            /// change of the setting is not picked up.
            /// </summary>
            public static string TipoTransaccionEMV = Utilidades.StringToHexa(Properties.Settings.Default.TipoTransaccionEMV);
            public static string IndicadorMonto = "4D54";//MT 
            public static string IndicadorMontoAdicional = "4D41";//MA
        }

        internal class Débito
        {
            /// <summary>
            /// Set from the __valor argument of ConstruirMensajeVerifone.Compras; it is the first
            /// value of the debit block.
            /// </summary>
            public static string IndiceDeLlave;
            public static string LlaveTrabajo;
            public static string minPIN = Utilidades.StringToHexa("04");
            public static string maxPIN = Utilidades.StringToHexa("06");
            public static string nullFlag = Utilidades.StringToHexa("N");
            public static string mensaje1 = Utilidades.StringToHexa("COMPRA MAESTRO") + Estructuras.separador;
            /// <summary>
            /// Filled with the formatted amount from ConstruirMensajeVerifone.texto just before the
            /// debit block is written.
            /// </summary>
            public static string mensaje2;
            /// <summary>
            /// Set by Banda or Chip, which differ in whether a trailing separator follows the text.
            /// </summary>
            public static string MensajeProcesado;
            public static string Flag3DES;
        }
        /// <summary>
        /// Field separator in hex text, used between items of the blocks and of the screen
        /// messages.
        /// </summary>
        internal static string separador = "1C";

        /// <summary>
        /// Joins the values of the public static fields of Débito (true) or Crédito (false), in the
        /// order GetFields returns them. Null fields append nothing, so cleared fields drop out of
        /// the block. separador belongs to neither nested class, so it only appears where a field
        /// value already contains it.
        /// </summary>
        public static string Escribe(bool __debito)
        {
            System.Reflection.FieldInfo[] __campos = __debito == true ? typeof(Débito).GetFields() : typeof(Crédito).GetFields();
            StringBuilder funcion = new StringBuilder();

            foreach (var __campo in __campos)
            {
                // GetValue(null) works only because every field is static; a public instance field
                // added to either class would make this call throw.
                funcion.Append(__campo.GetValue(null));
            }
            return funcion.ToString();
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Builds byte payloads for PIN pad commands. The parameterless constructor sets the screen
    /// texts used by Z3 and Z8. The ISO constructor sets only the amounts used by Compra and
    /// Compras, so each method needs an instance built the matching way.
    /// </summary>
    class ConstruirMensajeVerifone
    {
        /// <summary>
        /// Backing field of texto; it holds the hex of the formatted amount, not the raw digits.
        /// </summary>
        private String MontoTransaccion;
        private String llave;

        /// <summary>
        /// Hex of the startup banner text that Z8 returns.
        /// </summary>
        internal string MensajeInicial { get; set; }
        internal string mensaje1 { get; set; }
        internal string mensaje2 { get; set; }
        internal string mensaje3 { get; set; }
        internal string mensaje4 { get; set; }
        /// <summary>
        /// Hex of DE004 as received, written as the credit block amount.
        /// </summary>
        public string MontoT { get; private set; }
        public string MontoA { get; private set; }
        /// <summary>
        /// Hex-text control code placed before the Z3 screen lines; only the parameterless
        /// constructor sets it.
        /// </summary>
        internal string limpiarMsj { get; set; }
        /// <summary>
        /// The setter takes a digit string in hundredths, divides it by 100 and formats it with N2
        /// in the current culture, then stores the upper-cased hex. For example, 000000150000
        /// becomes 1500, formatted as 1,500.00 under an English culture before conversion. A
        /// non-numeric value makes Convert.ToDecimal throw FormatException. The getter returns the
        /// stored hex.
        /// </summary>
        internal string texto
        {
            get { return MontoTransaccion ;}
            set { MontoTransaccion = Utilidades.StringToHexa((Convert.ToDecimal(value) / 100).ToString("N2")).ToUpper();}
        }

        public ConstruirMensajeVerifone()
        {
            // Each of the four screen lines is fifteen characters padded with spaces; mensaje4 is
            // all spaces and blanks the second line.
            mensaje1 = Utilidades.StringToHexa("  TRANSACCION  ");
            mensaje2 = Utilidades.StringToHexa("     COMPLETADA");
            mensaje3 = Utilidades.StringToHexa(" TERMINAL LISTO");
            mensaje4 = Utilidades.StringToHexa("               ");
            MensajeInicial = Utilidades.StringToHexa("** SolvaTia **");
            limpiarMsj = "1A";
        }

        public ConstruirMensajeVerifone(MensajeISO __iso)
        {
            // DE004 must be present, because texto below calls PadLeft on it, which throws on
            // null.
            MontoT = Utilidades.StringToHexa(__iso.DE004);
            // With no DE054 the additional amount is hex of twelve zeros. Otherwise the amount
            // digits are left-padded to 12 before the hex conversion.
            MontoA = (__iso.DE054 == null) ? Utilidades.StringToHexa("0".PadLeft(12, '0')): Utilidades.StringToHexa(__iso.DE054.PadLeft(12, '0'));                           
            // Padding to twelve digits keeps the value; texto then divides it by 100.
            texto = __iso.DE004.PadLeft(12, '0');
         
        }

        /// <summary>
        /// Returns the purchase payload. With __caso false, the credit block is written first and
        /// __caso is then forced to true, so the result is the credit block followed by the debit
        /// block. With __caso true, only the debit block is returned. __valor becomes the key index
        /// at the head of the debit block, and Banda or Chip Datos must already have set the other
        /// debit fields.
        /// </summary>
        internal byte[] Compras(string __valor, bool __caso)
        {
            string montos = String.Empty;
            if (!__caso)
            {
                // Amounts go into shared static fields right before writing, so the most recent
                // caller's values are the ones sent.
                Estructuras.Crédito.MontoTransaccion = MontoT;
                Estructuras.Crédito.MontoAdicional = MontoA;
                montos = Estructuras.Escribe(__caso);
                // Makes the second Escribe call below write the debit fields.
                __caso = true;
            }
            
            Estructuras.Débito.IndiceDeLlave = __valor;
            Estructuras.Débito.mensaje2 = texto;
            return Utilidades.HexToByteArray(montos + Estructuras.Escribe(__caso));
        }

        /// <summary>
        /// Payload with the credit block alone, using the amounts set by the ISO constructor.
        /// </summary>
        internal byte[] Compra()
        {
            Estructuras.Crédito.MontoTransaccion = MontoT;
            Estructuras.Crédito.MontoAdicional = MontoA;
            return Utilidades.HexToByteArray(Estructuras.Escribe(false));
        }

        /// <summary>
        /// Builds the reply sent back to the PIN pad after the host answer: DE039, one status
        /// digit, then tags 91, 71 and 72. Each present tag is written as key, byte length and
        /// value; an absent one is written as key plus 0100. The whole text, hex tag data included,
        /// passes once more through StringToHexa before conversion to bytes.
        /// </summary>
        internal byte[] E03(MensajeISO __trazaVpos)
        {
            char __financiero;
            string Valor = String.Empty;
            TAGS __enumTags = TAGS.T4F;
            // Tags are cleared first so that values from an earlier transaction are not sent when
            // DE055 lacks them.
            TagEMV.T91 = null;
            TagEMV.T71 = null;
            TagEMV.T72 = null;
            

            if (__trazaVpos.DE055 != null && __trazaVpos.DE055 != "")
            {
                // DesgloseChip receives the data prefixed with its length in three digits; for
                // example, a 40-character DE055 is passed as 040 followed by the data.
                TagEMV.DesgloseChip(0, __trazaVpos.DE055.Length.ToString().PadLeft(3, '0') + __trazaVpos.DE055, ref __enumTags, 'V');
            }

            // 00 gives status 0. Codes 90, 91, 96 and 97 are overwritten with FF and give status
            // 2. Any other code, including null, falls to the default and gives 1.
            switch (__trazaVpos.DE039)
            {
                case "00":
                    __financiero = '0';
                    break;
                case "90":
                case "91":
                case "96":
                case "97":
                    __trazaVpos.DE039 = "FF";
                    __financiero = '2';
                    break;
                default:
                    __financiero = '1';
                    break;
            }

            //Datos Recibidos
            Dictionary<string, string> __dicEMV = new Dictionary<string, string>();
            __dicEMV.Add("0091", TagEMV.T91);
            __dicEMV.Add("0071", TagEMV.T71);
            __dicEMV.Add("0072", TagEMV.T72);
            
            foreach (var __EMV in __dicEMV)
            {
                // The length is the byte count, half the hex length, and counts above 9 take the
                // two-digit branch. For example, a T91 of 20 hex characters is 10 bytes and takes
                // that branch.
                Valor += __EMV.Value == null ? (__EMV.Key + "0100") : __EMV.Key + Utilidades.EnteroToHexa(Utilidades.StringToArrayInt((__EMV.Value.Length / 2).ToString(), __EMV.Value.Length / 2 > 9 ? 2 : 1)) + __EMV.Value;
            }

            // For an approved reply with no tags, the text is 00, then 0, then each key followed
            // by 0100.
            string __Response = Utilidades.StringToHexa(__trazaVpos.DE039 + __financiero.ToString() + Valor);


            return Utilidades.HexToByteArray(__Response);
        }

        internal byte[] Z90()
        {
            // Each setting is converted to hex, and PadLeft adds zeros only when the result is
            // shorter than two characters.
            string __lectura = Utilidades.StringToHexa(Properties.Settings.Default.ModoLecura).PadLeft(2, '0');
            string __dispositivo = Utilidades.StringToHexa(Properties.Settings.Default.DispositivoLectura).PadLeft(2, '0');

            // Payload is the reading mode followed by the device.
            return Utilidades.HexToByteArray(__lectura + __dispositivo);
        }

        /// <summary>
        /// Chooses the next step in __p and returns __p1 unchanged as bytes. In financial mode the
        /// step is an asterisk plus Principal.detalles.codigoInicio; otherwise it is Z8, whose
        /// handler can switch financial mode on.
        /// </summary>
        internal byte[] SeleccionVerificacionLlaves(out string __p, string __p1)
        {
            if (Principal.financiero)
            {
                __p = "*" + Principal.detalles.codigoInicio;
            }
            else
            {
                __p = "Z8";
            }

            return Utilidades.HexToByteArray(__p1);
        }

        /// <summary>
        /// Returns the screen command: hex of 3, the clear code, then two lines. __i equal to 1
        /// shows the completion lines, and any other value shows the ready line over a blank line.
        /// __p becomes E07 only when __i is 3 and FIN otherwise, so a value of 1 ends the flow
        /// after the completion screen.
        /// </summary>
        internal byte[] Z3(Int32 __i, out string __p)

        {
            if (__i != 3)
            __p = "FIN";
            else
                __p = "E07";

            return Utilidades.HexToByteArray(Utilidades.StringToHexa("3") + limpiarMsj + Estructuras.separador + ((__i == 1) ? mensaje1 : mensaje3) + Estructuras.separador + ((__i == 1) ? mensaje2 : mensaje4));
        }

        /// <summary>
        /// When not in financial mode and Solicitud_CargaPk is set, the next step is *E06.
        /// Otherwise the shared Principal.financiero flag is turned on and the flow ends. Either
        /// way the banner bytes are returned, so the instance needs the parameterless constructor.
        /// </summary>
        internal byte[] Z8(out string __p)
        {
            if (!Principal.financiero && MerchantPOS.Properties.Settings.Default.Solicitud_CargaPk)
            {
                __p = "*E06";
            }
            else
            {
                Principal.financiero = true;
                __p = "FIN";
            }

            return Utilidades.HexToByteArray(MensajeInicial);
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Parses one PIN pad reply. The constructor splits off the operation code and, for purchases,
    /// the read-device character. OperacionChip, OperacionBanda and Compras then read the remaining
    /// text and fill the ISO data passed by reference.
    /// </summary>
    class DesgloseMensajeVerifone
    {
        /// <summary>
        /// Reply text left after the operation code is split off.
        /// </summary>
        internal string trazaCompra;
        /// <summary>
        /// Offset in trazaCompra where card or PIN data start: 1 when a device character leads the
        /// purchase data, otherwise 0.
        /// </summary>
        private int posicion;
        internal string codigoOperacion;
        /// <summary>
        /// First character of purchase data, where E selects the chip path in Compras. When it is
        /// not set it keeps the default char, which leads to the stripe path.
        /// </summary>
        private Char lecturaDispositivo;

        /// <summary>
        /// Builds the host message; its messageIso_VPOS is handed to the caller as the Iso8583
        /// result.
        /// </summary>
        private Trazas.Mensaje_Mercury irHost { get; set; }

        internal DesgloseMensajeVerifone(string __traza, Int32 __elementos, Boolean __compras)
        {
            
            irHost = new Trazas.Mensaje_Mercury();
            
            posicion = 0;

            // With encryption on and a one-character code, the whole text is kept as data and the
            // code is set to 00.
            if (LlavesPinPad.Encripcion() == true && __elementos == 1)
            {
                this.codigoOperacion = "00";
                this.trazaCompra = __traza;
            }
            else
            {
                // Otherwise the first __elementos characters are the code. Remove then strips as
                // many characters as the code string has, not __elementos.
                this.codigoOperacion = (__elementos == 0) ? "00" : __traza.Substring(0, __elementos);
                this.trazaCompra = __traza.Remove(0, this.codigoOperacion.Length);
                // A dot becomes 00 only after the split, so the split used the dot's length of
                // one.
                this.codigoOperacion = codigoOperacion.Replace(".", "00");
            }

            // For purchases with code 00, the first data character is the read device, and
            // posicion skips past it.
            if (__compras && this.codigoOperacion.Equals("00"))
            {
                posicion = 1;
                lecturaDispositivo = Convert.ToChar(trazaCompra.Substring(0, 1));
            }
        }

        /// <summary>
        /// Parses EMV data from posicion with DesgloseChip; a result other than 00 returns Formateo
        /// of TagEMV.respuestaEmv. With SolicitoPIN true the step becomes E02 and the code stays
        /// 00. Otherwise T9F27 decides: 80 builds the host message, 40 and 00 set codes from T8A
        /// and may fill receipt data, and anything else ends with FIN. The returned code always
        /// passes through Formateo.
        /// </summary>
        internal string OperacionChip(bool SolicitoPIN, ref TagEMV TagEMVFlujo, ref MensajeISO __datosVpos, ref Iso8583 __trazaToMercury, ref String __tipoOperacion)
        {
            EsquemaTarjeta infoEsqTarjeta;
            DetalleRecibo __datoRecibo;
            TAGS __enumTags = TAGS.T4F;
            bool __emvValido = false;
            // Any code other than 00 skips parsing and is returned mapped.
            if (this.codigoOperacion == "00")
            {
                if (TagEMV.DesgloseChip(posicion, trazaCompra, ref __enumTags, 'V').Equals("00"))
                {
                    //Solicitud PIN
                    if (SolicitoPIN == false)
                    {
                        infoEsqTarjeta = new EsquemaTarjeta();
                        __datoRecibo = new DetalleRecibo();
                        infoEsqTarjeta.IdentificadorTarjeta(TagEMV.T4F);
                        int cases;
                        switch (TagEMV.T9F27)
                        {
                            case "80":
                                // When the sixth hex digit of T95 is 4, the PIN block is read from
                                // the data after TagEMV.posicionEmv, in PinBlockData mode 3 with
                                // encryption and 2 without. A credit card then gets DE003 110000
                                // and is marked so that field 3 of the built message becomes
                                // 130000.
                                if (TagEMV.T95.Substring(5, 1) == "4")
                                {

                                    cases = (LlavesPinPad.Encripcion() == true) ? 3 : 2;
                                    new PinBlockData(cases).ObtienePinblock(trazaCompra.Substring(TagEMV.posicionEmv, trazaCompra.Length - TagEMV.posicionEmv));
                                    __datosVpos.DE052 = PinBlockData.PinBlock;
                                    __datosVpos.DE053 = PinBlockData.KeySerialNumber;

                                    if (infoEsqTarjeta.Tipo.Equals("CREDITO"))
                                    {
                                        __datosVpos.DE003 = "110000";
                                        __emvValido = true;
                                    }
                                }
                                // The card number is the part of T57 before the first D. A T57
                                // with no D makes IndexOf return -1 and Substring throw.
                                __datosVpos.DE002 = TagEMV.T57.Substring(0, TagEMV.T57.IndexOf("D"));
                                // DE007 is characters two to five of T9A followed by T9F21.
                                __datosVpos.DE007 = TagEMV.T9A.Substring(2, 4) + TagEMV.T9F21;
                                __datosVpos.DE014 = TagEMV.T5F24.Substring(0, 4).PadLeft(4, '0');
                                // With an empty T5F34, DE023 is set to 000 only when
                                // infoEsqTarjeta.Producto contains the checked brand text, and is
                                // left as is otherwise. A present value is left-padded, so 1
                                // becomes 001.
                                if (TagEMV.T5F34 == "")
                                {
                                    if (infoEsqTarjeta.Producto.Contains("VISA") == true)
                                    {
                                        __datosVpos.DE023 = "000";
                                    }
                                }
                                else
                                {
                                    __datosVpos.DE023 = TagEMV.T5F34.PadLeft(3, '0');
                                }
                                __datosVpos.DE035 = TagEMV.T57;
                                // An AID containing 043060 is routed as DEB with T57 unchanged.
                                // Others go as HOST, and a DE035 shorter than 38 is rebuilt: every
                                // F is removed, zeros pad it to 37, and an F is appended, giving
                                // exactly 38 characters.
                                if (TagEMV.T4F.Contains("043060"))
                                {
                                    __tipoOperacion = "DEB";
                                }
                                else
                                {
                                    __tipoOperacion = "HOST";
                                    if (__datosVpos.DE035.Length < 38)
                                    {
                                        __datosVpos.DE035 = TagEMV.T57.Replace("F", "").PadRight(37, '0') + "F";
                                    }
                                }
                                // DE055 is rebuilt from the parsed tag list instead of being
                                // copied from the reply.
                                __datosVpos.DE055 = ValidarEmv.Objeto<EtiquetadoEmv>(TagEMV.lista);
                                // ArmarMensaje picks the layout from the card type; field 3 is
                                // overwritten afterwards when the PIN branch marked a credit card.
                                irHost.ArmarMensaje(infoEsqTarjeta.Tipo, __datosVpos);
                                if (__emvValido == true)
                                {
                                    irHost.messageIso_VPOS[3] = "130000";
                                }
                                __trazaToMercury = irHost.messageIso_VPOS;
                                break;
                            case "40":
                                // For step E13, receipt data are filled only when the card scheme
                                // exists and flagDetalle is on, and the code then stays 00. In
                                // every other case the code becomes T8A.
                                if (__tipoOperacion.Equals("E13"))
                                {
                                    if (infoEsqTarjeta.Existe == true && (Properties.Settings.Default.flagDetalle == true))
                                    {
                                        __datosVpos.infoRecibo = __datoRecibo.detalleRecibo(__datoRecibo, TagEMVFlujo, infoEsqTarjeta);                                   
                                    }
                                    else
                                    {
                                        this.codigoOperacion = TagEMV.T8A;
                                    }
                                }
                                else
                                {
                                    this.codigoOperacion = TagEMV.T8A;
                                }
                                break;
                            case "00":
                                // Receipt data are always filled here. T8A Z1 gives code 10 and
                                // FIN, and T8A 00 gives code 11 and REV, which Formateo turns into
                                // 19 and 20. Any other T8A keeps code 00 and the step as given.
                                __datosVpos.infoRecibo = __datoRecibo.detalleRecibo(__datoRecibo, TagEMVFlujo, infoEsqTarjeta);
                                if (TagEMV.T8A.Equals("Z1"))
                                {
                                    this.codigoOperacion = "10";
                                    __tipoOperacion = "FIN";
                                }
                                if(TagEMV.T8A.Equals("00"))
                                {
                                    __tipoOperacion = "REV";
                                    this.codigoOperacion = "11";
                                }
                                break;
                            default:
                                __tipoOperacion = "FIN";
                                break;
                        }
                    }
                    else
                    {
                        __tipoOperacion = "E02";
                    }
                }
                else
                {
                    return Formateo(TagEMV.respuestaEmv);
                }
            }

            

            return Formateo(this.codigoOperacion);
        }

        /// <summary>
        /// Maps PIN pad codes to the caller's two-digit codes. 00 stays 00, listed codes map to 12
        /// through 35 (for example 05 to 15 and Z1 to 35), and anything else, null included, maps
        /// to 99.
        /// </summary>
        private string Formateo(String codigoOperacion)
        {
            switch (codigoOperacion)
            {
                case "00":
                    return "00";
                case "01":
                    return "12";
                case "02":
                    return "13";
                case "03":
                    return "14";
                case "05":
                    return "15";
                case "06":
                    return "16";
                case "08":
                    return "17";
                case "09":
                    return "18";
                case "10":
                    return "19";
                case "11":
                    return "20";
                case "70":
                    return "21";
                case "71":
                    return "22";
                case "72":
                    return "23";
                case "73":
                    return "24";
                case "74":
                    return "25";
                case "76":
                    return "26";
                case "77":
                    return "27";
                case "78":
                    return "28";
                case "80":
                    return "29";
                case "A1":
                    return "30";
                case "A3":
                    return "31";
                case "B1":
                    return "32";
                case "F1":
                    return "33";
                case "Y1":
                    return "34";
                case "Z1":
                    return "35";
                default:
                    return "99";
            }
        }

        /// <summary>
        /// Runs only on code 00 and returns the code unformatted; Compras formats it. With
        /// SolicitoPIN, the data after posicion are a PIN block, read in mode 1 with encryption and
        /// 0 without, and Track adds the remaining data. Without it, the data are track data that
        /// Track parses and validates, and ValidacionBanda may change the code by reference.
        /// </summary>
        internal string OperacionBanda(bool SolicitoPIN, Track __banda, ref MensajeISO __datosVpos, ref Iso8583 __trazaToMercury, ref string __tipoOperacion)
        {
            if (this.codigoOperacion == "00")
            {
                if (SolicitoPIN == true)
                {
                    //se solicitó la clave pin
                    __datosVpos.DE052 = null;
                    if (LlavesPinPad.Encripcion() == true)
                    {
                        new PinBlockData(1).ObtienePinblock(this.trazaCompra.Substring(this.posicion, this.trazaCompra.Length - this.posicion));
                    }
                    else
                    {
                        new PinBlockData(0).ObtienePinblock(this.trazaCompra.Substring(this.posicion, this.trazaCompra.Length - this.posicion));
                    }
                    __datosVpos.DE052 = PinBlockData.PinBlock;
                    __datosVpos.DE053 = PinBlockData.KeySerialNumber;
                    Track.InformacionComplementaria(irHost, ref __datosVpos, ref __tipoOperacion);
                }
                else
                {
                    //se solicitó la banda magnética
                    Track.DesgloseBanda(this.trazaCompra.Substring(this.posicion, this.trazaCompra.Length - this.posicion), ref __datosVpos);
                    Track.ValidacionBanda(ref __datosVpos, ref codigoOperacion, ref __tipoOperacion, irHost, 'V');
                }
                // The host message is handed out on both branches, even when validation changed
                // the code.
                __trazaToMercury = irHost.messageIso_VPOS;
            }

            return this.codigoOperacion;
        }

        /// <summary>
        /// Chooses the read path from lecturaDispositivo. E sets entry mode 051 and the chip path,
        /// requesting PIN handling when __codigoAdicional is E1A. Any other character sets 021 and
        /// the stripe path without PIN. __codigoAdicional serves as both the incoming and the
        /// outgoing step.
        /// </summary>
        internal string Compras(ref MensajeISO __datosVpos, ref Iso8583 __trazaToMercury, ref TagEMV __tagEMV, ref Track __banda, ref string __codigoAdicional)
        {
            // Only code 00 reads card data; any other code is returned mapped.
            if (this.codigoOperacion.Equals("00"))
            {
                if (this.lecturaDispositivo == 'E')
                {
                    __datosVpos.DE022 = "051";
                    this.codigoOperacion = OperacionChip(__codigoAdicional.Equals("E1A"), ref __tagEMV, ref __datosVpos, ref __trazaToMercury, ref __codigoAdicional);
                    return this.codigoOperacion;
                }
                else
                {
                    __datosVpos.DE022 = "021";
                    this.codigoOperacion = OperacionBanda(false, __banda, ref __datosVpos, ref __trazaToMercury, ref __codigoAdicional);
                }
            }
            // The code is mapped here. The chip path returns above, because OperacionChip already
            // formats its value.
            return this.Formateo(this.codigoOperacion);
        }

        /// <summary>
        /// string.Compare is non-zero when the first character is not F, and Convert.ToBoolean
        /// turns that into true. So a reply starting with F gives 00 and any other first character
        /// gives 18. An empty __traza makes Substring throw.
        /// </summary>
        internal string ValidacionDeLlaves(string __traza)
        {
            if (Convert.ToBoolean(string.Compare("F", __traza.Substring(0, 1))))
            {
                return "18";
            }
            return "00";
        }

        /// <summary>
        /// Rewrites the steps E16 and E17 in __rsp to E07 and returns the first two characters of
        /// the reply as the code.
        /// </summary>
        internal string LlavesPublicas(string __traza, ref string __rsp)
        {
            __rsp = __rsp.Replace("E16", "E07").Replace("E17", "E07");
            return __traza.Substring(0, 2);
        }

        /// <summary>
        /// Reads the terminal serial from the first eleven characters, drops its hyphens and stores
        /// it in Principal.SerialTerminal. The later fields start at the serial length plus two, so
        /// their offsets shift with the number of hyphens; with two hyphens the version starts at
        /// 11, as in DatosTemporalPinPad. A reply too short for these reads makes Substring throw.
        /// The next step is always V08, and the code split off by the constructor is returned.
        /// </summary>
        internal string ParametrosPinPad(String __traza, out String __p) 
        {
            Principal.SerialTerminal = __traza.Substring(0, 11).Replace("-", "");
            int i = Principal.SerialTerminal.Length + 2;
            string version = __traza.Substring(i, 8); i += version.Length;
            string aplicacion = __traza.Substring(i, 6); i += aplicacion.Length;
            string kernel = __traza.Substring(i, 7); i += kernel.Length;
            string pin = __traza.Substring(i, 1); i += pin.Length;
            string ModeloPP = __traza.Substring(i, 2);
            __p = "V08";
            return codigoOperacion;
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Turns a PIN pad or connection error code into a user message, appending the same closing
    /// text to both matched and unknown codes.
    /// </summary>
    public class EstadoOperacionVx
    {
        private string __textoAdicional;

        public string statusOperacionVx(string __codigo)
        {
            __textoAdicional = "De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@solvatia.com";
            var codigos = new Dictionary<string, string>()
            {
                { "02","Falla en la ejecución del inicio de la aplicación EMV ..."},
                { "03","Fallo la ejecución de la lectura de datos..."},
                { "05","Transacción Cancelada desde el terminal..."},
                { "06","Tarjeta extraída del lector inteligente..."},
                { "08","Falló Ejecución del 1er o 2do GENERATE AC..."},
                { "09","Transacción Cancelada por vencimiento del tiempo en la espera del ingreso del Pin fuera de línea..."},
                { "15","El número de paquetes de datos enviados por el ECR no coincide con lo calculado por el PinPad..."},
                { "70","Error de Formato..."},
                { "72","Error en la Apertura de Banda Magnética..."},
                { "73","Tiempo Expirado, PinPad no responde la solicitud de compra..."},
                { "74","Error en Lectura de Banda..."},
                { "76","Error en el monto de la transacción..."},
                { "77","No se ha podido procesar su solicitud de pago para tarjeta de DEBITO, FAVOR intentar de nuevo..."},
                { "80","Error Inicio Tarjeta CHIP..."},
                { "A1","ID de la aplicación se encuentra Restringido..."},
                { "A3","Inconsistencia en la información generada durante el proceso de lectura del CHIP..."},
                { "B1","Tarjeta CHIP se encuentra Restringida..."},
                { "C0","La operación que desea realizar no puede ser procesada, verifique que el Dispositivo de pago se encuentre conectado..."},
                { "C1","Acceso denegado, no cuenta con los privilegios suficientes para realizar la conexión..."},
                { "C2","El nombre del puerto configurado es inválido..."},
                { "C4","No se puede aperturar la conexión, el PUERTO seleccionado se encuentra ocupado..."},
                { "E0","Longitud inválida durante el proceso de lectura Emv..."},
                { "E1","Error durante el proceso de lectura del Chip..."},
                { "F1","Falla en la ejecución del Fallback por los dígitos incorrectos del Código de Servicio..."},
                { "F2","No se permiten Fallback en las solicitudes de compra..."},
            };

            // Equals on the key is case-sensitive; a null code matches nothing and gets the
            // generic message.
            var query = from x in codigos where x.Key.Equals(__codigo) select x;

            return (query.Count() > 0) ? query.First().Value + __textoAdicional : "No se pudo procesar la transacción. Por favor intente nuevamente..." + __textoAdicional;
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// Maps result codes to descriptions; the class serves as both the lookup and the list item
    /// type.
    /// </summary>
    public class StatusOperacion
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }

        /// <summary>
        /// Empty input is treated as 99, which reads as no response. Codes in the list are unique,
        /// so First returns the only match. Unknown or null input gives Operación Invalida. The
        /// list is rebuilt on every call.
        /// </summary>
        public string statusOperacion(string Parm01)
        {
            if(Parm01 == "")
            {
                Parm01 = "99";
            }
            var stsTransaccion = new List<StatusOperacion>
            {
                new StatusOperacion
                {
                    Codigo = "00",
                    Descripcion = "Operación Exítosa, Transacción Completada"
                },
                new StatusOperacion
                {
                    Codigo = "01",
                    Descripcion = "Operación No Exítosa, Fallo la Ejecución de la Selección de Aplicación"
                },
                new StatusOperacion
                {
                    Codigo = "02",
                    Descripcion = "Operación No Exítosa, Fallo el proceso de inicio flujo EMV"
                },
                new StatusOperacion
                {
                    Codigo = "03",
                    Descripcion = "Operación No Exítosa, Fallo la ejecución de la lectura de datos"
                },
                new StatusOperacion
                {
                    Codigo = "04",
                    Descripcion = "Operación No Exítosa, LA CAGASTE RATA"
                },
                new StatusOperacion
                {
                    Codigo = "05",
                    Descripcion = "Operación No Exítosa, Transacción Cancelada desde el terminal"
                },
                new StatusOperacion
                {
                    Codigo = "06",
                    Descripcion = "Operación No Exítosa, Tarjeta extraída del lector inteligente"
                },
                new StatusOperacion
                {
                    Codigo = "08",
                    Descripcion = "Operación No Exítosa, Falló Ejecución del 2do GENERATE AC"
                },
                new StatusOperacion
                {
                    Codigo = "09",
                    Descripcion = "Operación No Exítosa, Transacción Cancelada por vencimiento del tiempo en la espera del ingreso del Pin fuera de línea"
                },
                new StatusOperacion
                {
                    Codigo = "10",
                    Descripcion = "Operación No Exítosa, Falló Autenticación Externa"
                },
                new StatusOperacion
                {
                    Codigo = "15",
                    Descripcion = "Operación No Exítosa, El número de paquetes de datos enviados por el ECR no coincide con lo calculado por el PinPad."
                },
                new StatusOperacion
                {
                    Codigo = "16",
                    Descripcion = "Operación No Exítosa, El número de paquetes de datos enviados por PinPad es incompleta, Se le agradece volver a intentar"
                },
                new StatusOperacion
                {
                    Codigo = "17",
                    Descripcion = "Operación No Exítosa, El código de Operación utilizado es invalido..." 
                },
                new StatusOperacion
                {
                    Codigo = "18",
                    Descripcion = "Operación No Exítosa, EL Indice utilizado es Incorrecto..." 
                },
                new StatusOperacion
                
                {
                    Codigo = "70",
                    Descripcion = "Operación No Exítosa, Error de Formato"
                },
                new StatusOperacion
                {
                    Codigo = "71",
                    Descripcion = "Operación No Exítosa, Error Inicio Banda Magnética"
                },
                new StatusOperacion
                {
                    Codigo = "72",
                    Descripcion = "Operación No Exítosa, Apertura de Banda Magnética"
                },
                new StatusOperacion
                {
                    Codigo = "73",
                    Descripcion = "Operación No Exítosa, Tiempo Expirado   "
                },
                new StatusOperacion
                {
                    Codigo = "74",
                    Descripcion = "Operación No Exítosa, Error en Lectura de Banda"
                },
                new StatusOperacion
                {
                    Codigo = "75",
                    Descripcion = "Operación No Exítosa, Comando cancelado desde el Dispositivo Maestro"
                },
                new StatusOperacion
                {
                    Codigo = "76",
                    Descripcion = "Operación No Exítosa, Error en el monto de la transacción"
                },
                new StatusOperacion
                {
                    Codigo = "77",
                    Descripcion = "Operación No Exítosa, Error en la ejecución del comando E01/E0B"
                },
                new StatusOperacion
                {
                    Codigo = "80",
                    Descripcion = "Operación No Exítosa, Error Inicio Tarjeta CHIP"
                },
                new StatusOperacion
                {
                    Codigo = "99",
                    Descripcion = "Operación No Exítosa, Sin respuesta"
                },
                new StatusOperacion
                {
                    Codigo = "A1",
                    Descripcion = "Operación Exítosa, AID se encuentra Restringido"
                },
                new StatusOperacion
                {
                    Codigo = "A3",
                    Descripcion = "Operación No Exítosa, Inconsistencia en la información generada durante el proceso de lectura del CHIP"
                },
                new StatusOperacion
                {
                    Codigo = "B1",
                    Descripcion = "Operación No Exítosa, Tarjeta CHIP se encuentra Restringida"
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C1",
                    Descripcion = "Operación No Exítosa, Acceso denegado, no cuenta con los privilegios suficientes para realizar la conexión."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C2",
                    Descripcion = "Operación No Exítosa, El nombre del puerto configurado es inválido, el mismo debe comenzar por COM más su correlativo correspondiente."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C3",
                    Descripcion = "Operación No Exítosa, El terminal esta conectado a un puerto distinto al parametrizado...Se le recomienda validar el puerto de conexión desde la PC  a través del menu Administrador de Dispositivos."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C4",
                    Descripcion = "Operación No Exítosa, No se puede aperturar la conexión, ya que el puerto seleccionado se encuentra ocupado, se sugiere reiniciar el terminal."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C5",
                    Descripcion = "Operación No Exítosa, Se esta intentando enviar una información nula hacia el Dispositivo de Pago. Se recomienda reiniciar el terminal y realizar una nueva Operación."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C6",
                    Descripcion = "Operación No Exítosa, Tiempo Expirado en el envío de la información hacia el Disposito de Pago. Se recomienda realizar una nueva Operación."
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C7",
                    Descripcion = "Operación No Exítosa, No se recibe respuesta de parte del terminal, durante el proceso de lectura de la tarjeta. "
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C8",
                    Descripcion = "Operación No Exítosa, Error en la Data recibida por el Dispositivo de Pago. "
                }
                ,
                new StatusOperacion
                {
                    Codigo = "C9",
                    Descripcion = "Operación No Exítosa, Puerto Cerrado. "
                }
                ,
                new StatusOperacion
                {
                    Codigo = "F1",
                    Descripcion = "Operación No Exítosa, Falla en la ejecución del Fallback por los dígitos incorrectos del Código de Servicio. "

                }
            };

            var query = from v in stsTransaccion where v.Codigo.Equals(Parm01) select v;

            return (query.Count() > 0) ? query.First().Descripcion : "Operación Invalida";
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
   public class TeclaPresionada
    {
        public string CodigoTeclado { get; set; }
        public string DescripcionTeclado { get; set; }

        /// <summary>
        /// Keypad codes are not the key digits themselves; for example, 05 is key 4 and 14 is key
        /// 0.
        /// </summary>
        public string teclaPresionada(string Parm02)
         {
                var tecla = new List<TeclaPresionada>
                    {
                        new TeclaPresionada
                        {
                            CodigoTeclado = "01",
                            DescripcionTeclado = "Pulso el boton 1"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "02",
                            DescripcionTeclado = "Pulso el boton 2"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "03",
                            DescripcionTeclado = "Pulso el boton 3"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "05",
                            DescripcionTeclado = "Pulso el boton 4"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "06",
                            DescripcionTeclado = "Pulso el boton 5"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "07",
                            DescripcionTeclado = "Pulso el boton 6"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "09",
                            DescripcionTeclado = "Pulso el boton 7"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "10",
                            DescripcionTeclado = "Pulso el boton 8"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "11",
                            DescripcionTeclado = "Pulso el boton 9"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "14",
                            DescripcionTeclado = "Pulso el boton 0"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "15",
                            DescripcionTeclado = "Pulso el boton ENTER"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "0&",
                            DescripcionTeclado = "Pulso el boton CLEAR"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "16",
                            DescripcionTeclado = "Pulso el boton Barra Espaciadora"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "17",
                            DescripcionTeclado = "Pulso el boton A"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "18",
                            DescripcionTeclado = "Pulso el boton B"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "19",
                            DescripcionTeclado = "Pulso el boton C"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "20",
                            DescripcionTeclado = "Pulso el boton D"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "21",
                            DescripcionTeclado = "Pulso el boton F1"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "22",
                            DescripcionTeclado = "Pulso el boton F2"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "23",
                            DescripcionTeclado = "Pulso el boton F3"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "24",
                             DescripcionTeclado = "Pulso el boton F4"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "13",
                            DescripcionTeclado = "Pulso el boton *"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "25",
                            DescripcionTeclado = "Pulso el boton #"
                        },
                        new TeclaPresionada
                        {
                            CodigoTeclado = "0?",
                            DescripcionTeclado = "Pulso el boton CANCELAR"
                        }

                    };

                var query = from u in tecla where u.CodigoTeclado.Equals(Parm02) select u;

                // A code missing from the list makes SingleOrDefault return null, and reading
                // DescripcionTeclado then throws NullReferenceException, so only listed codes may
                // be passed.
                return query.SingleOrDefault().DescripcionTeclado;
            
        }

    }
}

namespace MerchantPOS.Verifone.Vx820
{
   /// <summary>
   /// Splits a terminal info reply at fixed offsets: serial in the first 11 characters with hyphens
   /// removed, then 8 characters of system version, 6 of application, 7 of kernel, 1 brand
   /// character and 2 of model, 35 characters in all.
   /// </summary>
   public class DatosTerminal
    {
        public string SerialTerminal { get; set; }
        public string VersionSistemaOp { get; set; }
        public string VersionAplicacion { get; set; }
        public string VersionKernel { get; set; }
        public string MarcaTerminal { get; set; }
        public string ModeloTerminal { get; set; }

        public string DatosTemporalPinPad(string Parm03)
        {
            string __Response = string.Empty;

            try
            {
                SerialTerminal = Parm03.Substring(0, 11).Replace("-", "");
                VersionSistemaOp = Parm03.Substring(11, 8);
                VersionAplicacion = Parm03.Substring(19, 6);
                VersionKernel = Parm03.Substring(25, 7);
                MarcaTerminal = Parm03.Substring(32, 1);
                ModeloTerminal = Parm03.Substring(33, 2);

                __Response = "00";
            }
            catch (ArgumentOutOfRangeException)
            {
                // A reply shorter than 35 characters returns 03, and the properties read before
                // the failing Substring keep their new values. A null Parm03 throws
                // NullReferenceException, which this catch does not handle.
                __Response = "03";
            }

            return __Response;
        }
    }
}

namespace MerchantPOS.Verifone.Vx820
{
    public class TipoOperacion
    {
        /// <summary>
        /// Returns true when Parm05 is not one of the six listed commands and false when it is.
        /// Find returns null when nothing matches, so a null Parm05 also gives true.
        /// </summary>
        public bool tipoOperacion(string Parm05)
         {
                var operaciones = new List<string>
                    {
                        "Z1",
                        "Z2",
                        "Z3",
                        "Z8",
                        "V11",
                        "DSP"
                    };

                var verificarOp = operaciones.Find(r => r == Parm05);
                
                return (verificarOp == null);
         }
    }
}
