/*
 * Bulk-loads rows into a SQL Server table with SqlBulkCopy and reports failures through the status
 * fields inherited from the base class instead of throwing. Every overload ends in the SqlBulkCopy
 * that takes a DataTable and a connection string. A List<T> is first turned into a DataTable, and
 * server, database, user and password (given directly or through a TDatosConex_DTO) are first
 * turned into a connection string by CnxStringSqlServer. The ByDC forms take their connection data
 * from THelper.DatosConex_DTO, and the Map forms build the column mapping from the DataTable's own
 * column names. The Async forms run the same synchronous call on a task-pool task, so callers read
 * Error, Mensaje and MensajeDev after awaiting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;

namespace GarnoVio.Package.DAL
{
    /// <summary>
    /// Summary description for TBulkCopy
    /// </summary>
    public class TBulkCopy_DAL : TInfoEstatus_DTO, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Adds no state of its own; status fields come from the base constructor.
        /// </summary>
        public TBulkCopy_DAL() : base() { }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyAsync
        /// <summary>
        /// Runs the synchronous copy on a task-pool task, always with bIsGenerateTableScriptAuto
        /// left false, so the async forms never create the table. Copy failures are caught and
        /// recorded in this instance's status fields, so the awaited task normally completes
        /// without an exception.
        /// </summary>
        public virtual async Task SqlBulkCopyAsync(DataTable oData, string sCnx, string sTabla, string[] sCampos = null)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, sCnx, sTabla, sCampos);
            });
        }
        /// <summary>
        /// CnxStringSqlServer runs inside the task before any try block, so an empty server,
        /// database, user or password faults the task and rethrows at the await.
        /// </summary>
        public virtual async Task SqlBulkCopyAsync(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, sServidor, sBd, sUsuario, sClave, sTabla, sCampos);
            });
        }
        /// <summary>
        /// Reads Server, DB, User and Pass from oDTO inside the task, so a null oDTO faults the
        /// returned task.
        /// </summary>
        public virtual async Task SqlBulkCopyAsync(DataTable oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, oDTO, sTabla, sCampos);
            });
        }
        /// <summary>
        /// Uses THelper.DatosConex_DTO as the connection data, so that shared value must be filled
        /// before calling.
        /// </summary>
        public virtual async Task SqlBulkCopyByDCAsync(DataTable oData, string sTabla, string[] sCampos = null)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyByDC(oData, sTabla, sCampos);
            });
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyAsync
        /// <summary>
        /// Same as the DataTable forms, but the list is converted to a DataTable inside the
        /// synchronous call.
        /// </summary>
        public virtual async Task SqlBulkCopyAsync<T>(List<T> oData, string sCnx, string sTabla, string[] sCampos = null) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, sCnx, sTabla, sCampos);
            });
        }
        public virtual async Task SqlBulkCopyAsync<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, sServidor, sBd, sUsuario, sClave, sTabla, sCampos);
            });
        }
        public virtual async Task SqlBulkCopyAsync<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopy(oData, oDTO, sTabla, sCampos);
            });
        }
        public virtual async Task SqlBulkCopyByDCAsync<T>(List<T> oData, string sTabla, string[] sCampos = null) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyByDC(oData, sTabla, sCampos);
            });
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyMapAsync
        /// <summary>
        /// Map forms send no column list; the mapping is built from every column of oData, matched
        /// by name.
        /// </summary>
        public virtual async Task SqlBulkCopyMapAsync(DataTable oData, string sCnx, string sTabla)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, sCnx, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapAsync(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, sServidor, sBd, sUsuario, sClave, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapAsync(DataTable oData, TDatosConex_DTO oDTO, string sTabla)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, oDTO, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapByDCAsync(DataTable oData, string sTabla)
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMapByDC(oData, sTabla);
            });
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyMapAsync
        /// <summary>
        /// Generic Map forms convert the list to a DataTable first, then map all of its columns by
        /// name.
        /// </summary>
        public virtual async Task SqlBulkCopyMapAsync<T>(List<T> oData, string sCnx, string sTabla) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, sCnx, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapAsync<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, sServidor, sBd, sUsuario, sClave, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapAsync<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMap(oData, oDTO, sTabla);
            });
        }
        public virtual async Task SqlBulkCopyMapByDCAsync<T>(List<T> oData, string sTabla) where T : class
        {
            await Task.Factory.StartNew(() =>
            {
                SqlBulkCopyMapByDC(oData, sTabla);
            });
        }
        #endregion
        #region Definicion de Metodos y Funciones
        /// <summary>
        /// Validates the four arguments in order and throws for the first one that is null or
        /// empty, before anything is built. The string is written with @ placeholders and then
        /// filled by successive Replace calls. For example, server "srv", database "db", user "u"
        /// and password "p" give "...Data Source=srv;Initial Catalog=db;...User
        /// ID=u;Password=p;...Encrypt=False;...". Encryption is always off, and Integrated Security
        /// is off, so SQL authentication is used.
        /// </summary>
        public virtual string CnxStringSqlServer(string sServidor, string sBd, string sUsuario, string sClave)
        {
            if (THelperValidate.TIsNullOrEmpty(sServidor))
                throw THelperInfoEstatus.ArgumentNull("Servidor");
            if (THelperValidate.TIsNullOrEmpty(sBd))
                throw THelperInfoEstatus.ArgumentNull("Base de Datos");
            if (THelperValidate.TIsNullOrEmpty(sUsuario))
                throw THelperInfoEstatus.ArgumentNull("Usuario");
            if (THelperValidate.TIsNullOrEmpty(sClave))
                throw THelperInfoEstatus.ArgumentNull("Clave");
            string connectionString = "";
            string sGuid = "'" + sBd + "_" + DateTime.Now.ToString("ddMMMyyyy_HHmmss") + "_" + THelper.Random(true) + "'";
            connectionString = "Application Name=TOTALPOS_API;";
            connectionString += "Connection Lifetime=36000;";
            connectionString += "Connect Timeout=36000000;";
            connectionString += "Data Source=@DataSource;"; // 127.0.0.1,1433 u otro que expongas para conectarte externamente
            connectionString += "Initial Catalog=@BD_ADMIN;";
            connectionString += "Persist Security Info=False;";
            connectionString += "Integrated Security=False;";
            connectionString += "User ID=@User;";
            connectionString += "Password=@Password;";
            connectionString += "TrustServerCertificate=False;";
            connectionString += "MultipleActiveResultSets=True;";
            connectionString += "Encrypt=@Encrypt;";
            connectionString += "Max Pool Size=81920;";
            connectionString = connectionString.Replace("@DataSource", sServidor);
            connectionString = connectionString.Replace("@BD_ADMIN", sBd);
            connectionString = connectionString.Replace("@User", sUsuario);
            connectionString = connectionString.Replace("@Password", sClave);
            connectionString = connectionString.Replace("@Encrypt", "False");
            return connectionString;
        }
        /// <summary>
        /// Fills the status fields for a failed copy: error 72, Mensaje "SqlBulkCopy: ", StatusCode
        /// 500 with TypeErr BadRequest. MensajeDev gets the table name and the exception message,
        /// separated by CRLF. Any earlier MensajeDev text is replaced.
        /// </summary>
        private void TExceptionSql(string sTabla, SqlBulkCopy bulkCopy, Exception ex)
        {
            Error = 72;
            Mensaje = "SqlBulkCopy: ";
            MensajeDev = "";
            MensajeDev += "Inner Exception";
            MensajeDev += "\r\n";
            MensajeDev += "Tabla: " + sTabla;
            MensajeDev += "\r\n";
            MensajeDev += ex.Message.ToString();
            MensajeDev += "\r\n";
            TypeErr = TTypeError.BadRequest;
            StatusCode = HttpStatusCode.InternalServerError;
            // Extra detail is added only when a SqlBulkCopy instance is passed and the message
            // contains the column-mapping mismatch text. The outer catch in SqlBulkCopy passes
            // null, so errors caught there never get this detail.
            if (bulkCopy != null && ex.Message.Contains("The given ColumnMapping does not match up with any column in the source or destination."))
            {
                // Takes the first run of one to three digits in the message as a one-based mapping
                // position. For example, a 3 gives index 2. If the message has no digits, the
                // method returns with only the basic detail.
                string sRgx = "\\d{1,3}"; // posibles numeros
                Match matchRegex = Regex.Match(ex.Message.ToString(), sRgx);
                if (!matchRegex.Success) return;
                int iNumeroDeColumnaResulta = Convert.ToInt32(matchRegex.Value) - 1;
                // Reaches the mappings through the non-public _localColumnMappings field and that
                // object's _items array by reflection. This depends on the private field names of
                // the SqlBulkCopy class in use.
                FieldInfo _sortCompareInfo = typeof(SqlBulkCopy).GetField("_localColumnMappings", BindingFlags.NonPublic | BindingFlags.Instance);
                object _sortCompareValue = _sortCompareInfo.GetValue(bulkCopy);
                System.Array aNames = (System.Array)_sortCompareValue.GetType().GetField("_items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_sortCompareValue);
                // The mapping at that index gives the source and destination names shown in the
                // detail message.
                FieldInfo SourceColumnPropertyInfo = null;
                SqlBulkCopyColumnMapping SourceColumnOrdinal = (SqlBulkCopyColumnMapping)aNames.GetValue(iNumeroDeColumnaResulta);
                object SourceColumnOrdinal_sourceColumn = SourceColumnOrdinal.SourceColumn;
                object SourceColumnOrdinal_destinationColumn = SourceColumnOrdinal.DestinationColumn;
                // Appends the source and destination names of the mapping at that position to the
                // developer message.
                MensajeDev += string.Format("Columna que no coincide en el mapeo\r\nFuente: {0},\r\nDestino: {1}", SourceColumnOrdinal_sourceColumn, SourceColumnOrdinal_destinationColumn);
                _sortCompareInfo = null;
                SourceColumnPropertyInfo = null;
            }
        }
        #endregion
        #region IDisposable NO Sobreescribir (Virtual) NoGenerarTablaAutomatico
        // Para Liberar los recursos
        private bool disposed = false;
        /// <summary>
        /// Only the disposed flag is set; the class holds no connection or other resource between
        /// calls, so an instance can still be used after Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // GC.SuppressFinalize NO hace uso del GC, NO se ejecuta el destructor. Lo que quiere decir que tendria que gestionar todos los recursos administrados (puedes hacer un Dispose() dentro del código).
            // Si por el contrario, el código NO ha podido liberar los recursos anteriores o no hay código. Dejamos lo más importante en el destructor X si las moscas - Justo antes del Finalize
            GC.SuppressFinalize(this);
        }
        // Para liberar otro recurso no administrado
        private void Dispose(bool disposing)
        {
            // Sets the flag once; repeated calls do nothing.
            if (!disposed)
            {
                disposed = true;
            }
        }
        /// <summary>
        /// The finalizer runs the same flag-only cleanup as Dispose.
        /// </summary>
        ~TBulkCopy_DAL()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopy
        // En primera instancia asegurate de ejecutar el conjunto de comandos abajo del campo bIsGenerateTableScriptAuto = true; su no se creara la tabla
        public virtual void SqlBulkCopy(DataTable oData, string sCnx, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // Calls the inherited OK() first. Each failure path after this overwrites the status
            // fields through InternalServerError or TExceptionSql.
            OK();
            // Valida que la tabla de datos no este nula o vacia
            if (THelperValidate.TIsNullOrEmptyTable(oData))
            {
                // A null or empty table records error 72 and returns without opening a connection
                // or throwing.
                InternalServerError(72, "Revise  DataTable", TTypeError.BadRequest, "");
                return;
            }
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(sCnx))
                {
                    // The connection is opened before the optional table script runs, and the
                    // script runs before the transaction begins. A later copy failure therefore
                    // does not roll back the created table.
                    sqlConnection.Open();
                    if (bIsGenerateTableScriptAuto) // Generar script de tabla
                    {
                        using (var sqlCommand = sqlConnection.CreateCommand())
                        {
                            sqlCommand.Connection = sqlConnection;
                            // THelperBulkCopy.TTableScriptAuto builds the script from oData's
                            // columns and sTabla, and ExecuteNonQuery runs it once.
                            sqlCommand.CommandText = THelperBulkCopy.TTableScriptAuto(oData, sTabla);
                            sqlCommand.ExecuteNonQuery();
                        }
                    }
                    // The random name is given to the transaction and passed again to Rollback, so
                    // both refer to the same transaction.
                    string guid = THelper.Random(true);
                    // Serializable isolation, together with TableLock below, keeps other sessions
                    // from changing the destination while the rows are written.
                    using (SqlTransaction transaction = sqlConnection.BeginTransaction(IsolationLevel.Serializable, guid))
                    {
                        // TableLock takes a table-level lock for the whole copy. FireTriggers
                        // makes the destination's insert triggers run, which they do not by
                        // default.
                        using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers, transaction))
                        {
                            short iOp = 0;
                            try
                            {
                                // With sCampos null no mappings are added, so source and
                                // destination columns are matched by position. With a list, each
                                // name is mapped to the same name on both sides, and only those
                                // columns are copied.
                                if (sCampos != null)
                                {
                                    sqlBulkCopy.ColumnMappings.Clear();
                                    foreach (string sColumnName in sCampos)
                                    {
                                        SqlBulkCopyColumnMapping sqlBulkCopyColumnMapping = sqlBulkCopy.ColumnMappings.Add(sColumnName, sColumnName);
                                    }
                                }
                                sqlBulkCopy.DestinationTableName = sTabla;
                                // The timeout is in seconds: 36000 is ten hours. Each batch of
                                // 81920 rows is sent separately, but all batches run in one
                                // transaction and commit or roll back together.
                                sqlBulkCopy.BulkCopyTimeout = 36000;
                                sqlBulkCopy.BatchSize = 81920;
                                sqlBulkCopy.WriteToServer(oData);
                                // iOp marks that WriteToServer finished, so a failure inside
                                // Commit does not lead to a Rollback call.
                                iOp = 1;
                                transaction.Commit();
                            }
                            catch (SqlException ex)
                            {
                                // Only SqlException is handled here. Any other exception leaves
                                // the using blocks, which dispose the uncommitted transaction, and
                                // reaches the outer catch.
                                TExceptionSql(sTabla, sqlBulkCopy, ex);
                                if (iOp == 0) transaction.Rollback(guid);
                            }
                            finally
                            {
                                if (sqlBulkCopy != null)
                                {
                                    ((IDisposable)sqlBulkCopy).Dispose();
                                    sqlBulkCopy.Close();
                                }
                            }
                        }
                        // Disposing after Commit or Rollback has no further effect on the data.
                        if (transaction != null)
                            transaction.Dispose();
                    }
                    sqlConnection.Dispose();
                    sqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
                // Catches failures opening the connection, running the table script or beginning
                // the transaction, plus non-SQL copy errors. They are recorded with no mapping
                // detail.
                TExceptionSql(sTabla, null, ex);
            }
        }
        /// <summary>The form called with named arguments (ConfigCorrelative_BLL): destName is the connection string.</summary>
        public void SqlBulkCopy(DataTable sourceTable, string destName, string destTableName, string[] mappingColumn)
        {
            // Passes false, so this form never generates the table script.
            SqlBulkCopy(sourceTable, destName, destTableName, mappingColumn, false);
        }
        public virtual void SqlBulkCopy(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // The connection string is built outside the main method's try block, so a missing
            // credential throws to the caller instead of setting the status fields.
            SqlBulkCopy(oData, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopy(DataTable oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // Takes the four connection values from oDTO; a null oDTO throws
            // NullReferenceException before anything is recorded.
            SqlBulkCopy(oData, CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyByDC(DataTable oData, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false)
        {
            // Delegates to the DTO form with THelper.DatosConex_DTO.
            SqlBulkCopy(oData, THelper.DatosConex_DTO, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopy
        // En primera instancia asegurate de ejecutar el conjunto de comandos abajo del campo bIsGenerateTableScriptAuto = true; su no se creara la tabla
        public virtual void SqlBulkCopy<T>(List<T> oData, string sCnx, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // The list is converted with THelperConvert.TConvertListToDataTableOrDefault, and the
            // result then goes through the same empty-table check as a direct DataTable.
            SqlBulkCopy(THelperConvert.TConvertListToDataTableOrDefault(oData), sCnx, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopy<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Builds the connection string first, so validation errors throw before the list is
            // converted.
            SqlBulkCopy<T>(oData, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopy<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Reads oDTO before converting the list; a null oDTO throws.
            SqlBulkCopy<T>(oData, CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyByDC<T>(List<T> oData, string sTabla, string[] sCampos = null, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Uses the shared THelper.DatosConex_DTO connection data.
            SqlBulkCopy<T>(oData, THelper.DatosConex_DTO, sTabla, sCampos, bIsGenerateTableScriptAuto);
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyMap
        // En primera instancia asegurate de ejecutar el conjunto de comandos abajo del campo bIsGenerateTableScriptAuto = true; su no se creara la tabla
        public virtual void SqlBulkCopyMap(DataTable oData, string sCnx, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            // Turns every DataColumn name, in column order, into the sCampos list. For example,
            // columns Id and Nombre map Id→Id and Nombre→Nombre, so each must exist in the
            // destination under the same name. oData.Columns is read here, so a null oData throws
            // before the empty-table check runs.
            SqlBulkCopy(oData, sCnx, sTabla, THelperLinq.TToArray<string>(THelperLinq.TSelect<DataColumn, string>(THelperLinq.TOfType<DataColumn>(oData.Columns), p => p.ColumnName)), bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMap(DataTable oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            // Builds the connection string from the four values, throwing on any empty one, then
            // maps by column name.
            SqlBulkCopyMap(oData, CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMap(DataTable oData, TDatosConex_DTO oDTO, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            // Same as the server form, with the values read from oDTO.
            SqlBulkCopyMap(oData, CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMapByDC(DataTable oData, string sTabla, bool bIsGenerateTableScriptAuto = false)
        {
            // Uses the shared THelper.DatosConex_DTO.
            SqlBulkCopyMap(oData, THelper.DatosConex_DTO, sTabla, bIsGenerateTableScriptAuto);
        }
        #endregion
        #region Definicion de Metodos y Funciones SqlBulkCopyMap
        // En primera instancia asegurate de ejecutar el conjunto de comandos abajo del campo bIsGenerateTableScriptAuto = true; su no se creara la tabla
        public virtual void SqlBulkCopyMap<T>(List<T> oData, string sCnx, string sTabla, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Converts the list first, so the mapped names are the columns the conversion
            // produces.
            SqlBulkCopyMap(THelperConvert.TConvertListToDataTableOrDefault(oData), sCnx, sTabla, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMap<T>(List<T> oData, string sServidor, string sBd, string sUsuario, string sClave, string sTabla, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Here the list is converted before the connection string is built. If conversion
            // throws, no credential check happens.
            SqlBulkCopyMap(THelperConvert.TConvertListToDataTableOrDefault(oData), CnxStringSqlServer(sServidor, sBd, sUsuario, sClave), sTabla, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMap<T>(List<T> oData, TDatosConex_DTO oDTO, string sTabla, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Builds the connection string from oDTO, then delegates to the generic
            // connection-string Map form.
            SqlBulkCopyMap<T>(oData, CnxStringSqlServer(oDTO.Server, oDTO.DB, oDTO.User, oDTO.Pass), sTabla, bIsGenerateTableScriptAuto);
        }
        public virtual void SqlBulkCopyMapByDC<T>(List<T> oData, string sTabla, bool bIsGenerateTableScriptAuto = false) where T : class
        {
            // Delegates with the shared THelper.DatosConex_DTO connection data.
            SqlBulkCopyMap<T>(oData, THelper.DatosConex_DTO, sTabla, bIsGenerateTableScriptAuto);
        }
        #endregion
        /*
		https://docs.microsoft.com/es-es/dotnet/api/system.data.sql.sqlbulkcopy?view=netcore-2.2
		https://stackoverflow.com/questions/39863161/sqlbulkcopy-timeout-issue-despite-large-timeout-and-reasonably-small-data
		*/
    }
}
