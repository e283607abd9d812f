/*
 * Wraps one ADO.NET connection, an optional transaction and a reusable parameter array, and runs
 * SQL against them through a set of Execute methods. A caller opens with Open, fills parameters
 * with CreateParameters and AddParameters, then calls an Execute method. Each Execute method
 * builds a fresh command through TDbManagerFactory and lets PrepareCommand bind the shared
 * connection, transaction, timeout and parameters. Failures inside the execute methods are caught
 * and recorded as a code in Error and a message in Exception rather than thrown, so callers check
 * Error after each call. ExecuteList, ExecuteObject and ExecuteObjectAnonymous run ExecuteDataSet
 * and pass its first table to THelperJson.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace GarnoVio.Package.DAL
{
    public sealed class TDbManager : ITDbManager, IDisposable
    {
        //instanciar objetos 
        private IDbConnection _conn = null;

        /// <summary>
        /// Holds the last reader from ExecuteReader; the caller releases it with CloseReader before
        /// running another command, since SqlClient allows one open reader per connection unless
        /// MARS is enabled.
        /// </summary>
        private IDataReader _dr = null;

        public TDbManager()
        {
        }

        public TDbManager(DataProvider oProviderType)
        {
            this.ProviderType = oProviderType;
        }

        public TDbManager(DataProvider oProviderType, string sConnectionString)
        {
            this.ProviderType = oProviderType;
            this.ConnectionString = sConnectionString;
        }

        public IDbConnection Connection
        {
            get { return _conn; }
        }

        public IDataReader DataReader
        {
            get { return _dr; }
            set { _dr = value; }
        }

        DataProvider _ProviderType;
        public DataProvider ProviderType
        {
            get
            {
                return _ProviderType;
            }
            set { _ProviderType = value; }
        }
        string _ConnectionString = "";
        public string ConnectionString
        {
            get
            {
                return _ConnectionString;
            }
            set { _ConnectionString = value; }
        }

        /// <summary>
        /// Each Execute call replaces this with a new command, so afterwards it refers to the
        /// command last run; Open also creates one so BeginTransaction has a command to bind.
        /// </summary>
        private IDbCommand _Command = null;
        public IDbCommand Command
        {
            get
            {
                return _Command;
            }
        }

        private IDbTransaction _Transaction = null;
        public IDbTransaction Transaction
        {
            get
            {
                return _Transaction;
            }
        }

        /// <summary>
        /// CreateParameters fills this array and nothing resets it, so the same parameters go to
        /// every later command until CreateParameters is called again.
        /// </summary>
        private IDbDataParameter[] _Parameters = null;
        public IDbDataParameter[] Parameters
        {
            get
            {
                return _Parameters;
            }
        }

        /// <summary>
        /// Text of the last recorded failure; Open appends to it, while other failures overwrite
        /// it.
        /// </summary>
        private string _exc = null;
        public string Exception
        {
            get
            {
                return _exc;
            }
            private set { _exc = value; }
        }

        /// <summary>
        /// Zero until a failure: ExecuteReader records -3 and every other method records -1. Only
        /// ExecuteDataSet resets it, so a code set by one call stays visible after later successful
        /// calls of other methods.
        /// </summary>
        private int _Error = 0;
        public int Error
        {
            get
            {
                return _Error;
            }
            private set { _Error = value; }
        }

        /// <summary>
        /// Command timeout in seconds; zero makes PrepareCommand use 30.
        /// </summary>
        int _TimeOut = 0;
        public int TimeOut
        {
            get
            {
                return _TimeOut;
            }
            set
            {
                this._TimeOut = value;
            }
        }

        public IDataReader ExecuteReader(string sCommandText, CommandType sCommandType)
        {
            try
            {
                _Command = TDbManagerFactory.GetCommand(this.ProviderType);
                _Command.Connection = this._conn;

                PrepareCommand(_Command, this._conn, this._Transaction, sCommandType, sCommandText, this._Parameters);
                _dr = _Command.ExecuteReader();
                // Clearing detaches the parameter objects from this command so the same
                // SqlParameter instances can be added to the next command, because SqlClient
                // refuses a parameter that already belongs to another command's collection. The
                // clear is skipped when execution throws.
                _Command.Parameters.Clear();
            }
            catch (Exception exc)
            {
                this._Error = -3;
                this._exc = exc.Message;
            }
            // A failed call still returns _dr, which holds the reader of an earlier call or null,
            // so Error, not the return value, shows whether this call worked.
            return _dr;
        }

        public int ExecuteNonQuery(CommandType oCommandType, string sCommandText)
        {
            // -1 is returned on failure, but a successful statement can also return -1 (a SELECT,
            // or SET NOCOUNT ON), so Error is the signal to check.
            int iReturn = -1;

            try
            {
                _Command = TDbManagerFactory.GetCommand(this.ProviderType);

                PrepareCommand(_Command, this._conn, this._Transaction, oCommandType, sCommandText, this._Parameters);

                iReturn = _Command.ExecuteNonQuery();
                _Command.Parameters.Clear();
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            return iReturn;
        }

        public object ExecuteScalar(CommandType oCommandType, string sCommandText)
        {
            // Null on failure and also when the query returns no rows; a NULL column value comes
            // back as DBNull.Value instead.
            object oReturn = null;
            try
            {
                _Command = TDbManagerFactory.GetCommand(this.ProviderType);

                PrepareCommand(_Command, this._conn, this._Transaction, oCommandType, sCommandText, this._Parameters);

                oReturn = _Command.ExecuteScalar();
                _Command.Parameters.Clear();
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            return oReturn;
        }

        public DataSet ExecuteDataSet(CommandType oCommandType, string sCommandText)
        {
            // On failure the empty DataSet is still returned, so callers tell an error from an
            // empty result by Error.
            DataSet iReturn = new DataSet();
            // A failure of an earlier call on this manager does not stand for this one.
            this._Error = 0;
            try
            {
                _Command = TDbManagerFactory.GetCommand(this.ProviderType);

                PrepareCommand(_Command, this._conn, this._Transaction, oCommandType, sCommandText, this._Parameters);
                IDbDataAdapter _Adapter = TDbManagerFactory.GetDataAdapter(this.ProviderType);
                _Adapter.SelectCommand = _Command;
                // Fill names its first result table "Table" and the next "Table1", and "Table" is
                // the name the ExecuteList family looks up.
                int iResult = _Adapter.Fill(iReturn);
                _Command.Parameters.Clear();
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            return iReturn;
        }

        public List<T> ExecuteList<T>(CommandType oCommandType, string sCommandText) where T : class
        {
            try
            {
                // ExecuteDataSet resets Error first, so the check below reflects only this query.
                DataSet oDataSet = this.ExecuteDataSet(oCommandType, sCommandText);

                if (this.Error == 0)
                {
                    // If the query returned no result set, Tables["Table"] is null, and that null
                    // is what THelperJson receives.
                    return THelperJson.TDeserializeListObjectOrDefault<T>(oDataSet.Tables["Table"]);
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            // Reached on an error, so failure gives null rather than an empty list.
            return null;
        }

        public T ExecuteObject<T>(CommandType oCommandType, string sCommandText) where T : class
        {
            try
            {
                DataSet oDataSet = this.ExecuteDataSet(oCommandType, sCommandText);

                if (this.Error == 0)
                {
                    return THelperJson.TDeserializeObjectOrDefault<T>(oDataSet.Tables["Table"], false);
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            return default(T);
        }

        /// <summary>
        /// T is inferred from objAnonymous, which lets callers pass an anonymous-type instance as
        /// the template handed to THelperJson with the table.
        /// </summary>
        public T ExecuteObjectAnonymous<T>(CommandType oCommandType, string sCommandText, T objAnonymous, bool bIsUnicoReg = false)
        {
            try
            {
                DataSet oDataSet = this.ExecuteDataSet(oCommandType, sCommandText);

                if (this.Error == 0)
                {
                    return THelperJson.TDeserializeObjectAnonymousOrDefault<T>(oDataSet.Tables["Table"], objAnonymous, bIsUnicoReg);
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            // With no class constraint on T, a value type yields its zero value here rather than
            // null.
            return default(T);
        }

        /// <summary>Opens with the given connect timeout (seconds) in the connection string.</summary>
        public void Open(int timeout)
        {
            // Going through DbConnectionStringBuilder sets or replaces the timeout key without
            // string editing. The rewritten string is stored, so later plain Open calls keep this
            // timeout, and a malformed string throws here outside any catch.
            var oBuilder = new DbConnectionStringBuilder { ConnectionString = this.ConnectionString };
            oBuilder["Connect Timeout"] = timeout;
            this.ConnectionString = oBuilder.ConnectionString;
            // Runs the retrying Open with its default of a single attempt.
            Open();
        }

        /// <summary>
        /// Tries to open the connection up to nNumIntentosDeConex times.
        /// </summary>
        public void Open(short nNumIntentosDeConex =1)
        {
            try
            {
                // Each call replaces _conn with a new connection object, so Close comes before
                // reopening.
                this._conn = TDbManagerFactory.GetConnection(this.ProviderType);
                this._conn.ConnectionString = this.ConnectionString;
                // Trace with nNumIntentosDeConex = 2 and both opens failing: tries 1 and 2 each
                // call Open and fail, tries reaches 3, 3 > 2 records the failure and breaks. A
                // success sets the state to Open and ends the loop. Zero or less records the
                // failure at once without any attempt.
                short iNumOfTheTries = 1;

                while (this._conn.State == ConnectionState.Closed)
                {
                    if (this._conn.State == ConnectionState.Closed)
                    {
                        if (iNumOfTheTries > nNumIntentosDeConex)
                        {
                            if (this._conn.State == ConnectionState.Closed)
                            {
                                this._Error = -1;
                                // Appended after the message of the last failed attempt, so both
                                // texts remain in Exception.
                                this._exc += Environment.NewLine + "No se pudo abrir la conexión con el puerto de la impresora.";
                                break;
                            }
                            else
                                break;
                        }
                        else
                        {
                            try
                            {
                                this._conn.Open();
                            }
                            catch (Exception exceptionOpen)
                            {
                                // A failed attempt leaves Error at -1 even if a later attempt
                                // succeeds.
                                this._Error = -1;
                                this._exc = exceptionOpen.Message;
                            }

                            iNumOfTheTries += 1;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }

            // Open never resets Error, so a failure recorded earlier by any method also skips
            // creating this command, and BeginTransaction then has none to bind.
            if (this._Error == 0)
            {
                this._Command = TDbManagerFactory.GetCommand(this.ProviderType);
            }
        }

        public void Close()//Cierra conexión de la base de datos
        {
            if (this._conn != null)
            {
                // A connection that is already closed stays referenced; only an open one is closed
                // and dropped.
                if (this._conn.State != ConnectionState.Closed)
                {
                    this._conn.Close();
                    this._conn = null;
                }
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Close();
            this._Command = null;
            // The transaction is only dereferenced here, not committed or rolled back.
            this._Transaction = null;
        }

        public void CloseReader()
        {
            // Does nothing without a reader; the field still refers to the closed reader
            // afterwards.
            if (DataReader != null)
            {
                DataReader.Dispose();
                DataReader.Close();
            }
        }

        public void CreateParameters(int nParamsCount)
        {
            try
            {
                // Must precede AddParameters. The factory result replaces the array with
                // nParamsCount fresh SqlParameter objects, discarding earlier values. A negative
                // count throws at allocation and is recorded.
                this._Parameters = new IDbDataParameter[nParamsCount];
                this._Parameters = TDbManagerFactory.GetParameters(this._ProviderType, nParamsCount);
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        public void AddParameters(int nIndex, string sParamName, object objValue)
        {
            try
            {
                // An index at or past the length is ignored, so after CreateParameters(2) index 2
                // sets nothing. A negative index throws and is recorded, and so does a call made
                // with no array.
                if (nIndex < _Parameters.Length)
                {
                    this._Parameters[nIndex].ParameterName = sParamName;
                    this._Parameters[nIndex].Value = objValue;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize)
        {
            try
            {
                if (nIndex < _Parameters.Length)
                {
                    this._Parameters[nIndex].ParameterName = sParamName;
                    this._Parameters[nIndex].Value = objValue;
                    this._Parameters[nIndex].Direction = oDirection;
                    this._Parameters[nIndex].Size = nSize;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection)
        {
            AddParameters(nIndex, sParamName, objValue);
            // The base overload catches its own failures, but this check runs outside any try, so
            // without CreateParameters this overload throws.
            if (nIndex < _Parameters.Length)
                this._Parameters[nIndex].Direction = oDirection;
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, SqlDbType oSqlDbType, int nSize)
        {
            // DbType is set first through the SqlDbType overload, then Size.
            AddParameters(nIndex, sParamName, objValue, oDirection, oSqlDbType);
            if (nIndex < _Parameters.Length)
                this._Parameters[nIndex].Size = nSize;
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, SqlDbType oSqlDbType)
        {
            // Setting SqlDbType on a throwaway SqlParameter yields the matching DbType
            // (SqlDbType.NVarChar gives DbType.String), which then goes through the DbType
            // overload.
            AddParameters(nIndex, sParamName, objValue, oDirection, new SqlParameter { SqlDbType = oSqlDbType }.DbType);
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, DbType oDbType)
        {
            try
            {
                if (nIndex < _Parameters.Length)
                {
                    this._Parameters[nIndex].ParameterName = sParamName;
                    this._Parameters[nIndex].Value = objValue;
                    this._Parameters[nIndex].Direction = oDirection;
                    this._Parameters[nIndex].DbType = oDbType;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize, DbType oDbType, byte byPresion)
        {
            try
            {
                if (nIndex < _Parameters.Length)
                {
                    this._Parameters[nIndex].ParameterName = sParamName;
                    this._Parameters[nIndex].Value = objValue;
                    this._Parameters[nIndex].Direction = oDirection;
                    this._Parameters[nIndex].Size = nSize;
                    this._Parameters[nIndex].DbType = oDbType;
                    this._Parameters[nIndex].Precision = byPresion;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        public void AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize, DbType oDbType, byte byPresion, byte byScale)
        {
            try
            {
                if (nIndex < _Parameters.Length)
                {
                    this._Parameters[nIndex].ParameterName = sParamName;
                    this._Parameters[nIndex].Value = objValue;
                    this._Parameters[nIndex].Direction = oDirection;
                    this._Parameters[nIndex].Size = nSize;
                    this._Parameters[nIndex].DbType = oDbType;
                    this._Parameters[nIndex].Precision = byPresion;
                    this._Parameters[nIndex].Scale = byScale;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }
        public void BeginTransaction()
        {
            try
            {
                // Needs an open connection and the command Open created. An existing transaction
                // is reused, so repeated calls share one transaction. Execute methods build new
                // commands and pick the transaction up through PrepareCommand.
                if (this._Transaction == null)
                {
                    this._Transaction = this._conn.BeginTransaction();
                }
                this._Command.Transaction = this._Transaction;

            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        /// <summary>
        /// The transaction reference is dropped after commit, so a second BeginTransaction begins a
        /// new one.
        /// </summary>
        public void CommitTransaction()
        {

            try
            {
                // Without a transaction this does nothing; if Commit throws, the reference is kept
                // and the failure is recorded.
                if (this._Transaction != null)
                {
                    this._Transaction.Commit();
                    this._Transaction = null;
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        private void PrepareCommand(IDbCommand cmd, IDbConnection conn, IDbTransaction trans, CommandType cmdType, string cmdText, IDbDataParameter[] bdParams)
        {
            try
            {
                cmd.Connection = conn;
                cmd.CommandText = cmdText;
                cmd.CommandType = cmdType;
                // The default is written back to TimeOut, so it stays 30 from then on.
                if (this.TimeOut == 0)
                    this.TimeOut = 30;

                cmd.CommandTimeout = this.TimeOut;//1 segundo = 1 ,1 minuto = 60, hora=3600

                // With no transaction, the command's Transaction is left as the factory created
                // it.
                if (trans != null)
                {
                    cmd.Transaction = trans;
                }

                if (bdParams != null)
                {
                    AttachParameters(cmd, bdParams);
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        private void AttachParameters(IDbCommand cmd, IDbDataParameter[] bdParams)
        {
            try
            {
                foreach (IDbDataParameter _parameter in bdParams)
                {

                    // A null Value is replaced with DBNull.Value only for InputOutput parameters,
                    // so the provider sends an explicit NULL for them; Input parameters keep their
                    // null.
                    if (_parameter.Direction == ParameterDirection.InputOutput && _parameter.Value == null)
                    {
                        _parameter.Value = DBNull.Value;
                    }
                    int v = cmd.Parameters.Add(_parameter);
                }
            }
            catch (Exception exc)
            {
                this._Error = -1;
                this._exc = exc.Message;
            }
        }

        ~TDbManager()
        {
        }
    }
}
