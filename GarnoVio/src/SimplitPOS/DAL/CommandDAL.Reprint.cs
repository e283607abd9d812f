/*
 * Splits into three data operations on a kitchen command ("comanda") linked to a ticket.
 * OnExecCommandRePrint checks a reprint request and sends one free-form print through
 * TFreeForm_BLL. OnGetCommandActive loads the active commands for a print id from encrypted keys
 * and, for summary requests, copies the summary from the history rows. CommandExec builds one SQL
 * batch for the detail lines flagged for the command, runs it inside a transaction, and returns
 * the printer ids that QueryPrinter collected. The two public methods that write both report
 * failure through a result (_oResp or an empty list) and log it; they do not throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project.BLL;
using GarnoVio.Project;


namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Clase que administra los datos para comanda activa
    /// </summary>
    public partial class CommandDAL : TBaseProyectDAL
    {

        /// <summary>
        /// Actualiza las tablas con la impresiones del tique
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TInfo_Anonymous_DTO OnExecCommandRePrint(CommandRePrintModel model)
        {
            // A new response is created on each call, so an earlier call's status never carries
            // over; _oResp is a shared field, so the method returns that same instance.
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza("OnExecCommandRePrint");
            try
            {
                // Only the first failed check sets an error, in this order: model, station,
                // transaction id, command id. A tranPrintId of 0 counts as missing.
                if (THelperValidate.TIsNull(model))
                {
                    _oResp.InternalServerError_EN("No se recibieron parámetros");
                }
                else if (THelperValidate.TIsNullOrEmpty(model.stationId))
                {
                    _oResp.InternalServerError_EN("No se recibieron parámetros de estación");
                }
                else if (THelperValidate.TIsNull(model.tranPrintId) || model.tranPrintId == 0)
                {
                    _oResp.InternalServerError_EN("No se recibieron parámetros de transaccion");
                }
                else if (THelperValidate.TIsNull(model.commandId))
                {
                    _oResp.InternalServerError_EN("No se recibieron parámetros de comanda");
                }

                // Printing runs only while _oResp still reports IsOK, so any validation error
                // above skips it.
                if (_oResp.IsOK)
                {
                    try
                    {
                        // Reimprimir comanda!!!
                        TFreeForm_BLL printForm = new TFreeForm_BLL(Key);

                        // Item1 equal to 0 is taken as success. For example, commandNameStation
                        // "Bar", tranPrintId 15 and stationId "S1" give the text "Comanda Bar
                        // Ticket: 15 Estación: S1".
                        if(printForm.PrintFreeForm(model.format, model.commandIdStation, "", "", "", "", "", "Comanda "+ model.commandNameStation + " Ticket: "+ model.tranPrintId+" Estación: "+ model.stationId, "Comanda "+ model.commandId +" de Ticket: "+ model.tranPrintId).Item1 == 0)
                        {
                            _oResp.OK_EN("Proceso OK");
                        }
                        else
                        {
                            _oResp.InternalServerError_EN("No se completó la transacción en Base de Datos");
                        }
                    }
                    catch (Exception)
                    {
                        // A print exception gives the same message as a non-zero result, so the
                        // outer catch only sees errors raised outside the print step.
                        _oResp.InternalServerError_EN("No se completó la transacción en Base de Datos");
                    }

                }

            }
            catch (Exception e)
            {
                // The error message goes to the caller, while the exception text only goes to the
                // trace.
                _oResp.InternalServerError_EN("ERROR al ejecutar envios a comandas");
                OnTraza("ERROR -->" + e.Message);
            }
            finally
            {
                OnTraza("-");
            }
            return _oResp;
        }

        /// <summary>
        /// Devuelve la comanda activa de un ticket para poder ser consultada desde API
        /// </summary>
        /// <param name="commandPrintId">Id ticket a consultar</param>
        /// <returns></returns>
        public List<CommandModel> OnGetCommandActive(string commandPrintId, int commandType)
        {
            List<CommandModel> models = new List<CommandModel>();
            CommandModel command = null;
            try
            {
                string sql = CommandQuery.GetCommandActive;
                sql = sql.Replace("{commandprintid}", EscapeSqlText(commandPrintId));
                // The print id is escaped before it is placed in the SQL text, because it arrives
                // as a free string.
                DataTable dt = DbExecuteSql(sql);
                if (!THelperValidate.TIsNull(dt) && dt.Rows.Count > 0)
                {
                    // If the first row carries an error, this throws it, and the catch below turns
                    // it into a trace entry.
                    dt.ThrowFirstRowErrorInDataTableIfFail();
                }

                // The DataTable goes through a JSON round trip so that each row maps to an id and
                // key pair.
                List<Util.GenericInfoModel.GetGenericKeyI> keys = JsonConvert.DeserializeObject<List<Util.GenericInfoModel.GetGenericKeyI>>(JsonConvert.SerializeObject(dt));
                keys.ForEach(key =>
                {
                    // Each key holds an encrypted CommandModel. The row id replaces the id in the
                    // decrypted object, and later code uses it to look up the history.
                    command = THelperJson.TDeserializeObjectOrDefault<CommandModel>(THelper_Encrypt_Compress.TDecrypting(key.key));
                    command.id = key.id;
                    models.Add(command);
                });

                // si es de summary me toca buscar en el historico de actualizaciones
                if (commandType == -1)
                {
                    // A commandType of -1 asks for summaries, and this runs one history query for
                    // each command loaded above.
                    models.ForEach(dModel =>
                    {
                        // vamos a establecer los summary
                        sql = CommandQuery.GetCommandActiveHist;
                        sql = sql.Replace("{commandid}", dModel.id.ToString());
                        DataTable dt2 = DbExecuteSql(sql);
                        if (!THelperValidate.TIsNull(dt2) && dt2.Rows.Count > 0)
                        {
                            dt2.ThrowFirstRowErrorInDataTableIfFail();
                        }
                        List<CommandModel> models2 = JsonConvert.DeserializeObject<List<CommandModel>>(JsonConvert.SerializeObject(dt2));
                        models2.ForEach(dModel2 =>
                        {
                            // Each history row writes over the summary, so the last row returned
                            // wins. With no history rows, the decrypted summary stays.
                            dModel.command.summary = dModel2.command.summary;
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, and the caller gets the models that were added before
                // the failure.
                OnTraza("ERROR -->" + ex.Message);
            }
            finally
            {
            }
            return models;
        }


        /// <summary>
        /// Registra nuevas lineas en la comanda
        /// </summary>
        /// <returns></returns>
        public List<int> CommandExec(ECommandType commandType, int commandPrintId, int nserieType, int nserieId, int tableUnitId, string languageName, string storageId, int originCommandId, List<string> infoExtraList_MD5, List<Model.SalesModel.SalesDetail> detailList)
        {
            // Collects the printer ids for every added line; an empty result means nothing was
            // added or the batch failed.
            List<int> newCommands_IncSQL = new List<int>();
            try
            {
                string sql = "";
                string sqlAll = "";
                Tuple<string, List<int>> printer = null;
                int extraLine = 0;
                detailList.ForEach(detail =>
                {
                    // The counter goes up for every detail, not only the added ones. With details
                    // A (added), B (skipped) and C (added), the {idmod2} values are 1 and 3.
                    extraLine++;
                    if (detail.addToCommand == true)
                    {
                        sql = CommandQuery.InsertTaSpCommandDetHistV2;

                        sql = sql.Replace("{comment}", EscapeSqlText(detail.commandDetObservation));

                        sql = sql.Replace("{itemid}", detail.itemId);
                        sql = sql.Replace("{storageid}", detail.storageId);
                        // Double quotes in the item name are backslash-escaped before the general
                        // SQL escaping.
                        sql = sql.Replace("{itemname}", EscapeSqlText(detail.itemName.Replace("\"", "\\\"")));

                        sql = sql.Replace("{tableid}", tableUnitId.ToString());
                        sql = sql.Replace("{unity}", EscapeSqlText(detail.unity));
                        sql = sql.Replace("{cost}", detail.cost.ToString());
                        sql = sql.Replace("{price}", detail.price.ToString());
                        sql = sql.Replace("{isunit}", detail.isUnit.ToString());
                        // {quantity} is filled from detail.without, not from a quantity field.
                        sql = sql.Replace("{quantity}", detail.without.ToString());
                        sql = sql.Replace("{mod1}", commandPrintId.ToString());
                        sql = sql.Replace("{idmod2}", extraLine.ToString());
                        sql = sql.Replace("{extraline}", detail.extraLine);
                        sql = sql.Replace("{quantity}", detail.without.ToString());

                        // agregamos el printer
                        printer = QueryPrinter(languageName, detail.codInst, detail.itemId, detail.isServ, detail.storageId);
                        // Each line's insert is followed by its printer SQL, so the whole command
                        // goes to the database as one batch.
                        sqlAll = sqlAll + sql + printer.Item1;

                        foreach (int printerId in printer.Item2)
                        {
                            newCommands_IncSQL.Add(printerId);
                        }
                    }
                });

                // With no flagged lines, no transaction is opened and an empty list is returned.
                if (sqlAll != "")
                {
                    BeginTransaction();

                    // A non-zero Item1 means the batch failed. It is rolled back as a whole, so no
                    // partial lines stay.
                    if (DbExecuteSqlTransaction(sqlAll).Item1 != 0)
                    {
                        //si no se puede añadir para descargar comandas, no puede continuar
                        ROLLBACK();
                        log("ERROR CommandExec DbExecuteSqlTransaction");
                        // Clearing the list tells the caller nothing should be sent to the
                        // printers.
                        newCommands_IncSQL.Clear();
                    }
                    else
                    {
                        COMMIT();
                    }
                }
            }
            catch (Exception e)
            {
                log("ERROR CommandExec" + e.Message);
                // An exception also clears the list, so callers see the same result as a failed
                // batch.
                newCommands_IncSQL.Clear();
            }
            finally
            {

            }
            return newCommands_IncSQL;
        }
    }
}
