/*
 * Static helpers for pinpad traffic. They convert between hex, binary, character and integer
 * strings, compute the XOR LRC checksum, mask card numbers and append a semicolon-separated
 * transaction log next to the assembly. ValidaLrcRcv chains ConvierteHexaaBinario into
 * Calculo_LRC. logMerchant uses TiempoTxn and CifrarTarjeta. factor is set by tipoOperacion from
 * the Windows version.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using OpenIsoBanesco;

namespace MerchantPOS
{
    public class Utilidades
    {
        //factor de correccion de la sincronizacion con pinpad Ingenico
        public static double factor;
        /// <summary>
        /// Transformar una cadena de tipo string[], primera posición para el Host con su delimitador " " y el resto con su longitud y separación de array.
        /// </summary>
        public static string ConvertirArreglosaString(int[] ArrLista, int posicion)
        {
            StringBuilder NuevoStringChar = new StringBuilder();

            // Appends the decimal text of each element with no separator, so [2,15,3] from
            // position 1 gives "153".
            for (int i = posicion; i < ArrLista.Length; i++)
            {
                NuevoStringChar.Append(ArrLista[i]);
            }
            return NuevoStringChar.ToString();
        }

        /// <summary>
        /// Convertir un Hexa en un valor en Binario
        /// </summary>
        public static string ConvierteHexaaBinario(string CadenaS)
        {
            string Salida = string.Empty;

            // Each hex pair becomes eight bits: "0A" gives "00001010". An odd-length input throws
            // on the last pair.
            for (int i = 0; i < CadenaS.Length; i += 2)
            {
                Salida += Convert.ToString(Convert.ToInt32(CadenaS.Substring(i, 2), 16), 2).PadLeft(8, '0');
            }
            return Salida;
        }

        /// <summary>
        /// Realizar el calculo mediante el método LRC
        /// </summary>
        public static int Calculo_LRC(string input)
        {
            string input2 = string.Empty;
            // Only whole 8-bit groups are read, so trailing bits are ignored. The XOR of 0x02 and
            // 0x31 gives 0x33, returned as 51.
            int contador = input.Length / 8;
            byte[] bytes = new byte[contador];
            for (int i = 0; i < contador; i++)
            {
                bytes[i] = Convert.ToByte(input.Substring((8 * i), 8), 2);
            }
            int lrc;
            lrc = 0;

            for (int i = 0; i < bytes.Length; i++)
                lrc ^= bytes[i];

            return lrc;
        }

        /// <summary>
        /// Transformar una cadena de Hexa a un arreglo de bytes para realizar el calculo LRC
        /// </summary>
        public static byte[] HexToByteArray(string hex)
        {
            // Takes pairs starting at even indexes, so "1F0A" gives {0x1F, 0x0A}. An odd length
            // throws.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Convertir una cadena a Hexa
        /// </summary>
        public static string StringToHexa(string txt)
        {
            char[] CadenaChar = txt.ToCharArray();
            string Nuevacadena = string.Empty;
            foreach (char item in CadenaChar)
            {
                // Each character code becomes lowercase hex padded to two digits: "A1" gives
                // "4131". Codes above 0xFF produce more than two digits.
                Nuevacadena += Convert.ToString(Convert.ToInt32(item), 16).PadLeft(2, '0');
            }
            return Nuevacadena;
        }

        /// <summary>
        /// Transformar una cadena binaria a hexadecimal
        /// </summary>
        public static string BinToHex(string bin, int posiciones)
        {
            int i = 0;
            string hexa = string.Empty;
            while (i < bin.Length)
            {
                // Each group of posiciones bits becomes one uppercase hex digit when posiciones is
                // 4: "00001010" gives "0A". A length that is not a multiple of the group size
                // throws.
                hexa = hexa + (Convert.ToInt32((bin.Substring(i, posiciones).ToString()), 2).ToString("X"));
                i = i + posiciones;
            }
            return hexa.ToString();


        }

        /// <summary>
        /// Obtiener el tiempo de la transacción
        /// </summary>
        public static string TiempoTxn()
        {
            // Local time as 14 digits, year first.
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Transformar un arreglo de enteros en una cadena Hexa
        /// </summary>
        public static string EnteroToHexa(int[] txt)
        {
            string Nuevacadena = string.Empty;
            foreach (int item in txt)
            {
                // Each int is taken as a character code: {2, 65} gives "0241".
                char convert = (char)item;
                Nuevacadena += Convert.ToString(Convert.ToInt32(convert), 16).PadLeft(2, '0');
            }
            return Nuevacadena;
        }

        /// <summary>
        /// Transformar una cadena en un arreglo de enteros
        /// </summary>
        public static Int32[] StringToArrayInt(string CadenaChar, int factor)
        {
            int pos = 0;
            // Sized by whole chunks only. For "12345" with factor 2 the last Substring throws, so
            // the catch steps back and rereads "345" into the previous slot. The result is [12,
            // 345].
            Int32[] CadenaArrInt = new Int32[CadenaChar.Length / factor];

            for (int i = 0; i < CadenaChar.Length; i = i + factor)
            {
                try
                {
                    CadenaArrInt[pos] = Convert.ToInt32(CadenaChar.Substring(i, factor));
                }
                catch (ArgumentOutOfRangeException)
                {
                    i = i - factor;
                    pos = pos - 1;
                    CadenaArrInt[pos] = Convert.ToInt32(CadenaChar.ToString().Substring(i, CadenaChar.Length - i));
                    i = i + factor;
                }
                pos++;

            }
            return CadenaArrInt;
        }

        /// <summary>
        /// Transformar una cadena de string hexa en int y en char
        /// </summary>
        public static string StringHexToIntToChar(string input2)
        {

            string letra = string.Empty;
            byte[] contador2 = new byte[(input2.Length / 2)];
            int indice = 0;
            string tt = string.Empty;
            for (int i = 0; i < input2.Length; i = i + 2)
            {
                // Each hex pair is read as a code point, so "4142" gives "AB".
                int chin = Convert.ToInt32((input2.Substring(i, 2)), 16);
                tt = input2.Substring(i, 2);
                string convertir = Char.ConvertFromUtf32(chin);
                contador2[indice] = Convert.ToByte(chin);
                indice++;
                letra += Char.ConvertFromUtf32(chin); ;

            }
            return letra;
        }

        public static string CifrarTarjeta(string numeroTarjeta)
        {
            string resultado = "";
            int posi = 0, posf = 0;
            int longTj = numeroTarjeta.Length;


            // Picks the masking bounds by length. Lengths outside 12 to 19 leave both at 0, so
            // nothing is masked.
            switch (longTj)
            {
                case 12:
                case 13:
                    posi = 4;
                    posf = 9;
                    break;
                case 14:
                case 15:
                    posi = 5;
                    posf = 10;
                    break;
                case 16:
                case 17:
                    posi = 5;
                    posf = 11;
                    break;
                case 18:
                case 19:
                    posi = 5;
                    posf = 14;
                    break;

                default: break;
            }

            for (int i = 0; i < numeroTarjeta.Length; i++)
            {
                // Masks indexes strictly between posi and posf. A 16-digit number keeps 6 leading
                // and 5 trailing digits: "4111111111111111" gives "411111*****11111".
                if (i > posi && i < posf)
                {
                    resultado += "*";
                }
                else
                {
                    resultado += numeroTarjeta.Substring(i, 1);
                }
            }
            return resultado;
        }


        public static string ValidaLrcRcv(ref string __trazaHexa)
        {
            string aux = string.Empty;
            // Computes the LRC over everything except the last two hex digits, which hold the
            // received byte. It returns the value as decimal text.
            string __lrcRecibido = Convert.ToString(Calculo_LRC(ConvierteHexaaBinario(__trazaHexa.Substring(0, __trazaHexa.Length - 2))));
            // Strips the last four hex digits from the caller's string through the ref parameter.
            __trazaHexa = __trazaHexa.Remove(__trazaHexa.Length - 4, 4);
            return __lrcRecibido;
        }


        internal static void tipoOperacion()
        {
            //verifica sistema operativo
            OperatingSystem os = Environment.OSVersion;
            int __vSO = os.Version.Major;
            // Major 5 sets 1.15. 6.1 sets 1.1. 6.0 and any other major version leave factor
            // unchanged, which is 0 if it was never set. Other 6.x minors set 1.
            switch (__vSO)
            {
                case 5: factor = 1.15; break; //windows xp
                case 6:
                    switch (os.Version.Minor)
                    {
                        case 1: factor = 1.1; break; // windows 2008 o win 7
                        case 2: factor = 1; break; // windows 8
                        case 0: break; //windows vista
                        default: factor = 1; break;
                    }
                    break;
            }
        }

        public static void logMerchant(string __rsp, OpenIsoBanesco.Iso8583 DE, string __idSerial, string __cuenta, string __mensaje)
        {
            // Drops the first six characters of the directory taken from the assembly CodeBase and
            // puts the log file there.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase.ToString()).Remove(0, 6) + "\\logMerchant.txt"; // Ruta archivo.
            string linealine = string.Empty;

            string idTarjeta = DE[2];
            string __autorizacion = DE[38] == null ? "N/A" : DE[38];
            string __reference = DE[39] == null ? "N/A" : DE[39];

            if (idTarjeta == null)
            {
                // A missing card number becomes 19 zeros, so the issuer lookup below gets 0.
                idTarjeta = "0".PadLeft(19, '0');
            }

            var tarjeta = new MerchantPOS.Modo_Captura.EsquemaTarjeta();
            // The first six digits identify the issuer. A non-numeric prefix throws.
            tarjeta.IdentificadorEmisor(System.Convert.ToInt32(idTarjeta.Substring(0, 6)));

            StringBuilder Registrar = new StringBuilder();
            FileStream fs = null;

            // The header row is written only when the file is created, followed by a blank line.
            if (!File.Exists(path))
            {
                using (fs = File.Create(path))
                {
                    Byte[] title = new UTF8Encoding(true).GetBytes("     Fecha     ;");
                    fs.Write(title, 0, title.Length);
                    Byte[] author = new UTF8Encoding(true).GetBytes("Código;");
                    fs.Write(author, 0, author.Length);
                    Byte[] aut = new UTF8Encoding(true).GetBytes(" Producto ;");
                    fs.Write(aut, 0, aut.Length);
                    Byte[] tit = new UTF8Encoding(true).GetBytes("   Tipo  ;");
                    fs.Write(tit, 0, tit.Length);
                    Byte[] auth = new UTF8Encoding(true).GetBytes("      Tarjeta      ;");
                    fs.Write(auth, 0, auth.Length);
                    Byte[] addAuth = new UTF8Encoding(true).GetBytes("  Serial   ;");
                    fs.Write(addAuth, 0, addAuth.Length);
                    Byte[] authorM = new UTF8Encoding(true).GetBytes("Autorización;");
                    fs.Write(authorM, 0, authorM.Length);
                    Byte[] con = new UTF8Encoding(true).GetBytes("Respuesta;");
                    fs.Write(con, 0, con.Length);
                    Byte[] con2 = new UTF8Encoding(true).GetBytes("Trama;");
                    fs.Write(con2, 0, con2.Length);
                }
                File.AppendAllText(path, "\n" + linealine + Environment.NewLine);
            }

            // Each column is padded to a fixed width so the rows line up under the header.
            Registrar.Append(TiempoTxn().PadRight(15) + ";");
            Registrar.Append(__rsp.PadLeft(6) + ";");
            Registrar.Append(tarjeta.Producto.PadRight(10) + ";");
            // An empty account name falls back to the type derived from the card's issuer.
            // Otherwise the given name is upper-cased.
            Registrar.Append((__cuenta == "" ? tarjeta.Tipo.PadRight(9) : __cuenta.ToUpper().PadRight(9)) + ";");
            Registrar.Append(CifrarTarjeta(idTarjeta).PadRight(19) + ";");
            Registrar.Append(__idSerial.PadRight(11) + ";");
            Registrar.Append(__autorizacion.PadRight(12) + ";");
            Registrar.Append(__reference.PadRight(9) + ";");
            Registrar.Append(__mensaje.PadLeft(5) + ";");
            // fs is reassigned to the append stream, which the using block closes through the
            // writer.
            using (StreamWriter archivo = new StreamWriter(fs = File.Open(path, FileMode.Append)))
            {
                archivo.WriteLine(Registrar);
            }
            fs.Close();
        }


        /// <summary>
        /// Always returns code 4, Exito false and the mismatch message. Only when __retorno is "00"
        /// is the ISO message sent as dash-free hex to Cliente.ProcesarRespuesta first.
        /// </summary>
        public Objetos.DataBlockSolvaTia ValidaCuenta(Objetos.TipoCuenta __cuenta, string __retorno, Iso8583 __dE)
        {
            Objetos.DataBlockSolvaTia __vPago = new Objetos.DataBlockSolvaTia();
            var cliente = new MerchantPOS.POS.Cliente();
            __vPago.CodigoRespuesta = 4;
            __vPago.Exito = false;
            __vPago.Mensaje = "No se pudo procesar la transacción. El tipo de cuenta " + __cuenta.ToString() + " no coincide con la tarjeta utilizada.";
            if (__retorno.Equals("00"))
            {
                cliente.ProcesarRespuesta(BitConverter.ToString(__dE.ToMsg()).Replace("-", ""), "");
            }

            return __vPago;
        }

    }
}
