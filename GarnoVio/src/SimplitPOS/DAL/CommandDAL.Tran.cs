using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Reads, the transaction and the printer lookup that CommandDAL.Reprint (active command, command
    /// lines) runs on this DAL's ERP connection (BD).
    /// </summary>
    public partial class CommandDAL
    {
        private SqlConnection _oTranCnx;
        private SqlTransaction _oTran;

        /// <summary>First table of the query's answer (empty when the query gave none).</summary>
        private DataTable DbExecuteSql(string sSql)
        {
            DataSet ds = Get_DataSet_SqlServer(sSql, false);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        private void BeginTransaction()
        {
            _oTranCnx = new SqlConnection(BD);
            _oTranCnx.Open();
            _oTran = _oTranCnx.BeginTransaction();
        }

        /// <summary>Runs the script inside the open transaction: (0, "") or (1, the error).</summary>
        private (int, string) DbExecuteSqlTransaction(string sSql)
        {
            try
            {
                using (SqlCommand oCmd = new SqlCommand(sSql, _oTranCnx, _oTran))
                    oCmd.ExecuteNonQuery();
                return (0, "");
            }
            catch (Exception ex)
            {
                return (1, ex.Message);
            }
        }

        private void COMMIT()
        {
            _oTran.Commit();
            _oTranCnx.Close();
        }

        private void ROLLBACK()
        {
            _oTran.Rollback();
            _oTranCnx.Close();
        }

        private void log(string sMensaje) => OnTraza(sMensaje);

        /// <summary>The printers of a command line, from the commands of this branch (GetCommandList).</summary>
        private Tuple<string, List<int>> QueryPrinter(string sLanguage, int nInst, string sItemId, int nIsServer, string sStorageId)
        {
            (string sPrinter, List<int> oIdCmd) = QueryPrinter(GetCommandList(), nInst, sItemId, nIsServer, sStorageId);
            return Tuple.Create(sPrinter, oIdCmd);
        }
    }

    internal static class TDataTableRowError
    {
        /// <summary>Throws the error that the first row of the answer carries (DataRow.RowError), if any.</summary>
        public static void ThrowFirstRowErrorInDataTableIfFail(this DataTable oTable)
        {
            if (oTable.Rows.Count > 0 && oTable.Rows[0].HasErrors)
                throw new Exception(oTable.Rows[0].RowError);
        }
    }
}
