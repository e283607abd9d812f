using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace GarnoVio.Package.DAL
{
    /// <summary>
    /// Forms that take the values of a statement after its text (ConfigStationDAL): each mark {n} of
    /// the text, or '{n}' with its quotes, stands for the n-th value and is sent as the parameter @pn,
    /// so no value is written into the SQL. Status as in the other families: checked after each call.
    /// </summary>
    public partial class TBase_ExecScript_DAL
    {
        private static readonly Regex _oMarks = new Regex(@"'\{(\d+)\}'|\{(\d+)\}");

        /// <summary>
        /// DataSet of sSql with aValues bound to its marks; validates the first table as
        /// Get_DataSet_SqlServer(sCnx, sSql) does.
        /// </summary>
        public virtual DataSet Get_DataSet_SqlServer(string sCnx, string sSql, params object[] aValues)
        {
            DataSet ds = new DataSet();
            Exec_Values(sCnx, sSql, aValues, (db, sText) =>
            {
                ds = db.ExecuteDataSet(CommandType.Text, sText);
                if (db.Error != (int)TTypeError.OK) return;
                if (THelperValidate.TIsNullOrEmptyDataSet(ds, false))
                    base.InternalServerError("ds vacio", TTypeError.ElementoDataSetVacio, "");
                else if (THelperValidate.TIsNullOrEmptyTable(ds.Tables[0]))
                    base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
            });
            return ds;
        }

        /// <summary>List of T read by sSql with aValues bound to its marks.</summary>
        public virtual List<T> Get_List_SqlServer<T>(string sCnx, string sSql, bool bIsValidarObject, bool bIsUsarPlantilla, params object[] aValues) where T : class
        {
            List<T> lstObject = new List<T>();
            if (bIsUsarPlantilla && !string.IsNullOrEmpty(sSql))
            {
                sSql = Templade_Get_ForSqlServer(sSql);
            }
            Exec_Values(sCnx, sSql, aValues, (db, sText) =>
            {
                lstObject = db.ExecuteList<T>(CommandType.Text, sText) ?? new List<T>();
                if (db.Error == (int)TTypeError.OK && bIsValidarObject && lstObject.Count == 0)
                    base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
            });
            return lstObject;
        }

        /// <summary>Runs sSql with aValues bound to its marks; returns what ExecuteNonQuery returns.</summary>
        public virtual int Tran_Exec_SqlServer(string sCnx, string sSql, params object[] aValues)
        {
            int r = (int)TTypeError.OK;
            Exec_Values(sCnx, sSql, aValues, (db, sText) => r = db.ExecuteNonQuery(CommandType.Text, sText));
            return r;
        }

        /// <summary>
        /// Rows of the typed data set mapped by fMap (nulls skipped), once the SQL Server connection
        /// answers; a connection that fails leaves the error in the status and an empty list.
        /// </summary>
        public virtual List<T> Get_ListExec_SQLServer<T>(string sCnx, DataSet oData, bool bIsValidarObject, Func<DataRow, T> fMap) where T : class
        {
            List<T> lstObject = new List<T>();
            if (!VerificarConexionSqlServer(sCnx)) return lstObject;
            foreach (DataTable dt in oData.Tables)
                foreach (DataRow oRow in dt.Rows)
                {
                    T oItem = fMap(oRow);
                    if (oItem != null) lstObject.Add(oItem);
                }
            if (bIsValidarObject && lstObject.Count == 0)
                base.NotFound("Id no encontrado", TTypeError.RegistrosNotFound, "");
            return lstObject;
        }

        /// <summary>Opens sCnx, binds the values to the marks of sSql and hands the text to fRun; errors go to the status.</summary>
        private void Exec_Values(string sCnx, string sSql, object[] aValues, Action<ITDbManager, string> fRun)
        {
            OnTraza("--------------");
            base.OK();
            ITDbManager db = new TDbManager(DataProvider.SqlServer);
            string sText = sSql;
            try
            {
                if (THelperValidate.TIsNullOrEmpty(sCnx)) THelperInfoEstatus.ArgumentNull("Cadena de conexion Sql Server");
                if (THelperValidate.TIsNullOrEmpty(sSql)) THelperInfoEstatus.ArgumentNull("Sentencia Sql");
                aValues = aValues ?? new object[0];
                sText = _oMarks.Replace(sSql, m =>
                {
                    int n = int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
                    return n < aValues.Length ? "@p" + n : m.Value;
                });
                OnTraza("Cadena de conexion: " + OcultarClave(sCnx));
                OnTrazaSQL(sText);
                db.ConnectionString = sCnx;
                db.Open(NumIntentosDeConex);
                if (db.Error == (int)TTypeError.OK)
                {
                    db.CreateParameters(aValues.Length);
                    for (int i = 0; i < aValues.Length; i++)
                        db.AddParameters(i, "@p" + i, aValues[i] ?? DBNull.Value);
                    fRun(db, sText);
                    if (db.Error != (int)TTypeError.OK)
                    {
                        GarnoVio.SimplitPOS.Util.GenerateLogs.ExportLogSql(db.Exception, sText);
                        base.InternalServerError(db.Error, "Error al ejecutar la sentencia Sql", TTypeError.Exception, db.Exception);
                    }
                }
                else
                {
                    OnTraza("Connection Error " + db.Exception);
                    base.InternalServerError(db.Error, "Cadena de conexion invalida", TTypeError.ConexDB, db.Exception);
                }
            }
            catch (Exception ex)
            {
                OnTraza("Exception " + ex.Message);
                base.InternalServerError("Error al ejecutar la sentencia Sql", TTypeError.CatchGral, ex.Message);
            }
            finally
            {
                db.Dispose();
                OnTraza("CerrarConex");
            }
        }
    }
}
