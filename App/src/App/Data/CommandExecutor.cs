/*
 * Runs SQL commands against a provider chosen by a LinkState, building connections, commands,
 * adapters, parameters and transactions through SqlFactory and keeping them in fields that every
 * call shares. A caller sets the state and connection string, then calls BeginTransaction to open
 * the connection and make a command. It then calls Open(count) and AddParameter to fill the shared
 * parameter array, followed by one of the Execute methods. Each Execute method makes a fresh
 * command and passes it through PrepareCommand, which binds the connection, transaction, timeout
 * and parameters. Failures are caught, not thrown: each method stores a code in Error and the
 * message in Exception, then returns a fallback such as null, an empty list or a value read from
 * PayloadReader.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace App.Data
{
    /// <summary>
    /// Error and Exception are only written when a step fails, and a later success never clears
    /// them, so callers must judge success from return values and read these only after a fallback
    /// comes back.
    /// </summary>
    internal sealed class CommandExecutor : IDataAccess, IDisposable
    {
        /// <summary>
        /// Set only by BeginTransaction; every Execute method reads it through Connection, so
        /// BeginTransaction must run first.
        /// </summary>
        IDbConnection connection;
        /// <summary>
        /// Holds the last reader from ExecuteReader until ClearParameters closes it; Close and
        /// Dispose do not call Close on it.
        /// </summary>
        IDataReader reader;
        /// <summary>
        /// Replaced by BeginTransaction and by each Execute method; CommitTransaction binds the
        /// transaction to whichever command is held at that moment.
        /// </summary>
        IDbCommand command;
        LinkState state;
        /// <summary>
        /// Created by CommitTransaction and handed to every later command by PrepareCommand until
        /// RollbackTransaction sets it back to null.
        /// </summary>
        IDbTransaction transaction;
        /// <summary>
        /// Built by Open and filled by AddParameter; the same objects are attached to each command,
        /// so values set once are reused by every following call until Open runs again.
        /// </summary>
        IDbDataParameter[] parameters;
        string connectionString;
        /// <summary>
        /// Zero means unset; PrepareCommand replaces zero with a value from PayloadReader and
        /// stores it, so later commands keep that value.
        /// </summary>
        int timeout;
        string exceptionMessage;
        int errorCode;

        /// <summary>
        /// Leaves state at its default and connectionString null; set both through the properties
        /// before BeginTransaction.
        /// </summary>
        public CommandExecutor()
        {
        }

        /// <summary>
        /// No connection string is stored here, so set ConnectionString before calling
        /// BeginTransaction.
        /// </summary>
        public CommandExecutor(LinkState state)
        {
            try
            {
                this.state = state;
            }
            catch (Exception ex)
            {
                this.state = (LinkState)PayloadReader.ReadInt(6886);
            }
        }

        public CommandExecutor(LinkState state, string connectionString)
        {
            try
            {
                this.state = state;
                this.connectionString = connectionString;
            }
            catch (Exception ex)
            {
                this.state = (LinkState)PayloadReader.ReadInt(6890);

                this.connectionString = null;
            }
        }

        public IDbConnection Connection
        {
            get
            {
                try
                {
                    return connection;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        public IDataReader Reader
        {
            get
            {
                try
                {
                    return reader;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
            set
            {
                try
                {
                    reader = value;
                }
                catch (Exception ex)
                {
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Changing it makes later calls pass the new value to SqlFactory, while objects already
        /// created stay as they are.
        /// </summary>
        public LinkState State
        {
            get
            {
                try
                {
                    return state;
                }
                catch (Exception ex)
                {
                    return (LinkState)PayloadReader.ReadInt(6674);
                }
            }
            set
            {
                try
                {
                    state = value;
                }
                catch (Exception ex)
                {
                    state = (LinkState)PayloadReader.ReadInt(6678);
                }
            }
        }

        public string ConnectionString
        {
            get
            {
                try
                {
                    return connectionString;
                }
                catch (Exception ex)
                {

                    return null;
                }
            }
            set
            {
                try
                {
                    connectionString = value;
                }
                catch (Exception ex)
                {

                    connectionString = null;
                }
            }
        }

        public IDbCommand Command
        {
            get
            {
                try
                {
                    return command;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        public IDbTransaction Transaction
        {
            get
            {
                try
                {
                    return transaction;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        public IDbDataParameter[] Parameters
        {
            get
            {
                try
                {
                    return parameters;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Message of the last failure; after BeginTransaction reaches its retry limit, a further
        /// line from StringResources is appended to it.
        /// </summary>
        public string Exception
        {
            get { return exceptionMessage; }
            private set { exceptionMessage = value; }
        }

        /// <summary>
        /// Code of the last failure; each failure site writes a value read from PayloadReader at
        /// its own index.
        /// </summary>
        public int Error
        {
            get { return errorCode; }
            private set { errorCode = value; }
        }

        public int Timeout
        {
            get
            {
                try
                {
                    return timeout;
                }
                catch (Exception ex)
                {
                    return PayloadReader.ReadInt(6682);
                }
            }
            set
            {
                try
                {
                    timeout = value;
                }
                catch (Exception ex)
                {
                    timeout = PayloadReader.ReadInt(6686);
                }
            }
        }

        /// <summary>
        /// Returns an open reader that also stays in Reader; the caller reads it and then calls
        /// ClearParameters to close it. On failure, Reader is set to null and null is returned.
        /// </summary>
        public IDataReader ExecuteReader(string commandText, CommandType commandType)
        {
            try
            {
                command = SqlFactory.CreateCommand(state);
                command.Connection = Connection;

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                Reader = command.ExecuteReader();

                // Clearing the collection detaches the shared parameter objects from this command
                // so the next command can take them.
                command.Parameters.Clear();
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6690);
                Exception = ex.Message;

                Reader = null;
            }

            return Reader;
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            // Starts from a value read from PayloadReader. On success it is overwritten by the
            // provider's affected-row count, and on failure by another PayloadReader value.
            int iR = PayloadReader.ReadInt(6694);
            try
            {
                command = SqlFactory.CreateCommand(state);

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                iR = command.ExecuteNonQuery();

                // Removing the parameters from the command does not touch the objects themselves,
                // so output values stay readable through Parameters.
                command.Parameters.Clear();
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6698);
                Exception = ex.Message;
                iR = PayloadReader.ReadInt(6702);
            }

            return iR;
        }

        /// <summary>
        /// Returns the provider's scalar result. On failure it returns a boxed int read from
        /// PayloadReader instead of null, so null cannot be used to detect failure.
        /// </summary>
        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            object oR = null;

            try
            {
                command = SqlFactory.CreateCommand(state);

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                oR = command.ExecuteScalar();

                command.Parameters.Clear();
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6706);
                Exception = ex.Message;
                oR = PayloadReader.ReadInt(6710);
            }

            return oR;
        }

        /// <summary>
        /// Fills a new DataSet through a provider adapter whose SelectCommand is the prepared
        /// command; it returns null on failure.
        /// </summary>
        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            DataSet ds = new DataSet();

            try
            {
                command = SqlFactory.CreateCommand(state);

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                System.Data.IDbDataAdapter dataAdapter = SqlFactory.CreateDataAdapter(state);

                dataAdapter.SelectCommand = command;
                dataAdapter.Fill(ds);

                command.Parameters.Clear();
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6714);
                Exception = ex.Message;
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// Fills a DataSet and converts one table, picked by an index read from PayloadReader, into
        /// a list through JsonExtensions.ListFromJson. This only happens when the table's row count
        /// exceeds a threshold also read from PayloadReader. Otherwise, or when any step throws,
        /// the result is an empty list, so an empty list does not tell no rows apart from failure.
        /// </summary>
        public List<T> ExecuteList<T>(CommandType commandType, string commandText) where T : class
        {
            List<T> lsR = new List<T>();
            DataSet ds = new DataSet();

            try
            {
                command = SqlFactory.CreateCommand(state);

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                System.Data.IDbDataAdapter dataAdapter = SqlFactory.CreateDataAdapter(state);

                dataAdapter.SelectCommand = command;
                int iCnt = dataAdapter.Fill(ds);

                command.Parameters.Clear();

                if (ds != null)
                    if (ds.Tables[PayloadReader.ReadInt(6718)].Rows.Count > PayloadReader.ReadInt(6722))
                        lsR = JsonExtensions.ListFromJson<T>((object)ds.Tables[PayloadReader.ReadInt(6726)]);
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6730);
                Exception = ex.Message;
            }
            finally
            {
                ds = null;
            }

            return lsR;
        }

        /// <summary>
        /// Works like ExecuteList, but passes the table to JsonExtensions.FromJson with a flag from
        /// comparing a PayloadReader value with zero. It returns null, the default for a class T,
        /// when the row check fails or a step throws.
        /// </summary>
        public T ExecuteSingle<T>(CommandType commandType, string commandText) where T : class
        {
            T zR = default(T);

            DataSet ds = new DataSet();

            try
            {
                command = SqlFactory.CreateCommand(state);

                PrepareCommand(command, Connection, Transaction, commandType, commandText, Parameters);

                System.Data.IDbDataAdapter dataAdapter = SqlFactory.CreateDataAdapter(state);

                dataAdapter.SelectCommand = command;
                int iCnt = dataAdapter.Fill(ds);

                command.Parameters.Clear();

                if (ds != null)
                    if (ds.Tables[PayloadReader.ReadInt(6734)].Rows.Count > PayloadReader.ReadInt(6738))
                        zR = JsonExtensions.FromJson<T>((object)ds.Tables[PayloadReader.ReadInt(6742)], PayloadReader.ReadInt(6746) != 0);
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6750);
                Exception = ex.Message;
            }
            finally
            {
                ds = null;
            }

            return zR;
        }

        /// <summary>
        /// Opens a new connection and makes the command that CommitTransaction binds to; the field
        /// is replaced here and an earlier connection is not closed, so call Close before calling
        /// this again.
        /// </summary>
        public void BeginTransaction()
        {
            // Clearing first means a failure in CreateConnection leaves Connection null rather
            // than the previous connection.
            connection = null;

            try
            {

                connection = SqlFactory.CreateConnection(state);

                connection.ConnectionString = connectionString;

                // Retry counter starting at a value read from PayloadReader; it grows by another
                // PayloadReader value after each attempt and is compared with a PayloadReader
                // limit before each one.
                short iRetry = (short)PayloadReader.ReadInt(6754);
                // Keeps trying until the connection leaves the Closed state or the limit branch
                // breaks out; a failed Open records its message and the loop tries again.
                while (connection.State == ConnectionState.Closed)
                {
                    if (connection.State == ConnectionState.Closed)
                    {
                        // At the limit, the error code is set, a line from StringResources is
                        // appended to the last Open message, and the loop stops with the
                        // connection still closed.
                        if (iRetry == PayloadReader.ReadInt(6758))
                        {
                            if (connection.State != ConnectionState.Closed)
                                break;

                            Error = PayloadReader.ReadInt(6762);
                            Exception = Exception + Environment.NewLine + StringResources.ReadString(22605);

                            break;
                        }

                        try
                        {
                            // Each failure overwrites Exception, so after the loop it holds only
                            // the message of the last failed attempt.
                            connection.Open();
                        }
                        catch (Exception ex)
                        {
                            Error = PayloadReader.ReadInt(6766);
                            Exception = ex.Message;
                        }

                        iRetry = (short)(iRetry + PayloadReader.ReadInt(6770));
                    }
                };

                // Created whether or not the connection opened; CommitTransaction binds the
                // transaction to this command.
                command = SqlFactory.CreateCommand(state);
            }
            catch (Exception ex)

            {
                Error = PayloadReader.ReadInt(6774);
                Exception = ex.Message;
            }
        }

        /// <summary>
        /// Closes the connection from BeginTransaction unless it is already closed, and disposes it
        /// if closing throws; it reads connection.State directly, so BeginTransaction must have
        /// run.
        /// </summary>
        public void Close()
        {
            try
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6778);
                Exception = ex.Message;
                connection.Dispose();
            }
        }

        /// <summary>
        /// Closes the connection and drops the command, transaction and connection references; the
        /// reader and parameter array are left as they are, and failures are recorded, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Suppressing first means the empty finalizer is skipped even if Close throws
                // afterwards.
                GC.SuppressFinalize(this);
                Close();

                command = null;
                transaction = null;
                connection = null;
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6782);
                Exception = ex.Message;
            }
        }

        /// <summary>
        /// Closes the reader held in Reader if there is one; the Parameters array is not changed
        /// here.
        /// </summary>
        public void ClearParameters()
        {
            try
            {
                if (Reader != null)
                {
                    Reader.Close();
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6786);
                Exception = ex.Message;
                Reader.Dispose();
            }
        }

        /// <summary>
        /// Replaces the shared parameter array with the one SqlFactory builds for count. It must
        /// run before any AddParameter call, and its length is the bound that every AddParameter
        /// checks.
        /// </summary>
        public void Open(int count)
        {
            try
            {
                parameters = new System.Data.IDbDataParameter[count];

                parameters = SqlFactory.CreateParameters(state, count);
            }
            catch (Exception ex)
            {
                // A null array makes PrepareCommand run the next command with no parameters.
                Error = PayloadReader.ReadInt(6790);
                Exception = ex.Message;
                parameters = null;
            }
        }

        /// <summary>
        /// Sets name and value on a slot created by Open. An index at or past the array length is
        /// ignored without recording an error, and on failure the slot's name and value become
        /// empty strings.
        /// </summary>
        public void AddParameter(int index, string name, object value)
        {
            try
            {
                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = name;
                    parameters[index].Value = value;
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6794);
                Exception = ex.Message;

                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = "";
                    parameters[index].Value = "";
                }
            }
        }

        /// <summary>
        /// Also sets direction and size, as output parameters need. On failure, direction and size
        /// are reset to values read from PayloadReader.
        /// </summary>
        public void AddParameter(int index, string name, object value, ParameterDirection direction, int size)
        {
            try
            {
                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = name;
                    parameters[index].Value = value;
                    parameters[index].Direction = direction;
                    parameters[index].Size = size;
                }

            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6798);
                Exception = ex.Message;

                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = "";
                    parameters[index].Value = "";
                    parameters[index].Direction = (ParameterDirection)PayloadReader.ReadInt(6802);
                    parameters[index].Size = PayloadReader.ReadInt(6806);
                }
            }
        }

        /// <summary>
        /// Adds DbType and precision to the previous overload; the failure path resets them with
        /// PayloadReader values as well.
        /// </summary>
        public void AddParameter(int index, string name, object value, ParameterDirection direction, int size, DbType dbType, byte precision)
        {
            try
            {
                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = name;
                    parameters[index].Value = value;
                    parameters[index].Direction = direction;
                    parameters[index].Size = size;
                    parameters[index].DbType = dbType;
                    parameters[index].Precision = precision;
                }

            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6810);
                Exception = ex.Message;

                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = "";
                    parameters[index].Value = "";
                    parameters[index].Direction = (ParameterDirection)PayloadReader.ReadInt(6814);
                    parameters[index].Size = PayloadReader.ReadInt(6818);
                    parameters[index].DbType = (DbType)PayloadReader.ReadInt(6822);
                    parameters[index].Precision = (byte)PayloadReader.ReadInt(6826);
                }
            }
        }

        /// <summary>
        /// Also sets scale, which together with precision bounds decimal values; for example,
        /// precision 10 with scale 2 allows values up to 99999999.99.
        /// </summary>
        public void AddParameter(int index, string name, object value, ParameterDirection direction, int size, DbType dbType, byte precision, byte scale)
        {
            try
            {
                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = name;
                    parameters[index].Value = value;
                    parameters[index].Direction = direction;
                    parameters[index].Size = size;
                    parameters[index].DbType = dbType;
                    parameters[index].Precision = precision;
                    parameters[index].Scale = scale;
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6830);
                Exception = ex.Message;

                if (index < parameters.Length)
                {
                    parameters[index].ParameterName = "";
                    parameters[index].Value = "";
                    parameters[index].Direction = (ParameterDirection)PayloadReader.ReadInt(6834);
                    parameters[index].Size = PayloadReader.ReadInt(6838);
                    parameters[index].DbType = (DbType)PayloadReader.ReadInt(6842);
                    parameters[index].Precision = (byte)PayloadReader.ReadInt(6846);
                    parameters[index].Scale = (byte)PayloadReader.ReadInt(6850);
                }
            }
        }

        /// <summary>
        /// Begins a transaction through SqlFactory on the open connection when none is held and binds
        /// it to the current command. It does not call Commit.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                // A transaction held from an earlier call is reused, so repeated calls bind the
                // same one.
                if (transaction == null)
                {
                    transaction = SqlFactory.CreateTransaction(state, connection);
                }

                // This binds only the command held now; later Execute methods get the transaction
                // through PrepareCommand, which reads the field.
                command.Transaction = transaction;
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6854);
                Exception = ex.Message;

                // On failure the held command is unbound, but a transaction created before the
                // failure stays in the field.
                command.Transaction = null;
            }
        }

        /// <summary>
        /// Clears the field on both the success and the failure path, so the next CommitTransaction
        /// creates a new transaction.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Commit();
                }

                transaction = null;
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6858);
                Exception = ex.Message;

                transaction = null;
            }
        }

        /// <summary>
        /// Adds each parameter object to the command, walking the array with a start index and step
        /// read from PayloadReader. For parameters whose direction equals a PayloadReader value, a
        /// null Value is replaced by DBNull.Value, which ADO.NET uses for SQL NULL.
        /// </summary>
        void PrepareParameters(IDbCommand pCommand, IDbDataParameter[] pParameters)
        {
            try
            {
                for (int index = PayloadReader.ReadInt(6862); index < pParameters.Length; index += PayloadReader.ReadInt(6870))
                {
                    IDbDataParameter komponenpost = pParameters[index];

                    if ((int)komponenpost.Direction == PayloadReader.ReadInt(6866))
                    {
                        if (komponenpost.Value == null)
                            komponenpost.Value = System.DBNull.Value;
                    }

                    // If an Add throws, the loop stops with only the earlier parameters attached;
                    // the catch records the error and the command still runs.
                    pCommand.Parameters.Add(komponenpost);
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6874);
                Exception = ex.Message;
            }
        }

        /// <summary>
        /// Binds connection, text, type, timeout, transaction and parameters onto a fresh command.
        /// Its own failures are recorded but not rethrown, so the caller still executes the command
        /// as far as it was set up.
        /// </summary>
        void PrepareCommand(IDbCommand pCommand, IDbConnection pConnection, IDbTransaction pTransaction, CommandType pCommandType, string pCommandText, IDbDataParameter[] pParameters)
        {
            try
            {
                pCommand.Connection = pConnection;
                pCommand.CommandText = pCommandText;
                pCommand.CommandType = pCommandType;

                // Example: with Timeout left at 0, the first call stores the PayloadReader value,
                // while a caller who sets Timeout to 30 beforehand gets 30 on every command.
                if (Timeout == 0)
                    Timeout = PayloadReader.ReadInt(6878);
                pCommand.CommandTimeout = Timeout;

                // Commands run with no transaction until CommitTransaction has created one.
                if (pTransaction != null)
                    pCommand.Transaction = pTransaction;

                if (pParameters != null)
                    PrepareParameters(pCommand, pParameters);
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6882);
                Exception = ex.Message;
            }
        }

        /// <summary>
        /// Empty; Dispose suppresses it and does the cleanup itself.
        /// </summary>
        ~CommandExecutor()
        {
        }
    }
}
