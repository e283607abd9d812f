/*
 * Runs a SQL query on the database named by DB and flattens one result table into column names
 * plus rows of strings inside a TReportResult_Model. The overloads form a chain: Result(sCnx,
 * sSql) sets DB and calls Result(sSql), which loads a DataSet and hands it down through
 * Result(DataSet) to Result(DataTable), where the conversion happens. Failures never propagate
 * from Result(sSql) or Result(DataTable); they set success to false and put the message in notice
 * through TFireResult.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using TDAL   = GarnoVio.Package.DAL;
using TModel = GarnoVio.Project.Model;

using THelper = GarnoVio.Package.THelperJson;


namespace GarnoVio.Project.BLL
{
    public class TReport_Exec
    {
        private String sValueDB = "";

        #region Properties


        public String DB
        {
            get => sValueDB;
            set => sValueDB = value;
        }
        #endregion


        public TReport_Exec()
        {
        }
        
        public TReport_Exec(String sDB)
        {
            DB = sDB;
        }

        /// <summary>
        /// DB must already hold the target database, from the constructor, the property or the
        /// two-argument overload.
        /// </summary>
        public TModel.TReportResult_Model Result(String sSql)
        {
            TModel.TReportResult_Model oResult = new TModel.TReportResult_Model();
            TDAL.TBase_ExecScript_DAL oReport = new TDAL.TBase_ExecScript_DAL();

            try
            {
                try
                {
                    DataSet oData = oReport.Get_DataSet_SqlServer(DB, sSql, false, false);

                    TReport_Exec.TFireResult(oReport.IsOK, oReport.Mensaje, ref oResult);

                    if (oReport.IsOK)
                    {
                        // This replaces the whole object, so the DAL message recorded just above
                        // is dropped once the conversion runs.
                        oResult = Result(oData);
                    }
                }
                catch (Exception ex)
                {
                    TReport_Exec.TFireResult(false, ex.Message, ref oResult);
                }
            }
            finally
            {
                oReport = null;
            }

            return oResult;
        }

        public TModel.TReportResult_Model Result(String sCnx, String sSql)
        {
            DB = sCnx;

            return Result(sSql);
        }

        public TModel.TReportResult_Model Result<T>(IEnumerable<T> oData)
        {
            // A null sequence yields a null table, which then ends as the not-found result.
            DataTable oTable = oData != null ? THelper.TDeserializeObjectOrDefault<DataTable>(oData, false) : null;

            return Result(oTable);
        }

        public TModel.TReportResult_Model Result(DataSet oData, Int32 nTable = 0)
        {
            // An out-of-range nTable throws here; Result(sSql) catches it, but direct callers of
            // this overload see the exception.
            DataTable oTable = oData != null ? oData.Tables[nTable] : null;

            return Result(oTable);
        }

        public TModel.TReportResult_Model Result(DataTable oTable)
        {
            TModel.TReportResult_Model oResult = new TModel.TReportResult_Model();

            try
            {
                // An empty table is treated the same as a missing one: success false with a
                // not-found notice.
                if (oTable == null || oTable.Rows.Count <= 0)
                {
                    TReport_Exec.TFireResult(false, "Recurso no encontrardo.", ref oResult);
                }
                else
                {
                    oResult.success = true;
                    oResult.columns = oTable?.Columns.Cast<DataColumn>().Select(item => item.ColumnName).ToArray();
                    // Database NULLs come through as DBNull, whose ToString is empty, so a row (5,
                    // "A", NULL) becomes ["5", "A", ""].
                    oResult.rows = oTable?.Rows.OfType<DataRow>().Select(item => item.ItemArray.Select(x => x == null ? "" : x?.ToString()).ToArray()).ToArray();
                }
            }
            catch (Exception ex)
            {
                TReport_Exec.TFireResult(false, ex.Message, ref oResult);
            }

            return oResult;
        }

        #region static

        /// <summary>
        /// Passed by ref so a null result can be replaced with a new one that the caller then sees.
        /// </summary>
        static void TFireResult(Boolean bSuccess, String sNotice, ref TModel.TReportResult_Model oResult)
        {
            if (oResult == null)
            {
                oResult = new TModel.TReportResult_Model();
            }

            oResult.success = bSuccess;
            oResult.notice = sNotice;
        }
        #endregion
    }
}
