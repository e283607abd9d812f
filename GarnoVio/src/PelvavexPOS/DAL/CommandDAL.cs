/*
 * Keeps a print queue of commands in a local SQLite database and prints commands for the REST
 * path. PostQueueCommand and PostQueueCommandComment store an incoming TblCommandQueue row and
 * re-read the pending queue through GetListQueueCommand. Once more than 1000 rows are pending,
 * they use the TProcessCommandQueue marker row to decide whether to start a drain, through
 * TinyPostCommandQueue or PrintCommandListQueueComment respectively. PrintCommandListQueueComment
 * prints pending rows through TFreeForm_BLL, deletes the ones that print, and rewrites the marker
 * on every round. QueryPrinter picks the commands that apply to a sale line, and PrintCommand
 * prints one command and confirms it in SQL Server; the public queue methods report through the
 * shared _oResp field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.BLL;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Project;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {

        // POST por TABLET
        public TInfo_Anonymous_DTO PostQueueCommand(TblCommandQueue cmd, string lang = "ES")

        {
            // _oResp is a shared field that is replaced on every call. InternalServerError_EN
            // marks it as failed, and each later step tests IsOK or overwrites its message.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // A null cmd only marks the response as failed. It is the IsOK test on the next
                // statement that keeps the insert from running.
                if (THelperValidate.TIsNull(cmd)) _oResp.InternalServerError_EN(Resources.Validacion.DATOS_INCOMPLETOS);

                if (_oResp.IsOK)
                {
                    var oDBMSQLite = new TDBMSQLite();

                    // Prepares the commands database and the TblCommandQueue table before the
                    // insert, so the insert below has a place to write.
                    var bOk = oDBMSQLite.CreateBD(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);
                    oDBMSQLite.CreateTable<TblCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                    // Insertar info en BD interna
                    var nId = oDBMSQLite.Insert(TFuncSP._sBDCommands, cmd, true, ExtBDSqlite.SQLITE);

                    // Error 0 means the insert succeeded. Otherwise the SQLite message becomes the
                    // response error in the else branch, and no drain is considered.
                    if (oDBMSQLite.Error == 0)
                    {
                        // Proceso se corre cada x commands insertado
                        var oPool = GetListQueueCommand();

                        // Control de insercion de trazas despues de 1000 reg
                        int nCount = oPool.Count;

                        // A drain is only considered when more than 1000 rows are pending. For
                        // example, 1000 pending rows return at once, while 1001 go on to the
                        // marker check.
                        if (nCount > 1000) 
                        {
                            var bInc = false;

                            // Se incializa la 1ra vez, en que tenga 1000 cr
                            if (nCount == 1000) bInc = true;
                            // se insercta traza cada 1000 cr
                            else if (nCount >= 1000)
                            {
                                // bInc starts true here. If creating the marker table or reading
                                // it fails, either through Error != 0 or an exception before the
                                // comparison, the drain still runs.
                                bInc = true;

                                // Se incializa si hace mas de 1 hora paso desde la ultima inserccion
                                try
                                {
                                    oDBMSQLite = new TDBMSQLite();

                                    // Chequeamos ultimo reg de commands
                                    oDBMSQLite.CreateTable<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                                    if (oDBMSQLite.Error == 0)
                                    {
                                        var oLast = oDBMSQLite.GetList<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                                        if (oDBMSQLite.Error == 0)
                                        {
                                            // An empty marker table means no drain has left a
                                            // marker, which is the state
                                            // PrintCommandListQueueComment leaves when it
                                            // finishes. In that case a drain starts immediately.
                                            if (oLast.Count == 0)
                                            {
                                                bInc = true;
                                            }
                                            else
                                            {
                                                bInc = false;

                                                // Only the first marker row is read.
                                                // PrintCommandListQueueComment drops and recreates
                                                // this table before inserting, so it holds at most
                                                // one row.
                                                TProcessCommandQueue oTmp = oLast[0];

                                                var duration = THelperDateTime.TDateDiff(oTmp.RegDate, DateTime.Now, TDateInterval.HOUR);

                                                // A drain starts only when the marker's RegDate is
                                                // at least one hour old in TDateDiff's hour count. A
                                                // result of 0 hours keeps bInc false.
                                                if (duration >= 1)
                                                {
                                                    bInc = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // Traces the command id together with the decision, so each post above
                            // the threshold leaves a record of whether it started a drain.
                            ImpTrazaV2(Resources.Validacion.VER_PROCESO + cmd.CommandId.ToString() + " ,bInc:" + bInc.ToString());

                            if (bInc)
                            {
                                // Lanzamos el proceso
                                var oInfoStatus = TinyPostCommandQueue();

                                // A failed drain is copied into the response, but the row inserted
                                // above stays in the queue.
                                if (!oInfoStatus.IsOK)
                                {
                                    _oResp.InternalServerError_EN(oInfoStatus.Mensaje);
                                }
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(oDBMSQLite.Mensaje);
                    }

                    oDBMSQLite = null;
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return _oResp;
        }
        /// <summary>
        /// Runs TinyPostCommandQueue on demand, without the 1000-row threshold or the marker check,
        /// and maps its failure onto _oResp.
        /// </summary>
        public TInfo_Anonymous_DTO PrintCommandListQueue(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                var oInfoStatus = TinyPostCommandQueue();

                if (!oInfoStatus.IsOK)
                {
                    _oResp.InternalServerError_EN(oInfoStatus.Mensaje);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return _oResp;
        }
        public List<CommandModel> GetCommandListRest()
        {
            List<CommandModel> oLista = new List<CommandModel>();
            CommandModel oCommon = new CommandModel();

            // The start trace here and the end trace in finally bracket every call, including
            // calls that throw.
            OnTraza("GetCommandListRest Inicio");
            try
            {
                string SQL = CommandQuery.GetCommandData;
                List<GetGenericKeyI> oListPrinter = Get_List_SqlServer<GetGenericKeyI>(BD, SQL, true, true);

                if (IsOK)
                {

                }
                return oLista;
            }
            catch (Exception except)
            {
                // The method returns a list, so a failure shows only in the shared _oResp and in
                // the trace. Callers must read _oResp to see it.
                _oResp.InternalServerError_EN(Resources.Validacion.ERROR_INTERNO);
                OnTraza("GetCommandListRest error:" + except.Message);
            }
            finally
            {
                OnTraza("GetCommandListRest Fin");
            }

            return oLista;
        }
        /// <summary>
        /// Follows the same threshold and marker logic as PostQueueCommand, with three differences:
        /// it does not create the TblCommandQueue table before inserting, it writes no decision
        /// trace, and it drains through PrintCommandListQueueComment.
        /// </summary>
        public TInfo_Anonymous_DTO PostQueueCommandComment(TblCommandQueue cmd, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                if (THelperValidate.TIsNull(cmd)) _oResp.InternalServerError_EN(Resources.Validacion.DATOS_INCOMPLETOS);

                if (_oResp.IsOK)
                {
                    var oDBMSQLite = new TDBMSQLite();

                    var bOk = oDBMSQLite.CreateBD(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                    // Insertar info en BD interna
                    var nId = oDBMSQLite.Insert(TFuncSP._sBDCommands, cmd, true, ExtBDSqlite.SQLITE);

                    // Only a successful insert leads to the queue count; an insert error goes
                    // straight to the response.
                    if (oDBMSQLite.Error == 0)
                    {
                        // Proceso se corre cada x commands insertado
                        var oPool = GetListQueueCommand();

                        // Control de insercion de trazas despues de 1000 reg
                        int nCount = oPool.Count;

                        if (nCount > 1000)
                        {
                            var bInc = false;

                            // Se incializa la 1ra vez, en que tenga 1000 cr
                            if (nCount == 1000) bInc = true;
                            // se insercta traza cada 1000 cr
                            else if (nCount >= 1000)
                            {
                                bInc = true;

                                // Se incializa si hace mas de 1 hora paso desde la ultima inserccion
                                try
                                {
                                    oDBMSQLite = new TDBMSQLite();

                                    // Chequeamos ultimo reg de commands
                                    oDBMSQLite.CreateTable<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                                    if (oDBMSQLite.Error == 0)
                                    {
                                        var oLast = oDBMSQLite.GetList<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                                        if (oDBMSQLite.Error == 0)
                                        {
                                            if (oLast.Count == 0)
                                            {
                                                bInc = true;
                                            }
                                            else
                                            {
                                                bInc = false;

                                                TProcessCommandQueue oTmp = oLast[0];

                                                var duration = THelperDateTime.TDateDiff(oTmp.RegDate, DateTime.Now, TDateInterval.HOUR);

                                                if (duration >= 1)
                                                {
                                                    bInc = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            // bInc is true when the marker read failed, the marker table is empty,
                            // or the marker is at least one hour old.
                            if (bInc)
                            {
                                // Lanzamos el proceso
                                var oInfoStatus = PrintCommandListQueueComment();

                                if (!oInfoStatus.IsOK)
                                {
                                    _oResp.InternalServerError_EN(oInfoStatus.Mensaje);
                                }
                            }
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(oDBMSQLite.Mensaje);
                    }

                    oDBMSQLite = null;
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return _oResp;
        }
        /// <summary>
        /// Drains the queue in rounds. Each round resets the marker to one row holding the first
        /// pending CommandId, then tries every pending row. A row that prints on the first or
        /// second attempt is deleted. The first row that fails twice stops both the round and the
        /// loop, and leaves that row and the rows after it for a later drain.
        /// </summary>
        private TInfoEstatus_DTO PrintCommandListQueueComment()
        {
            var info = new TInfoEstatus_DTO();

            var oPool = GetListQueueCommand();

            // A null or empty pool skips all printing and marker handling, and returns the status
            // object as constructed.
            if (!THelperValidate.TIsNullOrEmpty(oPool))
            {
                var oDB = new TDBMSQLite();

                while (oPool.Count > 0)
                {
                    oDB = new TDBMSQLite();

                    // se trunca del sqlite
                    var oTemp = new TProcessCommandQueue();
                    try
                    {
                        // Dropping and recreating the table leaves only this round's marker. That
                        // marker is the row the post methods read as oLast[0] to time the next
                        // drain.
                        oDB.DropTableAndCreateTable<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);

                    }
                    catch { }

                    try
                    {
                        // The marker records only the CommandId of the first pending row of this
                        // round.
                        oTemp.CommandId = oPool[0].CommandId;
                        oDB.Insert(TFuncSP._sBDCommands, oTemp, true, ExtBDSqlite.SQLITE);

                    }
                    catch { }

                    foreach (var item in oPool)
                    {
                        ImpTraza(Resources.Validacion.INFO_SQLITE_PRINT + THelperJson.TSerializeObjectOrDefault(item));
                        //1 OK 0 ERROR -> Se quitan los registros procesados exitosamente de la DB interna
                        info.OK();

                        var oPrinter = new TFreeForm_BLL(Key);

                        // Item1 of PrintFreeForm equal to 0 counts as printed, as in PrintCommand,
                        // and only then is the row removed from the queue.
                        if (oPrinter.PrintFreeForm(item.Format, item.PrinterName, Resources.Validacion.NOMBREIMP, Resources.Validacion.DEVINIP, Resources.Validacion.EMPRESAMAYOR, Resources.Validacion.EMPRESARIF, Resources.Validacion.FRANQUICIADO, $"{item.NumeroD}").Item1 == 0)
                        {
                            //borra el registro el registro
                            DeleteQueueCommand(item);
                        }
                        else
                        {
                            // A single retry of the same print. A row is given up only after two
                            // non-zero results.
                            if (oPrinter.PrintFreeForm(item.Format, item.PrinterName, Resources.Validacion.NOMBREIMP, Resources.Validacion.DEVINIP, Resources.Validacion.EMPRESAMAYOR, Resources.Validacion.EMPRESARIF, Resources.Validacion.FRANQUICIADO, $"{item.NumeroD}").Item1 == 0)
                            {
                                //borra el registro el registro
                                DeleteQueueCommand(item);
                            }
                            else
                            {
                                // Records the failure and leaves the foreach. The remaining rows
                                // stay queued, and the IsOK test after the re-query ends the outer
                                // loop.
                                info.InfoEstatus("", Resources.Validacion.QUEUE_EMPTY_LIST, HttpStatusCode.InternalServerError, TTypeError.ERROR, "");
                                //Si es diferente de Ok, deja de hacerle print
                                break;
                            }
                        }

                        oPrinter = null;
                    }

                    // Si luego de hacer cola de print comments y commands, vuelvo a consultar si hay elchado pending nuevo, para poder manejar los TimeOut por rutinas.
                    oPool = GetListQueueCommand();

                    // Rows queued while printing are picked up by the re-query above. The loop
                    // then runs until the pool is empty or a print fails.
                    if (!info.IsOK) break;
                }

                // Limpia interna
                try
                {
                    // Clears the marker after draining. The next post above the threshold then
                    // finds an empty marker table and drains at once, without waiting an hour.
                    oDB.DropTableAndCreateTable<TProcessCommandQueue>(TFuncSP._sBDCommands, true, ExtBDSqlite.SQLITE);
                }
                catch { }

                oDB = null;
            }

            return info;
        }
        //REST
        public (string, List<int>) QueryPrinter(List<GetCommandModel> oList, int nInst, string sItemId, int nIsServer, string sStorageId)
        {
            // nInst below 2 selects commands whose status is SENDTOKITCHEN, and nInst of 2 or more
            // selects PENDING ones; other statuses are ignored. The result is the idCommand of the
            // last command that takes the line, plus the distinct numeric ids of all of them.
            var xResult = "";
            var sPrinter = "";
            var oIdCmd = new List<int>();
            THelperLinq.TForEach(oList, oItem => 
            {
                // Fix para cuando es todo a la cocina sin impresion previa desde el tablet
                if (nInst < 2 && oItem.command.status.Equals(Resources.Validacion.SENDTOKITCHEN))
                {
                    // The accumulators are passed by ref, so values from earlier commands in the
                    // lambda persist across the whole list.
                    GetPrinterCommand(nIsServer, sItemId, ref xResult, ref oIdCmd, ref sPrinter, oItem, sStorageId);
                }
                else if(nInst >= 2 && oItem.command.status.Equals(Resources.Validacion.PENDING))
                {
                    GetPrinterCommand(nIsServer, sItemId, ref xResult, ref oIdCmd, ref sPrinter, oItem, sStorageId);
                }
            });

            return (sPrinter, oIdCmd);
        }
        /// <summary>
        /// Adds a command to the printers of a sale line when the line belongs to it: a kitchen
        /// command takes the item (its items of the same type, or its categories), an order-printer
        /// command takes the lines of its storage. The command's printer (its idCommand, as
        /// PrintCommand prints to it) goes to sPrinter and its id to oIdCmd.
        /// </summary>
        private void GetPrinterCommand(int nIsServer, string sItemId, ref string xResult, ref List<int> oIdCmd, ref string sPrinter, GetCommandModel oItem, string sStorageId)
        {
            // Entries without a command are skipped and change none of the accumulators.
            if (oItem?.command == null) return;
            // Item matching needs both the id and the type to agree. With sItemId "A1" and
            // nIsServer 1, an item {id "A1", type 1} matches, while {id "A1", type 0} does not,
            // unless a category also has id "A1".
            bool bTakes = oItem.command.commandType == (int)ECommandType.OrderPrinter
                ? oItem.command.storageId == sStorageId
                : oItem.item.Exists(i => i.id == sItemId && i.type == nIsServer) || oItem.category.Exists(c => c.id == sItemId);
            if (!bTakes) return;
            // A non-numeric idCommand still becomes sPrinter but is not added to the ids, and an
            // id that is already present is not added twice.
            if (int.TryParse(oItem.command.idCommand, out int nId) && !oIdCmd.Contains(nId)) oIdCmd.Add(nId);
            sPrinter = oItem.command.idCommand;
            // Builds a comma list of matching ids. For example, "3" and then "5" give "3,5".
            xResult += (xResult.Length > 0 ? "," : "") + oItem.command.idCommand;
        }

        /// <summary>
        /// Looks up the command whose idCommand text equals nCommandId, prints its format to the
        /// printer named by idCommand, and confirms the print in SQL Server. Exceptions become
        /// message text, and nStatus keeps the last value it was given.
        /// </summary>
        public (int, string) PrintCommand(List<GetCommandModel> oList, int nCommandId, string sTranPrintId, string sStationId)
        {            
            var nStatus = 0;
            var sMsg = "";
            try
            {
                GetCommandModel oTmp = oList.Where(p => p.command.idCommand == nCommandId.ToString()).FirstOrDefault();

                var oPrinter = new TFreeForm_BLL(Key);

                var xQ = "";
                // Single quotes are doubled so the values fit inside the single-quoted literals of
                // the EXEC text and of ConfirmPrint. A null input stays null.
                var sTranPrintSql = sTranPrintId?.Replace("'", "''");
                var sStationSql = sStationId?.Replace("'", "''");

                (int, string, string) resultPrint = oPrinter.PrintFreeForm(oTmp.command.format, oTmp.command.idCommand, Resources.Validacion.NOMBREIMP, Resources.Validacion.DEVINIP, Resources.Validacion.EMPRESAMAYOR, Resources.Validacion.EMPRESARIF, Resources.Validacion.FRANQUICIADO, $"{oTmp.command.name}", $"EXEC PrintSendedToTicketPrint @IdCommand={nCommandId},@TranPrint='{sTranPrintSql}',@StationId='{sStationSql}',@Source=0");
                // Item1 is the print status, where 0 means printed, and Item2 is the printer's
                // message.
                nStatus = resultPrint.Item1;
                sMsg = resultPrint.Item2;
                // Appending an empty string turns a null message into "", so the later += steps
                // and the callers get text.
                sMsg += "";

                if (nStatus == 0)
                {
                    // The escaped TranPrint value is inserted first, so its text also goes through
                    // the @IdCommand replace. A null value removes the placeholder entirely.
                    xQ = CommandQuery.ConfirmPrint.Replace(Resources.Validacion.FIELD_TRANPRINT, sTranPrintSql);
                    xQ = xQ.Replace(Resources.Validacion.FIELD_IDCOMMAND, nCommandId.ToString());
                    // Tran_Exec_SqlServer reports through the base-class IsOK, Mensaje and
                    // MensajeDev. A failed confirmation only adds text, and nStatus stays at the
                    // print status.
                    Tran_Exec_SqlServer(BD, xQ, true);
                    if (IsOK) 
                    {
                        oPrinter = null;
                    }
                    else
                    {
                        sMsg += Resources.Validacion.QUEUE_ERROR_CONFIRM_PRINT + Mensaje + Resources.Validacion.SUFFIX_SEP + MensajeDev;
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg += Resources.Validacion.QUEUE_PRINT_COMMAND + ex.Message;
            }

            return (nStatus, sMsg);
        }

        /// <summary>
        /// Texts of the command queue: messages, trace prefixes, the command statuses compared with
        /// command.status, the placeholders of CommandQuery.ConfirmPrint and the header values handed
        /// to the free-form printer (empty, as the queue printing in CommandDAL.cs hands them).
        /// </summary>
        private static class Resources
        {
            internal static class Validacion
            {
                internal const string DATOS_INCOMPLETOS = "Datos incompletos";
                internal const string ERROR_INTERNO = "Error interno";
                internal const string VER_PROCESO = "Proceso de cola, comanda:";
                internal const string INFO_SQLITE_PRINT = "Imprimiendo de la cola: ";
                internal const string QUEUE_EMPTY_LIST = "No se pudo imprimir la cola de comandas";
                internal const string QUEUE_ERROR_CONFIRM_PRINT = "Error al confirmar la impresion: ";
                internal const string QUEUE_PRINT_COMMAND = "Error al imprimir la comanda: ";
                internal const string SUFFIX_SEP = " - ";
                /// <summary>
                /// The statuses are compared with string.Equals, which is exact and case-sensitive,
                /// so a status must match these texts character for character.
                /// </summary>
                internal const string SENDTOKITCHEN = "Enviada";
                internal const string PENDING = "Pendiente";
                /// <summary>
                /// These are the placeholder tokens that PrintCommand replaces in
                /// CommandQuery.ConfirmPrint.
                /// </summary>
                internal const string FIELD_TRANPRINT = "@TranPrint";
                internal const string FIELD_IDCOMMAND = "@IdCommand";
                internal const string NOMBREIMP = "";
                internal const string DEVINIP = "";
                internal const string EMPRESAMAYOR = "";
                internal const string EMPRESARIF = "";
                internal const string FRANQUICIADO = "";
            }
        }
    }
}
