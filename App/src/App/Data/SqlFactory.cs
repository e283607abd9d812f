/*
 * Builds SQL Server data-access objects behind the System.Data interfaces, with one static method
 * per object kind. Each method except CreateTransaction casts the given LinkState to int and
 * compares it with a value from PayloadReader.ReadInt under its own key, and creates the SqlClient
 * object only when they match. A mismatch returns null, and any exception inside the try is caught
 * and also turned into null, so callers must check every result. The class holds no fields, so
 * calls share no state.
 */
using System;
using System.Data;

namespace App.Data
{   
    internal sealed class SqlFactory
    {
        public SqlFactory()
        {
        }

        /// <summary>
        /// Returns a new SqlConnection that is not yet open and has no connection string, so the
        /// caller must configure and open it before handing it to CreateTransaction.
        /// </summary>
        public static IDbConnection CreateConnection(LinkState linkState)
        {
            IDbConnection connection = null;
            try
            {
                // If PayloadReader.ReadInt throws here, the catch below turns that into a null
                // result instead of passing the exception on.
                if ((int)linkState ==
                    PayloadReader.ReadInt(6894))
                {
                    
                    connection = new System.Data.SqlClient.SqlConnection();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                connection = null;
            }
            return connection;
        }

        public static IDbCommand CreateCommand(LinkState linkState)
        {
            IDbCommand command = null;
            try
            {
                if ((int)linkState ==
                    PayloadReader.ReadInt(6898))
                {
                    
                    command = new System.Data.SqlClient.SqlCommand();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                command = null;
            }
            return command;
        }

        /// <summary>
        /// The adapter comes back with no select, insert, update or delete commands attached; the
        /// caller wires those up, for example from CreateCommand.
        /// </summary>
        public static IDbDataAdapter CreateDataAdapter(LinkState linkState)
        {
            IDbDataAdapter adapter = null;
            try
            {
                if ((int)linkState ==
                    PayloadReader.ReadInt(6902))
                {
                    
                    adapter = new System.Data.SqlClient.SqlDataAdapter();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                adapter = null;
            }
            return adapter;
        }

        public static IDbTransaction CreateTransaction(LinkState linkState, IDbConnection connection)
        {
            IDbTransaction transaction = null;
            try
            {
                // The transaction is begun on the caller's open connection. A null or closed
                // connection throws here and the catch returns null.
                transaction = connection.BeginTransaction();
            }
            catch (Exception)
            {
                transaction = null;
            }
            return transaction;
        }

        public static IDbDataParameter CreateParameter(LinkState linkState)
        {
            IDbDataParameter parameter = null;
            try
            {
                if ((int)linkState ==
                    PayloadReader.ReadInt(6906))
                {
                    
                    parameter = new System.Data.SqlClient.SqlParameter();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                parameter = null;
            }
            return parameter;
        }

        /// <summary>
        /// The array is allocated before the try, so a negative count throws straight to the caller
        /// instead of producing null.
        /// </summary>
        public static IDbDataParameter[] CreateParameters(LinkState linkState, int count)
        {
            IDbDataParameter[] parameters = new IDbDataParameter[count];
            try
            {
                if ((int)linkState ==
                    PayloadReader.ReadInt(6910))
                {
                    
                    // The loop's start and step both come from PayloadReader. An index past the
                    // end throws IndexOutOfRangeException, which the catch turns into a null
                    // array.
                    for (int i = PayloadReader.ReadInt(6914);
                        i < count;
                        i += PayloadReader.ReadInt(6918))
                    {
                        parameters[i] = new System.Data.SqlClient.SqlParameter();
                    }
                }
                else
                {
                    // A LinkState mismatch yields null here, not an empty or partly filled array.
                    parameters = null;
                }
            }
            catch (Exception)
            {
                parameters = null;
            }
            return parameters;
        }

        ~SqlFactory()
        {
        }
    }
}
