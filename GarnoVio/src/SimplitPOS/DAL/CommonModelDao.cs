using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using Newtonsoft.Json;
using SQLite;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Statements on the service's local SQLite database (TFuncSP._sBD): the terminal configuration
    /// the print flow reads (tblConfig) and the print retry queue (TblDocQueue, read by
    /// SalesDAL.GetRetryQueue and Reprint).
    /// </summary>
    public static class CommonModelDao
    {
        /// <summary>
        /// Queues a document for a later print retry, with the values of an InsertQueueParams as
        /// parameters: the fiscal number is its code, the key, printer address and taxpayer data
        /// are kept for the reprint, isReprint counts the tries. Creates the queue table first when
        /// it is missing.
        /// </summary>
        public static string insertQueueQuery => @"CREATE TABLE IF NOT EXISTS TblDocQueue (bOffice varchar, idDoc varchar, docType varchar, dateReg datetime, client varchar, amount float, status integer,
    cTypeItem varchar, cCodItem varchar, retryNumber integer, oSKey varchar, cUrlPrinter varchar, cFormatType varchar, cTaxpayerInfo varchar);
INSERT INTO TblDocQueue (idDoc, docType, dateReg, status, cTypeItem, cCodItem, retryNumber, oSKey, cUrlPrinter, cFormatType, cTaxpayerInfo)
VALUES (@NroFiscal, 'FACTPDV', strftime('%Y-%m-%dT%H:%M:%S.0000000', 'now', 'localtime'), 0, 'FACTPDV', @NroFiscal, @isReprint, @SKey, @UrlPrinter, 'fiscal', @InfoTaxpayer);";

        /// <summary>
        /// Runs the statements of sSql on the local database and returns the rows of the last one
        /// that gives rows. With isQuery the batch changes data and runs in one transaction (rolled
        /// back when a statement fails and Continue is false); with Continue a failing statement is
        /// skipped and the next one runs. Any failure leaves the rows read so far (none at worst).
        /// </summary>
        public static TDbResult ExecuteBatchTransaction(string sSql, bool Continue = false, bool isQuery = true, ExtBDSqlite Extension = ExtBDSqlite.sqlite)
        {
            var oResult = new TDbResult();
            try
            {
                using (var oDB = new TDBMSQLite())
                using (var oCn = oDB.NewConex(TFuncSP._sBD, true, Extension))
                {
                    if (isQuery)
                        oCn.BeginTransaction();
                    bool bOk = true;
                    foreach (string sStatement in TSplitStatements(sSql))
                    {
                        try
                        {
                            DataTable dt = TReadRows(oCn, sStatement);
                            if (dt.Columns.Count > 0)
                                oResult.dbDataTable = dt;
                        }
                        catch (Exception)
                        {
                            bOk = false;
                            if (!Continue)
                                break;
                        }
                    }
                    if (isQuery)
                    {
                        if (bOk || Continue)
                            oCn.Commit();
                        else
                            oCn.Rollback();
                    }
                }
            }
            catch (Exception)
            {
                // The database could not be opened: no rows.
            }
            return oResult;
        }

        /// <summary>
        /// Runs the statements of sSql on the local database in one transaction, binding each
        /// @Name of the text to the property Name of oParams (objects other than text and numbers
        /// go as JSON). The status is OK, or the error of the statement that failed.
        /// </summary>
        public static TInfoEstatus_DTO ExecuteCmd(string sSql, bool bIsDirectoryDefault, ExtBDSqlite extension, object oParams)
        {
            var oInfo = new TInfoEstatus_DTO();
            try
            {
                using (var oDB = new TDBMSQLite())
                using (var oCn = oDB.NewConex(TFuncSP._sBD, bIsDirectoryDefault, extension))
                {
                    oCn.RunInTransaction(() =>
                    {
                        foreach (string sStatement in TSplitStatements(sSql))
                        {
                            SQLiteCommand oCmd = oCn.CreateCommand(sStatement);
                            if (oParams != null)
                            {
                                foreach (var oProp in oParams.GetType().GetProperties())
                                {
                                    if (!sStatement.Contains("@" + oProp.Name))
                                        continue;
                                    object oValue = oProp.GetValue(oParams);
                                    if (oValue != null && !(oValue is string) && !oValue.GetType().IsPrimitive && !(oValue is decimal) && !(oValue is DateTime))
                                        oValue = JsonConvert.SerializeObject(oValue);
                                    oCmd.Bind("@" + oProp.Name, oValue);
                                }
                            }
                            oCmd.ExecuteNonQuery();
                        }
                    });
                }
                oInfo.OK();
            }
            catch (Exception ex)
            {
                oInfo.InternalServerError(ex);
            }
            return oInfo;
        }

        /// <summary>Rows of one statement as text columns (an empty table when it gives none).</summary>
        private static DataTable TReadRows(SQLiteConnection oCn, string sStatement)
        {
            var dt = new DataTable();
            var oStmt = SQLite3.Prepare2(oCn.Handle, sStatement);
            try
            {
                int nCols = SQLite3.ColumnCount(oStmt);
                for (int i = 0; i < nCols; i++)
                    dt.Columns.Add(SQLite3.ColumnName16(oStmt, i), typeof(string));
                SQLite3.Result nStep;
                while ((nStep = SQLite3.Step(oStmt)) == SQLite3.Result.Row)
                {
                    DataRow oRow = dt.NewRow();
                    for (int i = 0; i < nCols; i++)
                        oRow[i] = SQLite3.ColumnType(oStmt, i) == SQLite3.ColType.Null ? (object)DBNull.Value : SQLite3.ColumnString(oStmt, i);
                    dt.Rows.Add(oRow);
                }
                if (nStep != SQLite3.Result.Done)
                    throw SQLiteException.New(nStep, SQLite3.GetErrmsg(oCn.Handle));
            }
            finally
            {
                SQLite3.Finalize(oStmt);
            }
            return dt;
        }

        /// <summary>The statements of a script, split at the semicolons outside quoted text.</summary>
        private static List<string> TSplitStatements(string sSql)
        {
            var lStatements = new List<string>();
            var sb = new StringBuilder();
            bool bInText = false;
            foreach (char c in sSql ?? "")
            {
                if (c == '\'')
                    bInText = !bInText;
                if (c == ';' && !bInText)
                {
                    if (sb.ToString().Trim().Length > 0)
                        lStatements.Add(sb.ToString());
                    sb.Clear();
                }
                else
                    sb.Append(c);
            }
            if (sb.ToString().Trim().Length > 0)
                lStatements.Add(sb.ToString());
            return lStatements;
        }
    }
}
