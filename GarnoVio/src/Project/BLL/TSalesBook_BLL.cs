/*
 * Builds a sales book report and lists fiscal machine serials for a date range, each returned as a
 * started Task that yields a response object. Both methods follow the same path: check the two
 * dates and widen them into whole-day bounds, build SQL Server text, run it through the inherited
 * data-access helpers, and turn each failure into an InternalServerError or NotFound on the
 * inherited _oResp field, which each call resets first. GetSalesBook goes further: it groups the
 * rows in memory, bulk copies them to a TSalesBook table, reads that table back, copies it again,
 * and renders a PDF whose page count, URL and local file name become the response data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Every public method here returns a task that is already started, so callers await it and
    /// must not call Start on it again, which would throw InvalidOperationException.
    /// </summary>
    public class TSalesBook_BLL : TBase_GarnoVioProject
    {
        public TSalesBook_BLL() : base() { }
        public TSalesBook_BLL(string sKey) : base(sKey) { }
        public TSalesBook_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>
        /// Both dates are required and are parsed with Convert.ToDateTime under the current
        /// culture; sSerial is optional and, when given, limits the book to invoices from the
        /// fiscal machine with that description.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSalesBook(string sFechaDesde, string sFechaHasta, string sSerial)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh response is made for each call so an earlier result does not carry over;
                // the later checks read _oResp.IsOK to decide whether to continue.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"{nameof(GetSalesBook)}.init");

                try
                {
                    #region Control Parametros

                    if (THelperValidate.TIsNullOrEmpty(sFechaDesde)) _oResp.InternalServerError_EN("sFechaDesde no initValue.");
                    else if (THelperValidate.TIsNullOrEmpty(sFechaHasta)) _oResp.InternalServerError_EN("sFechaHasta no initValue.");
                    else
                    {
                        // A date that cannot be parsed throws FormatException here, which the
                        // outer catch turns into the generic "Error al obtener" response.
                        DateTime dFecDesde = Convert.ToDateTime(sFechaDesde);
                        DateTime dFecHasta = Convert.ToDateTime(sFechaHasta);

                        if (dFecDesde > dFecHasta) _oResp.InternalServerError_EN("La fecha Desde no puede ser mayor que la fecha hasta.");
                        else
                        {
                            // Widens the range to whole days: the start goes to midnight and the
                            // end to .997, the last value SQL Server datetime holds before the
                            // next midnight, since .999 would round up into the next day. Equal
                            // dates therefore cover that one full day.
                            sFechaDesde = $"{dFecDesde.ToString("yyyy-MM-dd")} 00:00:00.000";
                            sFechaHasta = $"{dFecHasta.ToString("yyyy-MM-dd")} 23:59:59.997";
                        }
                    }

                    #endregion

                    // Reached with IsOK only when both dates are present and in order; otherwise
                    // the method returns the validation error without querying the database.
                    if (_oResp.IsOK)
                    {
                        #region SQL

                        // Per document group, tax rows with rate 0 add FA.Total to exento, rows
                        // with a nonzero rate feed base, impuesto and total, and rows with rate -1
                        // also add FA.Total to exonerado. total is BaseImp plus BaseImp times the
                        // rate percent, e.g. BaseImp 100 at Value 16 gives 116. nrodoc pads
                        // numbers shorter than 9 characters to 8 digits, e.g. 1234 becomes
                        // 00001234; rif pads the cedula, or the MovTercero Rif when the cedula is
                        // empty, to 11 digits. Type codes outside the four listed become 'xx'.
                        // With no Parametro row for 'RUC' the join returns no rows.
                        string sql =
                                $@"SELECT  
                            CASE 
                                WHEN TD.Codigo = '03' THEN '02' 
                                WHEN TD.Codigo = '01' THEN '01' 
                                WHEN TD.Codigo = '04' THEN '03' 
                                WHEN TD.Codigo = '11' THEN '11' 
                            ELSE 'xx' END AS comprob,
                            CASE 
                                WHEN LEN(FA.NumeroDocFiscal) < 9 THEN RIGHT('00000000' + CAST(FA.NumeroDocFiscal AS VARCHAR(10)),8)
                                ELSE FA.NumeroDocFiscal
                            END AS nrodoc,
                            FORMAT(FA.Fecha, 'yyyyMMdd') as fecha,
                            CASE 
                                WHEN D.Cedula IS NULL OR D.Cedula = '' THEN RIGHT('00000000000' + CAST(Md.Rif AS VARCHAR(11)),11)
                                ELSE RIGHT('00000000000' + CAST(D.Cedula AS VARCHAR(11)),11)
                            END AS rif,
                            CASE
                                WHEN D.Nombres IS NULL OR D.Nombres='' THEN Md.NombreCompleto
                                ELSE RTRIM(D.Nombres)+' '+RTRIM(D.Apellidos)
                            END AS nombre,
		                    SUM(CASE WHEN T.Tasa=0 THEN FA.Total ELSE 0 END) AS exento,
		                    SUM(CASE WHEN T.Tasa=0 THEN 0 ELSE CAST( (FA.Total + A.BaseImp)*100 / RT.Value AS DECIMAL(18,2)) END) AS base,  
		                    SUM(CASE WHEN T.Tasa=0 THEN 0 ELSE A.BaseImp END) AS impuesto,
		                    SUM(CASE WHEN T.Tasa=0 THEN 0 ELSE A.BaseImp + A.BaseImp*RT.Value/100 END) AS total,
                            MAX(RT.Value) AS alicuota,
		                    0.0 AS vendsec,
		                    SUM(FA.Total) AS totaldoc,
		                    '' AS nroAfectada,
		                    '' AS reporte,
		                    SUM(CASE WHEN T.Tasa=-1 THEN FA.Total ELSE 0 END) AS exonerado,
		                    0 AS total_imponible_adicional1
                                FROM   Factura FA INNER JOIN MovTercero Md ON FA.IDMovTercero=Md.ID
                                                LEFT JOIN Doliente D ON D.ID = MD.IDDoliente   
                                                INNER JOIN TipoDoc TD ON Fa.IDTipoDoc = TD.ID
                                                INNER JOIN MovInvTotales A ON A.IDMovInv = FA.ID
                                                INNER JOIN Impuesto AS X ON X.ID = A.IDImpuesto
		                                        INNER JOIN TasaImpuesto T ON T.ID = X.ID
		                                        INNER JOIN RangoTasa AS RT ON RT.ID = T.ID
		                                        INNER JOIN Parametro AS P ON P.Descripcion = 'RUC' 
	                            WHERE FA.Fecha >= '{sFechaDesde}' AND FA.Fecha <= '{sFechaHasta}' AND FA.Fecha <= RT.FechaHasta AND X.Descripcion='IMPUESTO VENTAS' ";

                        #region Filtros

                        // Single quotes in the serial are doubled so the value stays inside the
                        // SQL string literal.
                        if (!THelperValidate.TIsNullOrEmpty(sSerial))
                        {
                            sql += $@" AND FA.IDMaquinaFiscal IN (SELECT ID FROM MaquinaFiscal WHERE MaquinaFiscal.Descripcion = '{sSerial.Replace("'", "''")}')";
                        }

                        #endregion

                        // The GROUP BY yields one row per document type, fiscal number, date,
                        // customer and serial; ORDER BY can use the aliases comprob, nrodoc and
                        // fecha because it is evaluated after SELECT.
                        sql += $@"
                        GROUP BY TD.Codigo,FA.NumeroDocFiscal, FA.Fecha, Md.Rif,Md.NombreCompleto,D.Cedula,D.Nombres,D.Apellidos,FA.Serial 
                        ORDER BY comprob, nrodoc, fecha";

                        #endregion

                        try
                        {
                            // The outcome of this helper is judged by the base-class IsOK, with
                            // Mensaje used in the error text, so both are checked next.
                            List<TSalesBook_Model> lst = Get_List_SqlServer<TSalesBook_Model>(BD, sql);

                            if (IsOK)
                            {
                                if (!THelperValidate.TIsNullOrEmpty(lst))
                                {
                                    // The grouped list replaces the query result and is what gets
                                    // written to TSalesBook.
                                    lst = THelperApp.TPutTransaccionesLibroAgrupar(lst);

                                    using (TBulkCopy_DAL blk = new TBulkCopy_DAL())
                                    {
                                        // The copier reports problems through Error and Mensaje; a
                                        // nonzero Error becomes an error response and the
                                        // read-back and PDF steps are skipped.
                                        blk.SqlBulkCopy(lst, BD, "TSalesBook");
                                        if (blk.Error != 0) _oResp.InternalServerError_EN(blk.Mensaje);
                                        blk.Dispose();
                                    }

                                    if (_oResp.IsOK)
                                    {
                                        // Reads back the copied rows, now ordered by comprob
                                        // descending and then nrodoc, as the source for the second
                                        // copy.
                                        sql = $@"SELECT * FROM TSalesBook ORDER BY comprob DESC, nrodoc ";

                                        DataSet ds = Get_DataSet_SqlServer(sql);

                                        if (IsOK)
                                        {
                                            if (!THelperValidate.TIsNullOrEmptyDataSet(ds, false))
                                            {
                                                using (TBulkCopy_DAL blk2 = new TBulkCopy_DAL())
                                                {
                                                    // The read-back table is copied to tsalesbook, and
                                                    // the PDF step runs only when this copy leaves Error
                                                    // at 0.
                                                    blk2.SqlBulkCopy(ds.Tables[0], BD, "tsalesbook");
                                                    if (blk2.Error != 0) _oResp.InternalServerError_EN(blk2.Mensaje);
                                                    blk2.Dispose();
                                                }

                                                if (_oResp.IsOK)
                                                {
                                                    #region Print

                                                    // The output folder is created when missing before
                                                    // the file name under it is built.
                                                    THelperApp.CheckAndCreateIfNotExistPatth($"{THelperApp.SpWebFilesPath()}SalesBook/Printed");

                                                    // The second-resolution timestamp in the name keeps
                                                    // files from separate runs apart.
                                                    string pdfPrintedFileName =
                                                        $"{THelperApp.SpWebFilesPath()}SalesBook/Printed/SalesBook_{DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss")}.pdf";

                                                    (int totalPages, string url, int totalRows, string localFileName)
                                                        = THelperApp.PDF_RPT("",
                                                                            "",
                                                                            "",
                                                                            this.Key,
                                                                            THelperApp.k_TProp_TipoImageModel_Sales_PDF,
                                                                            THelperApp.k_TProp_PrinterName_PDF_Letter_Landscape,
                                                                            pdfPrintedFileName,
                                                                            THelperApp.k_RPT_IDEmpresaFiscal,
                                                                            THelperApp.SpWebFilesPath(),
                                                                            THelperApp.SpWebFilesPath(),
                                                                            sErrorAdicional: "Error al Imprimir Libro de Ventas | SalesBook");

                                                    // StatusCode is set to OK only when the renderer
                                                    // reported pages; Data is filled either way, so a
                                                    // zero totalPages still returns url and
                                                    // localFileName.
                                                    if (totalPages != 0)
                                                    {
                                                        _oResp.StatusCode = System.Net.HttpStatusCode.OK;
                                                    }

                                                    _oResp.Data = new
                                                    {
                                                        totalPages = totalPages,
                                                        url = url,
                                                        localFileName = localFileName,
                                                    };

                                                    #endregion
                                                }
                                            }
                                            else
                                            {
                                                // Reached when the read-back returns no rows even
                                                // though the first copy succeeded.
                                                _oResp.InternalServerError_EN("ds_Error_003 | Error 003");
                                            }
                                        }
                                        else
                                        {
                                            _oResp.InternalServerError_EN($"ds_Error_002 {Mensaje}");
                                        }
                                    }
                                }
                                else _oResp.InternalServerError_EN("lst_Error_001 | Error 001");
                            }
                            else _oResp.InternalServerError_EN($"lst_Error_002 {Mensaje}");
                        }
                        catch (Exception)
                        {
                            // Exceptions from the query, grouping, copy or PDF steps land here;
                            // unlike the outer handler, this one does not trace the exception
                            // message.
                            _oResp.InternalServerError_EN("Error al generar el Libro de Ventas | SalesBook");
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error al obtener el Libro de Ventas | SalesBook");
                    OnTraza($"TrackError:{ex.Message}");
                }
                finally
                {
                    OnTraza($"{nameof(GetSalesBook)}.end");
                }

                return _oResp;
            });
            // Start queues the lambda on the default task scheduler before returning, so the
            // caller receives a running task.
            task.Start();
            return task;
        }

        /// <summary>
        /// Returns, per fiscal machine description, the lowest and highest fiscal numbers of
        /// invoices in the range that have Anulada 0 and Fiscal 1.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetSerialIF(string sFechaDesde, string sFechaHasta)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"{nameof(GetSerialIF)}.init");

                try
                {
                    #region Control Parametros

                    if (THelperValidate.TIsNullOrEmpty(sFechaDesde)) _oResp.InternalServerError_EN("sFechaDesde no initValue.");
                    else if (THelperValidate.TIsNullOrEmpty(sFechaHasta)) _oResp.InternalServerError_EN("sFechaHasta no initValue.");
                    else
                    {
                        // Same parsing and whole-day widening as GetSalesBook, so both methods
                        // cover the same range for the same input.
                        DateTime dFecDesde = Convert.ToDateTime(sFechaDesde);
                        DateTime dFecHasta = Convert.ToDateTime(sFechaHasta);

                        if (dFecDesde > dFecHasta) _oResp.InternalServerError_EN("La fecha Desde no puede ser mayor que la fecha hasta.");
                        else
                        {
                            sFechaDesde = $"{dFecDesde.ToString("yyyy-MM-dd")} 00:00:00.000";
                            sFechaHasta = $"{dFecHasta.ToString("yyyy-MM-dd")} 23:59:59.997";
                        }
                    }

                    #endregion

                    if (_oResp.IsOK)
                    {
                        #region SQL

                        // MIN and MAX work on the raw NumeroDocFiscal before padding; each result
                        // is prefixed with zeros and cut to its last 10 characters, e.g. 123
                        // becomes 0000000123.
                        string sql =
                            $@"SELECT M.Descripcion AS Serial, RIGHT('0000000' + CAST(MIN(F.NumeroDocFiscal) AS VARCHAR(20)), 10) AS NroFacturaInicio, RIGHT('0000000' + CAST(MAX(F.NumeroDocFiscal) AS VARCHAR(20)), 10) AS NroFacturaFin
                          FROM Factura F INNER JOIN MovTercero MT ON F.IDMovTercero = MT.ID
                                         INNER JOIN TipoDoc TD ON TD.ID = F.IDTipoDoc
                                         INNER JOIN MaquinaFiscal M ON M.ID = F.IDMaquinaFiscal
                          WHERE (F.Fecha >= '{sFechaDesde}' AND F.Fecha <= '{sFechaHasta}')
                            AND Anulada = 0
                            AND Fiscal = 1
                          GROUP BY M.Descripcion
                          ORDER BY M.Descripcion";

                        try
                        {
                            DataSet ds = Get_DataSet_SqlServer(sql);

                            if (IsOK)
                            {
                                if (!THelperValidate.TIsNullOrEmptyDataSet(ds, false))
                                {
                                    // Data carries the first DataTable itself, and the status code
                                    // is not changed here.
                                    _oResp.Data = ds.Tables[0];
                                }
                                else
                                {
                                    // An empty result is answered with NotFound rather than an
                                    // internal error, unlike GetSalesBook, which treats an empty
                                    // list as an internal error.
                                    _oResp.NotFound_EN("No se encontraron registros.");
                                }
                            }
                            else
                            {
                                _oResp.InternalServerError_EN(Mensaje);
                            }
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("Error al obtener los seriales | SerialIF");
                        }

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Error inesperado | SerialIF");
                    OnTraza($"TrackError:{ex.Message}");
                }
                finally
                {
                    OnTraza($"{nameof(GetSerialIF)}.end");
                }

                return _oResp;
            });
            task.Start();
            return task;
        }

        ~TSalesBook_BLL()
        {

        }
    }
}
