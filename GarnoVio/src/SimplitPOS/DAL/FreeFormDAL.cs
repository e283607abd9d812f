/*
 * Gathers data for printing: it lists report formats from SQL Server and the installed printers as
 * id/name pairs, and it prints account cuts. For a cut it ensures a work table exists, inserts the
 * header and the detail rows in one batch, then asks TFreeForm_BLL to print the chosen format on
 * the chosen printer. The two list methods return tasks that are already started, while the cut
 * methods run synchronously and check the IsOK flag after each SQL call before going on. All four
 * public methods catch exceptions and report failure through the returned status DTO.
 */
using System;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Drawing.Printing;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Spooler.DTO;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    public class FreeFormDAL : TBaseProyectDAL
    {
        public FreeFormDAL()
        { }
        public FreeFormDAL(string sKey) : base(sKey)
        { }

        ~FreeFormDAL()
        { }

        /// <summary>
        /// Doubles each single quote so a value fits inside a quoted SQL literal in the templates,
        /// e.g. O'Neil becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Builds a task that reads the formats with FreeFormQuery.GetReports, starts it and
        /// returns it; lang only picks the language of the error message shown on failure.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetFormats(string sKey, string lang = "es")
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> obj = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
                OnTraza("Get Format *** INICIO");

                try
                {
                    // The connection string comes from the sKey argument, not from the key this
                    // instance was built with.
                    string cnx = TFuncSP.GetCnx(sKey);
                    string sQuery = FreeFormQuery.GetReports;
                    obj.Data = Get_List_SqlServer<GetGenericInfo>(cnx, sQuery);
                }
                catch (Exception e)
                {
                    // The caller gets only the generic localized message; the exception text goes
                    // to the trace log alone.
                    obj.Info.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                    OnTraza($"ERROR : {e.Message}");
                }
                finally
                {
                    OnTraza("Get Format *** FIN");
                }
                return obj;
            });
            // The task is started here, so callers must await it and not call Start again, which
            // would throw.
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Lists the printers installed on the machine running this code, numbered in the order the
        /// system returns them.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetPrint(string sKey)
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> obj = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
                OnTraza("Get Print *** INICIO");
                try
                {
                    PrinterSettings.StringCollection impresoras = PrinterSettings.InstalledPrinters;
                    // An empty printer list is reported as a server error rather than as an empty
                    // success.
                    if (impresoras != null && impresoras.Count > 0)
                    {
                        // Ids are 1-based positions, so three printers get "1", "2" and "3"; an id
                        // can point to another printer once printers are added or removed.
                        int id = 1;
                        foreach (string imp in impresoras)
                        {
                            obj.Data.Add(new GetGenericInfo()
                            {
                                id = id.ToString(),
                                name = imp
                            });
                            id += 1;
                        }
                    }
                    else
                        obj.Info.InternalServerError("No existen impresoras");
                }
                catch (Exception e)
                {
                    obj.Info.InternalServerError("Error al consultar las impresoras almacenadas");
                    OnTraza($"ERROR : {e.Message}");
                }
                finally
                {
                    OnTraza("Get Print *** FIN");
                }
                return obj;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Each stage runs only while IsOK is still true after the previous SQL call, so a failed
        /// create or insert skips printing and returns the generic error.
        /// </summary>
        public TInfoEstatus_DTO ReporCortCta(TCortCta obj)
        {
            TInfoEstatus_DTO oResponse = new TInfoEstatus_DTO();

            OnTraza("** INICIO **");

            try
            {
                Tran_Exec_SqlServer(FreeFormQuery.CreateTableTaspAccountCut);
                if (!IsOK)
                    oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");

                if (IsOK)
                {
                    string sQuery = FreeFormQuery.Insert_RptAccountCut;
                    // Placeholders are swapped by plain text replacement, and every value passes
                    // through SqlText first so quotes inside names or dates are doubled before
                    // they reach the template.
                    sQuery = sQuery.Replace("#p_indexCard#", SqlText(obj.indexCard));
                    sQuery = sQuery.Replace("#p_seller#", SqlText(obj.seller));
                    sQuery = sQuery.Replace("#p_date#", SqlText(obj.date));
                    sQuery = sQuery.Replace("#p_totalAmount#", SqlText(obj.totalAmount));
                    sQuery = sQuery.Replace("#p_amount#", SqlText(obj.amount));
                    sQuery = sQuery.Replace("#p_taxAmount#", SqlText(obj.taxAmount));
                    sQuery = sQuery.Replace("#p_amountCalculated#", SqlText(obj.amountCalculated));

                    // Each item appends its own detail insert to the same string, so the header
                    // and all details run as one batch in a single Tran_Exec_SqlServer call.
                    obj.item.TForEach((cb) =>
                    {
                        string sSqlItem = FreeFormQuery.Insert_RptAccountCutDet;
                        sSqlItem = sSqlItem.Replace("#p_item#", SqlText(cb.item));
                        sSqlItem = sSqlItem.Replace("#p_qty#", SqlText(cb.qty));
                        sQuery += sSqlItem;
                    });
                    // The batch runs against this.BD, the database of this instance, not against a
                    // connection looked up from a key as in GetFormats.
                    this.Tran_Exec_SqlServer(this.BD, sQuery);
                    if (!IsOK)
                        oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");

                    if (IsOK)
                    {
                        // The printer call gets the format and printer from the request plus fixed
                        // positional arguments that are the same for every cut.
                        TFreeForm_BLL bllReport = new TFreeForm_BLL(this.Key);

                        (int Status, string Message, string Data) response = bllReport.PrintFreeForm(obj.format,obj.printer,"2","4","","","21","","");

                        // Status 0 means success and its message comes back as OK; any other
                        // status passes the message from the print layer through as an error.
                        if (response.Status == 0)
                            oResponse.OK(response.Message);
                        else
                            oResponse.InternalServerError(response.Message);
                        bllReport = null;
                    }
                }
            }
            catch (Exception e)
            {
                oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");
                OnTraza($"ERROR : {e.Message}");
            }
            finally
            {
                OnTraza("** FIN **");
            }

            return oResponse;
        }

        /// <summary>
        /// Follows the same flow as ReporCortCta against the V2 tables, with a typed date and
        /// amounts, customer fields and an optional table id that is written into the header and,
        /// when given, also passed to the print call.
        /// </summary>
        public TInfoEstatus_DTO ReporCortCtaV2(TCortCtaV2 obj, string sTableId = "")
        {
            TInfoEstatus_DTO oResponse = new TInfoEstatus_DTO();

            OnTraza("** INICIO **");

            try
            {
                int bg = Tran_Exec_SqlServer(FreeFormQuery.CreateTableTaspAccountCutV2);
                if (!IsOK)
                    oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");
                if (IsOK)
                {
                    string sQuery = FreeFormQuery.Insert_RptAccountCutV2;
                    sQuery = sQuery.Replace("#p_indexCard#", SqlText(obj.indexCard));
                    sQuery = sQuery.Replace("#p_seller#", SqlText(obj.seller));
                    sQuery = sQuery.Replace("#p_table#", SqlText(sTableId));
                    // The date uses a fixed year-month-day hour:minute:second pattern, while the
                    // numeric amounts are inserted through ToString without quoting or escaping.
                    sQuery = sQuery.Replace("#p_date#", obj.date.ToString("yyyy-MM-dd HH:mm:ss"));
                    sQuery = sQuery.Replace("#p_totalAmount#", obj.totalAmount.ToString());
                    sQuery = sQuery.Replace("#p_amount#", obj.amount.ToString());
                    sQuery = sQuery.Replace("#p_taxAmount#", obj.taxAmount.ToString());
                    sQuery = sQuery.Replace("#p_amountCalculated#", SqlText(obj.amountCalculated));
                    sQuery = sQuery.Replace("#p_customerId#", SqlText(obj.customerId));
                    sQuery = sQuery.Replace("#p_customerName#", SqlText(obj.customerName));
                    sQuery = sQuery.Replace("#p_amountCalculatedsub#", SqlText(obj.amountCalculatedsub));
                    sQuery = sQuery.Replace("#p_amountCalculatedTax#", SqlText(obj.amountCalculatedTax));

                    obj.item.TForEach((cb) =>
                    {
                        string sSqlItem = FreeFormQuery.Insert_RptAccountCutDetV2;
                        sSqlItem = sSqlItem.Replace("#p_itemId#", SqlText(cb.itemId));
                        sSqlItem = sSqlItem.Replace("#p_item#", SqlText(cb.item));
                        sSqlItem = sSqlItem.Replace("#p_qty#", cb.qty.ToString());
                        sSqlItem = sSqlItem.Replace("#p_amount#", cb.amount.ToString());
                        sSqlItem = sSqlItem.Replace("#p_price#", cb.price.ToString());
                        sSqlItem = sSqlItem.Replace("#p_taxAmount#", cb.taxAmount.ToString());
                        sSqlItem = sSqlItem.Replace("#p_totalAmount#", cb.totalAmount.ToString());
                        // unity is converted with ToString before SqlText escapes it.
                        sSqlItem = sSqlItem.Replace("#p_unity#", SqlText(cb.unity.ToString()));

                        sQuery += sSqlItem;
                    });

                    int qq = this.Tran_Exec_SqlServer(this.BD, sQuery);
                    if (!IsOK)
                        oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");

                    if (IsOK)
                    {
                        TFreeForm_BLL bllReport = new TFreeForm_BLL(this.Key);

                        (int Status, string Message, string Data) response = (0, "", "");

                        // An empty string, the default, selects the unfiltered print call; any
                        // other value, even whitespace, adds the filter.
                        if (sTableId != "")
                            response = bllReport.PrintFreeForm(obj.format, obj.printer, "2", "4", "#reporte_interno_id", "1", "21", $"'{SqlText(sTableId)}'", "");
                        else
                            response = bllReport.PrintFreeForm(obj.format, obj.printer, "2", "4", "", "", "21", "", "");

                        if (response.Status == 0)
                            oResponse.OK(response.Message);
                        else
                            oResponse.InternalServerError(response.Message);
                        bllReport = null;
                    }
                }
            }
            catch (Exception e)
            {
                oResponse.InternalServerError("Ocurrio un error al momento de imprimir el corte");
                OnTraza($"ERROR : {e.Message}");
            }
            finally
            {
                OnTraza("** FIN **");
            }

            return oResponse;
        }
    }
}
