/*
 * Renders stored report formats through the native ImprimirRPT routine, either to a printer or to
 * a PDF file in the Temporal folder under the web files path. Most print methods follow the same
 * path. They resolve a connection string from the key and confirm the format name exists in
 * CSFORMAT. They then build a WHERE text for sale type, number and branch, pass every argument as
 * a null-terminated ASCII byte array, sleep, and turn the int result into a TInfo_Anonymous_DTO.
 * The print methods catch exceptions and return an error result, while the two format checks
 * rethrow so their callers' catch blocks handle them. The V2 variants check the format against a
 * connection string the caller supplies, and the two Task-returning PDF methods run all of that
 * inside an already started task.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS;

namespace GarnoVio.PelvavexPOS
{
    /// <summary>
    /// Gets Inicializar, Get_Scalar_SqlServer and BD from TBaseProyectDAL. Every print method
    /// builds its own arguments, so none depends on state left by an earlier print call.
    /// </summary>
    public class TFreeForm : TBaseProyectDAL
    {
        /// <summary>
        /// The native routine receives each argument as a raw byte buffer, so the text is
        /// ASCII-encoded with a terminating zero byte. For example, "ab" becomes the three bytes
        /// 97, 98, 0. Characters outside ASCII are replaced by '?' in the encoding, so accented
        /// format or printer names arrive altered.
        /// </summary>
        Func<string, byte[]> GetByts = x => System.Text.Encoding.ASCII.GetBytes(x + "\0");

        /// <summary>
        /// All nine parameters are byte arrays produced by GetByts, so CharSet plays no part in
        /// their marshalling. Callers treat a return value of 0 as success and anything else as a
        /// failed print.
        /// </summary>
        [DllImport("prnReports.dll", EntryPoint = "ImprimirRPT", CharSet = CharSet.Auto)]
        public static extern int ImprimirRPT(byte[] sConecction, byte[] sTypeRep, byte[] sFormatName, byte[] sPrinter, byte[] sCopy, byte[] sfldnames, byte[] sfldvalues, byte[] sOperadores, byte[] sDevice);

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted literal it is pasted
        /// into. For example, A'1 becomes A''1. A null value stays null. When that null is used as
        /// the replacement in string.Replace, the placeholder is removed, leaving ''.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Throws unless the full path of filePath lies directly in folder itself, not in a
        /// subfolder of it. The comparison ignores case, and trailing separators on folder are
        /// trimmed first so that "...\Temporal\" and "...\Temporal" compare equal.
        /// </summary>
        private static void EnsureFileInFolder(string folder, string filePath)
        {
            var folderFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fileDir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            // GetFullPath resolves relative segments before the comparison. A saleId containing
            // "..\" or "\" therefore moves the file out of the Temporal folder or into a
            // subfolder, and the method throws. The calling print method's catch turns that into
            // "Error al imprimir".
            if (!string.Equals(fileDir, folderFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Nombre de archivo no válido");
            }
        }

        /// <summary>
        /// Runs the PDF export on a task that is already started when it is returned, so callers
        /// only await it. The body blocks for at least five seconds because of the sleep after the
        /// native call.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PrintFL_Print_Pdf(string sKey, string sFormatName, string saleId, string saleType, string sCodSucu = "00000", string sCopy = "1", string sTypeRep = "0", string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = "'=','=','='", string message = "")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                var bJ = new TInfo_Anonymous_DTO();
                // This connection string, derived from the key, is what the native routine uses to
                // read the report data. The format check resolves the key separately through
                // Inicializar.
                var sConex = TFuncSP.StringCnxProvider(sKey);
                try
                {
                    // An exception thrown by the format check is not handled there. It reaches the
                    // catch below and gives the generic print error instead of the "format does
                    // not exist" message.
                    if (CheckIfExistFormat(sKey, sFormatName))
                    {
                        // The placeholders sit inside quotes and are replaced textually. For
                        // saleType FAC, saleId A'1 and branch 00000 the result is: CodTipoFa =
                        // 'FAC' AND NumeroD = 'A''1' AND CodSucu = '00000'.
                        var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                       "NumeroD = '@PARAM02' AND " +
                                       "CodSucu = '@PARAM03'";
                        sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                        sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                        sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(sCodSucu));

                        // Device "File" tells the native routine that sPrinter is an output file
                        // path rather than a printer name.
                        var sDevice = "File";
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath(
                        ) + "\\ImprimirReportes\\Temporal", true);
                        // The file name is branch, document name, sale number and a timestamp in
                        // the form year-month-day, underscore, 24-hour time to the second. Two
                        // exports of the same sale in the same second therefore share a name.
                        var sPrinter = TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal\" + sCodSucu + @"_" + TFuncSP.GetNomeDocById_Es(saleType) + @"_" + saleId + @"_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + @".pdf";
                        // The check runs after the name is built from caller text and before
                        // anything is written, so a sale number that escapes the Temporal folder
                        // aborts the export.
                        EnsureFileInFolder(TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal", sPrinter);

                        // The order of the byte arrays must match the native signature. In this
                        // method the WHERE text fills the field-values slot and "File" fills the
                        // device slot.
                        var result = ImprimirRPT(GetByts(sConex), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores), GetByts(sDevice));
                        // Blocks the worker thread for a fixed five seconds after the native call
                        // has already returned, whatever its result.
                        Thread.Sleep(5000);
                        if (result == 0)
                        {
                            // The PDF path is returned only when no custom message is given. With
                            // a custom message the caller gets success text but no file name.
                            if (THelperValidate.TIsNullOrEmpty(message))
                            {
                                bJ.OK_EN(TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente");

                                // Removes the executable's folder from the absolute path with a
                                // case-sensitive textual replace. With the executable in C:\App
                                // and the file in C:\App\web\ImprimirReportes\Temporal\x.pdf, Data
                                // becomes \web\ImprimirReportes\Temporal\x.pdf. If the folder does
                                // not match, the full path is returned.
                                bJ.Data = sPrinter.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");

                            }
                            else
                            {
                                bJ.OK_EN(message);
                            }
                        }
                        else
                        {
                            // Any non-zero native result ends up here, whatever document type was
                            // requested.
                            bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                        }
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                    }
                }
                catch (Exception e)
                {
                    // Catches failures from the format check, the path check and the native call
                    // alike, and reports them all with one generic text.
                    bJ.InternalServerError_EN("Error al imprimir");
                }
                return bJ;
            });
            // Start queues the body on the current task scheduler, so the work has begun before
            // the caller receives the task.
            task.Start();
            return task;
        }
        /// <summary>
        /// Synchronous overload in which the caller supplies the output path in sPrinter, still
        /// with device "File". Unlike the task version, this path is passed to the native routine
        /// without the Temporal folder check.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_Pdf(string sKey, string sFormatName, string saleId, string saleType, string sPrinter, string sCodSucu = "00000", string sCopy = "1", string sTypeRep = "0", string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = "'=','=','='", string message = "")
        {
            var bJ = new TInfo_Anonymous_DTO();
            var sConex = TFuncSP.StringCnxProvider(sKey);
            try
            {
                if (CheckIfExistFormat(sKey, sFormatName))
                {
                    var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                   "NumeroD = '@PARAM02' AND " +
                                   "CodSucu = '@PARAM03'";
                    sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                    sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                    sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(sCodSucu));

                    var sDevice = "File";
                    // The Temporal folder is created even though the output file goes wherever
                    // sPrinter points.
                    TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal", true);

                    var result = ImprimirRPT(GetByts(sConex), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores), GetByts(sDevice));
                    Thread.Sleep(5000);
                    
                    if (result == 0)
                    {
                        if (THelperValidate.TIsNullOrEmpty(message))
                        {
                            bJ.OK_EN(TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente");
                            bJ.Data = sPrinter.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");

                        }
                        else
                        {
                            bJ.OK_EN(message);
                        }
                        // Returning early keeps a successful result from falling through to the
                        // shared return. Both paths return the same object, so the result is the
                        // same either way.
                        return bJ;
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                    }
                }
                else
                {
                    bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                }
            }
            catch (Exception e)
            {
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }
        /// <summary>
        /// Sends the report to a printer by default, or builds a PDF path in the Temporal folder
        /// when sDevice is "File". Success returns an anonymous object in Data instead of plain
        /// status text.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_Printer2(string sKey, string sFormatName, string saleId, string saleType,
            string codSucu,
            string sPrinter, string sCopy, string sTypeRep = "0",
            string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = @"'=','=','='", string message = "",string sDevice = "Printer")
        {
            var bJ = new TInfo_Anonymous_DTO();
            var sConex = TFuncSP.StringCnxProvider(sKey);
            try
            {
                if (CheckIfExistFormat(sKey, sFormatName))
                {

                    var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                   "NumeroD = '@PARAM02' AND " +
                                   "CodSucu = '@PARAM03'";
                    sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                    sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                    sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(codSucu));

                    // The comparison is exact and case-sensitive. Only the literal "File" replaces
                    // the caller's sPrinter with a generated path; "file" goes to the native
                    // routine with the caller's value unchanged.
                    if (sDevice == "File")
                    {
                        TFuncSP.CheckAndCreateIfNotExistPatth((TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal"), true);
                        sPrinter = TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal\" + codSucu + @"_" + TFuncSP.GetNomeDocById_Es(saleType) + @"_" + saleId + @"_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + @".pdf";
                        EnsureFileInFolder(TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal", sPrinter);
                    }

                    var result = ImprimirRPT(GetByts(sConex), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores), GetByts(sDevice));
                    // Waits fifteen seconds, three times the pause of the other print methods, so
                    // every call here takes at least that long.
                    Thread.Sleep(15000);
                    if (result == 0)
                    {
                        // The status is set directly here instead of through OK_EN, and the Data
                        // shape depends on the device. File output carries NameDocMsg and
                        // FileName, with the executable's folder removed as in the PDF methods;
                        // printer output carries only NameDocMsg.
                        bJ.StatusCode = System.Net.HttpStatusCode.OK;
                        if (THelperValidate.TIsNullOrEmpty(message))
                        {
                            if (sDevice == "File")
                            {
                                bJ.Data = new { NameDocMsg = TFuncSP.GetNameDocById_Es(saleType) + " generada correctamente", FileName = sPrinter.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "") };
                            }
                            else
                            {
                                bJ.Data = new { NameDocMsg = TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente" };
                            }
                        }
                        else
                        {
                            // With a custom message, Data is left unset and the message goes
                            // through Set_Notif_EN rather than OK_EN.
                            bJ.Set_Notif_EN(message);
                        }
                        return bJ;
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                    }
                }
                else
                {
                    bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                }
            }
            catch (Exception e)
            {
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }
        /// <summary>
        /// Prints to the printer named by the caller, with no folder creation and no generated
        /// path. Any sDevice value the caller passes, including "File", goes to the native routine
        /// unchanged.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_Printer(string sKey, string sFormatName, string saleId, string saleType,
            string codSucu,
            string sPrinter, string sCopy, string sTypeRep = "0",
            string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = @"'=','=','='", string message = "", string sDevice = "Printer")
        {
            var bJ = new TInfo_Anonymous_DTO();
            var sConex = TFuncSP.StringCnxProvider(sKey);
            try
            {
                if (CheckIfExistFormat(sKey, sFormatName))
                {
                    var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                   "NumeroD = '@PARAM02' AND " +
                                   "CodSucu = '@PARAM03'";
                    sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                    sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                    sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(codSucu));

                    // sPrinter is forwarded as given, so it must already be a name or path the
                    // native routine accepts for the chosen device.
                    var result = ImprimirRPT(GetByts(sConex), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores),GetByts(sDevice));
                    Thread.Sleep(5000);
                    if (result == 0)
                    {
                        if (THelperValidate.TIsNullOrEmpty(message))
                        {
                            bJ.OK_EN(TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente");
                        }
                        else
                        {
                            bJ.OK_EN(message);
                        }
                        return bJ;
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                    }
                }
                else
                {
                    bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                }
            }
            catch (Exception e)
            {
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }

        /// <summary>
        /// The caller supplies the field values directly instead of a sale type, number and branch,
        /// and the default field names and operators cover two fields.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_PrinterI(string sKey, string sFormatName, string sfldvalues,
            string sPrinter, string sCopy, string sTypeRep = "0",
            string sfldnames = "TipoFac,NumeroD", string sOperadores = @"'=','='", string message = "")
        {
            var bJ = new TInfo_Anonymous_DTO();
            var sConex = TFuncSP.StringCnxProvider(sKey);
            try
            {
                // This empty string is passed in the last argument slot, the one the other methods
                // use for the device.
                var sqlWhere = "";
                try
                {
                    if (CheckIfExistFormat(sKey, sFormatName))
                    {
                        // Calling ToString on a null argument throws NullReferenceException. The
                        // inner catch logs it as Error 01 before any printing happens.
                        THelperLog.LogWrite("TFreeForm", "sTypeRep : " + sTypeRep.ToString(), true, true);
                        THelperLog.LogWrite("TFreeForm", "sFormatName : " + sFormatName.ToString(), true, true);
                        THelperLog.LogWrite("TFreeForm", "sPrinter : " + sPrinter.ToString(), true, true);
                        THelperLog.LogWrite("TFreeForm", "sfldvalues : " + sfldvalues.ToString(), true, true);

                        // sfldvalues goes to the native routine unescaped, as the caller wrote it,
                        // in the field-values slot.
                        var result = ImprimirRPT(GetByts(sConex), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sfldvalues), GetByts(sOperadores), GetByts(sqlWhere));

                        Thread.Sleep(5000);
                        THelperLog.LogWrite("TFreeForm", "PrintFL_Print_PrinterI Result: " + result, true, true);

                        // On success with an empty message, nothing is set on the result object,
                        // so the caller receives it in its initial state.
                        if (result == 0)
                        {
                            if (!THelperValidate.TIsNullOrEmpty(message))
                            {
                                bJ.OK_EN(message);
                            }

                        }
                        else
                        {
                            THelperLog.LogWrite("TFreeForm", "No se pudo imprimir la factura", true, true);
                            bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                        }
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                    }
                }
                catch (Exception ex)
                {
                    // The inner catch handles every exception raised inside the try, including
                    // errors from the format check. The outer catch is reached only by a failure
                    // outside that block.
                    THelperLog.LogWrite("TFreeForm", "Error 01 :: " + ex.Message, true, true);
                    bJ.InternalServerError_EN("Error al imprimir");
                }
            }
            catch (Exception e)
            {
                THelperLog.LogWrite("TFreeForm", "Error 02 :: " + e.Message, true, true);
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }

        /// <summary>
        /// Prints with caller-supplied field values like PrintFL_Print_PrinterI, but runs no format
        /// check and writes no log, so a missing format shows up only as a non-zero native result.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_PrinterIV2(string sConex, string sKey,string sFormatName,
           string sfldvalues, string sPrinter, string sCopy, string sTypeRep = "0",
           string sfldnames = "TipoFac,NumeroD", string sOperadores = @"'=','='" , string message = "")
        {
            var bJ = new TInfo_Anonymous_DTO();
            try
            {
                var sqlWhere = "";
                // The native routine reads data through the connection string resolved from the
                // key.
                var sConexCentral = TFuncSP.StringCnxProvider(sKey);
                try
                {
                    var result = ImprimirRPT(GetByts(sConexCentral), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sfldvalues), GetByts(sOperadores), GetByts(sqlWhere));

                    Thread.Sleep(5000);
                    // As in PrintFL_Print_PrinterI, success with an empty message leaves the
                    // result object untouched.
                    if (result == 0)
                    {
                        if (!THelperValidate.TIsNullOrEmpty(message))
                        {
                            bJ.OK_EN(message);
                        }

                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                    }
                }
                catch (Exception ex)
                {
                    bJ.InternalServerError_EN("Error al imprimir");
                }
            }
            catch (Exception e)
            {
               
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }

      
        /// <summary>
        /// Returns true only when the count query returns a non-null, non-zero value. A null scalar
        /// and a count of 0 both return false. A query error is rethrown to the caller.
        /// </summary>
        public bool CheckIfExistFormat(string sKey, string sFormatName)
        {
            try
            {
                // The key is passed to Inicializar first, and only then does the count run against
                // BD.
                Inicializar(sKey);
                var sql = "" +
                          "SELECT COUNT(*) AS COUNTED FROM CSFORMAT " +
                          "WHERE NOMBRE = '@PARAM01'";
                sql = sql.Replace("@PARAM01", SqlValue(sFormatName));
                // The format name is quote-doubled before it is substituted, so a name such as
                // O'Brien matches the stored value O'Brien.
                object scalar = Get_Scalar_SqlServer(BD,sql, true);
                if (!THelperValidate.TIsNull(scalar))
                {
                    if (Convert.ToInt32(scalar) == 0)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                // The rethrow keeps the original stack trace. Every print method that calls this
                // check wraps it in its own catch.
                throw;
            }
        }

        /// <summary>
        /// Same flow as PrintFL_Print_Pdf, except that the format existence check uses the
        /// connection string given in sConex. The export itself uses the connection string resolved
        /// from sKey.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PrintFL_Print_PdfV2(string sConex, string sKey, string sFormatName, string saleId, string saleType, string sCodSucu = "00000", string sCopy = "1", string sTypeRep = "0", string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = "'=','=','='", string message = "")
        {
            var task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                var bJ = new TInfo_Anonymous_DTO();
                var sConn = TFuncSP.StringCnxProvider(sKey);
                try
                {
                    // The two connection strings can point to different databases, so a format
                    // found through sConex is not guaranteed to exist where the report data is
                    // read.
                    if (CheckIfExistFormatV2(sConex, sFormatName))
                    {
                        var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                       "NumeroD = '@PARAM02' AND " +
                                       "CodSucu = '@PARAM03'";
                        sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                        sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                        sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(sCodSucu));

                        var sDevice = "File";
                        TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal", true);

                        // The name is built the same way as in PrintFL_Print_Pdf, and the same
                        // Temporal-folder check follows before the export.
                        var sPrinter = TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal\" + sCodSucu + @"_" + TFuncSP.GetNomeDocById_Es(saleType) + @"_" + saleId + @"_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + @".pdf";
                        EnsureFileInFolder(TFuncSP.spwebfilespath() + @"\ImprimirReportes\Temporal", sPrinter);
                        var result = ImprimirRPT(GetByts(sConn), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores), GetByts(sDevice));
                        Thread.Sleep(5000);
                        if (result == 0)
                        {
                            if (THelperValidate.TIsNullOrEmpty(message))
                            {
                                bJ.OK_EN(TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente");
                                bJ.Data = sPrinter.Replace(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");
                            }
                            else
                            {
                                bJ.OK_EN(message);
                            }
                        }
                        else
                        {
                            bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                        }
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                    }
                }
                catch (Exception e)
                {
                    bJ.InternalServerError_EN("Error al imprimir");
                }
                return bJ;
            });
            task.Start();
            return task;
        }
        
        /// <summary>
        /// Printer counterpart of PrintFL_Print_PdfV2. The format is checked through sConex, while
        /// the caller's printer and device are forwarded unchanged, with no generated path.
        /// </summary>
        public TInfo_Anonymous_DTO PrintFL_Print_PrinterV2(string sConex,string sKey, string sFormatName, string saleId, string saleType, string codSucu,
            string sPrinter, string sCopy, string sTypeRep = "0",
            string sfldnames = "TipoFac,NumeroD,CodSucu", string sOperadores = @"'=','=','='", string message = "", string sDevice ="Printer")
        {
            // The connection string is resolved before the try block, so an exception from
            // StringCnxProvider propagates to the caller instead of becoming an error result.
            var sConexCentral = TFuncSP.StringCnxProvider(sKey);
            var bJ = new TInfo_Anonymous_DTO();
            try
            {
                if (CheckIfExistFormatV2(sConex, sFormatName))
                {
                    var sqlWhere = "CodTipoFa = '@PARAM01' AND " +
                                   "NumeroD = '@PARAM02' AND " +
                                   "CodSucu = '@PARAM03'";
                    sqlWhere = sqlWhere.Replace("@PARAM01", SqlValue(saleType));
                    sqlWhere = sqlWhere.Replace("@PARAM02", SqlValue(saleId));
                    sqlWhere = sqlWhere.Replace("@PARAM03", SqlValue(codSucu));

                    var result = ImprimirRPT(GetByts(sConexCentral), GetByts(sTypeRep), GetByts(sFormatName), GetByts(sPrinter), GetByts(sCopy), GetByts(sfldnames), GetByts(sqlWhere), GetByts(sOperadores), GetByts(sDevice));
                    Thread.Sleep(5000);
                    if (result == 0)
                    {
                        if (THelperValidate.TIsNullOrEmpty(message))
                        {
                            bJ.OK_EN(TFuncSP.GetNameDocById_Es(saleType) + " impresa correctamente");
                        }
                        else
                        {
                            bJ.OK_EN(message);
                        }
                    }
                    else
                    {
                        bJ.InternalServerError_EN(500, "No se pudo imprimir la factura");
                    }
                }
                else
                {
                    bJ.InternalServerError_EN(500, "El formato no existe: " + sFormatName);
                }
            }
            catch (Exception e)
            {
                bJ.InternalServerError_EN("Error al imprimir");
            }
            return bJ;
        }
        /// <summary>
        /// Same count rule as CheckIfExistFormat: true only for a non-null, non-zero count. It
        /// queries the given connection string directly and does not call Inicializar.
        /// </summary>
        public bool CheckIfExistFormatV2(string sConex, string sFormatName)
        {
            try
            {
                var sql = "" +
                          "SELECT COUNT(*) AS COUNTED FROM CSFORMAT " +
                          "WHERE NOMBRE = '@PARAM01'";
                sql = sql.Replace("@PARAM01", SqlValue(sFormatName));
                // Passing sConex in place of BD lets the format be checked in a database the
                // caller chooses.
                object scalar = Get_Scalar_SqlServer(sConex, sql, true);
                if (!THelperValidate.TIsNull(scalar))
                {
                    if (Convert.ToInt32(scalar) == 0)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
    
}
