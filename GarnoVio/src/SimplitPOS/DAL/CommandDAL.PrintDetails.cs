/*
 * Reads a command's head and detail for printing, and records print jobs for a sale.
 * GetCommandHead runs the head query, deserializes the row's key column into a CommandModel, fills
 * in default document types, and then loads categories and items from the detail query's two
 * result tables. InsertTaspCommandDet_ToPrint maps the sale type to a document type and reads
 * three header values. Then, for each configured command that accepts that document type, it
 * builds and runs an insert script whose rows are the sale's lines, and passes the result to the
 * print queue. All SQL is built by text replacement, and reads go through thin wrappers over the
 * base class's SQL Server helpers, whose success is checked through IsOK after each call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Returns the command in respuesta.Data as a GetCommandModel. On a failed head query or an
        /// exception, it returns an internal-server-error response instead. When the head row
        /// yields an empty key, Data is left unset.
        /// </summary>
        public TInfo_Anonymous_DTO GetCommandHead(int idCommand, string descriptionError)
        {
            TInfo_Anonymous_DTO respuesta = new TInfo_Anonymous_DTO();
            GetCommandModel oModel = new GetCommandModel();
            List<CommandDetItemCat> cat = new List<CommandDetItemCat>();
            List<CommandDetItem> det = new List<CommandDetItem>();

            OnTraza("Inicio GetCommandHead");

            try
            {
                string sql = CommandQuery.GetCommandHead;
                // idCommand is an int, so its text goes into the SQL without escaping; 15 becomes
                // "15".
                sql = sql.Replace("@idCommand", idCommand.ToString());
                // GetEstatusKey always returns an empty string, so both flags are false here and
                // in every read below.
                GenericInfoModel.GetGenericKeyI json = GetGenericKey<GenericInfoModel.GetGenericKeyI>(BD, sql, neededKey: GetEstatusKey() != "", decrypting: GetEstatusKey() != "");
                // IsOK reflects the read just above, so it is checked before json is used.
                if (!SucccessExecute())
                {
                    respuesta.InternalServerError_EN("Error in query.", CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(descriptionError));
                    return respuesta;
                }
                // A missing head row is turned into a key of "[]", so the decode path below still
                // runs instead of leaving Data unset.
                if (json == null) json = new GenericInfoModel.GetGenericKeyI() { key = "[]" };
                if (!json.key.TIsNullOrEmpty())
                {
                    oModel.command = THelperJson.TDeserializeObjectOrDefault<CommandModel>(THelper_Encrypt_Compress.TDecrypting(json.key));
                    // id is taken from the row, overwriting whatever the deserialized JSON held.
                    oModel.command.id = json.id;
                    // A command with no configured document types gets the seven types listed
                    // below.
                    if (oModel.command.typeDocs.TIsNullOrEmpty())
                        oModel.command.typeDocs = new string[]
                        {
                            "TAKEA",
                            "DINEIN",
                            "DELIVERY",
                            "ACCOUNT_ROOM",
                            "AUTOMOVIL",
                            "RELATED_DOC",
                            "PRE-BILLING"
                        };
                    string sql2 = CommandQuery.GetCommandDetail;
                    sql2 = sql2.Replace("@idCommand", idCommand.ToString());
                    // The detail query returns two result sets: table 0 holds the categories and
                    // table 1 the items.
                    DataSet ds = TDataSQLOperation(BD, sql2, neededKey: GetEstatusKey() != "", decrypting: GetEstatusKey() != "");
                    // If the dataset is empty, category and item keep the values a new
                    // GetCommandModel starts with.
                    if (!ds.TIsNullOrEmptyDataSet())
                    {
                        if (!ds.Tables[0].TIsNullOrEmptyTable())
                        {
                            cat = THelperJson.TDeserializeListObjectOrDefault<CommandDetItemCat>(ds.Tables[0]);
                            oModel.category = cat;
                        }
                        else
                        {
                            oModel.category = new List<CommandDetItemCat>();
                        }
                        // Tables[1] is indexed directly, so a dataset with only one table throws
                        // here, and the catch below reports it.
                        if (!ds.Tables[1].TIsNullOrEmptyTable())
                        {
                            det = THelperJson.TDeserializeListObjectOrDefault<CommandDetItem>(ds.Tables[1]);
                            oModel.item = det;
                        }
                        else
                        {
                            oModel.item = new List<CommandDetItem>();
                        }
                    }
                    respuesta.Data = oModel;
                }
            }
            catch (Exception ex)
            {
                // The exception text goes only to the trace; the response carries a fixed message.
                respuesta.InternalServerError_EN("Ocurrio un problema al consultar los datos de la comanda");
                OnTraza("Exception: " + ex.Message);
                return respuesta;
            }
            finally
            {
                OnTraza("Fin GetCommandHead");
            }
            return respuesta;
        }
        /// <summary>
        /// Writes one print record for each configured command that accepts the sale's document
        /// type, and queues each record for printing. The response is changed only when an
        /// exception reaches the outer catch.
        /// </summary>
        public TInfo_Anonymous_DTO InsertTaspCommandDet_ToPrint(SalesModel.Sales saleModel, string numberCommand, string stationAddressIP)
        {
            TInfo_Anonymous_DTO respuesta = new TInfo_Anonymous_DTO();

            OnTraza("Inicio InsertTaspCommandDet_ToPrint");

            try
            {
                string codServRest = "";
                int extraLine = 0;
                string queryDeclare = "";
                string docTrigger = "";
                string idDoc = "";
                // If the command list is empty, the method writes a trace line and returns the
                // response unchanged.
                List<GetCommandModel> oModel = GetCommandList();
                codServRest = "";
                if (!oModel.TIsNullOrEmpty())
                {
                    Restaurant_BLL oBllServiceType = new Restaurant_BLL(Key);
                    var oSrvRstGeneral = oBllServiceType.GetLoginSettingsGeneral(null);
                    if (oSrvRstGeneral != null)
                    {
                        // Any exception while reading codServRest is swallowed, so codServRest
                        // stays empty.
                        try { codServRest = oSrvRstGeneral.codServRest; } catch (Exception) { }
                    }

                    queryDeclare = CommandQuery.TranInsertTaspCommandDet_HistDeclare;
                    idDoc = "";
                    docTrigger = "";
                    var serveTypeDoc = saleModel.salesType;
                    extraLine = -1;
                    // A PRE-BILLING sale with a sheetNumber is filed as PRE-INVOICE-FOR-DEBIT, and
                    // an AUTOMOVIL sale with a table code as ASK-TABLE; any other sale keeps its
                    // salesType. The tests compare against "", so a null sheetNumber or codTable
                    // also counts as set.
                    if (saleModel.sheetNumber != "" && saleModel.salesType == "PRE-BILLING")
                    {
                        serveTypeDoc = "PRE-INVOICE-FOR-DEBIT";
                    }
                    else if (saleModel.codTable != "" && saleModel.salesType == "AUTOMOVIL")
                    {
                        serveTypeDoc = "ASK-TABLE";
                    }
                    var query = CommandQuery.TranInfoCommand;
                    query = query.Replace("@codServiceRest", EscapeSqlText(numberCommand));
                    // The info query must return at least three tables, each with a row; otherwise
                    // Rows[0] throws and the outer catch returns an error response.
                    DataSet invoiceInfo = TDataSQLOperation(BD, query, neededKey: GetEstatusKey() != "", decrypting: GetEstatusKey() != "");

                    var moneda = invoiceInfo.Tables[0].Rows[0][0].ToString();
                    var title = invoiceInfo.Tables[1].Rows[0][0].ToString();
                    var nameWaiter = invoiceInfo.Tables[2].Rows[0][0].ToString();

                    // The station IP is escaped, while the three values read above are inserted as
                    // they come.
                    queryDeclare = queryDeclare.Replace("@idDecla", EscapeSqlText(stationAddressIP));
                    queryDeclare = queryDeclare.Replace("@muneda", nameWaiter);
                    queryDeclare = queryDeclare.Replace("@TITLE_ID", moneda);
                    queryDeclare = queryDeclare.Replace("@TITLE_DE_VENTA", title);

                    THelperLinq.TForEach(oModel,
                        item => {
                            // extraLine restarts at zero for each command and then counts the sale
                            // lines appended for it.
                            extraLine = 0;

                            // Commands whose typeDocs lack the mapped type are skipped, so one
                            // sale can produce zero, one or several print records.
                            if (findInArray(item.command.typeDocs, serveTypeDoc))
                            {
                                var noExecuteInsert = false;
                                docTrigger = "";
                                // Each matching command starts from a fresh copy of the template,
                                // so lines appended below never carry over between commands.
                                idDoc = CommandQuery.TranInsertTaspCommand_Hist;
                                idDoc = idDoc.Replace("@NUMBER_COMMAND", EscapeSqlText(numberCommand));
                                idDoc = idDoc.Replace("@typeDoc", EscapeSqlText(serveTypeDoc));
                                idDoc = idDoc.Replace("@ID_COMMAND", item.command.id.ToString());
                                idDoc = idDoc.Replace("@cod_serv", EscapeSqlText(saleModel.clientId));
                                idDoc = idDoc.Replace("@NUMBER_COMMAND", EscapeSqlText(numberCommand));

                                // The observation and client name have their quotes doubled inline
                                // rather than through EscapeSqlText.
                                idDoc = idDoc.Replace("@COMMAND_OBSERVATION", saleModel.commandObservation.Replace("'", "''"));
                                idDoc = idDoc.Replace("@CLIENTE", "PUBLICO GENERAL");
                                idDoc = idDoc.Replace("@CLIENTE_NAME", saleModel.clientName.Replace("'", "''"));
                                idDoc = idDoc.Replace("@USER_ID", EscapeSqlText(saleModel.userId));
                                idDoc = idDoc.Replace("@SELLER_ID", EscapeSqlText(saleModel.sellerId));
                                idDoc = idDoc.Replace("@STAGE_ID", EscapeSqlText(saleModel.stageId));
                                idDoc = idDoc.Replace("@CODE_TABLE", EscapeSqlText(saleModel.codTable));
                                idDoc = idDoc.Replace("@COMMAND_NAME", item.command.name);

                                // Appends one table row per sale line, each wrapped in braces. For
                                // example, a line with qty 2 and description "Soup" adds {<tr><td
                                // align="center"><span style="font-size:12.5px;">2</span></td><td
                                // align="left">Soup</td></tr>}.
                                THelperLinq.TForEach(saleModel.saleDetail,
                                    itemDetSales => {
                                        // After the first sale line, @CANCELED no longer appears,
                                        // so later calls change nothing; with no sale lines the
                                        // token stays in the script.
                                        idDoc = idDoc.Replace("@CANCELED", "0");
                                        extraLine += 1;
                                        idDoc = idDoc + "{<tr>";
                                        idDoc = idDoc + "<td align=\"center\">" + span(itemDetSales.qty.ToString(), "font-size:12.5px;", "") + "</td>";
                                        idDoc = idDoc + "<td align=\"left\">" + EscapeSqlText(itemDetSales.description) + "</td>";
                                        idDoc = idDoc + "</tr>}";
                                    }
                                );

                                if (!noExecuteInsert)
                                {
                                    // The script is the header declarations, then the insert text
                                    // with its appended rows, then a trailing select. docTrigger
                                    // is always empty at this point.
                                    var valScript = queryDeclare + idDoc + docTrigger + ";select 1";
                                    DataSet dts = TDataSQLOperation(BD, valScript, neededKey: GetEstatusKey() != "", decrypting: GetEstatusKey() != "");
                                    if (SucccessExecute())
                                    {
                                        // Only commands that have both an idCommand and a format
                                        // are sent to the print queue.
                                        if (item.command.idCommand != "" && item.command.format != "")
                                        {
                                            try
                                            {
                                                // Passes false and the first cell of the script's
                                                // first result set. Any exception is swallowed, so a
                                                // failed queue call for one command does not reach
                                                // the outer catch.
                                                var result = PrintCommandValidateQueue(
                                                    numberCommand,
                                                    serveTypeDoc,
                                                    item,
                                                    false,
                                                    dts.Tables[0].Rows[0][0].ToString()
                                                );
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                }
                            }
                        });
                }
                else
                {
                    OnTraza("Esta estación se encuentra inválida");
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes the loop yields a fixed message, with the detail going
                // only to the trace; records already written by earlier commands are not undone
                // here.
                respuesta.InternalServerError_EN("Ocurrio un problema al registrar la comanda");
                OnTraza("Exception: " + ex.Message);
            }
            finally
            {
                OnTraza("Fin InsertTaspCommandDet_ToPrint");
            }
            return respuesta;

        }

        /// <summary>
        /// Null becomes empty and each single quote is doubled, so "it's" becomes "it''s" inside a
        /// quoted SQL literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        // Read helpers of the command head and detail over the base class. The rows come back as
        // stored; the key flags are passed by the callers but the base reads need no key.
        private string GetEstatusKey() => "";

        /// <summary>
        /// IsOK reflects the base class's most recent SQL call, so it must be read right after the
        /// call it checks.
        /// </summary>
        private bool SucccessExecute() => IsOK;

        private T GetGenericKey<T>(string sCnx, string sSql, bool neededKey, bool decrypting) where T : class => Get_Object_SqlServer<T>(sCnx, sSql);

        private DataSet TDataSQLOperation(string sCnx, string sSql, bool neededKey, bool decrypting) => Get_DataSet_SqlServer(sCnx, sSql);

        // Cell text of the printed command, with its inline style and class.
        private static string span(string sText, string sStyle, string sClass) =>
            "<span" + (string.IsNullOrEmpty(sClass) ? "" : " class=\"" + sClass + "\"") + " style=\"" + sStyle + "\">" + sText + "</span>";
    }
}
