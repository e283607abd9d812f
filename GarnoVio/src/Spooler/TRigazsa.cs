/*
 * Exposes a native printer library to managed code as a static class of P/Invoke declarations,
 * together with a Windows message box import and a few string helpers. Every library import takes
 * and returns strings, so callers pass amounts, quantities and dates already formatted as text and
 * get text back. ValidateError splits a comma-separated status string into an upper-cased action
 * token and a Spanish message, which it looks up from the code in the second field. Mid and Left
 * are substring helpers: Mid counts from 1 and Left clamps to the string's length. GetBytes builds
 * a zero-terminated ASCII buffer, and IsOpen_Rigazsa is a process-wide flag that this class only
 * stores.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// The class must stay static and non-generic because ValidateError is declared as an extension
    /// method on string. All members are static, so there is no per-instance state, and the only
    /// mutable shared values are the GetBytes delegate and the IsOpen_Rigazsa flag.
    /// </summary>
    public  static class TRigazsa
    {
         /// <summary>
         /// This is a public static field holding a delegate, not a method. Because it is not
         /// readonly, any code can assign a different conversion, and every later caller in the
         /// process will then use it.
         /// </summary>
         public static Func<string, byte[]> GetBytes = (edText) =>
        {
            // The unchecked cast keeps only the low 16 bits of 0x01000000, which are all zero, so
            // a NUL character is appended and the array ends in a zero byte. For example, "AB"
            // becomes {0x41, 0x42, 0x00}. A null edText is concatenated as an empty string, giving
            // just {0x00}. Characters outside ASCII, such as 'ñ', are encoded as '?' (0x3F).
            return Encoding.ASCII.GetBytes(edText + unchecked((Char)0x01000000));

        };

        /// <summary>
        /// This is a plain file name, so the loader searches the usual Windows DLL paths when it
        /// resolves it. That happens on the first call to any import below, not when the class
        /// loads. A missing file raises DllNotFoundException at that call, and a missing export
        /// raises EntryPointNotFoundException.
        /// </summary>
        private const String DLLRigazsaNetsoft = "rigazsaNetsoft.dll";
        /// <summary>
        /// With CharSet.Auto, Windows binds this to the Unicode MessageBoxW export. The int result
        /// is the identifier of the button the user pressed, and type is a bitwise combination of
        /// the Win32 MB_ flags. SetLastError lets Marshal.GetLastWin32Error report the failure code
        /// when the result is 0.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        
        public static extern int MessageBox(IntPtr hWnd, String text, String caption, uint type);

        #region ViuTks

        /// <summary>
        /// The imports in this region share the same marshaling. Each String argument is copied
        /// into a temporary NUL-terminated ANSI buffer for the duration of the call, so characters
        /// missing from the system code page are replaced. Each String result is built from the
        /// ANSI pointer that the native function returns. SetLastError preserves the native error
        /// code for Marshal.GetLastWin32Error right after the call.
        /// </summary>
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFabrefiscal(String Razon, String RIF);
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFtotal();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFrepz();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFrepx();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFrenglon(String Descripcion, String cantidad, String monto, String iva);

        /// <summary>
        /// The argument is passed as text, so a numeric identifier has to be converted to a string
        /// by the caller before the call.
        /// </summary>
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFabrepuerto(String numero);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFcierrapuerto();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFDisplay950(String edlinea);
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFAbreNF();
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFLineaNF(String edlinea);
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFCierraNF();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFCortar();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFTfiscal(String edlinea);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFparcial();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFSerial();
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFtoteconomico();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFCancelaDoc(String edlinea, String monto);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFGaveta();

        /// <summary>
        /// Arguments reach the native export only by position. Reordering these C# parameters, or
        /// passing values in a different order, silently changes what the library receives, because
        /// the parameter names play no part in the call.
        /// </summary>
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFDevolucion(String razon, String rif, String comp, String maqui, String fecha, String hora);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFSlipON();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFSLIPOFF();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFestatus(String edlinea);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFreset();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFendoso(String campo1, String campo2, String campo3, String tipoendoso);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFvalida675(String campo1, String campo2, String campo3, String campo4);

        /// <summary>
        /// This import takes nine positional strings, the longest signature here. Keeping the
        /// argument order exactly matched to the native export matters most in this case, because a
        /// swapped value still marshals without any error.
        /// </summary>
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFCheque2(String mon, String ben, String fec, String c1, String c2, String c3, String c4, String campo1, String campo2);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFcambiofecha(String edfecha, String edhora);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFcambiatasa(String t1, String t2, String t3);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFBarra(String edbarra);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFVoltea();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFLeereloj();


        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFrepMemNF(String desf, String hasf, String modmem);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFRepMemoriaNumero(String desn, String hasn, String modmem);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFCambtipoContrib(String tip);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFultimo();

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFTipoImp();

        /// <summary>
        /// No EntryPoint is given, so both PFTipoImp overloads bind to the same export name. One
        /// passes no arguments and the other passes a single ANSI string, and which overload is
        /// chosen decides what the native function receives on its stack.
        /// </summary>
        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFTipoImp(String edtexto);

        [DllImport(DLLRigazsaNetsoft, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern String PFdescuentoporc(String porc, String tax, String descrip);

       
        #endregion

        /// <summary>
        /// As a static auto-property, this single value is shared by every caller in the process.
        /// It starts as false and changes only through its public setter.
        /// </summary>
        public static Boolean IsOpen_Rigazsa { get; set; } = false;

        /// <summary>
        /// Mid counts positions from 1, so Mid("ABCDEF", 2, 3) calls Substring(1, 3) and returns
        /// "BCD". An a below 1, or a range that runs past the end (a - 1 + b greater than the
        /// length), makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string Mid(string s, int a, int b) => s.Substring(a - 1, b);
        /// <summary>
        /// Left returns at most count characters from the start of s. Left("ABCDEF", 3) gives
        /// "ABC", while Left("AB", 3) gives "AB" instead of throwing. A null s throws a
        /// NullReferenceException when Length is read.
        /// </summary>
        public static string Left(string s, int count)
        {
            // The test is true whenever the length is less than or equal to count. In that case
            // the same string instance is returned unchanged, which keeps Substring from being
            // called with a count past the end.
            if ((s.Length > count) == false)
            {
                return s;
            }

            return s.Substring(0, count);
        }




        /// <summary>
        /// The method returns a named tuple (action, message) and never reports failure by
        /// throwing, except when sValue is null. Input without a usable second field gives ("",
        /// ""). A recognised code gives the upper-cased first field plus a Spanish text. An
        /// unrecognised code gives the action with an empty message.
        /// </summary>
        public static (string vC_Accion, string vC_Mensaje) ValidateError(this string sValue)
        {
            string sC_Accion = "";
            string sC_Message = "";

            // Empty fields are dropped before indexing, so leading or doubled commas shift the
            // positions. For example, ",E4" yields only ["E4"], and "OK,,E4" yields ["OK", "E4"].
            // Whitespace fields are kept, because only zero-length entries are removed.
            var vA_Resultados = sValue.Split(',', System.StringSplitOptions.RemoveEmptyEntries);
            // At least two non-empty fields are required. A single token such as "OK" therefore
            // returns an empty action as well as an empty message, even though the token itself
            // was present.
            if (vA_Resultados.Length > 1)
            {
                // ToUpper uses the current culture, so the action token is upper-cased by the
                // thread culture's rules rather than invariant ones.
                sC_Accion = vA_Resultados[0].ToUpper();
                if (!string.IsNullOrEmpty(sC_Accion))
                {
                    if (vA_Resultados.Length > 1)
                    {
                        // Only the second field selects the message, and any fields after it are
                        // ignored. For example, "ok,1c,extra" gives the action "OK" and looks up
                        // "1C", the message about documents exceeding 8 lines.
                        string sC_SubAccion = vA_Resultados[1].ToUpper();
                        // Matching is exact on the upper-cased code, so "e4" matches "E4". The
                        // code is not trimmed, though, so " E4" falls to the default branch. Codes
                        // with an E prefix and plain two-character codes share this one table.
                        switch (sC_SubAccion)
                        {

                            case "E2":
                                sC_Message = "Erro de memoria fiscal";
                                break;
                            case "E3":
                                sC_Message = "Intente Apagar la Impresora";
                                break;
                            case "E4":                                
                                sC_Message = "Error de parámetros";
                                break;
                            case "E6":
                                sC_Message = "Error de transmisión";
                                break;
                            case "E38":
                                sC_Message = "El serial de la impresora no concuerda con la del archivo AC69.P7S";
                                break;
                            case "10":
                                sC_Message = "Número máximo de caracteres por línea en campo demasiado grande";
                                break;
                            case "11":
                                sC_Message = "Fallo de Comandos";
                                break;
                            case "12":
                                sC_Message = "El Tipo del Documento no es correcto";
                                break;
                            case "13":
                                sC_Message = "Se alcanzo el límite por punto de pago para este documento";
                                break;
                            case "14":
                                sC_Message = "El Documento no corresponde al elegido";
                                break;
                            case "15":
                                sC_Message = "Documento no Fiscal";
                                break;
                            case "16":
                                sC_Message = "Campo sin Comandos del Documento";
                                break;
                            case "17":
                                sC_Message = "El Tipo del Documento no es';'t pondiente a un documento <cancela> o un documento parcial";
                                break;
                            case "18":
                                sC_Message = "El Tipo de Pago no coincide con lo validado";
                                break;
                            case "19":
                                sC_Message = "La Hora no coincide con lo validado";
                                break;
                            case "1A":
                                sC_Message = "El RIF no coincide con lo validado";
                                break;
                            case "1B":
                                sC_Message = "La Razón social no coincide";
                                break;
                            case "1C":
                                sC_Message = "La cantidad de líneas excede 8 líneas y el documento se cancela después de este comando";
                                break;
                            case "1D":
                                sC_Message = "El máximo (por WinNT) de bancos (150)";
                                break;
                            case "1E":
                                sC_Message = "El tamaño del archivo WMFCalas supera los 3 Megas ";
                                break;
                            case "20":
                                sC_Message = "El documento debe estar abierto";
                                break;
                            case "21":
                                sC_Message = "Error de escritura en BD";
                                break;
                            case "22":
                                sC_Message = "Solo se permiten en el documento cerrado paraZ, X, y reset";
                                break;
                            case "23":
                                sC_Message = "Los parámetros están fuera de un rango esperado";
                                break;
                            case "24":
                                sC_Message = "Días máximos para abrir documentos fiscales puede disminuir por producto de cierre Z";
                                break;
                            case "25":
                                sC_Message = "Número máximo de documentos que se pueden abrir de forma acumulativa";
                                break;
                            case "26":
                                sC_Message = "Fecha y Hora no deben ser menor o igual al último documento fiscal emitido";
                                break;
                            case "27":
                                sC_Message = "Los Documentos fiscales en algún punto de pago no tienen Z pendientes de Cierre";
                                break;
                            case "28":
                                sC_Message = "Se necesita una Z de Cierre para poder usar este comando";
                                break;
                            case "29":
                                sC_Message = "Si la propiedad <modo_entrenamiento> esta habilitada,no se puede usar este comando";
                                break;
                            case "2A":
                                sC_Message = "Si la propiedad <modo_entrenamiento>';';nN<esta habilitada,no se puede usar este comando";
                                break;
                            case "2B":
                                sC_Message = "Si la propiedad <modo_produccion> esta habilitada,no se puede usar este comando";
                                break;
                            case "2C":
                                sC_Message = "Si la propiedad <modo_produccion>';';n esta habilitada,no se puede usar este comando";
                                break;
                            case "2D":
                                sC_Message = "Documento ya esta cerrado y no puede ser editado";
                                break;
                            case "2E":
                                sC_Message = "AC69.p7s y AY69.p7s no existen";
                                break;
                            case "30":
                                sC_Message = "Debe llenarse el archivo AC69.p7s con el punto de venta primero";
                                break;
                            case "31":
                                sC_Message = "La Cola Dll esta llena  - cuando se llama FPLOGdftms() GetCheckMonth()";
                                break;
                            case "32":
                                sC_Message = "version del firmware anterior";
                                break;
                            case "33":
                                sC_Message = "No existe la Dll Firmware FP - captura en tiempo de diseño -  ejemplo : call API desde los estudios y no desde la aplicación";
                                break;
                            case "34":
                                sC_Message = "Solo procesa de enero a febrero";
                                break;
                            case "35":
                                sC_Message = "Error grabando en el archivo  WriteComandos.txt";
                                break;
                            case "36":
                                sC_Message = "Error en el archivo DllModV1.MEM - No esta el archivo  y contiene 0 o lleno de asteriscos ó Ok no son iguales los caracteres";
                                break;
                            case "37":
                                sC_Message = "Error en el pais - FPCHueca o archivo wmfcala.Dat no existe ó Incorrecta pais y moneda";
                                break;
                            case "38":
                                sC_Message = "Error en los Pasos de Inicio <open><init ó reset>";
                                break;
                            case "39":
                                sC_Message = "Window solo jaló 22 poros de puertos.  Cierre Boquitas";
                                break;
                            case "3A":
                                sC_Message = "Error en apertura de Puerto : No es el puerto Correcto o se abrió más de 22 puertos";
                                break;
                            case "3B":
                                sC_Message = "Error en apertura de Puerto Emulado abierto :  No es el puerto correcto o se abrió más de 22 puertos ó se alcanzo  el máximo de Puertos abiertos por BackEnd ó Control KOP esta abierto";
                                break;
                            case "3C":
                                sC_Message = "Puerto antes del DLL  no esta abierto. Ejemplo  USB999";
                                break;
                            case "3D":
                                sC_Message = "Puerto después de DLL  no cerrado :  Ejemplo USB999";
                                break;
                            case "3E":
                                sC_Message = "Puerto en memoria RAM por el DLL , no es el mismo activo,  Modo emulado. DLL  de COMPU";
                                break;
                            case "3F":
                                sC_Message = "Error leyendo la membresía  Archivo : AC69p7s";
                                break;
                            case "40":
                                sC_Message = "Serial en el DLL no es el mismo que el AC69 .p7s ó El archivo AC69.p7s tiene un serial cambiado";
                                break;
                            case "41":
                                sC_Message = "Falta Clave , producto vencido de Z";
                                break;
                            case "42":
                                sC_Message = "Falta de espacio en memoria malloc,     clave :  _ERRORSYSTEM";
                                break;
                            case "43":
                                sC_Message = "El campo comando esta vacío.  AC69 no fue recuperada";
                                break;
                            case "44":
                                sC_Message = "Falta 1015 años a partir de hoy en  Fpfechaserver y  FPhoraserver";
                                break;
                            case "45":
                                sC_Message = "La aplicación no tiene permiso para escribir / leer desde las unidades de disco";
                                break;
                            case "46":
                                sC_Message = "Falta Número Fpserial";
                                break;
                            case "47":
                                sC_Message = "El Número de prefacturas supera a 7 digitos";
                                break;
                            case "48":
                                sC_Message = "El id del poro en el DLL no es el mismo id del poro en el AC69.p7s ó El archivo AC69.p7s tiene id del poro cambiado,  válido para Ventura,  para Bixolón  el porsiaca";
                                break;
                            case "49":
                                sC_Message = "Regenerar la AY69 desde el sistema , no se puede abrir la AY69";
                                break;
                            case "4A":
                                sC_Message = "Regenerar la AY69 desde el sistema , el nro del Cierre X esta duplicado";
                                break;
                            case "50":
                                sC_Message = "La secuencia de caracteres en los comandos de Fiscales no es correcta  \\*";
                                break;
                            // For an unknown code the message stays empty while the action keeps
                            // the first field. Callers therefore can't tell an unknown code from a
                            // known code that has no text, except by testing the message for
                            // emptiness.
                            default:
                                break;
                        }
                    }
                }
            }
            // Both values are always non-null strings, and each one is empty when its part could
            // not be determined.
            return (sC_Accion, sC_Message);
        }


    }
}
