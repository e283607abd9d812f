using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace GarnoVio.Project.DAL
{
    /// <summary>
    /// The open ERP connection and transaction that SalesDAL.TInsertSafact writes a sale's SAINT
    /// rows (SAITEMFAC, SASEPRFAC, SAIPAVTA) into, so they commit or roll back with the document.
    /// </summary>
    public class TPKDal
    {
        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }
    }
}

namespace GarnoVio.SimplitPOS.Controllers
{
    using GarnoVio.Project.DAL;

    public partial class SalesDAL
    {
        /// <summary>State of a SITEF transaction in TaspSitef (1: tied to its sale, as SitefQuery.TranUpdateSitefInfo sets it).</summary>
        private enum TE_TransactResult
        {
            SenttoSitef = 1
        }

        private static class Instance
        {
            public const int INTEGER_ONE = 1;
        }

        /// <summary>Flag values of the SAINT tables (0 no, 1 yes).</summary>
        private static class TFactory
        {
            public enum YesOrNo
            {
                NO = 0,
                SI = 1
            }
        }

        private static class localSetting
        {
            public static class Sp
            {
                public static class PKDal
                {
                    /// <summary>
                    /// Bulk-inserts the rows into the table named as their type, on the connection and
                    /// transaction of <paramref name="oPKDal"/>. Each readable property goes to the column
                    /// of its name; a property whose name repeats an earlier one but for case (SAITEMFAC
                    /// NumeroD / Numerod, one field) is left out, so no column is mapped twice.
                    /// </summary>
                    public static void TSqlBulkCopy_Execute(TPKDal oPKDal, IEnumerable oData, Type oType)
                    {
                        PropertyInfo[] aProps = oType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                            .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToArray();
                        DataTable oTable = new DataTable(oType.Name);
                        foreach (PropertyInfo p in aProps)
                            oTable.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                        foreach (object item in oData)
                            oTable.Rows.Add(aProps.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
                        using (SqlBulkCopy oBulk = new SqlBulkCopy(oPKDal.Connection, SqlBulkCopyOptions.FireTriggers, oPKDal.Transaction))
                        {
                            oBulk.DestinationTableName = oType.Name;
                            foreach (DataColumn oColumn in oTable.Columns)
                                oBulk.ColumnMappings.Add(oColumn.ColumnName, oColumn.ColumnName);
                            oBulk.WriteToServer(oTable);
                        }
                    }
                }
            }
        }
    }
}
