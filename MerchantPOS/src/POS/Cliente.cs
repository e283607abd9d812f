/*
 * Drives a card PIN pad and builds ISO 8583 request blocks for card payments, returning each
 * outcome as a code, a success flag and a message. Key loading, serial, connection test, clearing
 * and restart delegate to the device helpers in Generalidades_PinPad. The package builders fill an
 * Iso8583 message and hand it to Principal.inicio, which talks to the pad and fills the message,
 * card type and receipt by reference; they then check the card type against the requested account
 * and return the message as an uppercase hex string without separators. ProcesarRespuesta reverses
 * that path: it unpacks such a hex block, adds the host's JSON reply and passes it back through
 * Principal.inicio, and the builders also call it to return a rejected read to the pad.
 */
using System;
using Newtonsoft.Json;
using static MerchantPOS.Objetos;

namespace MerchantPOS.POS
{
    public class Cliente : ICliente
    {
        /// <summary>
        /// Cargar Llave Publica en el PIN PAD
        /// </summary>
        /// <param name="llave"> LLAVE PUBLICA DEL USUARIO </param>
        public RespuestaSolvaTia CargarLLave(string llave)
        {
            // Waits two seconds before the device is touched; the key is handed to LlavesPinPad
            // outside the try block, so an exception there reaches the caller instead of becoming
            // code 99.
            System.Threading.Thread.Sleep(2000);
            RespuestaSolvaTia valores = new RespuestaSolvaTia();

            Generalidades_PinPad.LlavesPinPad.PublicKey(llave);

            try
            {
                string Resultado = new Generalidades_PinPad.DetalleDispositivos().Capk();

                // The device reports "00" on success; any other status is parsed as the numeric
                // code, so "05" becomes 5, while a non-numeric status makes int.Parse throw and
                // ends in the catch with code 99.
                if (Resultado != "00")
                {
                    valores.CodigoRespuesta = int.Parse(Resultado);
                    valores.Exito = false;
                    valores.Mensaje = "Error del dispositivo al cargar la llave";
                }
                else
                {
                    valores.CodigoRespuesta = 0;
                    valores.Exito = true;
                    valores.Mensaje = "Exito!";
                }
                return valores;


            }
            catch (Exception Excepcion)
            {
                // Code 99 covers any exception from Capk or from parsing its status, with the
                // exception text appended to the message.
                valores.CodigoRespuesta = 99;
                valores.Exito = false;
                valores.Mensaje = "Error al cargar la llave. Debe desconectar y conectar nuevamente el dispositivo. Respuesta => " + Excepcion.Message;
                return valores;
            }


        }


        /// <summary>
        /// Cargar Llave de Trabajo en el PIN PAD
        /// </summary>
        /// <param name="LlavePinPad"> LLAVE DE TRABAJO DEL USUARIO </param>
        public RespuestaSolvaTia CargarLLaveTrabajo(string LlavePinPad)
        {

            // The pad is cleared first, and the outcome of that clearing does not stop the load;
            // with the two pauses the call waits at least four seconds before LlaveTrabajo is
            // queried.
            LimpiarPinPad();
            System.Threading.Thread.Sleep(2000);
            RespuestaSolvaTia valores = new RespuestaSolvaTia();
            Generalidades_PinPad.LlavesPinPad.WorkingKey(LlavePinPad);
            System.Threading.Thread.Sleep(2000);
            try
            {
                string Resultado = new Generalidades_PinPad.DetalleDispositivos().LlaveTrabajo();

                // Same status mapping as CargarLLave: "00" is success, other numeric statuses
                // become the code, and non-numeric ones end in code 99.
                if (Resultado != "00")
                {
                    valores.CodigoRespuesta = int.Parse(Resultado);
                    valores.Exito = false;
                    valores.Mensaje = "Error del dispositivo al cargar la llave";
                }
                else
                {
                    valores.CodigoRespuesta = 0;
                    valores.Exito = true;
                    valores.Mensaje = "Exito!";
                }
                return valores;


            }
            catch (Exception Excepcion)
            {
                valores.CodigoRespuesta = 99;
                valores.Exito = false;
                valores.Mensaje = "Error al cargar la llave. Debe desconectar y conectar nuevamente el dispositivo. Respuesta => " + Excepcion.Message;
                return valores;
            }

        }


        /// <summary>
        /// Builds the request for a card-present sale: the pad reads the card through
        /// Principal.inicio, the card type is checked against the merchant's account type, and on
        /// success the completed message is returned as hex in Paquete with code 0.
        /// </summary>
        public DataBlockSolvaTia GenerarPaquetePresente(Merchant __merchant)
        {
            RespuestaSolvaTia valores = new RespuestaSolvaTia();
            // The numeric account type is cast to the TipoCuenta enum, both for the card-type
            // check and so Excepciones can pick its messages.
            TipoCuenta TipoDeCuenta = (TipoCuenta)__merchant.TipoCuenta;
            Excepciones ExcepcioninterfazRespuesta = new Excepciones(TipoDeCuenta);

            DataBlockSolvaTia Resultado = new DataBlockSolvaTia();
            OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583(OpenIsoBanesco.Iso8583.SelectRed(OpenIsoBanesco.RedIso.NAC));
            Resultado.Exito = false;

            // Because && binds tighter than ||, this rejects with code 38 when an additional
            // amount comes with an operation other than 1 or 7, or when the operation is 6;
            // operation 2 with an additional amount of 5 is rejected, operation 1 with 5 passes.
            if ((__merchant.Operacion != 1 && __merchant.MontoAdicional > 0) &&
                (__merchant.Operacion != 7 && __merchant.MontoAdicional > 0) ||
                __merchant.Operacion == 6)
            {
                Resultado.CodigoRespuesta = 38;
                Resultado.Mensaje = ExcepcioninterfazRespuesta.Genericos(Resultado.CodigoRespuesta);
                return Resultado;
            }



            bool ValidarEjecucionPOS = false;

            MerchantPOS.Modo_Captura.DetalleRecibo detallerecibo = new Modo_Captura.DetalleRecibo();

            string codigoRespuesta = string.Empty;
            string tipotarjeta = string.Empty;

            // Every branch below either returns or sets ValidarEjecucionPOS, so the body runs at
            // most once.
            while (!ValidarEjecucionPOS)
            {
                Resultado.Mensaje = "Iniciado Bucle";

                // Processing code: the operation digit followed by the account type digit, padded
                // with zeros to six characters, so operation 1 with account type 2 gives "120000".
                isoMsg[3] = (__merchant.Operacion.ToString() + __merchant.TipoCuenta.ToString()).PadRight(6, '0');

                // Amount in cents as twelve digits: 12.50 becomes 1250 and is written as
                // "000000001250"; the Replace calls remove any dot or comma from the text.
                isoMsg[04] = (__merchant.Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");

                isoMsg[41] = __merchant.Terminal;

                // The additional amount goes in field 54 only for operations 1 and 7, the ones the
                // guard above lets through with such an amount; otherwise field 54 is set to null.
                if ((__merchant.MontoAdicional > 0 && __merchant.Operacion == 1) || (__merchant.MontoAdicional > 0 && __merchant.Operacion == 7))
                {
                    isoMsg[54] = (__merchant.MontoAdicional * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                }
                else
                {
                    isoMsg[54] = null;
                }


                Resultado.Mensaje = "Iniciado el LLamado al POS";

                // Principal.inicio drives the pad and returns its status; it receives the message,
                // card type and receipt by reference, so the field values and tipotarjeta read
                // below come from this device pass.
                codigoRespuesta = Principal.inicio(ref isoMsg, ref tipotarjeta, ref detallerecibo, true);

                Resultado.Mensaje = "LLamado Terminado => " + codigoRespuesta;


                // Field 56 is cleared before the message is serialized, so neither the hex block
                // handed to ProcesarRespuesta on a rejection nor the final package carries it.
                isoMsg[56] = null;

                string RetornoMensaje18 = BitConverter.ToString(isoMsg.ToMsg()).Replace("-", "");



                // Only a "00" read reaches the card-type check; each mismatch sets code 39, or 38
                // for a debit card with an additional amount, and sends the read block back
                // through ProcesarRespuesta with an empty reply, which supplies the default
                // response code "96".
                if (codigoRespuesta == "00")
                {
                    if (TipoDeCuenta == TipoCuenta.Credito || TipoDeCuenta == TipoCuenta.TodoTicket)
                    {
                        if (tipotarjeta == "DEB")
                        {
                            Resultado.CodigoRespuesta = 39;
                            Resultado.Mensaje = ExcepcioninterfazRespuesta.Genericos(Resultado.CodigoRespuesta);

                            Cliente cliente = new Cliente();

                            cliente.ProcesarRespuesta(RetornoMensaje18, "");

                            return Resultado;
                        }

                    }
                    else
                    {
                        if (tipotarjeta != "DEB")
                        {
                            Resultado.CodigoRespuesta = 39;
                            Resultado.Mensaje = ExcepcioninterfazRespuesta.Genericos(Resultado.CodigoRespuesta);

                            Cliente cliente = new Cliente();

                            cliente.ProcesarRespuesta(RetornoMensaje18, "");

                            return Resultado;
                        }
                        else
                        {
                            if (tipotarjeta == "DEB" && __merchant.MontoAdicional > 0)
                            {
                                Resultado.CodigoRespuesta = 38;
                                Resultado.Mensaje = ExcepcioninterfazRespuesta.Genericos(Resultado.CodigoRespuesta);

                                Cliente cliente = new Cliente();

                                cliente.ProcesarRespuesta(RetornoMensaje18, "");

                                return Resultado;
                            }

                        }
                    }

                    // Principal.chip is copied to the merchant's banda field before the loop ends.
                    __merchant.banda = Principal.chip;
                    ValidarEjecucionPOS = true;
                    Resultado.Exito = true;
                }
                else
                {
                    // Non-numeric device codes such as "C1" are reported as code 99.
                    short codigoDispositivo;
                    // A numeric status such as "05" is passed on as 5, and Genericos turns the
                    // code into the message.
                    Resultado.CodigoRespuesta = short.TryParse(codigoRespuesta, out codigoDispositivo) ? codigoDispositivo : (short)99;
                    Resultado.Mensaje = ExcepcioninterfazRespuesta.Genericos(Resultado.CodigoRespuesta);
                    return Resultado;
                }

            }



            Resultado.CodigoRespuesta = 0;
            Resultado.Exito = true;
            // BitConverter gives pairs such as "0A-1F", and removing the dashes yields "0A1F".
            Resultado.Paquete = BitConverter.ToString(isoMsg.ToMsg()).Replace(
                    "-", "");
            Resultado.Mensaje = "Exito";

            return Resultado;

        }

        /// <summary>
        /// Builds the request for a card-not-present sale from keyed-in merchant data without
        /// calling the pad or the network; only account type 3 produces a package.
        /// </summary>
        public DataBlockSolvaTia GenerarPaqueteNoPresente(Merchant merchant)
        {
            DataBlockSolvaTia resultado = new DataBlockSolvaTia();
            OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583(OpenIsoBanesco.Iso8583.SelectRed(OpenIsoBanesco.RedIso.NAC));
            // Success and code 0 are preset, so only the two rejection paths below change them.
            resultado.CodigoRespuesta = 0;
            resultado.Exito = true;

            // Rejects with code 5 when an additional amount comes with an operation other than 1,
            // 4, 5 or 8, or when the operation is 9; && binds tighter than ||, so the operation 9
            // test stands on its own.
            if ((merchant.Operacion != 1 && merchant.MontoAdicional > 0) &&
                (merchant.Operacion != 4 && merchant.MontoAdicional > 0) &&
                (merchant.Operacion != 5 && merchant.MontoAdicional > 0) &&
                (merchant.Operacion != 8 && merchant.MontoAdicional > 0) ||
                merchant.Operacion == 9)
            {
                resultado.CodigoRespuesta = 5;
                resultado.Exito = false;
                resultado.Mensaje = "Operación no Soportada. Por favor verifique el tipo de transacción solicitada y vuelva a intentar.";
                return resultado;
            }


            // Any account type other than 3 ends with code 6 and no package.
            if (merchant.TipoCuenta == 3)
            {
                isoMsg[2] = merchant.Tarjeta;
                isoMsg[3] = (merchant.Operacion.ToString() + merchant.TipoCuenta.ToString()).PadRight(6, '0');
                isoMsg[4] = (merchant.Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                // Expiration is left-padded to four digits, so 528 becomes "0528".
                isoMsg[14] = merchant.Expiracion.ToString().PadLeft(4, '0');
                isoMsg[22] = "011";
                isoMsg[41] = merchant.Terminal;

                // For operations 1 and 4 with an additional amount, field 54 holds that amount and
                // field 4 becomes the total: 10.00 plus 2.00 gives "000000000200" in field 54 and
                // "000000001200" in field 4.
                if ((merchant.MontoAdicional > 0 && merchant.Operacion == 1) || (merchant.MontoAdicional > 0 && merchant.Operacion == 4))
                {
                    isoMsg[54] = (merchant.MontoAdicional * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                    isoMsg[4] = ((merchant.Monto + merchant.MontoAdicional) * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                }

                // Operation 8 always writes field 54, even with no additional amount, in which
                // case it is "000000000000".
                if (merchant.Operacion == 8)
                {
                    isoMsg[54] = (merchant.MontoAdicional * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                }

                resultado.Paquete = BitConverter.ToString(isoMsg.ToMsg()).Replace("-", "");
                resultado.Mensaje = "Exito";
                

            }
            else
            {
                resultado.CodigoRespuesta = 6;
                resultado.Exito = false;
                resultado.Mensaje = "Transacción no Permitida. Por favor verifique el tipo de cuenta utilizada y vuelva a intentar.";
            }


            return resultado;
        }

        /// <summary>
        /// Builds a query request without calling the pad; only operation 6 is accepted, giving
        /// processing code "600000", and anything else ends with code 9.
        /// </summary>
        public DataBlockSolvaTia Consulta(string Terminal, DatosAdicionales __dataAdicional)
        {

            DataBlockSolvaTia resultado = new DataBlockSolvaTia();
            OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583(OpenIsoBanesco.Iso8583.SelectRed(OpenIsoBanesco.RedIso.NAC));

            if (__dataAdicional.Operacion == 6)
            {
                isoMsg[3] = __dataAdicional.Operacion.ToString().PadRight(6, '0');
                isoMsg[41] = Terminal;
                resultado.Exito = true;
                resultado.Paquete = BitConverter.ToString(isoMsg.ToMsg()).Replace("-", "");
                resultado.Mensaje = "Exito";
            }
            else
            {
                resultado.CodigoRespuesta = 9;
                resultado.Exito = false;
                resultado.Mensaje = "Transacción no Permitida. La operación solicitada no es una Consulta.";
            }


            return resultado;
        }

        /// <summary>
        /// Turns a hex string into bytes two characters at a time, the inverse of the BitConverter
        /// hex used for packages: "4F0A" gives 0x4F, 0x0A. An odd length makes Substring throw on
        /// the last single character, and a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        internal static byte[] BinaryGetBytes(string value)
        {
            int numchars = value.Length;
            byte[] bytes = new byte[(numchars / 2)];
            for (int i = 0; i < numchars; i = i + 2)
            {

                bytes[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);
            }
            return bytes;
        }



        /// <summary>
        /// Reads a card on the pad and posts the sale as a form to a remote endpoint; unknown
        /// statuses trigger another read, statuses "02" and "C1" or exhausted retries return codes
        /// 1, 2 or 3, and a successful read ends the loop after the post.
        /// </summary>
        public RespuestaSolvaTia CompraSolvaTia(string LLavePublica, string LLavePrivada, string Cedula, decimal Monto, string LlavePinPad, TipoCuenta TipoCuenta)
        {
            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            bool ValidarEjecucionPOS = false;
            // This message uses the Iso8583 default constructor, not the NAC network selected in
            // the package builders.
            OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583();
            MerchantPOS.Modo_Captura.DetalleRecibo detallerecibo = new Modo_Captura.DetalleRecibo();

            string codigoRespuesta = string.Empty;
            string tipotarjeta = string.Empty;
            int Intentos = 1;

            while (!ValidarEjecucionPOS)
            {
                // Processing code "004000", entry mode "051" and the pad key in field 52 are
                // written on every pass, so each retry starts from the same fields.
                isoMsg[3] = "004000";
                isoMsg[04] = (Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                isoMsg[22] = "051";
                isoMsg[52] = LlavePinPad;

                codigoRespuesta = Principal.inicio(ref isoMsg, ref tipotarjeta, ref detallerecibo, true);

                switch (codigoRespuesta)
                {
                    case "00":

                        // A debit card takes its processing code from the account type: Ahorro
                        // "004010", Corriente "004020", FAL "004040", anything else "004020";
                        // other cards keep "004000".
                        if (tipotarjeta == "DEB")
                        {
                            switch (TipoCuenta)
                            {
                                case TipoCuenta.Ahorro:
                                    isoMsg[3] = "004010";
                                    break;
                                case TipoCuenta.Corriente:
                                    isoMsg[3] = "004020";
                                    break;
                                case TipoCuenta.FAL:
                                    isoMsg[3] = "004040";
                                    break;
                                default:
                                    isoMsg[3] = "004020";
                                    break;
                            }

                        }
                        else
                        {
                            isoMsg[3] = "004000";
                        }

                        ValidarEjecucionPOS = true;
                        // The success flag is set so the request block below runs after a
                        // successful read.
                        respuesta.Exito = true;

                        break;


                    // "02" and "C1" leave Exito false, so the check after the switch returns at
                    // once with code 1 or 2.
                    case "02":
                        respuesta.CodigoRespuesta = 1;
                        respuesta.Exito = false;
                        respuesta.Mensaje = "Lo sentimos, debe reiniciar la aplicación para volver a cargar las llaves de trabajo para el PinPad. De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@solvatia.com";
                        break;

                    case "C1":
                        respuesta.CodigoRespuesta = 2;
                        respuesta.Exito = false;
                        respuesta.Mensaje = "Lo sentimos, debe reiniciar la aplicación para volver a cargar las llaves de trabajo para el PinPad. De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@solvatia.com";
                        break;
                    default:
                        // Intentos starts at 1 and is checked before it grows, so up to ten
                        // retries follow the first read, eleven reads in all five seconds apart,
                        // before code 3; continue skips the request block.
                        if (Intentos <= 10)
                        {

                            Intentos++;
                            System.Threading.Thread.Sleep(5000);
                            continue;
                        }
                        else
                        {
                            respuesta.CodigoRespuesta = 3;
                            respuesta.Exito = false;
                            respuesta.Mensaje = "No se pudo procesar la transacción. Por favor intente nuevamente. De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@solvatia.com";

                        }
                        break;
                }


                if (respuesta.Exito)
                {
                    // Fields 14, 41 and 49 are removed before the message is serialized for the
                    // request.
                    isoMsg[04] = (Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                    isoMsg[14] = null;
                    isoMsg[41] = null;
                    isoMsg[49] = null;

                    String NumTarjeta = isoMsg[2];

                    REST.RestClient restclient = new REST.RestClient();

                    restclient.EndPoint = "https://api.solvatia.com/pos";
                    restclient.Method = REST.HttpVerb.POST;
                    restclient.ContentType = "application/x-www-form-urlencoded";

                    var _content = new System.Text.StringBuilder();
                    // The form carries the two keys, the amount, the card number from field 2 and
                    // the cédula, several fields with constant values, and the message as hex in
                    // DataBlock.
                    _content.Append("KeyId=" + LLavePrivada + "&");
                    _content.Append("internalKeyId=" + LLavePublica + "&");
                    // A comma in the amount is replaced by a dot, so 12,5 formatted under a comma
                    // culture is sent as 12.5.
                    _content.Append("Amount=" + Monto.ToString().Replace(",", ".") + "&");
                    _content.Append("CardNumber=" + isoMsg[2] + "&");
                    _content.Append("CardHolder=TARJETAHABIENTE&");
                    _content.Append("CardHolderId=" + Cedula + "&");
                    _content.Append("CVC=000&");
                    _content.Append("ExpirationDate=05/2028&");
                    _content.Append("StatusId=2&");
                    _content.Append("IP=127.0.0.1&");
                    _content.Append("Description=Test&");
                    // Field 2 is removed only while DataBlock is serialized and restored right
                    // after, so the card number travels in CardNumber and not inside the block.
                    isoMsg[2] = null;
                    _content.Append("DataBlock=" + BitConverter.ToString(isoMsg.ToMsg()).Replace("-", ""));
                    isoMsg[2] = NumTarjeta;
                    restclient.PostData = _content.ToString();
                    restclient.ContentType = "application/x-www-form-urlencoded";
                    // MakeRequest returns the body, or "404" on a web error; the loop then ends
                    // because ValidarEjecucionPOS is set, and the method returns with Exito true.
                    var response = restclient.MakeRequest("");

                }
                else
                {
                    return respuesta;
                }

            }

            return respuesta;

        }


        /// <summary>
        /// Reads a card on the pad for a sale or, with Anulacion, a void, and returns the message
        /// as hex with the cédula in field 63; no network call is made.
        /// </summary>
        public DataBlockSolvaTia GenerarPaqueteCompra(string Cedula, decimal Monto, string LlavePinPad, TipoCuenta TipoCuenta, bool Anulacion, string Terminal)
        {
            DataBlockSolvaTia Resultado = new DataBlockSolvaTia();

            bool ValidarEjecucionPOS = false;
            OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583();
            MerchantPOS.Modo_Captura.DetalleRecibo detallerecibo = new Modo_Captura.DetalleRecibo();

            string codigoRespuesta = string.Empty;
            string tipotarjeta = string.Empty;
            int Intentos = 1;

            while (!ValidarEjecucionPOS)
            {
                Resultado.Mensaje = "Iniciado Bucle";
                isoMsg[3] = "004000";
                isoMsg[04] = (Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");

                isoMsg[41] = Terminal;

                // The pad key must be exactly 32 characters to be placed in field 56 and the pad
                // called; any other length skips the pad and uses status "10", and a null key
                // throws here.
                if (LlavePinPad.Length == 32)
                {
                    isoMsg[56] = LlavePinPad;

                    Resultado.Mensaje = "Iniciado el LLamado al POS";
                    codigoRespuesta = Principal.inicio(ref isoMsg, ref tipotarjeta, ref detallerecibo, true);
                    Resultado.Mensaje = "LLamado Terminado => " + codigoRespuesta;
                }
                else
                {
                    codigoRespuesta = "10";
                }

                if (codigoRespuesta != "00")
                {
                    // Every status other than "00", including the "10" for a bad key length, is
                    // logged with the terminal serial and the account type name.
                    Utilidades.logMerchant(codigoRespuesta, isoMsg, MerchantPOS.Principal.SerialTerminal, Enum.GetName(TipoCuenta.GetType(), TipoCuenta), "1");
                }

                // This card-type check runs before the status switch. Credit accounts refuse "DEB"
                // cards; any other account needs tipotarjeta to be "DEB", so a pass where it is
                // anything else, whatever the status, returns code 4 here. Only after a "00" read
                // is the block sent back through ProcesarRespuesta.
                if (TipoCuenta == TipoCuenta.Credito)
                {
                    if (tipotarjeta == "DEB")
                    {
                        Resultado.CodigoRespuesta = 4;
                        Resultado.Exito = false;
                        Resultado.Mensaje = "No se pudo procesar la transacción. El tipo de cuenta no coincide con la tarjeta utilizada.";
                        if (codigoRespuesta.Equals("00"))
                        {
                            this.ProcesarRespuesta(BitConverter.ToString(isoMsg.ToMsg()).Replace("-", ""), "");
                        }
                        return Resultado;
                    }
                }
                else if (tipotarjeta != "DEB")
                {
                    Resultado.CodigoRespuesta = 4;
                    Resultado.Exito = false;
                    Resultado.Mensaje = "No se pudo procesar la transacción. El tipo de cuenta no coincide con la tarjeta utilizada.";
                    if (codigoRespuesta.Equals("00"))
                    {
                        this.ProcesarRespuesta(BitConverter.ToString(isoMsg.ToMsg()).Replace("-", ""), "");
                    }
                    return Resultado;
                }

                switch (codigoRespuesta)
                {
                    // "C0" sets code 99, and with Exito false the check after the switch returns.
                    case "C0":
                        Resultado.CodigoRespuesta = 99;
                        Resultado.Exito = false;
                        Resultado.Mensaje = "El pinpad no se encuentra conectado al equipo. Verifique la conexion e intente nuevamente.";

                        break;

                    case "00":

                        // Sale codes begin "0040" and void codes "0200"; the last two digits are
                        // 10 for Ahorro, 40 for FAL, 20 for Corriente or any other account when
                        // the card is debit, and 00 for other cards.
                        if (!Anulacion)
                        {
                            if (tipotarjeta == "DEB")
                            {
                                switch (TipoCuenta)
                                {
                                    case TipoCuenta.Ahorro:
                                        isoMsg[3] = "004010";
                                        break;
                                    case TipoCuenta.Corriente:
                                        isoMsg[3] = "004020";
                                        break;
                                    case TipoCuenta.FAL:
                                        isoMsg[3] = "004040";
                                        break;
                                    default:
                                        isoMsg[3] = "004020";
                                        break;
                                }

                            }
                            else
                            {
                                isoMsg[3] = "004000";
                            }

                            ValidarEjecucionPOS = true;
                            Resultado.Exito = true;
                        }
                        else
                        {
                            if (tipotarjeta == "DEB")
                            {
                                switch (TipoCuenta)
                                {
                                    case TipoCuenta.Ahorro:
                                        isoMsg[3] = "020010";
                                        break;
                                    case TipoCuenta.Corriente:
                                        isoMsg[3] = "020020";
                                        break;
                                    case TipoCuenta.FAL:
                                        isoMsg[3] = "020040";
                                        break;
                                    default:
                                        isoMsg[3] = "020020";
                                        break;
                                }

                            }
                            else
                            {
                                isoMsg[3] = "020000";
                            }

                            ValidarEjecucionPOS = true;
                            Resultado.Exito = true;
                        }

                        break;


                    case "02":
                        Resultado.CodigoRespuesta = 1;
                        Resultado.Exito = false;
                        Resultado.Mensaje = "Lo sentimos, no se pudo capturar los datos de la tarjeta. Por favor verifique el terminal y vuelva a intentar la transacción.";
                        break;

                    case "C1":
                        Resultado.CodigoRespuesta = 2;
                        Resultado.Exito = false;
                        Resultado.Mensaje = "Lo sentimos, debe reiniciar la aplicación para volver a cargar las llaves de trabajo para el PinPad.";
                        break;
                    default:
                        // Up to five retries follow the first read, six reads in all five seconds
                        // apart, before code 3 with the raw status in the message.
                        if (Intentos <= 5)
                        {

                            Intentos++;
                            System.Threading.Thread.Sleep(5000);
                            continue;
                        }
                        else
                        {
                            Resultado.CodigoRespuesta = 3;
                            Resultado.Exito = false;
                            Resultado.Mensaje = "No se pudo procesar la transacción. Por favor intente nuevamente. Estatus => " + codigoRespuesta;

                        }
                        break;
                }


                if (Resultado.Exito)
                {
                    isoMsg[04] = (Monto * 100).ToString("000000000000").Replace(".", "").Replace(",", "");
                    isoMsg[14] = null;
                    isoMsg[49] = null;
                    // The cédula is written as twelve digits, "12345678" becoming "000012345678";
                    // a non-numeric value or one beyond int range throws here, outside any try
                    // block.
                    isoMsg[63] = int.Parse(Cedula).ToString("000000000000");

                    String NumTarjeta = isoMsg[2];

                }
                else
                {
                    return Resultado;
                }


            }

            // Field 41 is written again with the terminal after the device pass, before the final
            // package is serialized.
            isoMsg[41] = Terminal;
            Resultado.CodigoRespuesta = 0;
            Resultado.Exito = true;
            Resultado.Paquete = BitConverter.ToString(isoMsg.ToMsg()).Replace("-", "");
            Resultado.Mensaje = "Exito";
            return Resultado;

        }



        /// <summary>
        /// Unpacks a hex block from the package builders, joins the host's JSON reply to it and
        /// sends it through Principal.inicio, then returns the parsed reply in Paquete filled with
        /// receipt data from the pad. Any exception, including a non-numeric device status in
        /// Convert.ToInt16, ends with code 99 and the exception text.
        /// </summary>
        public RespuestaSolvaTia ProcesarRespuesta(string Datablock, string Respuesta)
        {

            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            Excepciones ExcepcionRespuesta = new Excepciones();

            try
            {
                // With no reply, a default JSON is used whose success is false and responsecode is
                // "96", so field 39 below receives "96".
                if (string.IsNullOrEmpty(Respuesta))
                {
                    Respuesta = @"{
    ""success"": false,
    ""message"": ""SIN RESP. DEL HOST"",
    ""id"": """ + System.Guid.Empty.ToString() + @""",
    ""code"": ""403"",
    ""reference"": ""000000"",
    ""voucher"": null,
    ""ordernumber"": null,
    ""sequence"": null,
    ""approval"": null,
    ""lote"": null,
    ""responsecode"": ""96"",
    ""deferred"": false,
    ""datetime"": ""1-1-1990 0:00:00 PM"",
    ""amount"": ""0.00"",
    ""authid"": """"
}";
                }

                OpenIsoBanesco.Iso8583 isoMsg = new OpenIsoBanesco.Iso8583(OpenIsoBanesco.Iso8583.SelectRed(OpenIsoBanesco.RedIso.NAC));
                // The block is unpacked into a NAC-network message starting at offset 0.
                isoMsg.Unpack(BinaryGetBytes(Datablock), 0);

                REST.SolvaTiaResponse retorno = JsonConvert.DeserializeObject<REST.SolvaTiaResponse>(Respuesta);

                MerchantPOS.Modo_Captura.DetalleRecibo detallerecibo = new Modo_Captura.DetalleRecibo();
                string tipotarjeta = string.Empty;

                // The host's response code goes in field 39, and the authorization id goes in
                // field 55 only when that code is "00".
                isoMsg[39] = retorno.responsecode;
                if (isoMsg[39].Equals("00"))
                {
                    isoMsg[55] = retorno.authid;
                }

                string RetornoDllPOS = Principal.inicio(ref isoMsg, ref tipotarjeta, ref detallerecibo, true);

                // The device status becomes the numeric code, and Exito stays false unless the
                // status is "00".
                respuesta.CodigoRespuesta = Convert.ToInt16(RetornoDllPOS);
                respuesta.Exito = false;

                switch (RetornoDllPOS)
                {
                    case "00":
                        respuesta.Exito = true;
                        respuesta.Mensaje = "Exito";
                        respuesta.Paquete = retorno;

                        break;

                    // "20" keeps the reply in Paquete and goes on to the receipt data below with
                    // Exito false; every status other than "00" and "20" returns without a
                    // package.
                    case "20":
                        respuesta.Mensaje = respuesta.Mensaje = ExcepcionRespuesta.Genericos(Convert.ToInt16(RetornoDllPOS));
                        respuesta.Paquete = retorno;
                        break;

                    default:
                        respuesta.Mensaje = respuesta.Mensaje = ExcepcionRespuesta.Genericos(Convert.ToInt16(RetornoDllPOS));
                        return respuesta;
                }


                // retorno is the same object placed in Paquete, so these receipt fields appear in
                // the returned package.
                retorno.cardline = detallerecibo.tipoTarjeta;
                retorno.cardnumber = detallerecibo.numeroTarjeta;
                retorno.cardtype = detallerecibo.productoTarjeta;

                retorno.tvr = detallerecibo.tvr;
                retorno.arqc = detallerecibo.arqc;
                retorno.tc = detallerecibo.tc;
                retorno.tsi = detallerecibo.tsi;
                retorno.na = detallerecibo.na;
                retorno.aid = detallerecibo.aid;

                // A missing or non-"00" response code gets the local time as datetime; an approved
                // one has its amount stripped of separators, so "125.50" becomes "12550".
                if (retorno.responsecode == null || retorno.responsecode != "00")
                    retorno.datetime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                else
                    retorno.amount = retorno.amount.Replace(".", "").Replace(",", "");

            }
            catch (Exception Ex)
            {
                respuesta.Exito = false;
                respuesta.CodigoRespuesta = 99;
                respuesta.Mensaje = Ex.Message;
            }

            return respuesta;
        }

        /// <summary>
        /// Funcion para obtener el serial del dispositivo
        /// </summary>
        public RespuestaSolvaTia ObtenerSerial()
        {
            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            Generalidades_PinPad.DetalleDispositivos dispositivo = new Generalidades_PinPad.DetalleDispositivos();
            respuesta.Mensaje = dispositivo.NumeroSerialTerminal();
            respuesta.CodigoRespuesta = 0;
            respuesta.Exito = true;

            // A serial of nine zeros is reported as failure with code 1, the serial still in
            // Mensaje.
            if (respuesta.Mensaje == "000000000")
            {
                respuesta.Exito = false;
                respuesta.CodigoRespuesta = 1;
            }

            return respuesta;
        }

        /// <summary>
        /// Funcion para validar la conexion con el PinPad
        /// </summary>
        public RespuestaSolvaTia TestConexion()
        {
            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            Generalidades_PinPad.DetalleDispositivos dispositivo = new Generalidades_PinPad.DetalleDispositivos();
            // The pad's connection test becomes the success flag; false maps to code 1 with a
            // fixed message, true to code 0 and "OK".
            respuesta.Exito = dispositivo.PruebaConexion();
            respuesta.CodigoRespuesta = 0;

            if (!respuesta.Exito)
            {
                respuesta.CodigoRespuesta = 1;
                respuesta.Mensaje = "El dispositivo no se encuentra conectado / Controladores no instalados";
            }
            else
            {
                respuesta.CodigoRespuesta = 0;
                respuesta.Mensaje = "OK";
            }
            return respuesta;
        }

        /// <summary>
        /// Funcion para limpiar pinpad
        /// </summary>
        public RespuestaSolvaTia LimpiarPinPad()
        {
            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            Generalidades_PinPad.DetalleDispositivos dispositivo = new Generalidades_PinPad.DetalleDispositivos();

            // Same mapping as TestConexion, using the result of clearing the pad.
            respuesta.Exito = dispositivo.LimpiarDispositivo();

            respuesta.CodigoRespuesta = 0;

            if (!respuesta.Exito)
            {
                respuesta.CodigoRespuesta = 1;
                respuesta.Mensaje = "El dispositivo no se encuentra conectado / Controladores no instalados";
            }
            else
            {
                respuesta.CodigoRespuesta = 0;
                respuesta.Mensaje = "OK";
            }
            return respuesta;
        }

        public RespuestaSolvaTia Reiniciar()
        {
            RespuestaSolvaTia respuesta = new RespuestaSolvaTia();
            Generalidades_PinPad.DetalleDispositivos dispositivo = new Generalidades_PinPad.DetalleDispositivos();

            respuesta.CodigoRespuesta = 0;
            respuesta.Mensaje = "OK";

            // The shared device helper in Principal.detalles is tried first with true; any
            // exception falls back to a new DetalleDispositivos called with false.
            try
            {
                respuesta.Exito = MerchantPOS.Principal.detalles.ReiniciarPinPad(true);
            }
            catch
            {
                respuesta.Exito = new Generalidades_PinPad.DetalleDispositivos().ReiniciarPinPad(false);
            }
            
            if (!respuesta.Exito)
            {
                respuesta.CodigoRespuesta = 1;
                respuesta.Mensaje = "No es posible reiniciar el PinPad / El dispositivo no se encuentra conectado";
            }
            else
            {
                respuesta.Mensaje = "PinPad Reiniciado ...";
            }
            return respuesta;
        }
    }
}
