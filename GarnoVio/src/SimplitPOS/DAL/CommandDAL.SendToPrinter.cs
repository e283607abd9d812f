/*
 * Builds and runs one batched SQL script for a sale's kitchen command, then queues the result for
 * printing. Command configurations are filtered by a document type derived from the sale, and for
 * "ECE" sales the seller and client data come from a database lookup. Header, order and item
 * templates from CommandQuery are filled by placeholder replacement and run together. The JSON
 * returned by that run is stored through a printer-command insert, and spooler entries are saved
 * per printer. Failures are logged through OnTraza and reported in the returned result rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.Restaurant_DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using Microsoft.AspNetCore.Mvc;
using System.ServiceModel;
using static GarnoVio.SimplitPOS.Model.SalesModel;
#region CODE

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {
        /// <summary>
        /// The result stays in its default state on success and is marked with
        /// InternalServerError_EN only when the outer try catches. numFac drives the "ECE" lookup
        /// and {numStageTable}, and numSheet fills {ns} in the order template. Item blocks take
        /// parameterRequest.sheetNumber instead.
        /// </summary>
        public TInfo_Anonymous_DTO TEnvioCommandPrinter(Sales parameterRequest, string numFac, string numSheet)
        {
            TInfo_Anonymous_DTO result = new TInfo_Anonymous_DTO();

            this.OnTraza("Start Print Command");

            try
            {
                // When no command configurations exist, nothing is built or executed and only "No
                // data" is logged.
                List<GetCommandModel> commandList = GetCommandList();
                string codServRest = "";
                if (!THelperValidate.TIsNullOrEmpty(commandList))
                {

                    Restaurant_BLL restaurant_BLL = new Restaurant_BLL(Key);
                    LoginRestGeneralSettings loginRestGenEn = restaurant_BLL.GetLoginSettingsGeneral(null);

                    if (!THelperValidate.TIsNull(loginRestGenEn))
                    {
                        // If reading codServRest throws, the empty catch leaves it as the empty
                        // string.
                        try
                        {
                            codServRest = loginRestGenEn.codServRest;
                        }
                        catch (Exception e)
                        {
                        }
                    }

                    // The script runs in this order: header, order, item blocks, codigos_Pedidos,
                    // then the packing-list update. An empty part adds nothing.
                    string Query = SimplitPOS.Query.CommandQuery.TranInsertTaspCommandDet_HistV2Header;
                    string QueryPedidos = "";
                    string QueryItems = "";
                    string QuerySoftBoys = "";

                    string tipoDoc;
                    // Tests compare against "" and not null. For example, salesType "DELIVERY"
                    // with sheetNumber "A12" gives "DEL". "DELIVERY" with an empty sheetNumber
                    // falls through to "DELIVERY", and "E-COMMERCE" with codTable "5" gives "ECE".
                    if (parameterRequest.sheetNumber != "" && parameterRequest.salesType == "DELIVERY")
                        tipoDoc = "DEL";
                    else if (parameterRequest.codTable != "" && parameterRequest.salesType == "E-COMMERCE")
                        tipoDoc = "ECE";
                    else
                        tipoDoc = parameterRequest.salesType;
                    // If no configuration's typeDocs contains tipoDoc, no order or item SQL is
                    // built, flagSale stays false and nothing runs.
                    List<GetCommandModel> datalist = commandList.Where(f => findInArray(f.command.typeDocs, tipoDoc)).ToList();

                    // These defaults reach the order template when the "ECE" lookup is skipped or
                    // returns no rows: empty seller and client fields, and 0 for {familyId}.
                    int flagClientAsociado = 0;
                    var codSeller = "";
                    var nomClient = "";
                    var nomSeller = "";
                    var orderTemporal = 0;
                    var flagSale = false;
                    ValueTuple<string, List<int>> TypeCodeVariables = ("", new List<int> { });
                    List<int> printList = new List<int>();

                    if (tipoDoc == "ECE")
                    {
                        // Only the first row of the first table is read, and only when the query
                        // reported success and returned data.
                        DataSet dsPrint = ExecuteDataSet(BD, CommandQuery.TranInfoCommandV2.Replace("{NumFac}", EscapeSqlText(numFac)), false, false);

                        if (this.OnIsSql() && !THelperValidate.TIsNullOrEmptyDataSet(dsPrint, false))
                        {
                            nomSeller = dsPrint.Tables[0].Rows[0]["UserName"].ToString();
                            codSeller = dsPrint.Tables[0].Rows[0]["SellerId"].ToString();
                            nomClient = dsPrint.Tables[0].Rows[0]["ClientName"].ToString();
                            // A StageId that is not an integer makes Convert.ToInt32 throw, and
                            // the outer catch turns that into an error result.
                            orderTemporal = Convert.ToInt32(dsPrint.Tables[0].Rows[0]["StageId"].ToString());
                        }
                    }

                    if (datalist.Count > 0)
                    {
                        QueryPedidos = CommandQuery.InsertTaSpCommandHistV2.Replace("{ns}", EscapeSqlText(numSheet));
                        QueryPedidos = QueryPedidos.Replace("{sql_codSeller}", EscapeSqlText(codSeller));
                        QueryPedidos = QueryPedidos.Replace("{sql_nameClient}", EscapeSqlText(nomClient));
                        QueryPedidos = QueryPedidos.Replace("{sql_nameSeller}", EscapeSqlText(nomSeller));
                        QueryPedidos = QueryPedidos.Replace("{numStageTable}", EscapeSqlText(numFac));
                        QueryPedidos = QueryPedidos.Replace("{type}", EscapeSqlText(tipoDoc));
                        QueryPedidos = QueryPedidos.Replace("{clientId}", EscapeSqlText(parameterRequest.clientId));
                        // Here single quotes are doubled directly, so O'Neil becomes O''Neil
                        // inside the SQL literal. A null clientName or commandObservation throws
                        // and is reported through the outer catch.
                        QueryPedidos = QueryPedidos.Replace("{clientName}", parameterRequest.clientName.Replace("'", "''"));
                        QueryPedidos = QueryPedidos.Replace("{observation}", parameterRequest.commandObservation.Replace("'", "''"));
                        QueryPedidos = QueryPedidos.Replace("{UserId}", EscapeSqlText(parameterRequest.userId));
                        QueryPedidos = QueryPedidos.Replace("{sellerId}", EscapeSqlText(parameterRequest.sellerId));
                        QueryPedidos = QueryPedidos.Replace("{groupId}", EscapeSqlText(parameterRequest.stageId));
                        QueryPedidos = QueryPedidos.Replace("{subGroupId}", EscapeSqlText(parameterRequest.codTable));
                        QueryPedidos = QueryPedidos.Replace("{familyId}", orderTemporal.ToString());
                        QueryPedidos = QueryPedidos.Replace("{userName}", EscapeSqlText(parameterRequest.userName));
                        QueryPedidos = QueryPedidos.Replace("{sellerName}", EscapeSqlText(parameterRequest.sellerName));
                        // Only detail lines with estado "1" become item blocks. If none qualify,
                        // flagSale stays false and the script is never executed.
                        var items = parameterRequest.saleDetail.Where(p => p.estado == "1").ToList();
                        THelperLinq.TForEach(items, SD =>
                        {
                            flagClientAsociado = SD.orderTemp;
                            // Each pass appends a fresh item template and then runs every
                            // replacement over the whole accumulated string. Earlier blocks no
                            // longer contain the placeholders, so only the newest block is filled.
                            // For example, with two items, after the second append only the second
                            // block still holds {codProducto}.
                            QueryItems = QueryItems + CommandQuery.InsertTaSpCommandHistItems_V2.Replace("{ns}", EscapeSqlText(parameterRequest.sheetNumber));
                            QueryItems = QueryItems.Replace("{codProducto}", EscapeSqlText(SD.itemId));
                            QueryItems = QueryItems.Replace("{codLinea}", EscapeSqlText(SD.groupId));
                            QueryItems = QueryItems.Replace("{codAcompaña}", SD.subGroupId.ToString());
                            QueryItems = QueryItems.Replace("{codIva}", EscapeSqlText(SD.codIva));
                            QueryItems = QueryItems.Replace("{alcProducto}", EscapeSqlText(SD.alcItem));
                            // montoIcbPer needs at least two elements: index 0 fills {montoIcbper}
                            // and index 1 fills {icbPer}. A shorter array throws into the outer
                            // catch.
                            QueryItems = QueryItems.Replace("{montoIcbper}", SD.montoIcbPer[0].ToString());
                            QueryItems = QueryItems.Replace("{icbPer}", SD.montoIcbPer[1].ToString());
                            QueryItems = QueryItems.Replace("{porcDesc}", EscapeSqlText(SD.estado));
                            QueryItems = QueryItems.Replace("{idDesc}", EscapeSqlText(SD.typeDisc));
                            QueryItems = QueryItems.Replace("{SumDesc}", SD.descuento.ToString());
                            QueryItems = QueryItems.Replace("{tipolinea}", EscapeSqlText(SD.extraLine));
                            QueryItems = QueryItems.Replace("{codSubFamilia}", "0");
                            flagSale = true;
                        });
                    }

                    if (flagSale)
                    {
                        // All parts go to the server in one ExecuteDataSet call, so the order and
                        // items are stored together with the header or not reached at all.
                        string Query_byClient = Query + QueryPedidos + QueryItems + CommandQuery.codigos_Pedidos + CommandQuery.UpdatePackingListinTaSpCommandHistV2;
                        DataSet dsResult = ExecuteDataSet(BD, Query_byClient, false, false);
                        // JsonPedido is read before any success check. A run that returns no
                        // tables therefore throws here and ends in the outer catch.
                        string jsonComprobante = dsResult.Tables[0].Rows[0]["JsonPedido"].ToString();
                        if (this.OnIsSql())
                        {
                            // The order JSON is stored through the {numsheet} placeholder of the
                            // printer-command insert, and {codStage} is fixed to "0".
                            QueryPedidos = CommandQuery.InsertRTPPRINTERCOMMANDV2.Replace("{numStage}", EscapeSqlText(parameterRequest.stageId));
                            QueryPedidos = QueryPedidos.Replace("{numsheet}", EscapeSqlText(jsonComprobante));
                            QueryPedidos = QueryPedidos.Replace("{codStage}", "0");

                            int arrifIdSprinter = ExecuteNonQuery_V2(BD, QueryPedidos, false);
                            if (OnIsSql())
                            {
                                // Zeros and duplicate ids are dropped, so each printer gets at
                                // most one spool entry from SaveFreeFormSpoolerCommand.
                                printList = printList.Where(j => j != 0).Distinct().ToList();
                                foreach (int printerIdPrinter in printList)
                                {
                                    SaveFreeFormSpoolerCommand(datalist, printerIdPrinter, jsonComprobante, parameterRequest.stageId);
                                }

                                // PrintCommandV2 runs only when at least one printer remains. Its
                                // exceptions are caught here, so a print failure does not mark the
                                // result as an error.
                                if (printList.Count > 0)
                                {
                                    try
                                    {
                                        this.PrintCommandV2();

                                    }
                                    catch (Exception e)
                                    {


                                    }

                                }


                            }

                        }
                    }

                }
                else
                {
                    this.OnTraza("No data");
                }

            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the caller receives the generic
                // Spanish error text.
                this.OnTraza("Error Command: " + e.Message);
                result.InternalServerError_EN("Ocurrio un problema al registrar la comanda");
            }
            finally
            {

                // Runs on both the success and error paths, so every start trace has a matching
                // end trace.
                this.OnTraza("End Print Command");
            }
            return result;
        }



        // Execution helpers of TEnvioCommandPrinter over the base class: OnIsSql tells whether the
        // last statement ran without error.
        private DataSet ExecuteDataSet(string sCnx, string sSql, bool bIsValidarPrimeraTabla, bool bIsUsarPlantilla) => Get_DataSet_SqlServer(sCnx, sSql, bIsValidarPrimeraTabla, bIsUsarPlantilla);

        /// <summary>
        /// Passes the return value of Tran_Exec_SqlServer through unchanged.
        /// </summary>
        private int ExecuteNonQuery_V2(string sCnx, string sSql, bool bIsUsarPlantilla) => Tran_Exec_SqlServer(sCnx, sSql, bIsUsarPlantilla);

        private bool OnIsSql() => IsOK;
    }
}
#endregion CODE
