/*
 * Serves a VPOS terminal in three ways: it lists a station's transactions over a date window,
 * returns a fixed catalogue of invoice statuses, and marks a transaction as annulled. The database
 * methods resolve a connection string from a key through TFuncSP.GetCnx, fill #placeholders# in
 * VposQuery templates, and run them through inherited executors exposed by private wrappers. Each
 * method returns an already started Task. Results travel in a TInfo_Anonymous_DTO whose status is
 * copied from the inherited StatusCode, Error and Mensaje. Entry to and exit from the database
 * methods are traced with OnTraza.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public class VposDAL : TBase_ExecScript_DAL
    {
        // Invoice statuses listed to the VPOS terminal, written by name.
        private static class EstatusFactura
        {
            internal const string SOLICITADA = "SOLICITADA";
            internal const string EMITIDA = "EMITIDA";
            internal const string CANCELADA = "CANCELADA";
            internal const string EXCEPCION = "EXCEPCION";
            internal const string IMPRESION = "IMPRESION";
            internal const string ANULADA = "ANULADA";
        }

        public VposDAL() : base()
        {
                
        }
        public Task<TInfo_Anonymous_DTO> GetFacts(string sKey, string sationId, bool defaultDate = true, string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oSqlCnx = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // By default the window is the seven days ending at the current local time. With
                // defaultDate false it spans DateTime.MinValue to DateTime.MaxValue, so no date
                // bound applies.
                string sFechaHasta = DateTime.MaxValue.ToString("yyyy-MM-dd HH:mm:ss");
                string sFechaDesde = DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
                if (defaultDate)
                {
                    sFechaHasta = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    sFechaDesde = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd HH:mm:ss");
                }

                TInfo_Anonymous_DTO oInfo = new TInfo_Anonymous_DTO();
                // GetCnx runs outside the try, so an exception it throws faults the returned task
                // instead of becoming an error in oInfo.
                string sConex = TFuncSP.GetCnx(sKey);

                OnTraza("Entra GetFacts");
                string sQuery = VposQuery.GetTransactVpos;
                try
                {
                 
                    // Only the station id needs escaping. The two dates come from the fixed format
                    // above.
                    sQuery = sQuery.Replace("#sationid#", EscaparComillas(sationId));
                    sQuery = sQuery.Replace("#fechahasta#", sFechaHasta);
                    sQuery = sQuery.Replace("#fechadesde#", sFechaDesde);
                    List<TVPOS_ResponseTran> lst = Get_List_SqlServer<TVPOS_ResponseTran>(sConex, sQuery, true, false);
                    // The status is copied whatever the outcome, but Data is set only on success,
                    // so it stays unset when the query fails.
                    oInfo.Set_Notif_Error_Message(StatusCode, Error, Mensaje);
                    if (IsOK)
                    {
                        oInfo.Data = lst;
                    }
                }
                catch (Exception)
                {
                    // Any exception replaces the copied status with the generic error text for the
                    // requested language.
                    oInfo.InternalServerError_EN(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
                }
                finally
                {
                    

                    // Exit is traced on success and on failure alike.
                    OnTraza("Sale GetFacts");
                }
                return oInfo;
            });
            oSqlCnx.Start();
            return oSqlCnx;
        }

        public Task<TInfo_Anonymous_DTO> GetMenu(string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> task1 = new Task<TInfo_Anonymous_DTO>(() =>
            {

                // Builds the catalogue in memory without touching the database.
                // IdentificadorCorrelativo runs from 0 to 5 in the order SOLICITADA, EMITIDA,
                // CANCELADA, EXCEPCION, IMPRESION, ANULADA, and each entry has tipo factura.
                TInfo_Anonymous_DTO oInfo = new TInfo_Anonymous_DTO();

                List<object> lstObjects = new List<object>();
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 0,
                    tipo = "factura",
                    estatus = EstatusFactura.SOLICITADA
                });
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 1,
                    tipo = "factura",
                    estatus = EstatusFactura.EMITIDA
                });
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 2,
                    tipo = "factura",
                    estatus = EstatusFactura.CANCELADA
                });
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 3,
                    tipo = "factura",
                    estatus = EstatusFactura.EXCEPCION
                });
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 4,
                    tipo = "factura",
                    estatus = EstatusFactura.IMPRESION
                });
                lstObjects.Add(new
                {
                    IdentificadorCorrelativo = 5,
                    tipo = "factura",
                    estatus = EstatusFactura.ANULADA
                });

                oInfo.Data = lstObjects;
                return oInfo;
            });
            task1.Start();
            return task1;

        }

        public Task<TInfo_Anonymous_DTO> UpdateAnullment(string sKey, string idTable)
        {
            Task<TInfo_Anonymous_DTO> oSqlCnx = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oInfo = new TInfo_Anonymous_DTO();
                OnTraza("Entra UpdateAnullment");
                try
                {
                    if (oInfo.IsOK)
                    {
                        try
                        {
                             
                            // Se edita el estatus de la facurtación
                            string sConex = TFuncSP.GetCnx(sKey);
                            // The id is quote-escaped into #idtransaccionpos#. A null idTable
                            // throws on ToString and lands in the inner catch. The row count
                            // returned by the executor is discarded, so the outcome comes only
                            // from the inherited status copied on the next line.
                            Tran_Exec_SqlServer(sConex, VposQuery.TranUpdateEstatusAnullment.Replace("#idtransaccionpos#", EscaparComillas(idTable.ToString())), true);
                            oInfo.Set_Notif_Error_Message(StatusCode, Error, Mensaje);
                        }
                        catch (Exception)
                        {
                            // This handler sets a generic Spanish message without tracing the
                            // exception.
                            oInfo.InternalServerError_EN("Ha ocurrido un error al procesar la solicitud");
                        }
                        
                        
                        
                        
                    }
                }
                catch (Exception ex)
                {
                    // Only this outer handler writes the exception message to the trace.
                    oInfo.InternalServerError_EN("Ha ocurrido un error al procesar la solicitud");
                    OnTraza("ERROR UpdateAnullment: " + ex.Message);
                }
                finally
                {
                    
                    OnTraza("Sale UpdateAnullment");
                }
                return oInfo;
            });
            oSqlCnx.Start();
            return oSqlCnx;
        }

        private static string EscaparComillas(string valor)
        {
            // Same quote doubling as PushNotificationDAL: it's becomes it''s, and null stays null.
            return valor == null ? null : valor.Replace("'", "''");
        }

        // SIEMPRE COLOCAR ESTOS MéTODOS  COMO PRIVATE  PARA EVITAR QUE SEAN INVOCADOS DESDE LAS CASE DAL QUE HEREDAN DE ESTA CLASE

        #region CODIGO BASE DE DATOS
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private int Tran_Exec_SqlServer(string sConexion, string sSqlScripti, bool debug)
        {
            // This overload takes the connection as the string returned by GetCnx, not as a
            // TDatosConex_DTO.
            return base.Tran_Exec_SqlServer(sConexion, sSqlScripti, debug);
        }
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private List<T> Get_List_SqlServer<T>(string sConexion, string sqli, bool debug, bool quitarcomillas) where T : class
        {
            // The debug and quitarcomillas flags pass straight through; GetFacts sends true and
            // false.
            return base.Get_List_SqlServer<T>(sConexion, sqli, debug, quitarcomillas);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private System.Net.HttpStatusCode StatusCode
        {
            get { return base.StatusCode; }
        }
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private int Error
        {
            get { return base.Error; }
        }
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private string Mensaje
        {
            get { return base.Mensaje; }
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private bool IsOK
        {
            // This is the inherited executor status, separate from the DTO's own IsOK that
            // UpdateAnullment checks.
            get { return base.IsOK; }
        }
        #endregion CODIGO BASE DE DATOS
    }
}
