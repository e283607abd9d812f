/*
 * Searches past documents for reprinting and forwards reprint requests to the fiscal-printer
 * spooler. Each public method builds a Task, starts it explicitly on the thread pool and returns
 * it, so the controller's await waits for that work. Both methods write their result into the
 * inherited _oResp field, so calls on one instance share that state. GetRePrintDoc validates its
 * inputs, asks the spooler for the printer number and then fills a SQL template by text
 * replacement before running it. PostRePrintDoc checks the document number and passes it with its
 * type to the spooler.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using System.Data;

namespace GarnoVio.SimplitPOS.DAL
{
    public class TPrinterFiscal_DAL : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        public TPrinterFiscal_DAL() { }
        public TPrinterFiscal_DAL(string sKey) : base(sKey) { }
        public Task<TInfo_Anonymous_DTO> GetRePrintDoc(string sCodSucu, string sTipoFact, string sFechaDesde, string sFechaHasta, string sNumeroD, string sCodClie)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Entrando a GetRePrintDoc");
                try
                {
                    // These defaults are only placeholders: when any required input is missing,
                    // the query further down never runs.
                    DateTime dtFechaD = DateTime.Now, dtFechaH = DateTime.Now;
                    string sNumeroP = "";
                    // Checks run in a fixed order (type, branch, start date, end date), and only
                    // the first missing value is reported.
                    if (THelperValidate.TIsNullOrEmpty(sTipoFact))
                    {
                        _oResp.InternalServerError_EN("Debe envíar el Tipo de documento a buscar");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(sCodSucu))
                    {
                        _oResp.InternalServerError_EN("Debe enviar la sucursal");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(sFechaDesde))
                    {
                        _oResp.InternalServerError_EN("Debe enviar la fecha Desde");

                    }
                    else if (THelperValidate.TIsNullOrEmpty(sFechaHasta))
                    {
                        _oResp.InternalServerError_EN("Debe enviar la fecha Hasta");
                    }
                    else
                    {
                        // Appending times turns a date-only input into a span from the first
                        // second of the start day to the last second of the end day. An input that
                        // already carries a time becomes unparsable, and the outer catch reports
                        // it.
                        sFechaDesde += " 00:00:00";
                        sFechaHasta += " 23:59:59";
                        dtFechaD = Convert.ToDateTime(sFechaDesde);
                        dtFechaH = Convert.ToDateTime(sFechaHasta);
                        if (dtFechaD > dtFechaH)
                        {
                            _oResp.InternalServerError_EN("La Fecha Desde debe ser menor a la Fecha Hasta");
                        }
                        else
                        {
                            // The printer number comes from the spooler; if that lookup fails, its
                            // message becomes the response error and no query runs.
                            GarnoVio.Spooler.TPublic oP = new GarnoVio.Spooler.TPublic();
                            TInfoEstatus_DTO oEst = oP.GetPrinterFiscal_NumP();
                            if (oEst.IsOK)
                            {
                                sNumeroP = oP.NumeroP;
                            }
                            else
                            {
                                _oResp.InternalServerError_EN(oEst.Mensaje);
                            }
                        }
                    }
                    // A fresh response counts as OK, so this holds only when none of the checks
                    // above set an error.
                    if (_oResp.IsOK)
                    {
                        string _sSql = TPrinterFiscalQuery.GetRePrintDoc;
                        // An optional value that is empty is replaced with an empty string, which
                        // removes its placeholder from the template instead of leaving the literal
                        // name in it.
                        _sSql = _sSql.Replace("@sNumeroD", THelperValidate.TIsNullOrEmpty(sNumeroD) ? "" : TEscapeSql(sNumeroD));
                        _sSql = _sSql.Replace("@sTipoFact", THelperValidate.TIsNullOrEmpty(sTipoFact) ? "" : TEscapeSql(sTipoFact));
                        _sSql = _sSql.Replace("@sCodSucu", THelperValidate.TIsNullOrEmpty(sCodSucu) ? "" : TEscapeSql(sCodSucu));
                        _sSql = _sSql.Replace("@sNumeroP", THelperValidate.TIsNullOrEmpty(sNumeroP) ? "" : TEscapeSql(sNumeroP));
                        _sSql = _sSql.Replace("@sNumeroP", "");
                        _sSql = _sSql.Replace("@sEmpresa", THelperValidate.TIsNullOrEmpty(sCodClie) ? "" : TEscapeSql(sCodClie));
                        // The dates are formatted by this code rather than taken from the caller,
                        // so they get quotes here and skip TEscapeSql.
                        _sSql = _sSql.Replace("@sFechaD", "'" + dtFechaD.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                        _sSql = _sSql.Replace("@sFechaH", "'" + dtFechaH.ToString("yyyy-MM-dd HH:mm:ss") + "'");

                        try
                        {
                            DataSet oView = Get_DataSet_SqlServer(_sSql);
                            // The query helper leaves its outcome in the inherited StatusCode,
                            // Mensaje and IsOK; these are copied into the response, and the first
                            // table is attached only on success.
                            _oResp.Set_Notif_Message(StatusCode, Mensaje);
                            if (IsOK)
                            {
                                _oResp.Data = oView.Tables[0];
                            }
                        }
                        catch (Exception e)
                        {
                            _oResp.InternalServerError_EN("Error obteniendo la data de las ventas. " + e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    // The caller receives only a generic message, while the exception text goes to
                    // the trace.
                    _oResp.InternalServerError_EN("Error en el servidor");
                    OnTraza("Error: " + e.Message);
                }
                finally
                {
                    OnTraza("Saliendo a GetRePrintDoc");
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// When no type is given, the document type defaults to "A".
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostRePrintDoc(int nNumF, string sTipoFact = "A")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("Entrando a PostRePrintDoc");
                try
                {
                    // Only zero is rejected before the spooler is called.
                    if (nNumF == 0)
                    {
                        _oResp.InternalServerError_EN("Debe seleccionar un documento a imprimir");
                    }
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            GarnoVio.Spooler.TPublic oRePrint = new GarnoVio.Spooler.TPublic();
                            TInfoEstatus_DTO oEstRePrint = oRePrint.TRePrintDoc(nNumF, sTipoFact); ;
                            // The spooler's status code and message are passed through unchanged
                            // as the response.
                            _oResp.Set_Notif_Message(oEstRePrint.StatusCode, oEstRePrint.Mensaje);
                        }
                        catch (Exception ex)
                        {
                            _oResp.InternalServerError_EN("Error insertando el documento. " + ex.Message);
                        }
                    }

                }
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN("Error en el servidor");
                    OnTraza("Error: " + e.Message);
                }
                finally
                {
                    OnTraza("Saliendo a PostRePrintDoc");
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// Doubles single quotes so that a value fits inside a quoted SQL literal, for example a'b
        /// becomes a''b. Callers pass only values they have already checked as non-empty.
        /// </summary>
        private static string TEscapeSql(string sValue)
        {
            return sValue.Replace("'", "''");
        }
        ~TPrinterFiscal_DAL() { }
    }
}
