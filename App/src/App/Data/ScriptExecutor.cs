/*
 * Fetches one script record by name, putting the escaped name into a query template and passing it
 * to the inherited single-object helper.
 */
using BraneNix.DAL;
using BraneNix.DAO;
using BraneNix.Entity;

namespace App.Data
{
    internal class ScriptExecutor : TBase_ExecScript_DAL
    {
        public ScriptExecutor()
        {
        }

        #region ExecuteScript2
        // Get The exec Script
        public LicenseRecord ExecuteScript2(string pDataSource, string sqlCst, string scriptName, string devMode)
        {
            // Fixed to "1", so the flag passed below is always true.
            string DeveloperEnvironment = "1";   
            string sql = SQLQueryFactory.CF_API_Pg_Src_Script_GetScriptByName;

            // Null becomes empty and each single quote is doubled, so a'b is inserted as a''b.
            sql = sql.Replace("@ScriptName", (scriptName ?? string.Empty).Replace("'", "''"));            
            return GetSingleObject<LicenseRecord>(pDataSource, sqlCst, scriptName, devMode, sql, DeveloperEnvironment == "1", CoreDefaultSettings.EntityLogTrace);                        
        }
        #endregion ExecuteScript2

        ~ScriptExecutor()
        {
        }
    }
}
