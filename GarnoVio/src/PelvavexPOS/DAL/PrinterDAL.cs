/*
 * Registers every installed Windows printer in the database and prints kitchen tickets to the
 * printer linked to an item. PostNewPrinter inserts each installed printer name, then reads the
 * stored list back. Print looks up the printer name for the item, fills the four instance text
 * fields, and prints one page on the matching installed printer. pd_PrintPage draws that page from
 * those fields, so they must be set before pd.Print is called. Both public methods run their work
 * on a started background task and report status through the inherited IsOK/Error state and the
 * returned dto.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Net;
using System.Drawing;
using System.Drawing.Printing;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.DAL;
using GetGenericInfo = GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfo;
using GetPrinProd = GarnoVio.SimplitPOS.Model.PrinterModel.GetPrinProd;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.DAL
{
    public class PrinterDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Ticket text shared between Print, which writes it, and pd_PrintPage, which draws it.
        /// </summary>
        public string _sHead = "";
        public string _sBody = "";
        public string _sComents = "";
        public string _sFooter = "";
        
            public PrinterDAL() { }

        /// <summary>
        /// Registra las impresoras instaladas y obtiene el listado de impresoras.
        /// </summary>
        /// <param name="sKey">Es la llave del cliente a consultar</param>
        /// <returns>Listado de impresoras</returns>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> PostNewPrinter(string sKey)
        {
            // The connection string and the installed printer names are both obtained on the
            // calling thread, before the task starts.
            string _sKey = TFuncSP.GetCnx(sKey);
            var printers1 = PrinterSettings.InstalledPrinters.TCast<string>();

            /* La ejecución de esta instrucción es asincrona al igual que el retorno de los datos */
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                /* Asigna datos por defecto 
                * - Sí hay un error sql error !=0 , httpStatusCode != HttpStatusCode.OK, IsOK=false
                * - Sí se ejecuta correcto  Error=0, HttpStatusCode=200, IsOK=true
                */
                base.OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> dto = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
                try
                {
                    printers1.TForEach(item =>
                    {
                        string query2 = PrinterQuery.TranPostPrinter;
                        // The name is placed into the SQL text by string replacement, so single
                        // quotes are doubled to keep the literal intact: "Bob's" becomes "Bob''s".
                        query2 = query2.Replace("@item_name", item.Replace("'", "''"));
                        int r = this.Tran_Exec_SqlServer(_sKey, query2, false);
                    });

                    // Checks the inherited status once, after the whole insert loop. When it is
                    // not OK, the stored list is not read, and the base error and developer
                    // message are returned with Unauthorized status.
                    if (base.IsOK == false)
                    {
                        dto.InfoEstatus(base.Error, base.MensajeDev, HttpStatusCode.Unauthorized, TTypeError.EXCEPTION_WARNNING, "");
                    }
                    else
                    {
                        string query = PrinterQuery.GetPrinters;
                        dto.Data = Get_List_SqlServer<GetGenericInfo>(_sKey, query, true, false);

                    }
                }
                catch (Exception ex)
                {
                    dto.InternalServerError(ex, TTypeError.EXCEPTION_WARNNING, "");
                }
                return dto;
            });
            task.Start();
            return task;
        }

        public Task<TInfoEstatus_DTO> Print(GetPrinProd oDto)
        {

            /* La ejecución de esta instrucción es asincrona al igual que el retorno de los datos */
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                /* Asigna datos por defecto 
                * - Sí hay un error sql error !=0 , httpStatusCode != HttpStatusCode.OK, IsOK=false
                * - Sí se ejecuta correcto  Error=0, HttpStatusCode=200, IsOK=true
                */
                base.OK();
                TInfoEstatus_DTO dto = new TInfoEstatus_DTO();
                try
                {

                    bool res = false;
                    var printers1 = PrinterSettings.InstalledPrinters.TCast<string>();

                    string query3 = PrinterQuery.GetPrintProd;
                    // Quotes are doubled for the same reason as in PostNewPrinter. The ?. lets a
                    // null idItem reach the Replace call instead of throwing here.
                    query3 = query3.Replace("@item_name", oDto.idItem?.Replace("'", "''"));
                    TFuncSP.SetConexDB();
                    // SetConexDB runs first so that ConexBD holds the connection used for the
                    // lookup.
                    DataSet dsPinter = Get_DataSet_SqlServer(TFuncSP.ConexBD, query3, false, false);

                    // The printer name is the first column of the first row. If the query returns
                    // no row, the indexer throws and the catch below turns that into an internal
                    // error.
                    string prin = dsPinter.Tables[0].Rows[0][0].ToString();

                    // Example header: "Cocina;" followed by the long date, such as "Cocina;Monday,
                    // …".
                    _sHead = "Cocina;" + DateTime.Now.ToLongDateString();
                    _sBody = oDto.idItem;
                    _sComents = oDto.coment;
                    _sFooter = "FIN";

                    // This counter advances in step with the foreach, so
                    // InstalledPrinters[printInx] is the same name as printer.
                    int printInx = 0;

                    foreach (string printer in printers1)
                    {
                        PrinterSettings ps = new PrinterSettings();
                        ps.PrinterName = PrinterSettings.InstalledPrinters[printInx].ToString();
                        // The names must match exactly. Only the first match is printed, because
                        // the loop breaks right after printing.
                        if (ps.PrinterName == prin)
                        {
                            PrintDocument pd = new PrintDocument();
                            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                            pd.PrinterSettings.PrinterName = ps.PrinterName;
                            // Print raises PrintPage, which runs pd_PrintPage to draw the ticket
                            // fields.
                            pd.Print();

                            res = true;
                            dto.Created("ok");

                            break;
                        }
                        printInx = printInx + 1;
                        // This branch runs only for printers that do not match. If none match, the
                        // dto keeps the status from the last iteration. If no printers are
                        // installed, it keeps its initial state.
                        if (base.IsOK == false)
                        {
                            dto.InfoEstatus(base.Error, base.MensajeDev, HttpStatusCode.Unauthorized, TTypeError.EXCEPTION_WARNNING, "");
                        }
                        else
                        {

                            dto.Created("ok");

                        }
                    }
                }
                catch (Exception ex)
                {
                    dto.InternalServerError(ex, TTypeError.EXCEPTION_WARNNING, "");
                }
                return dto;
            });
            task.Start();
            return task;
        }

        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Draws the page with x at 15 and y at 5, 30, 80 and 120 in the page's graphics units.
            // The header uses 15-point Courier New and the rest 10-point. HasMorePages is left
            // false, so the document is a single page.
            Graphics g = e.Graphics;  //draw the text
            SolidBrush aBrush = new SolidBrush(Color.Black);

            g.DrawString(_sHead, new Font("Courier New", 15),
            aBrush, 15, 5);

            g.DrawString(_sBody, new Font("Courier New", 10),
            aBrush, 15, 30);

            g.DrawString(_sComents, new Font("Courier New", 10),
            aBrush, 15, 80);

            g.DrawString(_sFooter, new Font("Courier New", 10),
            aBrush, 15, 120);
        }




        #region DAL BASE
        /// <summary>
        /// Destructor
        /// </summary>
        ~PrinterDAL() { }
        #endregion
    }
}
