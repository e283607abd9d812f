/*
 * Registers and updates push-notification subscriptions for a device by filling SQL templates and
 * running them as a transaction through the inherited script executor. Each public method wraps
 * its work in a Task that is started before being returned, so the SQL runs on the thread pool
 * while the caller awaits the result. The outcome is gathered in a TInfoEstatus_DTO. A failed
 * script becomes a BD-type error built from the inherited Error and MensajeDev, and any exception
 * becomes an internal server error numbered ErrCatch. A successful save also posts a historical
 * notification entry.
 */
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using System;
using static GarnoVio.SimplitPOS.Util.PushNotificationModel;
using GarnoVio.SimplitPOS.Util;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    public class PushNotificationDAL : TBase_ExecScript_DAL
    {
        // Error number of an exception caught while sending (the default of InternalServerError).
        private const int ErrCatch = 1;

        public PushNotificationDAL() : base()
        {
        }

        public Task<TInfoEstatus_DTO> PostPushNotification(PostPushNotification oDto)
        {
            Task<TInfoEstatus_DTO> task1 = new Task<TInfoEstatus_DTO>(() => {

                // OK() is invoked on the inherited status before the script runs, and IsOK, Error
                // and MensajeDev are read from that same inherited status afterwards.
                OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    string sql = Util.PushNotificationQuery.TranPostPushNotification;
                    sql = sql.Replace("#alias#", EscaparComillas(oDto.user));
                    sql = sql.Replace("#urlEndPoint#", EscaparComillas(oDto.urlEndPoint));
                    sql = sql.Replace("#deviceName#", EscaparComillas(oDto.deviceName));
                    // Every text field is quote-escaped before substitution. active is a bool, so
                    // it is written as True or False.
                    sql = sql.Replace("#active#", oDto.active.ToString());


                    TFuncSP.SetConexDB();
                    int ret = Tran_Exec_SqlServer(TFuncSP.ConexBD, sql, true);
                    // Failure is judged from the inherited status, not from ret. The error is
                    // returned inside the DTO with HTTP status OK rather than thrown.
                    if (!IsOK)
                    {
                        oInfo.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.OK, TTypeError.BD, "");
                        return oInfo;
                    }
                    else
                    {
                        // oInfo is marked OK before the history entry is posted. If
                        // PostHistoricalNotification throws, the catch below replaces that result
                        // with an internal server error.
                        oInfo.OK("ALERTAS");
                        string idLlave = "NOTIFICACIONES";
                        string idCategoria = "ALERTAS";
                        string valor = "";
                        HistoricalNotificationDAL.PostHistoricalNotification(idLlave, idCategoria, valor);
                    }
                }
                catch (Exception Msg)
                {
                    // Exceptions from template filling, connection setup or the history post all
                    // end here.
                    oInfo.InternalServerError(Msg, ErrCatch, "");
                }

                return oInfo;
            });
            task1.Start();
            return task1;
        }

        /// <summary>
        /// Here the device name and user come as separate arguments and only the endpoint comes
        /// from the body. No active flag is written, and no history entry is posted on success.
        /// </summary>
        public Task<TInfoEstatus_DTO> PutPushNotification(string deviceName, string user, PutPushNotificationToken oDto)
        {
            Task<TInfoEstatus_DTO> task1 = new Task<TInfoEstatus_DTO>(() => {

                OK();
                TInfoEstatus_DTO oInfo = new TInfoEstatus_DTO();
                try
                {
                    string sql = Util.PushNotificationQuery.TranPutPushNotification;
                    sql = sql.Replace("#alias#", EscaparComillas(user));
                    sql = sql.Replace("#urlEndPoint#", EscaparComillas(oDto.urlEndPoint));
                    sql = sql.Replace("#deviceName#", EscaparComillas(deviceName));


                    TFuncSP.SetConexDB();
                    int ret = Tran_Exec_SqlServer(TFuncSP.ConexBD, sql, true);
                    if (!IsOK)
                    {
                        oInfo.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.OK, TTypeError.BD, "");
                        return oInfo;
                    }
                    else
                    {
                        oInfo.OK();
                    }
                }
                catch (Exception Msg)
                {
                    oInfo.InternalServerError(Msg, ErrCatch, "");
                }

                return oInfo;

            });
            task1.Start();
            return task1;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, e.g. it's
        /// becomes it''s. Null comes back as null, and string.Replace with a null replacement
        /// removes the placeholder.
        /// </summary>
        private static string EscaparComillas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        #region CODIGO BASE DE DATOS
        /// <summary>
        /// These private wrappers expose inherited members under the same names, and the debugger
        /// attributes make it step over them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private void OK()
        {
            base.OK();
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private int Tran_Exec_SqlServer(TDatosConex_DTO sConexion, string sSqlScripti, bool debug)
        {
            return base.Tran_Exec_SqlServer(sConexion, sSqlScripti, debug);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private bool IsOK
        {
            get { return base.IsOK; }
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private int Error
        {
            get { return base.Error; }
        }

        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private string MensajeDev
        {
            get { return base.MensajeDev; }
        }

        #endregion CODIGO BASE DE DATOS

        ~PushNotificationDAL()
        {

        }
    }

}
