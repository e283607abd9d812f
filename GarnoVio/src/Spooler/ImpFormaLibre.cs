/*
 * Prints a free-format invoice layout by passing connection, format, printer and field data as
 * UTF-8 byte arrays to THelperFL.PrintRBRPT, and reports the outcome on a TInfoEstatus_DTO.
 * PrintAsync wraps Print in a started task. Print checks six required inputs in a fixed order,
 * then fills defaults for the optional ones, and looks up the format name in SAFORM only when none
 * is given. Failures at each stage are caught and recorded on the status object instead of being
 * thrown, and the inherited Traza logs progress.
 */
using System;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using System.Data.Common;



namespace GarnoVio.Spooler
{
    /// <summary>
    /// Inherits Get_Scalar_SqlServer and the two-argument Traza from TBase_ExecScript_DAL. It
    /// declares no fields, so each call works only on its own arguments.
    /// </summary>
    public class ImpFormaLibre : global::GarnoVio.Package.DAL.TBase_ExecScript_DAL
    {
        /// <summary>
        /// Runs Print on a new task and passes its status back; an exception caught here sets an error.
        /// </summary>
        public Task<TInfoEstatus_DTO> PrintAsync(string sServidor, string sBDatos, string sUsuario, string sClave, string sIsGenRep, string sFormatName, string sPrinter, string sCopy, string sfldnames, string sCondition, string sTipoFact, string sNumeroD)
        {
            // The task is created cold and runs only once Start is called below. An exception
            // thrown out of Print is recorded on a fresh status, so the task does not fault.
            var oTask = new Task<TInfoEstatus_DTO>(() => {
                var oEstado = new TInfoEstatus_DTO();
                try
                {
                    oEstado = Print(sServidor, sBDatos, sUsuario, sClave, sIsGenRep, sFormatName, sPrinter, sCopy, sfldnames, sCondition, sTipoFact, sNumeroD);
                }
                catch (Exception ex)
                {
                    oEstado.InternalServerError(ex);
                }

                return oEstado;
            });
            // Start queues the work on the current TaskScheduler, so the caller gets a task that
            // is already running.
            oTask.Start();
            return oTask;
        }
        //Impresión de AutoFactura
        public TInfoEstatus_DTO Print(string sServidor, string sBDatos, string sUsuario, string sClave, string sIsGenRep, string sFormatName, string sPrinter, string sCopy, string sfldnames, string sCondition, string sTipoFact, string sNumeroD)
        {
            var oEstado = new TInfoEstatus_DTO();
            // The status starts as OK and only the checks and catch blocks below move it to an
            // error, so reaching the end untouched means success.
            oEstado.OK();
            try
            {
                // Convert.ToByte("0") is 0, so the flag passed here is false; the "1" used in the
                // validation branch gives true.
                Traza("Debug Spooler", Convert.ToBoolean(Convert.ToByte("0")));
                //Validación de Datos de Entrada
                if (sServidor.TIsNullOrEmpty())
                {
                    // The checks form an else-if chain, so only the first empty field sets its
                    // code: with both sServidor and sBDatos empty, the status carries 1001 and
                    // never 1002.
                    oEstado.InternalServerError(1001, TTypeError.ErrorValidate);
                }
                else if (sBDatos.TIsNullOrEmpty())
                {
                    oEstado.InternalServerError(1002, TTypeError.ErrorValidate);
                }
                else if (sUsuario.TIsNullOrEmpty())
                {
                    oEstado.InternalServerError(1003, TTypeError.ErrorValidate);
                }
                else if (sClave.TIsNullOrEmpty())
                {
                    oEstado.InternalServerError(1004, TTypeError.ErrorValidate);
                }
                else if (sTipoFact.TIsNullOrEmpty())
                {
                    oEstado.InternalServerError(1005, TTypeError.ErrorValidate);
                }
                else if (sNumeroD.TIsNullOrEmpty())
                {
                    oEstado.InternalServerError(1006, TTypeError.ErrorValidate);
                }
                // Printing is attempted only when every required field passed; otherwise the error
                // is logged and control skips to the closing trace.
                if (!oEstado.IsOK)
                {
                    Traza("Error de Validación -> " + Mensaje, Convert.ToBoolean(Convert.ToByte("1")));
                }
                else
                {
                    try
                    {
                        //Inicialización de Variables
                        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

                        System.Text.Encoding luUTF8 = System.Text.Encoding.GetEncoding("utf-8",
                                                                              System.Text.EncoderFallback.ExceptionFallback,
                                                                              System.Text.DecoderFallback.ExceptionFallback);

                        byte[] ll_sql_convert_utf8_no_esp = new byte[] { 0x00 };

                        // sIsGenRep defaults to "0" before it is sent as if_BReport.
                        if (sIsGenRep.TIsNullOrEmpty())
                        {
                            sIsGenRep = "0";
                        }
                        if (sFormatName.TIsNullOrEmpty())
                        {
                            // Busca el Formato en Tabla 'SAFORM'
                            string lsComand;
                            // The module letter depends on sTipoFact: "6" yields tc_ModuloA1CA =
                            // 'F', and any other value, such as "5", yields 'P'. Only rows with
                            // lc_PredefinidoA1CA = 0 and in_PredterminadoA1CA = 1 are selected.
                            lsComand = "SELECT Rtrim(cf_NombreCortoA1CA) Nombre " +
                                         "From [SAFORM] " +
                                        " WHERE ci_TipoA1CA = 'XXX02ERJA1BGI.R5' " +
                                        " AND lc_PredefinidoA1CA = 0 and tc_ModuloA1CA = '" +
                                        (sTipoFact == "6" ? 'F' : 'P') + "' and in_PredterminadoA1CA=1";

                            object oScalar=Get_Scalar_SqlServer(sServidor, sBDatos, sUsuario, sClave, lsComand);
                            // A null or empty scalar leaves sFormatName as it came in. If that
                            // value is null, Encoding.UTF8.GetBytes throws ArgumentNullException
                            // below and the general catch records error 1001.
                            if (oScalar != null)
                            {
                                if (oScalar.ToString() != "")
                                {
                                    sFormatName = oScalar.ToString();
                                }
                            }
                        }
                        if (sPrinter.TIsNullOrEmpty())
                        {
                            sPrinter = "MIINTFACT";
                        }
                        if (sCopy.TIsNullOrEmpty())
                        {
                            sCopy = "1";
                        }
                        if (sfldnames.TIsNullOrEmpty())
                        {
                            // The default list is one semicolon-separated string and is passed
                            // unchanged as cf_A1FieldsName.
                            sfldnames = "CompanyName;CompanyAddress;CompanyRIF;CompanyNIT;CompanyPhone;UserPrint;FactNumero;FactControlNro;FactFecha;FactMovimientoTipo";
                        }
                        if (sCondition.TIsNullOrEmpty())
                        {
                            // The default condition is built from the inputs: sBDatos "EMPRESA"
                            // and sNumeroD "123" give CompanyName='EMPRESA';FactNumero='123'.
                            sCondition = "CompanyName='" + sBDatos + "';FactNumero='" + sNumeroD + "'";
                        }

                        try
                        {
                            // Each argument is encoded to UTF-8 bytes and the driver is a fixed
                            // value. sClave is not passed, so the password is used only for the
                            // SAFORM lookup. The returned number is not read afterwards.
                            double lIC = THelperFL.PrintRBRPT(
                                                System.Text.Encoding.UTF8.GetBytes(sServidor),      //cf_ODBCServer or SQLServerName
                                                System.Text.Encoding.UTF8.GetBytes("sqlserver.3052"),       //cf_Driver
                                                System.Text.Encoding.UTF8.GetBytes(sBDatos),        //cf_ODBC_Base_Datos
                                                System.Text.Encoding.UTF8.GetBytes(sUsuario),       //cf_ODBC_Usuario
                                                System.Text.Encoding.UTF8.GetBytes(sIsGenRep),      //if_BReport
                                                System.Text.Encoding.UTF8.GetBytes(sFormatName),    //cf_FormatName
                                                System.Text.Encoding.UTF8.GetBytes(sPrinter),       //cf_PName
                                                System.Text.Encoding.UTF8.GetBytes(sCopy),          //ie_Copy
                                                System.Text.Encoding.UTF8.GetBytes(sfldnames),      //cf_A1FieldsName
                                                System.Text.Encoding.UTF8.GetBytes(sCondition),     //cf_A1Condition
                                                System.Text.Encoding.UTF8.GetBytes("VALUE_INC_PLACEHOLDER".Replace("|", "\u0000")));   //cf_A1ValueInc

                            Traza("Impresión correcta de Formato libre");
                        }
                        catch (AccessViolationException ex)
                        {
                            Traza("Traza ImpFormatLibre 1: " + ex.Message);
                            oEstado.InternalServerError(ex, TTypeError.ErrorProgram);
                        }
                    }
                    catch (BadImageFormatException ex)
                    {
                        // Code 1001 is also the code for an empty server name; here the
                        // ErrorProgram type tells the two apart.
                        oEstado.InternalServerError(1001, TTypeError.ErrorProgram);
                        Traza("Traza ImpFormatLibre: " + ex.Message, true);
                        Traza("Traza ImpFormatLibre 2: " + ex.Message);
                    }
                    catch (Exception ex)
                    {
                        oEstado.InternalServerError(1001, TTypeError.ErrorProgram);
                        Traza("Traza ImpFormatLibre: " + ex.Message, true);
                        Traza("Traza ImpFormatLibre 3: " + ex.Message);
                    }
                }
                // This trace runs on every path that reaches it, including failed validation and
                // caught print errors, so on its own it does not mean the print succeeded.
                Traza(@"Se imprimió bien ImpFormaLibre", false);
            }
            catch (Exception ex)
            {
                // This handler takes anything thrown outside the inner handlers, such as from the
                // validation traces, and turns it into an error status.
                oEstado.InternalServerError(ex);
                Traza("Traza ImpFormatLibre 4: " + ex.Message, true);
            }

            return oEstado;

        }

        /// <summary>
        /// In this class, calls that pass only a message bind to this overload instead of the
        /// inherited two-argument Traza, and its body is empty.
        /// </summary>
        private void Traza(string sMensaje)
        {
        }

        ~ImpFormaLibre()
        {

        }
    }
}
