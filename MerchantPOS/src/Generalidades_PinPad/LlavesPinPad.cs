/*
 * Loads EMV public keys and application identifiers (AIDs) into a pinpad over a serial connection,
 * and holds the static state those exchanges share. CargaActualizacionLlaves walks listaPk and
 * sends each key through ValidacionLlaves, which stores the request code and key text in static
 * fields before calling ConexionPinPad. ObtenerCapk and CargarIdAplicacion build the byte payloads
 * from those fields, with a layout chosen by fabricante for Verifone or Ingenico. Before loading
 * starts, fabricante, comPinPad, portPinPad and listaPk must be set.
 * DetalleDispositivos.OperacionInicialPinPad and Capk do this.
 */
using MerchantPOS;
using MerchantPOS.Properties;
using System;
using System.Linq;
using System.Collections.Generic;
using MerchantPOS.Comunicacion;
using MerchantPOS.Modo_Captura;
using MerchantPOS.Generalidades_PinPad;
using MerchantPOS.Trazas;
using System.Threading;
using OpenIsoBanesco;
using System.IO.Ports;

namespace MerchantPOS.Generalidades_PinPad
{
    /// <summary>
    /// Clase que contiene la gestión de generación de llaves en pinpad y emisión de comandos relacionados
    /// </summary>
    public static class LlavesPinPad
    {
        /// <summary>
        /// Chooses the payload layout in ObtenerCapk and CargarIdAplicacion.
        /// DetalleDispositivos.CierreSesion sends its extra close command only when this is
        /// Verifone.
        /// </summary>
        public static DetalleDispositivos.Fabricante fabricante;
        /// <summary>
        /// Each entry is one key record written as hex text. CargaActualizacionLlaves iterates over
        /// a copy of the list, and a null list skips loading entirely.
        /// </summary>
        public static List<string> listaPk;
        /// <summary>
        /// Assigned only in ObtenerCapk, yet CargaActualizacionLlaves and CargarIdAplicacion read
        /// it, so they depend on ObtenerCapk having run for the current key.
        /// </summary>
        private static EsquemaTarjeta esquema;
        /// <summary>
        /// Shared scratch state. ValidacionLlaves writes solicitudKEY and llavePublica, and
        /// ObtenerCapk reads them. rid and IdentificadorAID carry the current key's RID and AID to
        /// CargarIdAplicacion, and idAplicacion accumulates Ingenico AID records.
        /// </summary>
        private static string respuesta = string.Empty,
                              idAuxiliar = string.Empty,
                              idAplicacion,
                              llavePublica,
                              rid,
                              solicitudKEY,
                              IdentificadorAID;
        /// <summary>
        /// Shared result buffer. When fabricante is neither Verifone nor Ingenico, both builders
        /// return whatever it last held, which starts as an empty array.
        /// </summary>
        private static byte[] retorno = new byte[0];

        /// <summary>
        /// Connection and port passed by reference to ConexionPinPad on every exchange.
        /// DetalleDispositivos.Capk assigns both before it calls CargaActualizacionLlaves.
        /// </summary>
        internal static ConexionUSB comPinPad;
        internal static SerialPort portPinPad;
        internal static MensajeISO isoMerchant;
        internal static Iso8583 isoToMercury;
        /// <summary>
        /// Set by WorkingKey. DetalleDispositivos copies it into DE056 of the merchant message
        /// before it sends the working-key command.
        /// </summary>
        internal static string llaveWk;

        /// <summary>
        /// Método que convierte texto en una lista para generación de llave en pinpad
        /// </summary>        
        /// 
        /// <param name="llave">Texto a convertir en lista</param>
        internal static void PublicKey(string llave)
        {
            // A fresh list replaces any previous one. Split keeps empty pieces, so an empty string
            // gives one empty entry and a trailing ';' adds an empty last entry.
            listaPk = new List<string>();
            foreach (string element in llave.Split(';'))
            {
                listaPk.Add(element);
            }
        }

        /// <summary>
        /// Método que retorna la información de la llave en pinpad verifone
        /// </summary>
        /// 
        /// <returns>Arreglo de bytes con información de llave publica para verifone</returns>
        internal static byte[] ObtenerCapk()
        {
            // A new scheme for each call, so the product and terminal-action values come only from
            // this key's RID.
            esquema = new EsquemaTarjeta();

            string contenido;
            // obtieneLongitud strips the four-character header from llavePublica in place, so
            // every later Substring offset counts from after the header. longitud is the first
            // inicio characters that follow.
            int inicio = obtieneLongitud(ref llavePublica, out contenido);
            string longitud = llavePublica.Substring(0, inicio);

            // Fixed-width fields follow the first inicio characters: a 10-character RID, a
            // 2-character index and a 2-character exponent field. Each Substring advances inicio
            // past what it read.
            rid = llavePublica.Substring(inicio, 10); inicio += 10;
            string index = llavePublica.Substring(inicio, 2); inicio += 2;
            string exx = llavePublica.Substring(inicio, 2); inicio += 2;
            esquema.IdentificadorTarjeta(rid);

            string modulo, ex, nombreCard, longHexa, tdefault, tdenial, tonline;
            switch (fabricante)
            {
                case DetalleDispositivos.Fabricante.Verifone:
                    // Verifone reads 40 characters after the exponent field and then 8 more. Every
                    // field is re-encoded with StringToHexa before the bytes are built. longHexa
                    // is half of nombreCard's length, written as two decimal digits.
                    modulo = Utilidades.StringToHexa(llavePublica.Substring(inicio, 40)); inicio += 40;
                    ex = Utilidades.StringToHexa(llavePublica.Substring(inicio, 8));
                    nombreCard = Utilidades.StringToHexa(esquema.Producto);
                    longHexa = Utilidades.StringToHexa((nombreCard.Length / 2).ToString().PadLeft(2, '0'));
                    esquema.AccionTerminal(esquema.Producto);
                    tdefault = Utilidades.StringToHexa(esquema.Tdefault);
                    tdenial = Utilidades.StringToHexa(esquema.Tdenial);
                    tonline = Utilidades.StringToHexa(esquema.Tonline);

                    // The concatenation order is the frame layout. The five fields before longHexa
                    // are encoded together as one string.
                    retorno = Utilidades.HexToByteArray(Utilidades.StringToHexa((rid + index + contenido + longitud + exx)) + longHexa + nombreCard + modulo + ex + tdefault + tdenial + tonline);
                    break;
                case DetalleDispositivos.Fabricante.Ingenico:
                    // Ingenico takes the hex digits directly. Request code "00", which is sent
                    // after a "16" reply, carries only that code. Otherwise the frame is code,
                    // index, RID and key data.
                    retorno = solicitudKEY == "00" ? Utilidades.HexToByteArray(solicitudKEY) : Utilidades.HexToByteArray(solicitudKEY + index + rid + longitud);
                    break;
            }
            return retorno;
        }

        /// <summary>
        /// Método que recibe el valor del campo55
        /// </summary>
        /// 
        /// <param name="llavePinPad">Campo 55 a ser cargado en llave en pinpad</param>
        internal static void WorkingKey(string llavePinPad)
        {
            llaveWk = llavePinPad;
        }

        /// <summary>
        /// Método que obtiene la cabecera de las llaves en pinpad
        /// </summary>
        /// 
        /// <param name="id">Información contenida en lista</param>
        /// <param name="mensaje">Contenido de lista</param>
        /// 
        /// <returns>Valor entero con la longitud de la cabecera de llave</returns>
        private static int obtieneLongitud(ref string id, out string mensaje)
        {
            // Takes the first four characters, removes them from the caller's string and parses
            // the last three as decimal. The result is doubled into a count of hex characters. For
            // example, "0128" leaves mensaje "128" and returns 256. Convert.ToInt32 throws
            // FormatException on non-digits.
            mensaje = id.Substring(0, 4);
            id = id.Remove(0, mensaje.Length);
            mensaje = mensaje.Remove(0, 1);

            return Convert.ToInt32(mensaje) * 2;
        }

        /// <summary>
        /// Metodo que genera la carga de las llaves en el pinpad
        /// </summary>        
        /// 
        /// <param name="__operacion">Codigo de operacion para carga de llave</param>
        /// 
        /// <returns>Cadena respuesta codigo generado en proceso de carga al pinpad</returns>
        internal static string CargaActualizacionLlaves(string __operacion)
        {
            // Hashes of the AID records already appended, so an AID reached through several keys
            // is added to idAplicacion once.
            List<int> __hash = new List<int>();
            // Becomes true once any AID record is built. It gates the final send after the last
            // key.
            bool condicion = false;
            if (listaPk != null)
            {
                // bandera allows the follow-up send for a key. It is cleared when a key finishes
                // and set again only when rid differs from auxiliar, the RID last sent, so
                // consecutive keys with the same RID skip that send. salir stops all remaining
                // keys.
                bool bandera = true;
                bool salir = false;
                string auxiliar = null;
                foreach (string panel in listaPk.ToList())
                {
                    int i = 0;
                    // At most three attempts per key. If the loop ends with i at 3, every attempt
                    // failed.
                    for (; i < 3; i++)
                    {
                        // ValidacionLlaves can overwrite idAuxiliar through ref, so the operation
                        // code is restored before each send.
                        idAuxiliar = __operacion;
                        respuesta = ValidacionLlaves("01", ref idAuxiliar, panel.ToString().ToUpper(), false);
                        if (respuesta.Equals("00"))
                        {
                            // For each AID of the card scheme, the inner loop repeats until a "00"
                            // reply or until its own count passes 3.
                            foreach (string elemento in esquema.ciclos)
                            {
                                bool continuar = false;
                                int intentos = 0;
                                while (true)
                                {
                                    Thread.Sleep(75);
                                    IdentificadorAID = elemento;
                                    if (auxiliar != rid && !bandera)
                                    {
                                        bandera = true;
                                    }
                                    // When idAuxiliar holds "aid", the record is built locally and
                                    // nothing is sent. respuesta keeps its earlier "00", so the
                                    // loop ends at once.
                                    if (idAuxiliar.Equals("aid"))
                                    {
                                        esquema.AccionTerminal(esquema.Producto);
                                        // Record layout: the AID's byte length as two hex digits,
                                        // the AID, twelve zeros, then version, denial, online and
                                        // default values. For example, a 14-character AID gives
                                        // length "07".
                                        string variable = (IdentificadorAID.Length / 2).ToString("X").PadLeft(2, '0') + IdentificadorAID +
                                                                                       "000000000000" +
                                                                                       esquema.VersionApl + esquema.Tdenial +
                                                                                       esquema.Tonline + esquema.Tdefault;
                                        int __aidhash = variable.GetHashCode();
                                        if (__hash.FirstOrDefault(a => a.Equals(__aidhash)).Equals(0))
                                        {
                                            __hash.Add(__aidhash);
                                            idAplicacion += variable;
                                        }
                                        condicion = true;
                                    }
                                    else if (bandera)
                                    {
                                        // With v4 true, a "00" reply is followed by the
                                        // codigoCierreBanda send inside ValidacionLlaves.
                                        respuesta = ValidacionLlaves("01", ref idAuxiliar, panel.ToString().ToUpper(), true);
                                        auxiliar = rid;
                                    }
                                    if (respuesta.Equals("00"))
                                    {
                                        continuar = true;
                                        break;
                                    }
                                    else if (intentos >= 3)
                                    {
                                        break;
                                    }
                                    intentos++;
                                }
                                if (!continuar)
                                {
                                    salir = true;
                                    break;
                                }
                            }
                            if (salir)
                            {
                                break;
                            }
                            // The key succeeded. The break leaves the retry loop with i below 3,
                            // so the check after the loop does not treat it as a failure.
                            bandera = false;
                            break;
                        }
                        else
                        {
                            // Waits before the next attempt. A "16" reply triggers a request with
                            // code "00", and the next attempt's "01" send then overwrites that
                            // reply.
                            Thread.Sleep(1500);
                            if (respuesta.Equals("16"))
                            {
                                idAuxiliar = __operacion;
                                respuesta = ValidacionLlaves("00", ref idAuxiliar, panel.ToString().ToUpper(), false);
                            }
                        }
                    }
                    // Stops processing further keys when an AID failed or when all three attempts
                    // for this key failed.
                    if (salir || i.Equals(3))
                    {
                        salir = true;
                        break;
                    }
                }
                // Only when every key succeeded and at least one AID record exists: one more "01"
                // send with an empty key and the follow-up close.
                if (!salir && condicion)
                {
                    respuesta = ValidacionLlaves("01", ref idAuxiliar, "", true);
                }
            }
            // The session is closed on every path, including a null listaPk. In that case
            // respuesta still holds the previous call's value.
            DetalleDispositivos.CierreSesion(portPinPad, comPinPad);
            return respuesta;
        }

        /// <summary>
        /// Método que inicia conexión de puerto serial con pinpad y emite tramas de carga en el mismo
        /// </summary>        
        /// 
        /// <param name="v1">Código de solicitud</param>
        /// <param name="v2">Código de transacción para carga desde pinpad</param>
        /// <param name="v3">Llave a cargar al pinpad</param>
        /// <param name="v4">Indicador que determina conexión paralela</param>
        /// 
        /// <returns>Cadena con respuesta generada en pinpad de validación de petición de llave de trabajo</returns>
        private static string ValidacionLlaves(string v1, ref string v2, string v3, bool v4)
        {
            // Stored before the exchange so that payload builders such as ObtenerCapk read this
            // request's code and key.
            solicitudKEY = v1;
            llavePublica = v3;
            // Any open session is closed first. On Verifone this also sends Z1 before the port is
            // closed.
            DetalleDispositivos.CierreSesion(portPinPad, comPinPad);
            string retorno = comPinPad.ConexionPinPad(ref v2, ref isoMerchant, ref portPinPad, ref isoToMercury);
            if (v4 && retorno.Equals("00"))
            {
                // tipoTexto is set before the follow-up send. v2 is replaced through ref, so the
                // caller's idAuxiliar becomes codigoCierreBanda. The follow-up reply is discarded
                // and only the first reply is returned.
                ConexionUSB.tipoTexto = 3;
                v2 = Principal.detalles.codigoCierreBanda;
                DetalleDispositivos.CierreSesion(portPinPad, comPinPad);
                comPinPad.ConexionPinPad(ref v2, ref isoMerchant, ref portPinPad, ref isoToMercury);
            }
            return retorno;
        }

        /// <summary>
        /// Método que retorna la información del AID en pinpad
        /// </summary>    
        /// 
        /// <returns>Cadena respuesta con la cabecera del AID para Verifone e Ingenico</returns>    
        internal static byte[] CargarIdAplicacion()
        {
            switch (fabricante)
            {
                case DetalleDispositivos.Fabricante.Verifone:
                    // Verifone rebuilds the scheme data from the current rid. The lengths are
                    // plain decimal without padding, and "2" is a fixed field.
                    esquema.IdentificadorTarjeta(rid);
                    esquema.AccionTerminal(esquema.Producto);
                    retorno = Utilidades.HexToByteArray(Utilidades.StringToHexa(rid + IdentificadorAID.Length.ToString() +
                                            IdentificadorAID + "2" + esquema.VersionApl +
                                            esquema.Producto.Length.ToString() + esquema.Producto + esquema.Tdefault +
                                            esquema.Tdenial + esquema.Tonline));
                    break;
                case DetalleDispositivos.Fabricante.Ingenico:
                    // Ingenico sends every AID record accumulated in idAplicacion by
                    // CargaActualizacionLlaves.
                    retorno = Utilidades.HexToByteArray(idAplicacion);
                    break;
            }
            return retorno;
        }

        /// <summary>
        /// Método que contiene lista predeterminada de las llaves a ser cargadas en pinpad Ingenico para pruebas de encriptacion
        /// </summary>
        internal static void PublicKey()
        {
            // A fixed list replaces any previous one. Its entries use the same record format that
            // CargaActualizacionLlaves reads.
            listaPk = new List<string>()
            {
                "0176B8048ABC30C90D976336543E3FD7091C8FE4800DF820ED55E7E94813ED00555B573FECA3D84AF6131A651D66CFF4284FB13B635EDD0"+
                "EE40176D8BF04B7FD1C7BACF9AC7327DFAA8AA72D10DB3B8E70B2DDD811CB4196525EA386ACC33C0D9D4575916469C4E4F53E8E1C912CC6"+
                "18CB22DDE7C3568E90022E6BBA770202E4522A2DD623D180E215BD1D1507FE3DC90CA310D27B3EFCCD8F83DE3052CAD1E48938C68D095AAC"+
                "91B5F37E28BB49EC7ED597A0000000040503EBFA0D5D06D8CE702DA3EAE890701D45E274C84520241231",

                "0248CB26FC830B43785B2BCE37C81ED334622F9622F4C89AAE641046B2353433883F307FB7C974162DA72F7A4EC75D9D657336865B8D302"+
                "3D3D645667625C9A07A6B7A137CF0C64198AE38FC238006FB2603F41F4F3BB9DA1347270F2F5D8C606E420958C5F7D50A71DE30142F70DE4"+
                "68889B5E3A08695B938A50FC980393A9CBCE44AD2D64F630BB33AD3F5F5FD495D31F37818C1D94071342E07F1BEC2194F6035BA5DED39365"+
                "00EB82DFDA6E8AFB655B1EF3D0D7EBF86B66DD9F29F6B1D324FE8B26CE38AB2013DD13F611E7A594D675C4432350EA244CC34F3873CBA065"+
                "92987A1D7E852ADC22EF5A2EE28132031E48F74037E3B34AB747FA0000000040603F910A1504D5FFB793D94F3B500765E1ABCAD72D920261231",

                "0144A89F25A56FA6DA258C8CA8B40427D927B4A1EB4D7EA326BBB12F97DED70AE5E4480FC9C5E8A972177110A1CC318D06D2F8F5C4844AC5"+
                "FA79A4DC470BB11ED635699C17081B90F1B984F12E92C1C529276D8AF8EC7F28492097D8CD5BECEA16FE4088F6CFAB4A1B42328A1B996F9"+
                "278B0B7E3311CA5EF856C2F888474B83612A82E4E00D0CD4069A6783140433D50725FA0000000030703B4BC56CC4E88324932CBC643D689"+
                "8F6FE593B17220171231",

                "0176D9FD6ED75D51D0E30664BD157023EAA1FFA871E4DA65672B863D255E81E137A51DE4F72BCC9E44ACE12127F87E263D3AF9DD9CF35CA4" +
                "A7B01E907000BA85D24954C2FCA3074825DDD4C0C8F186CB020F683E02F2DEAD3969133F06F7845166ACEB57CA0FC2603445469811D293B" +
                "FEFBAFAB57631B3DD91E796BF850A25012F1AE38F05AA5C4D6D03B1DC2E568612785938BBC9B3CD3A910C1DA55A5A9218ACE0F7A21287752" +
                "682F15832A678D6E1ED0BA000000003080320D213126955DE205ADC2FD2822BD22DE21CF9A820241231",

                "02489D912248DE0A4E39C1A7DDE3F6D2588992C1A4095AFBD1824D1BA74847F2BC4926D2EFD904B4B54954CD189A54C5D1179654F8F9B0D2AB"+
                "5F0357EB642FEDA95D3912C6576945FAB897E7062CAA44A4AA06B8FE6E3DBA18AF6AE3738E30429EE9BE03427C9D64F695FA8CAB4BFE37685"+
                "3EA34AD1D76BFCAD15908C077FFE6DC5521ECEF5D278A96E26F57359FFAEDA19434B937F1AD999DC5C41EB11935B44C18100E857F431A4A5"+
                "A6BB65114F174C2D7B59FDF237D6BB1DD0916E644D709DED56481477C75D95CDD68254615F7740EC07F330AC5D67BCD75BF23D28A140826C"+
                "026DBDE971A37CD3EF9B8DF644AC385010501EFC6509D7A41A00000000309031FF80A40173F52D7D27E0F26A146A1C8CCB2904620251231",

                "0144AA94A8C6DAD24F9BA56A27C09B01020819568B81A026BE9FD0A3416CA9A71166ED5084ED91CED47DD457DB7E6CBCD53E560BC5DF48ABC"+
                "380993B6D549F5196CFA77DFB20A0296188E969A2772E8C4141665F8BB2516BA2C7B5FC91F8DA04E8D512EB0F6411516FB86FC021CE7E969"+
                "DA94D33937909A53A57F907C40C22009DA7532CB3BE509AE173B39AD6A01BA5BB85A0000000250E03A7266ABAE64B42A3668851191D49856"+
                "E17F8FBCD20171231"
            };
        }

        /// <summary>
        /// Método que indica la validación de la encriptación en pinpad
        /// </summary>        
        /// 
        /// <returns>True si el atributo DUKPT es true, false si el atributo DUKPT es false</returns>
        internal static bool Encripcion()
        {
            // Returns the DUKPT application setting unchanged.
            return Settings.Default.DUKPT;
        }
    }
}
