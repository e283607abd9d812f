/*
 * Runs a stored procedure for a point-of-sale key on a background task and reports the outcome
 * through a status object. PostSales builds one date-based parameter and hands it to SpExecDS.
 * SpExecDS opens a connection for the key, binds the named parameters and executes the procedure.
 * The status it fills is what the returned task yields.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        string sFilePathErrorsLog;
        string sFilePath1025 = @"BELNEZA/GarnoVioSimplitPOS/Admin";
        public SalesDAL()
        {
            // Only the parameterless constructor sets this path, so the other two constructors
            // leave it null. The yyyy_MM_dd suffix is fixed at construction, so an instance kept
            // past midnight keeps the earlier day's name.
            sFilePathErrorsLog = @"//GarnoVioSimplitPOS/1025_ErrorsLog_"+ DateTime.Now.ToString("yyyy_MM_dd");
        }

        public SalesDAL(string sKey) : base(sKey) { }

        public SalesDAL(string sKey, string sLang) : base(sKey, sLang) { }

        #region PostSales

        public Task<TInfoEstatus_DTO> PostSales(string sKey, Sales oDto)
        {
            // The task is created unstarted and started explicitly below, so callers always
            // receive a running task whose result is oResInfo.
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>

            {
                TInfoEstatus_DTO oResInfo = new TInfoEstatus_DTO();

                // A null DateFrom makes .Value throw before any procedure runs. That exception
                // reaches the catch below while oResInfo is still the initial empty status.
                try
                {
                    //2. Set SP Parameters Data
                    TPrm_DTO oPleUpdateDataPrm = new TPrm_DTO();
                    //DateFrom
                    oPleUpdateDataPrm.NextParameter();
                    // The value is the formatted date placed between two table strings. SpExecDS
                    // uses each entry's first item as the value and its second as the name.
                    oPleUpdateDataPrm.SetParameter(StringTable.Get(2619350) + oDto.DateFrom.Value.ToString(StringTable.Get(17370)) + StringTable.Get(702), StringTable.Get(57352), StringTable.Get(9560));
                    //3. Ejecuta procedimiento almacenado

                    SpExecDS(5244,sKey, oPleUpdateDataPrm, out oResInfo);
                    // oResInfo is now the status SpExecDS produced, so this flag reflects only the
                    // procedure run.
                    if (oResInfo.bLastOperationOk)
                    {
                        // On success the caller receives a new Sales, not the oDto passed in.
                        oResInfo.oData = new Sales();


                    }
                }
                catch (Exception e)
                {
                    oResInfo.sInfoMessage = e.Message;
                }
                return oResInfo;
            }
            );
            task.Start();
            return task;
        }
        /// <summary>
        /// Runs the stored procedure numbered nProc (its name is one of the hidden strings,
        /// StringTable) on the ERP connection of the key, each parameter given as (value, name,
        /// ...). The outcome, or the error of an unreachable server, comes back in oInfo.
        /// </summary>
        private void SpExecDS(int nProc, string sKey, TPrm_DTO oPrm, out TInfoEstatus_DTO oInfo)
        {
            // Assigned first so the out parameter holds a status even when the connection lookup
            // throws.
            oInfo = new TInfoEstatus_DTO();
            try
            {
                using (var cn = new SqlConnection(GarnoVio.SimplitPOS.TFuncSP.GetCnx(sKey)))
                using (var cmd = new SqlCommand(GarnoVio.SimplitPOS.StringTable.Get(nProc), cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // Entries without a name are skipped, and a null value is sent as DBNull.
                    foreach (string[] p in oPrm.Parameters)
                        if (p.Length > 1 && !string.IsNullOrEmpty(p[1]))
                            cmd.Parameters.AddWithValue(p[1], (object)p[0] ?? DBNull.Value);
                    // The connection is opened after binding, and the using blocks close it even
                    // when execution throws.
                    cn.Open();
                    cmd.ExecuteNonQuery();
                }
                // Reached only when ExecuteNonQuery returns without throwing; the affected-row
                // count is ignored.
                oInfo.OK();
            }
            catch (Exception ex)
            {
                oInfo.InternalServerError(ex);
            }
        }
        #endregion
    }
}
