/*
 * Wraps the native library pnpdll.dll for managed callers: nearly all members are P/Invoke
 * declarations that pass and return ANSI strings, plus one user32 MessageBox import. A static flag
 * records whether the connection is considered open, and one value is shared by every caller in
 * the process. Small 1-based and clamping substring helpers, an ASCII byte converter and an
 * extension method that splits a comma-separated reply into an uppercased status and a readable
 * error message support callers working with those string replies.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace GarnoVio.Spooler;

public static class TPnp
{

    private const string GEstrlibrery = "pnpdll.dll";


    /// <summary>
    /// Backing store for IsOpen_Pnp, hidden from debugger variable windows; as a static it starts
    /// false and holds one value for the whole process.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static bool _isOpenPnp;


    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern int MessageBox(IntPtr hWnd, string text, string caption, uint type);

    /// <summary>
    /// Each pnpdll.dll import marshals its arguments and string result as ANSI and sets
    /// SetLastError, so Marshal.GetLastWin32Error can read the native error code right after a
    /// call; with no EntryPoint given, the method name is the export name.
    /// </summary>
    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFabrefiscal(string Razon, string RIF);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFtotal();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFrepz();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFrepx();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFrenglon(string Descripcion, string cantidad, string monto, string iva);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFabrepuerto(string numero);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFcierrapuerto();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFDisplay950(string edlinea);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFAbreNF();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFLineaNF(string edlinea);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFCierraNF();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFCortar();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFTfiscal(string edlinea);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFparcial();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFSerial();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFtoteconomico();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFCancelaDoc(string edlinea, string monto);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFGaveta();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFDevolucion(string razon, string rif, string comp, string maqui, string fecha, string hora);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFSlipON();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFSLIPOFF();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFestatus(string edlinea);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFreset();
    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFendoso(string campo1, string campo2, string campo3, string tipoendoso);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFvalida675(string campo1, string campo2, string campo3, string campo4);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFCheque2(string mon, string ben, string fec, string c1, string c2, string c3, string c4, string campo1, string campo2);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFcambiofecha(string edfecha, string edhora);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFcambiatasa(string t1, string t2, string t3);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFBarra(string edbarra);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFVoltea();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFLeereloj();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFrepMemNF(string desf, string hasf, string modmem);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFRepMemoriaNumero(string desn, string hasn, string modmem);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFCambtipoContrib(string tip);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFultimo();

    /// <summary>
    /// Both overloads bind to the same native export PFTipoImp, because the method name is the
    /// entry point; they differ only in whether one string argument is passed.
    /// </summary>
    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFTipoImp();

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFTipoImp(string edtexto);

    [DllImport("pnpdll.dll", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern string PFComando(string edtexto);

    /// <summary>
    /// Concatenating with "" turns a null value into an empty string, so GetBytes(null) yields an
    /// empty array instead of throwing; ASCII encoding replaces non-ASCII characters with '?'.
    /// Being a public static field, the delegate can be reassigned by any caller.
    /// </summary>
    public static Func<string, byte[]> GetBytes = (value) =>
        System.Text.Encoding.ASCII.GetBytes(value + "");


    /// <summary>
    /// Plain read and write of the shared flag with no locking or validation.
    /// </summary>
    public static bool IsOpen_Pnp
    {
        get => _isOpenPnp;
        set => _isOpenPnp = value;
    }


    /// <summary>
    /// Takes a 1-based start, so Mid("ABCDEF", 2, 3) calls Substring(1, 3) and returns "BCD"; a
    /// start below 1 or a range past the end throws ArgumentOutOfRangeException.
    /// </summary>
    public static string Mid(string s, int a, int b) => s.Substring(a - 1, b);
    /// <summary>
    /// Returns at most count leading characters: Left("ABC", 5) gives "ABC" unchanged, while
    /// Left("ABCDEF", 2) gives "AB". A null string throws on Length, and a negative count reaches
    /// Substring and throws.
    /// </summary>
    public static string Left(string s, int count)
    {
        string result;
        if (s.Length <= count)
        {
            result = s;
        }
        else
        {
            result = s.Substring(0, count);
        }
        return result;
    }

    public static (string, string) ValidateError(this string sValue)
    {
        string sStatus = "";
        string sMensaje = "";
        // Only the first two comma-separated fields are read; any further fields are ignored.
        string[] sSplit = sValue.Split(',');
        // A reply without a comma, such as "OK", returns two empty strings, so callers get no
        // status at all in that case.
        if (sSplit.Length > 1)
        {
            sStatus = sSplit[0].ToUpper();
            // Status is uppercased before the comparison, so a lowercase status field also matches
            // the OK constant; on a match the message stays empty.
            if (sStatus != Utilities.Constantes.Confirmacion.OK)
            {
                if (sSplit.Length >= 2)
                {
                    string VErrors = sSplit[1].ToUpper();
                    // The code field is uppercased too, so "u" matches "U". Codes not listed here,
                    // for example "4", leave the message empty even though the status is not OK.
                    // Tracing "er,u": status "ER", message "RIF MAL GRABADO EN LA IMPRESORA
                    // FISCAL".
                    switch (VErrors)
                    {
                        case "1":
                        case "2":
                        case "3":
                        case "5":
                        case "6":
                        case "8":
                        case "9":
                        case "J":
                        case "K":
                        case "L":
                        case "M":
                        case "N":
                        case "P":
                        case "Q":
                        case "R":
                        case "S":
                        case "T":
                            sMensaje = "SERIAL DE IMPRESORA MAL GRABADO O INVALIDO";
                            break;
                        case "U":
                            sMensaje = "RIF MAL GRABADO EN LA IMPRESORA FISCAL";
                            break;
                    }
                }
            }
        }
        // Builds the same pair as (sStatus, sMensaje); the first item is the uppercased status
        // field and the second the mapped message or an empty string.
        return new ValueTuple<string, string>(sStatus, sMensaje);
    }
}
