using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Package.SQLite.DTO;

namespace GarnoVio.Package.SQLite
{
    public sealed class TDBMSQLite : TIDBMSQLite, IDisposable
    {
        /// <summary>Values of Error: 0 when the last operation went through.</summary>
        public static class CodError { public const int NO_ERROR = 0; }

        /// <summary>
        /// Every Async method below follows this same pattern. It builds a cold Task around the
        /// synchronous method and starts it on the default scheduler, so the work runs on a
        /// thread-pool thread and still waits on the shared static lock. An exception that is not a
        /// SQLiteException, such as the empty-name error, surfaces when the returned task is
        /// awaited.
        /// </summary>
        public Task<bool> ExistBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<bool> Task = new Task<bool>(() => ExistBD(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> CreateBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<bool> Task = new Task<bool>(() => CreateBD(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> DropBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<bool> Task = new Task<bool>(() => DropBD(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> ExistTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<bool> Task = new Task<bool>(() => ExistTable<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> CreateTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<bool> Task = new Task<bool>(() => CreateTable<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> DropTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<bool> Task = new Task<bool>(() => DropTable<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<bool> DropTableAndCreateTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<bool> Task = new Task<bool>(() => DropTableAndCreateTable<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<long> GetTableRowCountAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            Task<long> Task = new Task<long>(() => GetTableRowCount<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<IEnumerable<T>> GetListAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            Task<IEnumerable<T>> Task = new Task<IEnumerable<T>>(() => GetList<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<IEnumerable<T>> GetListAsync<T>(string sBd, Expression<Func<T, bool>> oPred, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            Task<IEnumerable<T>> Task = new Task<IEnumerable<T>>(() => GetList<T>(sBd, oPred, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<List<T>> GetListAsync<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            Task<List<T>> Task = new Task<List<T>>(() => GetList<T>(sBd, sSql, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<List<Table>> GetListTablesAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<List<Table>> Task = new Task<List<Table>>(() => GetListTables(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<T> ExecuteScalarAsync<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<T> Task = new Task<T>(() => ExecuteScalar<T>(sBd, sSql, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> InsertAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => Insert<T>(sBd, obj, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> InsertAllAsync<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => InsertAll<T>(sBd, oList, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> UpdateAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => Update<T>(sBd, obj, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> UpdateAllAsync<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => UpdateAll<T>(sBd, oList, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> DeleteAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => Delete<T>(sBd, obj, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> DeleteAllAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => DeleteAll<T>(sBd, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> DeleteFromTableAsync<T>(string sBd, string sTableName, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Task<int> Task = new Task<int>(() => DeleteFromTable<T>(sBd, sTableName, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        public Task<int> ExecuteTranAsync(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            Task<int> Task = new Task<int>(() => ExecuteTran(sBd, sSql, bIsDirectoryDefault, oExt));
            Task.Start();
            return Task;
        }

        #region Propiedades

        /// <summary>
        /// Error holds the code of the last failed call on this instance, and each operation resets
        /// it to 0 when it starts. Concurrent calls on one instance overwrite each other's value.
        /// </summary>
        public int Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        /// <summary>
        /// Mensaje holds the SQLite message for the same failure, and it is cleared at the start of
        /// each operation.
        /// </summary>
        public string Mensaje
        {
            get { return _Mensaje; }
            set { _Mensaje = value; }
        }

        #endregion Propiedades

        /// <summary>
        /// FullMutex opens SQLite in serialized mode. Create means that any method opening a
        /// connection, not only CreateBD, will create a missing database file.
        /// </summary>
        public const SQLiteOpenFlags Flags =
                // open the database in read/write mode
                       SQLiteOpenFlags.ReadWrite |
                // create the database if it doesn't exist
                       SQLiteOpenFlags.Create |
                // enable multi-threaded database access
                       SQLiteOpenFlags.FullMutex;

        private int _Error = 0;

        /// <summary>
        /// This is the application's base directory, and every default-directory database file is
        /// placed beside the executable. Because the value usually ends with a separator,
        /// GetDirectoryName below removes only that separator and keeps the folder itself.
        /// </summary>
        private readonly string _BaseDirectoryBD = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// This holds the path resolved by the most recent call to NombreBaseDatos on this
        /// instance.
        /// </summary>
        private string _sFullBd = string.Empty;

        private bool _Disposed = false;

        private string _Mensaje = string.Empty;

        public TDBMSQLite()
        {
        }

        /// <summary>
        /// Lock para controlar el acceso a las paginas de la base de datos
        /// </summary>
        private static readonly Object objLock = new Object();

        /// <summary>
        /// Directorio de la Base de datos
        /// </summary>
        public string BaseDirectoryBD()
        {
            return _BaseDirectoryBD;
        }

        /// <summary>
        /// Adapta el nombre de la base de datos a través de parámetros
        /// </summary>
        private string NombreBaseDatos(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            //Verifico que exista algo en el nombre de la base de datos
            if ((sBd == null) || (sBd.Trim().Length == 0))
            {
                throw new Exception("El nombre de la DB está vacía");
            }

            // With the default directory, a bare name is uppercased and given the extension for oExt.
            // For example, "ventas" with a base of "C:\app\" resolves to "C:\app\VENTAS" followed
            // by that extension. Otherwise sBd is used exactly as given, as a full or relative
            // path, with no extension added.
            if (bIsDirectoryDefault)
            {
                // A full path keeps its case: off Windows, folder and file names are case-sensitive.
                if (!System.IO.Path.IsPathRooted(sBd))
                    sBd = sBd.ToUpper();

                // A full path that names its file with an extension (TFuncSP._sBD, _sBDCommands …) is
                // that file, whether callers pass the default directory or not.
                if (!System.IO.Path.IsPathRooted(sBd) || !System.IO.Path.HasExtension(sBd))
                    sBd += oExt.SqliteStringValueAttributeToString();

                _sFullBd = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(_BaseDirectoryBD), sBd);
            }
            else
            {
                _sFullBd = sBd;
            }

            return _sFullBd;
        }

        /// <summary>
        /// Nueva conexión
        /// </summary>
        /// <param name="sBd">Nombre de la BaseDatos</param>
        /// <returns>Objeto Sqlite</returns>
        public SQLiteConnection NewConex(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            sBd = NombreBaseDatos(sBd, bIsDirectoryDefault, oExt);

            // The third argument is storeDateTimeAsTicks. Passing false means DateTime values are
            // stored as text, so every reader of these files must expect that format.
            return new SQLiteConnection(sBd, Flags, false);
        }

        /// <summary>
        /// Cerrar la conexión
        /// </summary>
        /// <param name="oConex">Objeto SQLiteConnetion</param>
        private void CloseConex(SQLiteConnection oConex)
        {
            // Each operation opens its own connection and passes it here, so no connection
            // outlives a single call.
            if (oConex != null)
            {
                oConex.Dispose();
                oConex.Close();
            }
        }

        #region Destructor

        /// <summary>
        /// The instance owns no connection or file handle, because each operation closes its own
        /// connection. Dispose therefore only marks the instance as disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);//retira el destructor de la cola de finalización
        }

        /// <summary>
        /// Limpia variables
        /// Deposita recursos en la cola de recolección de basura del sistema
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    //liberar recursos administrados
                }
            }
            _Disposed = true;
        }

        /// <summary>
        /// Destructor de clase
        /// </summary>
        ~TDBMSQLite()
        {
            Dispose(false);
            GC.SuppressFinalize(this);//retira el destructor de la cola de finalización
        }

        #endregion Destructor

        /// <summary>
        /// Verifica que el archivo de base de datos Existe
        /// </summary>
        /// <param name="sBd">Nombre de la Base de datos</param>
        public bool ExistBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            sBd = NombreBaseDatos(sBd, bIsDirectoryDefault, oExt);
            return System.IO.File.Exists(sBd);
        }

        /// <summary>
        /// Crear BD
        /// </summary>
        /// <param name="sBd">Nombre de la Base de datos</param>
        public bool CreateBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            var bResultado = false;

            Error = 0;
            this.Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    // Opening with the Create flag makes the file, and closing right away leaves
                    // an empty database on disk.
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    CloseConex(oConex);
                    bResultado = true;
                }
            }
            catch (SQLiteException oException)
            {
                this.Error = 30;
                this.Mensaje = oException.Message;
                bResultado = false;
            }

            return bResultado;
        }

        /// <summary>
        /// Eliminar BD
        /// </summary>
        /// <param name="sBd">Nombre de la Base de datos</param>
        public bool DropBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            var Resultado = false;

            try
            {
                Error = 0;
                Mensaje = string.Empty;

                // The path is resolved into a local, so another call on this instance cannot
                // change it before the delete; the lock keeps this class's connections off the file.
                string sFullBd = NombreBaseDatos(sBd, bIsDirectoryDefault, oExt);

                lock (objLock)
                {
                    Resultado = System.IO.File.Exists(sFullBd);

                    if (Resultado)
                        System.IO.File.Delete(sFullBd);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 35;
                Mensaje = oException.Message;
                Resultado = false;
            }

            return Resultado;
        }

        #region Tablas

        /// <summary>
        /// Verifica que la Tabla Exista
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public bool ExistTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            Boolean Resultado = false;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // The mapping is read from T's attributes, so the table name checked is the
                    // mapped name, which is not necessarily the class name.
                    var DatabaseTableMapping = oConex.GetMapping<T>(CreateFlags.None);
                    Resultado = oConex.GetTableInfo(DatabaseTableMapping.TableName).Count > 0;

                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 5;
                Mensaje = oException.Message;
            }

            return Resultado;
        }

        /// <summary>
        /// Crea la Tabla en la BD
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public bool CreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            bool Resultado = false;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // With CreateFlags.None, sqlite-net creates the table if it is missing and
                    // adds any new mapped columns to an existing one. Existing columns are not
                    // removed or altered.
                    int iResultado = (int)oConex.CreateTable<T>(CreateFlags.None);
                    CloseConex(oConex);
                    Resultado = true;
                }
            }
            catch (SQLiteException oException)
            {
                Error = 10;
                Mensaje = oException.Message;
                Resultado = false;
            }

            return Resultado;
        }

        /// <summary>
        /// Elimina la Tabla en la BD
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public bool DropTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            bool Resultado = false;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    int iResultado = oConex.DropTable<T>();
                    CloseConex(oConex);
                    Resultado = true;
                }
            }
            catch (SQLiteException oException)
            {
                Error = 15;
                Mensaje = oException.Message;
                Resultado = false;
            }

            return Resultado;
        }

        /// <summary>
        /// Elimina y vuelve a crear la Tabla en la BD
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public bool DropTableAndCreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            bool Resultado = false;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // The drop and the create run on the same connection inside one lock hold, so
                    // no other call from this class can see the table missing between the two
                    // steps. All existing rows are lost.
                    int iResultado = oConex.DropTable<T>();
                    iResultado = (int)oConex.CreateTable<T>(CreateFlags.None);
                    CloseConex(oConex);
                    Resultado = true;
                }
            }
            catch (SQLiteException oException)
            {
                // This reuses the error code of DropTable, so callers cannot tell from Error alone
                // which of the two methods failed.
                Error = 15;
                Mensaje = oException.Message;
                Resultado = false;
            }

            return Resultado;
        }

        #endregion Tablas

        #region Query

        /// <summary>
        /// Devuelve el número de registros de la tabla
        /// </summary>
        public long GetTableRowCount<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            long RowCount = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // Count on a TableQuery is translated to SELECT COUNT(*), so the rows are not
                    // loaded into memory.
                    RowCount = oConex.Table<T>().Count();
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 55;
                Mensaje = oException.Message;
                RowCount = 0;
            }

            return RowCount;
        }

        /// <summary>
        /// Obtener lista de objetos
        /// Se debe utilizarse con Objetos chicos
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public List<T> GetList<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            List<T> oLista = new List<T>();

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    TableQuery<T> Tabla = oConex.Table<T>();

                    // Every row is materialized into memory at once, which is why the summary
                    // limits this method to small tables.
                    oLista = Tabla.ToList<T>();

                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 60;
                Mensaje = oException.Message;
            }

            return oLista;
        }

        /// <summary>
        /// Obtener lista de objetos
        /// Se debe utilizarse con Objetos chicos
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public List<T> GetList<T>(string sBd, Expression<Func<T, bool>> oPred, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            List<T> oLista = new List<T>();

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    TableQuery<T> Tabla = oConex.Table<T>();

                    // The predicate is translated to SQL by sqlite-net. A lambda that cannot be
                    // translated throws a non-SQLite exception, which propagates to the caller.
                    oLista = Tabla.Where(oPred).ToList();

                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 70;
                Mensaje = oException.Message;
            }

            return oLista;
        }

        /// <summary>
        /// Obtener lista de objetos a través de una consulta
        /// Se debe utilizarse con Objetos chicos
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        /// <param name="sSql">Consulta SQL</param>
        /// <summary>The rows of T's table that meet sWhere ("Where ... Order By ...").</summary>
        public List<T> GetList<T>(string sBd, bool bIsDirectoryDefault, string sWhere, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            return GetList<T>(sBd, sWhere, bIsDirectoryDefault, oExt);
        }

        public List<T> GetList<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new()
        {
            List<T> oLista = new List<T>();

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    // The query text is checked while the lock is held, and the plain Exception
                    // thrown here is not caught below.
                    if ((sSql == null) || (sSql.Trim().Length == 0))
                    {
                        throw new Exception("La consulta está vacía");
                    }

                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // Callers also pass only the condition ("Where ... Order By ..." or "Order By ..."):
                    // it is read from T's table.
                    if (sSql.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase)
                        || sSql.TrimStart().StartsWith("order by", StringComparison.OrdinalIgnoreCase))
                        sSql = "SELECT * FROM \"" + oConex.GetMapping<T>().TableName + "\" " + sSql;
                    // The result columns are matched to T's mapped properties by name. Columns
                    // with no matching property are ignored.
                    oLista = oConex.Query<T>(sSql).ToList();
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 75;
                Mensaje = oException.Message;
            }

            return oLista;
        }

        /// <summary>
        /// Obtener lista de las tablas en la BD
        /// </summary>
        /// <param name="sBd">Nombre de la BD</param>
        public List<Table> GetListTables(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            List<Table> oLista = new List<Table>();

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // This lists every table in sqlite_master, including internal ones such as
                    // sqlite_sequence once an AUTOINCREMENT key has been used.
                    oLista = oConex.Query<Table>("SELECT name FROM sqlite_master WHERE type='table'").ToList();
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 80;
                Mensaje = oException.Message;
            }

            return oLista;
        }

        /// <summary>
        /// Obtener objetos Escalar
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        /// <param name="sSql">Consulta SQL</param>
        public T ExecuteScalar<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            // On a SQLite failure the result stays default(T), such as 0 or null, so callers must
            // check Error to tell a failure from a real value.
            T oResult = default(T);

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    if ((sSql == null) || (sSql.Trim().Length == 0))
                    {
                        throw new Exception("La consulta está vacía");
                    }

                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // The first column of the first row is converted to T.
                    oResult = oConex.ExecuteScalar<T>(sSql);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 85;
                Mensaje = oException.Message;
            }

            return oResult;
        }

        #endregion Query

        #region Insertar-Actualizar-Eliminar

        /// <summary>
        /// Insertar un objeto.
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public int Insert<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // Insert returns the number of rows added, normally 1. An AUTOINCREMENT
                    // primary key is written back into obj.
                    iResult = oConex.Insert(obj);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 90;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Insertar una lista de objetos.
        /// </summary>
        /// <typeparam name="T">tipo de objeto</typeparam>
        /// <param name="sBd">Nombre de la BD</param>
        public int InsertAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // The false argument is runInTransaction. Each row is committed on its own, so
                    // a failure part way through leaves the rows already inserted in place.
                    iResult = oConex.InsertAll(oList, false);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 95;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Actualizar un registro
        /// </summary>
        public int Update<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // Update matches the row by T's primary key and returns 0 when no row has that
                    // key.
                    iResult = oConex.Update(obj);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 100;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Actualizar una lista de registros
        /// </summary>
        public int UpdateAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // As with InsertAll, false means no surrounding transaction, so earlier
                    // updates stay applied if a later one fails.
                    iResult = oConex.UpdateAll(oList, false);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 105;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Eliminar un registro
        /// </summary>
        public int Delete<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // Delete locates the row by T's primary key only, and the other property
                    // values of obj are not compared.
                    iResult = oConex.Delete(obj);
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 110;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Eliminar todos los registros de una tabla
        /// </summary>
        public int DeleteAll<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            int iResult = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    var oConex = NewConex(sBd, bIsDirectoryDefault, oExt);
                    // This removes every row but keeps the table and its schema.
                    iResult = oConex.DeleteAll<T>();
                    CloseConex(oConex);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 115;
                Mensaje = oException.Message;
            }

            return iResult;
        }

        /// <summary>
        /// Eliminar todos los registros de una tabla
        /// </summary>
        public int DeleteFromTable<T>(string sBd, string sTableName, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class
        {
            // Double quotes in the name are doubled so that the name stays a single quoted
            // identifier. For example, my"t becomes "my""t". T is not used in building the
            // statement.
            var sSql = $"DELETE FROM \"{sTableName?.Replace("\"", "\"\"")}\"";
            return ExecuteTran(sBd, sSql, bIsDirectoryDefault, oExt);
        }

        /// <summary>
        /// Ejecutar una consulta SQL dentro de una transacción.
        /// Solo para hacer insert, update, delete.
        /// </summary>
        public int ExecuteTran(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            var result = 0;

            Error = 0;
            Mensaje = string.Empty;

            try
            {
                //Lock para controlar el acceso a las paginas de la base de datos
                lock (objLock)
                {
                    // Only the SQL text is checked here. NombreBaseDatos checks the database name
                    // when the connection is opened.
                    if ((sSql == null) || (sSql.Trim().Length == 0))
                    {
                        throw new Exception("La consulta está vacía");
                    }

                    SQLiteConnection Conexion = null;
                    Conexion = NewConex(sBd, bIsDirectoryDefault, oExt);

                    // RunInTransaction commits when the action finishes and rolls back if Execute
                    // throws. The returned value is the count of rows changed by the statement.
                    Conexion.RunInTransaction(() => result = Conexion.Execute(sSql));
                    CloseConex(Conexion);
                }
            }
            catch (SQLiteException oException)
            {
                Error = 120;
                Mensaje = oException.Message;
            }

            return result;
        }

        #endregion Insertar-Actualizar-Eliminar
    }
}
