/*
 * Prints free-form documents through THelperApp.InvokeRPT, either at once or through a queue kept
 * in a SQLite file, with a second SQLite file as history. The PrintFreeForm overloads build the
 * report's filter and trace strings and print on the ERP connection resolved from the key.
 * SaveFreeFormSpooler stores a job row in the queue. PrintGenericV2 reads every queued row
 * (TGetAllFreeForm also sets Printing to 1 on them), prints each one, and for each job that prints
 * copies the row to history and deletes it from the queue. The static DB helpers report failures
 * as an (error code, message) pair, with 0 meaning success, and the insert and read helpers first
 * create the DB file and table through the TInit methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using static GarnoVio.Project.Model.TFreeForm_DTO;


namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Instance methods depend on the key passed to the constructor, while the static DB helpers
    /// share only the two static file paths, so they can be called without an instance.
    /// </summary>
    public class TFreeForm_BLL
    {

        /// <summary>
        /// Both paths sit in a DB folder under the application base directory.
        /// </summary>
        public static string _DBGarnoVioFreeForm = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB", "DBGarnoVioFreeForm.db");
        /// <summary>
        /// Both files hold the same FreeForm_Model table; a job that prints moves from the first
        /// file to the second.
        /// </summary>
        public static string _DBGarnoVioFreeFormHistory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB", "DBGarnoVioFreeFormHistory.db");

        /// <summary>
        /// Stored as the Key of queued rows, and also used as the connection string when resolving
        /// it through StringCnxProvider throws.
        /// </summary>
        private readonly string _sKey;

        /// <summary>A printer of free-form documents for the branch of the key.</summary>
        public TFreeForm_BLL(string sKey)
        {
            _sKey = sKey;
        }

        /// <summary>
        /// Prints a free-form document through the report printer (THelperApp.InvokeRPT) on the
        /// ERP connection of the key: format, printer, copies, report type, field names, operators,
        /// the name the job is traced under, field values and device. Returns 0 and the printer's
        /// answer when it printed, else its error code and message; Data is the traced name.
        /// </summary>
        public (int Status, string Message, string Data) PrintFreeForm(string sFormatName, string sPrinter, string sCopy = "1", string sTypeRep = "0",
            string sFldNames = "", string sOperadores = "", string sTraceName = "", string sFldValues = "", string sDevice = "")
        {
            string sConnection = _sKey;
            // Any exception from StringCnxProvider is swallowed, so the raw key is passed on as
            // the connection.
            try { sConnection = THelperApp.StringCnxProvider(_sKey); } catch { }
            (int nResult, string sMessage, int nRep) = THelperApp.InvokeRPT(sConnection, sTypeRep, sFormatName, sPrinter, sCopy, sFldNames, sFldValues, sOperadores, sDevice);
            // InvokeRPT can report overall success while its third value is nonzero; that case
            // still counts as a failure. Example: nResult 0 and nRep 3 give status 3 and a message
            // ending in "(3).".
            if (nResult == 0 && nRep != 0)
            {
                return (nRep, $"{sTraceName}: el reporte {sFormatName} no se imprimió ({nRep}).", sTraceName);
            }
            // On success the printer's own message is replaced by FORM_SUCESS_DEFAULT; on failure
            // InvokeRPT's message passes through with its code.
            return (nResult, nResult == 0 ? THelperMessage.FORM_SUCESS_DEFAULT : sMessage, sTraceName);
        }

        /// <summary>
        /// Prints a sale document (format, printer or output file, copies, report type, device
        /// such as "Raw" or "Word", source and state of the job, and the sale's type, number and
        /// branch, which filter the report on TipoFac, NumeroD and CodSucu).
        /// </summary>
        public (int Status, string Message, string Data) PrintFreeForm(string sFormatName, string sPrinter, string sCopy, string sTypeRep, string sDevice,
            string sSource, string sState, string sSaleType, string sNumberD, string sBOffice)
        {
            // Each value is wrapped in single quotes with inner quotes doubled, e.g. NumeroD O'12
            // becomes 'O''12'; a null value becomes an empty pair of quotes, since a null
            // interpolates as empty.
            string sValues = $"'{sSaleType?.Replace("'", "''")}','{sNumberD?.Replace("'", "''")}','{sBOffice?.Replace("'", "''")}'";
            // The three "=" operators pair by position with the three field names. The trace name
            // is source and state joined by a space and trimmed, so an empty source leaves just
            // the state.
            return PrintFreeForm(sFormatName, sPrinter, sCopy, sTypeRep, "TipoFac,NumeroD,CodSucu", "'=','=','='", $"{sSource} {sState}".Trim(), sValues, sDevice);
        }

        /// <summary>
        /// Writes a report as a PDF file: format, output file, two layout flags the report printer
        /// does not take, engine, kind and flag of the file, and the web path the file is served
        /// under, which comes back as Data.
        /// </summary>
        public (int Status, string Message, string Data) PrintFreeForm(string sFormatName, string sFilePath, bool bFlag1, bool bFlag2, string sEngine,
            string sKind, string sFlag, string sWebPath, string sExtra)
        {
            // The output file goes in the printer slot, with one copy, report type "0", no filters
            // and device "PDF"; the trace name is engine and kind.
            var oResult = PrintFreeForm(sFormatName, sFilePath, "1", "0", "", "", $"{sEngine} {sKind}".Trim(), "", "PDF");
            // Only Data changes: the web path replaces the trace name, while status and message
            // come from the print.
            return (oResult.Status, oResult.Message, sWebPath);
        }

        /// <summary>
        /// Queues a free-form document for printing (format, command, printer, copies, report type,
        /// field names, operators, field values, trace name) on the ERP connection of the key.
        /// </summary>
        public (int nResult, string sMensajeDev) SaveFreeFormSpooler(string sFormatName, string sCommandId, string sPrinter, string sCopy, string sTypeRep,
            string sFldNames, string sOperadores, string sFldValues, string sTraceName)
        {
            string sConnection = _sKey;
            // Same fallback as in PrintFreeForm: when resolving fails, the raw key becomes the
            // stored connection.
            try { sConnection = THelperApp.StringCnxProvider(_sKey); } catch { }
            // The code is the trace name, a bar and a GUID in "N" format (32 hex digits, no
            // hyphens), so jobs with the same trace name still get distinct codes. Printing 0
            // marks a job not yet taken, and the insert's status is returned unchanged.
            return TInsertFreeForm(new FreeForm_Model
            {
                Code = $"{sTraceName}|{Guid.NewGuid():N}",
                Key = _sKey,
                Conection = sConnection,
                FormatName = sFormatName,
                CommandCheck = sCommandId,
                Printers = sPrinter,
                Copy = sCopy,
                TypeRep = sTypeRep,
                FldNames = sFldNames,
                Operators = sOperadores,
                FldValues = sFldValues,
                Device = "",
                Printing = 0
            });
        }

        /// <summary>
        /// Prints the queued free-form documents (TGetAllFreeForm takes them and marks them as
        /// printing) and returns those that printed, which leave the queue for the history store.
        /// Status is the queue's result code.
        /// </summary>
        public (int Status, string Mensaje, List<TResponseFreeForm> Data) PrintGenericV2()
        {
            // Only jobs that printed are added, so a failed read or a run where every job fails
            // returns an empty list.
            List<TResponseFreeForm> lstPrinted = new List<TResponseFreeForm>();
            (int nStatus, string sMensaje, List<FreeForm_Model> lstJobs) = TGetAllFreeForm();
            // A failed read stops the run before anything prints, and its code and message are
            // passed back.
            if (nStatus != 0)
            {
                return (nStatus, sMensaje, lstPrinted);
            }
            foreach (FreeForm_Model oJob in lstJobs)
            {
                (int nResult, string sMessage, int nRep) = THelperApp.InvokeRPT(oJob.Conection, oJob.TypeRep, oJob.FormatName, oJob.Printers, oJob.Copy, oJob.FldNames, oJob.FldValues, oJob.Operators, oJob.Device);
                // A failed job is left in the queue, keeping the Printing value TGetAllFreeForm
                // wrote. Each failure overwrites sMensaje, so only the last failure's message is
                // returned, while the status stays 0.
                if (nResult != 0 || nRep != 0)
                {
                    sMensaje = string.IsNullOrEmpty(sMessage) ? $"{oJob.Code}: {nRep}" : sMessage;
                    continue;
                }
                // The row is written to history before it is deleted from the queue. Neither
                // status is checked, so the job is listed as printed either way.
                TInsertFreeFormHistory(oJob);
                TDeleteFreeForm(oJob.Code);
                // Path carries the printer or output file the job was sent to.
                lstPrinted.Add(new TResponseFreeForm { CommandId = oJob.CommandCheck, TranPrintId = oJob.Code, Path = oJob.Printers });
            }
            return (nStatus, sMensaje, lstPrinted);
        }

        #region DB Control
        /// <summary>
        /// Creates the DB folder and file, then the FreeForm_Model table only when creating the
        /// file reported 0. An exception gives -1 and its message.
        /// </summary>
        public static (int, string) TInitDBSQLiteFreeForm()
        {
            int nRecords = -1;
            string sRecords = "";

            // Writes the captured locals, so each later step's status replaces the earlier one and
            // the last step's result is returned.
            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            TDBMSQLite objSQLite = new TDBMSQLite();
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioFreeForm));
                objSQLite.CreateBD(_DBGarnoVioFreeForm, true, ExtBDSqlite.bdsqlite);
                TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                // Skips table creation when creating the DB file reported an error, and returns
                // that error.
                if (nRecords == 0)
                {
                    objSQLite.CreateTable<FreeForm_Model>(_DBGarnoVioFreeForm, true, ExtBDSqlite.bdsqlite);
                    TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                }
                return (nRecords, sRecords);
            }
            catch (Exception e)
            {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords);
            }
            finally
            {
                objSQLite = null;
            }
        }

        /// <summary>
        /// Same steps as TInitDBSQLiteFreeForm, applied to the history file, with the same table
        /// model.
        /// </summary>
        public static (int, string) TInitDBSQLiteFreeFormHistory()
        {
            int nRecords = -1;
            string sRecords = "";

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            TDBMSQLite objSQLite = new TDBMSQLite();
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioFreeFormHistory));
                objSQLite.CreateBD(_DBGarnoVioFreeFormHistory, true, ExtBDSqlite.bdsqlite);
                TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                if (nRecords == 0)
                {
                    objSQLite.CreateTable<FreeForm_Model>(_DBGarnoVioFreeFormHistory, true, ExtBDSqlite.bdsqlite);
                    TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                }
                return (nRecords, sRecords);
            }
            catch (Exception e)
            {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords);
            }
            finally
            {
                objSQLite = null;
            }
        }

        /// <summary>
        /// Ensures the queue DB and table exist, then inserts the row. An initialisation failure
        /// returns its code without trying the insert.
        /// </summary>
        public static (int, string) TInsertFreeForm(FreeForm_Model Obj)
        {
            int nRecords = -1;
            string sRecords = "";

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            (nRecords, sRecords) = TInitDBSQLiteFreeForm();
            TFreeFormErrorMsg(nRecords, sRecords);

            if (nRecords == 0)
            {
                TDBMSQLite objSQLite = new TDBMSQLite();
                try
                {
                    nRecords = objSQLite.Insert<FreeForm_Model>(_DBGarnoVioFreeForm, Obj, true, ExtBDSqlite.bdsqlite);
                    // Overwrites the value Insert returned, so the status is objSQLite.Error, not
                    // whatever count Insert gave back.
                    TFreeFormErrorMsg(objSQLite.Error,objSQLite.Mensaje);
                    return (nRecords, sRecords);
                }
                catch (Exception e)
                {
                    TFreeFormErrorMsg(-1, e.Message);
                    return (nRecords, sRecords);
                }
                finally
                {
                    objSQLite = null;
                }
            }
            return (nRecords, sRecords);
        }

        /// <summary>
        /// Mirrors TInsertFreeForm for the history file, running TInitDBSQLiteFreeFormHistory
        /// before each insert.
        /// </summary>
        public static (int, string) TInsertFreeFormHistory(FreeForm_Model Obj)
        {
            int nRecords = -1;
            string sRecords = "";

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            (nRecords, sRecords) = TInitDBSQLiteFreeFormHistory();
            TFreeFormErrorMsg(nRecords, sRecords);

            if (nRecords == 0)
            {
                TDBMSQLite objSQLite = new TDBMSQLite();
                try
                {
                    nRecords = objSQLite.Insert<FreeForm_Model>(_DBGarnoVioFreeFormHistory, Obj, true, ExtBDSqlite.bdsqlite);
                    TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                    return (nRecords, sRecords);
                }
                catch (Exception e)
                {
                    TFreeFormErrorMsg(-1, e.Message);
                    return (nRecords, sRecords);
                }
                finally
                {
                    objSQLite = null;
                }
            }
            return (nRecords, sRecords);
        }

        /// <summary>
        /// Looks up a queued row by Code and returns the first match. When nIndex is above 0, a row
        /// whose DateRecords is 5 or more days before now is deleted by passing its Key to
        /// TDeleteFreeForm; e.g. a difference of 5 days qualifies and 4 does not.
        /// </summary>
        public static (int, string, FreeForm_Model) TGetFreeForm(string sCode, int nIndex)
        {
            int nRecords = -1;
            string sRecords = "";
            // When no row is found or a step fails, a new empty model is returned rather than
            // null.
            FreeForm_Model NullValue = new FreeForm_Model();

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            try
            {
                (nRecords, sRecords) = TInitDBSQLiteFreeForm();
                TFreeFormErrorMsg(nRecords, sRecords);
                if(nRecords == 0)
                {
                    TDBMSQLite objSQLite = new TDBMSQLite();
                    // Quotes in the code are doubled so the value stays inside the single-quoted
                    // literal.
                    string sSql = "SELECT * FROM FreeForm_Model" +
                    " WHERE " +
                    " Code = " + "'" + (sCode ?? "").Replace("'", "''") + "'" + " ";

                    List<FreeForm_Model> q = objSQLite.GetList<FreeForm_Model>(_DBGarnoVioFreeForm, sSql, true, ExtBDSqlite.bdsqlite);

                    TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                    if (nRecords == 0)
                    {
                        if (!q.TIsNullOrEmpty())
                        {
                            NullValue = q[0];

                            if (!THelperValidate.TIsNull(NullValue))
                            {
                                if(nIndex > 0)
                                {
                                    // Validacion de los dias de la factura, si es mayor a 5
                                    // eliminar la factura.
                                    int nDays;
                                    nDays = THelperDateTime.TDateDiff(NullValue.DateRecords, DateTime.Now, TDateInterval.Day);
                                    if (nDays >= 5)
                                    {
                                        // The delete's result is ignored; status is set to success
                                        // and the row that was read is still returned.
                                        TDeleteFreeForm(NullValue.Key);
                                        TFreeFormErrorMsg(0, THelperMessage.FORM_SUCESS_DEFAULT);
                                    }
                                }

                            }
                            else
                            {
                                TFreeFormErrorMsg(0, THelperMessage.FORM_EMPTY);
                            }
                        }
                        else
                        {
                            // No matching row still yields status 0 and the empty model, so
                            // callers tell "not found" apart from "found" only by the model.
                            TFreeFormErrorMsg(0, THelperMessage.FORM_SUCESS_DEFAULT);
                        }
                    }
                    objSQLite = null;
                }
                return (nRecords, sRecords, NullValue);
            }
            catch (Exception e) {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords, NullValue);
            }
        }

        /// <summary>
        /// Deletes the queue row with the given code. Unlike the insert and read helpers, it does
        /// not run the TInit method first, and its status comes from objSQLite.Error rather than
        /// ExecuteTran's return value.
        /// </summary>
        public static (int, string) TDeleteFreeForm(string sCode)
        {
            int nRecords = -1;
            string sRecords = "";

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            TDBMSQLite objSQLite = new TDBMSQLite();
            try
            {
                int Result;
                Result = objSQLite.ExecuteTran(_DBGarnoVioFreeForm,
                 " Delete From FreeForm_Model Where Code =" + "'" + (sCode ?? "").Replace("'", "''") + "'",
                 true, ExtBDSqlite.bdsqlite);

                TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                return (nRecords, sRecords);
            }
            catch (Exception e)
            {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords);
            }
            finally
            {
                objSQLite = null;
            }
        }

        /// <summary>
        /// Reads every queue row with no filter on Printing, so rows already marked 1 by an earlier
        /// call are returned again, and then marks all of them with one update.
        /// </summary>
        public static (int, string, List<FreeForm_Model>) TGetAllFreeForm()
        {
            int nRecords = -1;
            string sRecords = "";
            List<FreeForm_Model> NullValue = new List<FreeForm_Model>();

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            try
            {

                (nRecords, sRecords) = TInitDBSQLiteFreeForm();
                TFreeFormErrorMsg(nRecords, sRecords);
                if (nRecords == 0)
                {
                    TDBMSQLite objSQLite = new TDBMSQLite();
                    string sSql = "SELECT * FROM FreeForm_Model ";

                    NullValue = objSQLite.GetList<FreeForm_Model>(_DBGarnoVioFreeForm, sSql, true, ExtBDSqlite.bdsqlite);

                    TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                    if (nRecords == 0)
                    {
                        if (!NullValue.TIsNullOrEmpty())
                        {
                            //// Update
                            List<string> OCodes = new List<string>();
                            foreach (FreeForm_Model Obj in NullValue)
                            {
                                // Builds a quoted IN list: codes A and B'1 become 'A','B''1'.
                                OCodes.Add("'" + (Obj.Code ?? "").Replace("'", "''") + "'");
                            }
                            string sValues = string.Join(",", OCodes.ToArray());
                            // The update's result is discarded, so the returned list holds the
                            // rows as read, before Printing was set, and the status reflects
                            // only the read.
                            TUpdateFreeFormPrinting(sValues, 1);

                        }
                        else
                        {
                            TFreeFormErrorMsg(0, THelperMessage.FORM_SUCESS_DEFAULT);
                        }
                    }
                    objSQLite = null;
                }
                // On a successful read of a non-empty queue, the status and message are the read's
                // own.
                return (nRecords, sRecords, NullValue);
            }
            catch (Exception e)
            {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords, NullValue);
            }
        }

        /// <summary>
        /// Sets Printing on all listed codes in one statement; nIsPrinting is written as a
        /// number, e.g. 1.
        /// </summary>
        public static (int, string) TUpdateFreeFormPrinting(string sValues, int nIsPrinting)
        {
            int nRecords = -1;
            string sRecords = "";

            void TFreeFormErrorMsg(int nError, string sMessage)
            {
                nRecords = nError;
                sRecords = sMessage;
            }

            TDBMSQLite objSQLite = new TDBMSQLite();
            try
            {
                int Result;
                Result = objSQLite.ExecuteTran(_DBGarnoVioFreeForm,
                 string.Format("Update FreeForm_Model Set Printing={0} Where Code In ({1})", nIsPrinting, sValues),
                 true, ExtBDSqlite.bdsqlite);

                // As in TDeleteFreeForm, the status comes from objSQLite.Error, and any exception
                // becomes -1 with its message.
                TFreeFormErrorMsg(objSQLite.Error, objSQLite.Mensaje);
                return (nRecords, sRecords);
            }
            catch (Exception e)
            {
                TFreeFormErrorMsg(-1, e.Message);
                return (nRecords, sRecords);
            }
            finally
            {
                objSQLite = null;
            }
        }
        #endregion DB Control

    }
}
