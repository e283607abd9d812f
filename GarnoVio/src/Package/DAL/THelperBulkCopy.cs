/*
 * Builds SQL Server table-creation scripts from a DataTable's columns and hands DataTables or
 * object lists to TBulkCopy_DAL for bulk insertion. The overloads turn a connection string,
 * separate server, database, user and password values, a TDatosConex_DTO, or the shared
 * THelper.DatosConex_DTO into a connection string. Every path ends in the DataTable and
 * connection-string SqlBulkCopy overload. That overload resets the static Error and Mensaje, runs
 * the copy, and copies the DAL's status back. Because that status is static, it reflects only the
 * most recent call. The Map variants pass all of the table's column names as the field list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;

namespace GarnoVio.Package.DAL
{
    public static class THelperBulkCopy
    {
        /// <summary>
        /// Status code copied from TBulkCopy_DAL after each copy, and reset to 0 by Inicializar
        /// before it.
        /// </summary>
        private static int _Error;
        private static string _Mensaje;

        public static int Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        public static string Mensaje
        {
            get { return _Mensaje; }
            set { _Mensaje = value; }
        }

        #region Bulk Copy

        
        /// <summary>
        /// Script autogenerado para crear tablas de acuerdo a una estructura de un DataTable.
        /// </summary>
        /// <param name="sNameTable">Nombre de la tabla</param>
        public static string TTableScriptAuto(this DataTable oTable, string sNameTable)
        {
            // Swaps the argument order so the script can be built from either the table or the
            // name.
            return TTableScriptAuto(sNameTable, oTable);
        }

        public static string TTableScriptAuto(this string sNameTable, DataTable oTable)
        {
            // The escaped name is used inside square brackets, so "a]b" becomes "a]]b".
            string sName0 = TEscapeName(sNameTable);
            // Inside the N'...' literal, single quotes are also doubled, so O'x becomes O''x. Any
            // existing user table with that name is dropped first, so running the script always
            // recreates the table empty.
            string sScript = @" IF EXISTS (SELECT * FROM sysobjects where ID = object_id(N'[dbo].[" + sName0.Replace("'", "''") + @"]') 
                                    and OBJECTPROPERTY(id, N'IsUserTable') = 1) DROP TABLE [dbo].[" + sName0 + @"]
                                BEGIN
                                    CREATE TABLE [" + sName0 + @"]( ";
            // Columns are emitted in DataTable order, and every one is declared nullable.
            for (int i = 0; i <= oTable.Columns.Count - 1; i++)
            {
                string sTypeSql = "";
                // Switches on the CLR type's short name; for example, a System.Int32 column yields
                // "Int32".
                string sName = oTable.Columns[i].DataType.Name;

                switch (sName)
                {
                    case "String":
                        sTypeSql = "nvarchar(MAX)";
                        break;
                    // Boolean maps to int; Int64 maps to bigint.
                    case "Int64":
                        sTypeSql = "bigint";
                        break;
                    case "Int32":
                    case "Boolean":
                        sTypeSql = "int";
                        break;
                    // Both Double and Decimal become float.
                    case "Double":
                    case "Decimal":
                        sTypeSql = "float";
                        break;
                    case "DateTime":
                        sTypeSql = "datetime2(7)";
                        break;
                    // Any type not listed, such as Guid or Byte[], falls back to nvarchar(MAX).
                    default:
                        sTypeSql = "nvarchar(MAX)";
                        break;
                }

                // A comma goes before every column except the first. For columns Id (Int32) and
                // Name (String) this appends "[Id] int NULL" and then ",[Name] nvarchar(MAX)
                // NULL".
                sScript = string.Concat(sScript, "\r\n", i != 0 ? "," : "", "[", TEscapeName(oTable.Columns[i].ColumnName), "] ", sTypeSql, " NULL");
            }

            // Closes both the column list and the BEGIN block opened in the header.
            sScript = sScript + @") END";

            return sScript;
        }

        private static string TEscapeName(string sName)
        {
            // A null name becomes an empty string. Each "]" is doubled, following T-SQL bracket
            // quoting.
            return (sName ?? "").Replace("]", "]]");
        }

        /// <summary>
        /// Must run before each copy so that status from an earlier call is not reported as the
        /// outcome of this one.
        /// </summary>
        private static void Inicializar()
        {
            Error = 0;
            Mensaje = "";
        }


        /// <summary>
        /// All other overloads reach this method. How sCampos and bIsGenerateTableScriptAuto are
        /// applied is decided by TBulkCopy_DAL.
        /// </summary>
        public static void SqlBulkCopy(DataTable oData, string sCnx, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            Inicializar();

            using (TBulkCopy_DAL o = new TBulkCopy_DAL())
            {
                o.SqlBulkCopy(oData, sCnx, sTabla, sCampos, bIsGenerateTableScriptAuto);
                // Status is read only after the copy returns, so callers see it through the static
                // Error and Mensaje.
                Error = o.Error;
                Mensaje = o.Mensaje;
                o.Dispose();
            }
        }

        public static void SqlBulkCopy(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // Builds the connection string with THelper.CnxStringSqlServer and then follows the
            // connection-string path.
            SqlBulkCopy(oData, THelper.CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopy(DataTable oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            SqlBulkCopy(oData, THelper.CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyByDC(DataTable oData, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // Uses the shared default connection data held in THelper.DatosConex_DTO.
            SqlBulkCopy(oData, THelper.DatosConex_DTO, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopy<T>(List<T> oData, string sCnx, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            // The list is first converted to a DataTable, after which it follows the same path as
            // a DataTable argument.
            SqlBulkCopy(THelperConvert.TConvertListToDataTableOrDefault(oData), sCnx, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopy<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            SqlBulkCopy(oData, THelper.CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopy<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            SqlBulkCopy(oData, THelper.CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyByDC<T>(List<T> oData, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            SqlBulkCopy(oData, THelper.DatosConex_DTO, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap(DataTable oData, string sCnx, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            // Passes every column name as the field list; for columns Id and Name this gives
            // {"Id", "Name"}. oData.Columns is read here, so oData must not be null.
            SqlBulkCopy(oData, sCnx, sTabla, oData.Columns.TOfType<DataColumn>().TSelect(_ => _.ColumnName).TToArray(), bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            SqlBulkCopyMap(oData, THelper.CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap(DataTable oData, TDatosConex_DTO oDTO, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            SqlBulkCopyMap(oData, THelper.CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMapByDC(DataTable oData, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            SqlBulkCopyMap(oData, THelper.DatosConex_DTO, sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap<T>(List<T> oData, string sCnx, string sTabla, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            // Converts the list first, then reuses the DataTable Map path, which derives the field
            // names from the converted columns.
            SqlBulkCopyMap(THelperConvert.TConvertListToDataTableOrDefault(oData), sCnx, sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            SqlBulkCopyMap(THelperConvert.TConvertListToDataTableOrDefault(oData), THelper.CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMap<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            // Resolves the DTO to a connection string and calls the list Map overload, which
            // performs the conversion.
            SqlBulkCopyMap(oData, THelper.CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, bIsGenerateTableScriptAuto);
        }

        public static void SqlBulkCopyMapByDC<T>(List<T> oData, string sTabla, bool bIsGenerateTableScriptAuto = false)
            where T : class
        {
            // Uses the shared THelper.DatosConex_DTO, as SqlBulkCopyMapByDC does for DataTables.
            SqlBulkCopyMap(oData, THelper.DatosConex_DTO, sTabla, bIsGenerateTableScriptAuto);
        }

        #endregion
    }
}
