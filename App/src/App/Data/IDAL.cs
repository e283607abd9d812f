/*
 * Declares a data-access contract over the ADO.NET interfaces for connections, transactions,
 * commands, readers and parameters. Callers run SQL through its Execute methods to get a reader, a
 * DataSet, mapped lists or single objects, a scalar or an affected-row count, and can wrap calls
 * in a transaction. Parameters are added by position: Open takes a parameter count and each
 * AddParameter takes an index. Small enums for toggles, numbered slots, link state and HTTP
 * content types sit beside the contract.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;


namespace App.Data
{
    interface IDataAccess
    {
        LinkState State { get; set; }
        string ConnectionString { get; set; }
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        IDataReader Reader { get; }
        IDbCommand Command { get; }
        IDbDataParameter[] Parameters { get; }
        /// <summary>
        /// Failures are exposed as message text here and a number in Error, not as an exception
        /// object.
        /// </summary>
        string Exception { get; }
        int Error { get; }
        int Timeout { get; set; }
        /// <summary>
        /// Takes command text before command type, the reverse of every other Execute method, so
        /// positional callers must keep this order.
        /// </summary>
        IDataReader ExecuteReader(string commandText, CommandType commandType);

        DataSet ExecuteDataSet(CommandType commandType, string commandText);

        List<T> ExecuteList<T>(CommandType commandType, string commandText) where T : class;

        T ExecuteSingle<T>(CommandType commandType, string commandText) where T : class;

        object ExecuteScalar(CommandType commandType, string commandText);

        int ExecuteNonQuery(CommandType commandType, string commandText);

        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
        void Open(int parameterCount);
        void AddParameter(int index, string name, object value);
        void AddParameter(int index, string name, object value, ParameterDirection direction, int size);
        /// <summary>
        /// Precision and scale are bytes, as on IDbDataParameter, and matter mainly for decimal
        /// types.
        /// </summary>
        void AddParameter(int index, string name, object value, ParameterDirection direction, int size, DbType dbType, byte precision);
        void AddParameter(int index, string name, object value, ParameterDirection direction, int size, DbType dbType, byte precision, byte scale);

        void ClearParameters();
        void Close();
        void Dispose();
    }
/// <summary>
/// Values follow declaration order, so Off is 0 and On is 1.
/// </summary>
enum ToggleState
    {
        Off,
        On
    }


enum Slot
    {
        Slot0,
        Slot1,
        Slot2,
        Slot3,
        Slot4,
        Slot5,
        Slot6,
        Slot7,
        Slot8,
        Slot9
    }

/// <summary>
/// Values run 0 to 3 in declaration order, so Broken is 3, unlike System.Data.ConnectionState; an
/// integer cast between the two enums does not keep names.
/// </summary>
enum LinkState
    {
        Closed,
        Open,
        Connecting,
        Broken
    }
    enum ContentType
    {
        /// <summary>
        /// Each Description holds the header value to send; only Xml carries a charset.
        /// </summary>
        [Description("application/json")]
        Json = 0,

        [Description("application/x-www-form-urlencoded")]
        FormUrlEncoded = 1,

        [Description("text/xml;charset=utf-8")]
        Xml = 2
    }
}
