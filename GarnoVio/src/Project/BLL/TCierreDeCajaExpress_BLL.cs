/*
 * Exposes the express cash-register closing as two entry points, each of which runs a closing
 * routine of this partial class on a thread-pool task and hands the task straight back. Post and
 * PostOnline differ only in which routine they run. Neither catches anything, so an exception from
 * a routine is stored in the task and surfaces when the caller awaits it. Private helpers forward
 * to the base class's SQL Server access and status members.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;

namespace GarnoVio.Project.BLL
{
    public partial class TCierreDeCajaExpress_BLL : TBase_GarnoVioProject
    {
        #region // Constructor de Clase

        /// <summary>
        /// Each constructor forwards its key and language unchanged to the base class.
        /// </summary>
        public TCierreDeCajaExpress_BLL() : base() { }
        public TCierreDeCajaExpress_BLL(string sKey) : base(sKey) { }
        public TCierreDeCajaExpress_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        #endregion

        /// <summary>
        /// Runs the express cash-register closing of all sellers from the local sales history in
        /// the background.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post(String sDate)
        {
            // The task is created cold and started below, so the caller gets the task back at once
            // while the closing runs on the default scheduler.
            Task<TInfo_Anonymous_DTO> Task_Resultado = new Task<TInfo_Anonymous_DTO>(() =>
            {

                return this.TMain_CierreDeCaja_AllVendor(sDate);
            });
            // Start must come before the return, because a cold task that is never started never
            // completes when awaited.
            Task_Resultado.Start();
            return Task_Resultado;
        }

        
        /// <summary>
        /// Online variant of the closing: it builds the closing from the ERP database on a
        /// background task.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostOnline(String sDate)
        {
            Task<TInfo_Anonymous_DTO> Task_Resultado = new Task<TInfo_Anonymous_DTO>(() =>
            {

                return this.TGenerarCierreDeCaja(sDate);
            });
            Task_Resultado.Start();
            return Task_Resultado;
        }
        

        public void ImpTraza(String sMensaje)
        {
            try
            {
            }
            catch (Exception) { }
        }


        #region // implementando destructor

        ~TCierreDeCajaExpress_BLL()
        {
        }

        #endregion

        #region // Métodos protegidos ocultos

        /// <summary>
        /// DebuggerHidden keeps the debugger from stepping into these thin wrappers.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        private System.Data.DataSet Get_DataSet(string sql, string sConexion, bool bAddTables, bool bSetPrimaryKeys)
        {
            // All four arguments go unchanged to the base SQL Server reader.
            return Get_DataSet_SqlServer(sql, sConexion, bAddTables, bSetPrimaryKeys);
        }

        [System.Diagnostics.DebuggerHidden]
        private bool IsOK()
        {
            // The base prefix is required here, because inside this class the bare name IsOK means
            // this method rather than the inherited property.
            return base.IsOK;
        }
        [System.Diagnostics.DebuggerHidden]
        private string Mensaje()
        {
            return base.Mensaje;
        }

        #endregion
    }
}
