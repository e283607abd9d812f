/*
 * Copies rows into SQL Server tables with SqlBulkCopy, each load running inside its own named
 * transaction on a newly opened connection. The load methods take either a List<T>, which
 * ListDataReader wraps as a data reader, or a DataTable. The connection string is either passed in
 * or assembled by BuildConnectionString from server, user, password and database. The load methods
 * report failures by resetting and then filling the inherited Error and Mensaje status members
 * instead of throwing, so callers must read those members after every call. The two BulkCopy
 * variants map every DataTable column by name through a small helper object that holds the
 * SqlBulkCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
namespace App.Data
{
    /// <summary>
    /// Declares no fields of its own; Error and Mensaje come from the base type and carry the
    /// outcome of the most recent load call. Every public method is virtual, so a subclass can
    /// replace any one of them.
    /// </summary>
    internal class SqlBulkLoader : BraneNix.DTO.TInfoEstatus_DTO
    {
        /// <summary>
        /// Returns a connection string built from a resource template, with the four inputs and a
        /// generated session name put in through SqlConnectionStringBuilder. Unlike the load
        /// methods, it throws on bad input. The FromParts load methods call it inside their outer
        /// try, so there its exceptions become Error and Mensaje values.
        /// </summary>
        public virtual string BuildConnectionString(string server, string user, string password, string database)
        {
            // The inputs are checked in order (server, user, password, database), and the first
            // null or empty one throws, so later inputs are not examined.
            if (TextChecks.IsNullOrEmpty(server))
            {
                throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(21963));
            }
            if (TextChecks.IsNullOrEmpty(user))
            {
                throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982));
            }
            if (TextChecks.IsNullOrEmpty(password))
            {
                throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(21989));
            }
            if (TextChecks.IsNullOrEmpty(database))
            {
                throw ResultFactory.CreateArgumentNullException(StringResources.ReadString(22006));
            }
            // Builds the session name from five pieces: the user, a separator resource, the
            // current local time formatted with a resource pattern, the same separator again, and
            // the application name. The array size, the slot indices and the flag passed to
            // GetApplicationName are read at run time.
            string[] parts = new string[PayloadReader.ReadInt(6326)];
            parts[PayloadReader.ReadInt(6330)] = user;
            parts[PayloadReader.ReadInt(6334)] = StringResources.ReadString(22019);
            parts[PayloadReader.ReadInt(6338)] = DateTime.Now.ToString(StringResources.ReadString(22022));
            parts[PayloadReader.ReadInt(6342)] = StringResources.ReadString(22019);
            parts[PayloadReader.ReadInt(6346)] = AppPaths.GetApplicationName(PayloadReader.ReadInt(6350) != 0);
            // string.Concat treats any slot left null as empty, so an unfilled slot only shortens
            // the name.
            string sessionName = string.Concat(parts);
            // The template is joined from several resource pieces, and each placeholder is then
            // swapped for a marker in a fixed order: server, user, password, database, then
            // session name. Each marker is then replaced by its value through the builder.
            string[] markers = new string[5];
            // One marker per value, in the same order as the values array below. Format "N" gives
            // 32 hex digits with no hyphens or braces, so a marker needs no quoting inside a
            // connection string.
            for (int i = 0; i < markers.Length; i++)
            {
                // Fresh GUIDs on each call make it practically impossible for a marker to already
                // appear in the template text.
                markers[i] = Guid.NewGuid().ToString("N");
            }
            // Index i of this array pairs with markers[i]. Reordering either array would put, for
            // example, the password into the user value.
            string[] values = new string[] { server, user, password, database, sessionName };
            // The builder parses a template in which every placeholder is now an inert marker. No
            // caller text is parsed as connection-string syntax here, so a password such as
            // "p;Database=x" cannot add or override keywords.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder((StringResources.ReadString(22051) + StringResources.ReadString(22096) + StringResources.ReadString(22137) + StringResources.ReadString(22190) + StringResources.ReadString(22225) + StringResources.ReadString(22258) + StringResources.ReadString(22307) + StringResources.ReadString(22352)).Replace(StringResources.ReadString(22381), markers[0]).Replace(StringResources.ReadString(22400), markers[1]).Replace(StringResources.ReadString(22407), markers[2]).Replace(StringResources.ReadString(22424), markers[3]).Replace(StringResources.ReadString(22437), markers[4]));
            // Keys are copied into a list first because assigning builder[key] inside the loop
            // changes the builder, which would break a live enumeration of its Keys collection.
            foreach (string key in builder.Keys.Cast<string>().ToList())
            {
                // Values read back from the builder are already unquoted, so the markers appear in
                // them as plain text.
                string value = Convert.ToString(builder[key]);
                // Keys whose value holds no marker keep exactly what the template set.
                if (value == null || !markers.Any(m => value.Contains(m)))
                {
                    continue;
                }
                // A single value may hold several markers, so all five are tried. For example, if
                // one value reads "X" + markers[1] and user is "u1", it becomes "Xu1".
                for (int i = 0; i < markers.Length; i++)
                {
                    value = value.Replace(markers[i], values[i]);
                }
                // Assigning through the indexer lets the builder quote or escape the value when it
                // contains ';', '=' or quote characters, so each input stays a single value.
                builder[key] = value;
            }
            return builder.ConnectionString;
        }
        /// <summary>
        /// Bulk-inserts a list of objects into tableName using the given connection string. A null
        /// or empty list is reported as an error without opening a connection.
        /// </summary>
        public virtual void BulkInsert<T>(List<T> items, string connectionString, string tableName, string[] columns = null) where T : class
        {
            try
            {
                // Resets the status at the start of each call. Every message added later uses +=
                // on this fresh empty string, so the text from one call never mixes with the text
                // from an earlier call.
                Error = PayloadReader.ReadInt(6354);
                Mensaje = "";
                // The message is built as table name, separator, fixed text, separator. Nothing
                // touches the database on this path.
                if (TextChecks.IsNullOrEmpty<T>(items))
                {
                    Error = PayloadReader.ReadInt(6358);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    // The using block closes the connection even when a non-SQL exception escapes
                    // the inner handlers.
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        // The same name is passed to BeginTransaction and to Rollback, so the
                        // rollback targets this transaction by name.
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6362) != 0);
                        // A SqlException thrown by Open or BeginTransaction happens outside the
                        // inner try. It therefore reaches only the outer handler, which adds no
                        // table name to the message.
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6366), transactionName))
                        {
                            // The transaction is passed in because the connection already has an
                            // open local transaction. A SqlBulkCopy on that connection must enlist
                            // in it, or the copy fails.
                            using (System.Data.SqlClient.SqlBulkCopy bulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (System.Data.SqlClient.SqlBulkCopyOptions)PayloadReader.ReadInt(6370), transaction))
                            {
                                // Records how far the try got. It is reassigned only after
                                // WriteToServer returns, and the handler compares it before
                                // deciding whether to roll back.
                                short stage = (short)PayloadReader.ReadInt(6374);
                                try
                                {
                                    // When columns is null, no mappings are set, and SqlBulkCopy
                                    // falls back to matching source and destination columns by
                                    // ordinal position.
                                    if (columns != null)
                                    {
                                        bulkCopy.ColumnMappings.Clear();
                                        // Each listed name maps to the destination column with the
                                        // same name. Once any mapping exists, only mapped columns
                                        // are copied. A name missing from the source or the
                                        // destination raises InvalidOperationException, which
                                        // skips the SqlException handler and lands in the outer
                                        // catch.
                                        for (int index = PayloadReader.ReadInt(6378); index < columns.Length; index += PayloadReader.ReadInt(6382))
                                        {
                                            string column = columns[index];
                                            bulkCopy.ColumnMappings.Add(column, column);
                                        }
                                    }
                                    bulkCopy.DestinationTableName = tableName;
                                    bulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6386);
                                    bulkCopy.BatchSize = PayloadReader.ReadInt(6390);
                                    // ListDataReader exposes the list as a data reader, so the
                                    // column names used by the mappings come from that reader.
                                    bulkCopy.WriteToServer(ListDataReader.Create<T>(items));
                                    // The stage changes only after all rows were sent, so the
                                    // handler can tell a failed copy apart from a failed commit.
                                    stage = (short)PayloadReader.ReadInt(6394);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    // Error messages from the server are kept in Mensaje between
                                    // the table name and a trailing separator.
                                    Error = PayloadReader.ReadInt(6398);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // When the stage does not match, no explicit rollback runs. An
                                    // uncommitted transaction is still rolled back when the using
                                    // block disposes it.
                                    if (stage == PayloadReader.ReadInt(6402))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    ((System.IDisposable)(bulkCopy)).Dispose();
                                    bulkCopy.Close();
                                }
                            }
                            if (transaction != null)
                            {
                                ((System.IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches everything the SqlException handler does not, including connection
                // failures, mapping errors and a failing Rollback. In that last case, the
                // table-specific text is already in Mensaje and this part is appended after it.
                Error = PayloadReader.ReadInt(6406);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        /// <summary>
        /// Same flow as BulkInsert, except the connection string comes from BuildConnectionString.
        /// A null or empty server, user, password or database becomes an Error and Mensaje result
        /// instead of an exception.
        /// </summary>
        public virtual void BulkInsertFromParts<T>(List<T> items, string server, string user, string password, string database, string tableName, string[] columns = null) where T : class
        {
            try
            {
                Error = PayloadReader.ReadInt(6410);
                Mensaje = "";
                // The list is checked before the connection string is built, so with an empty
                // list, bad connection parts are never reported.
                if (TextChecks.IsNullOrEmpty<T>(items))
                {
                    Error = PayloadReader.ReadInt(6414);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    // The connection string is built inside the outer try, so argument failures
                    // from BuildConnectionString reach the general handler below.
                    using (SqlConnection connection = new SqlConnection(this.BuildConnectionString(server, user, password, database)))
                    {
                        connection.Open();
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6418) != 0);
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6422), transactionName))
                        {
                            using (System.Data.SqlClient.SqlBulkCopy bulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (System.Data.SqlClient.SqlBulkCopyOptions)PayloadReader.ReadInt(6426), transaction))
                            {
                                short stage = (short)PayloadReader.ReadInt(6430);
                                try
                                {
                                    if (columns != null)
                                    {
                                        bulkCopy.ColumnMappings.Clear();
                                        for (int index = PayloadReader.ReadInt(6434); index < columns.Length; index += PayloadReader.ReadInt(6438))
                                        {
                                            string column = columns[index];
                                            bulkCopy.ColumnMappings.Add(column, column);
                                        }
                                    }
                                    bulkCopy.DestinationTableName = tableName;
                                    bulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6442);
                                    bulkCopy.BatchSize = PayloadReader.ReadInt(6446);
                                    bulkCopy.WriteToServer(ListDataReader.Create<T>(items));
                                    // Set only after every row was written; the catch below reads
                                    // it to decide whether to roll back by name.
                                    stage = (short)PayloadReader.ReadInt(6450);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    Error = PayloadReader.ReadInt(6454);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // An uncommitted transaction is still rolled back when its
                                    // using block ends, even if this check skips Rollback.
                                    if (stage == PayloadReader.ReadInt(6458))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    ((System.IDisposable)(bulkCopy)).Dispose();
                                    bulkCopy.Close();
                                }
                            }
                            if (transaction != null)
                            {
                                ((System.IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The general handler also receives the exceptions thrown by BuildConnectionString
                // for empty connection parts.
                Error = PayloadReader.ReadInt(6462);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        /// <summary>
        /// DataTable version of BulkInsert. The table is passed straight to WriteToServer, and
        /// optional columns restrict and name-map what is copied.
        /// </summary>
        public virtual void BulkInsertDataTable(DataTable table, string connectionString, string tableName, string[] columns = null)
        {
            try
            {
                Error = PayloadReader.ReadInt(6466);
                Mensaje = "";
                // A table that IsEmptyTable rejects ends the call with an error status before any
                // connection is opened.
                if (TextChecks.IsEmptyTable(table))
                {
                    Error = PayloadReader.ReadInt(6470);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6474) != 0);
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6478), transactionName))
                        {
                            using (System.Data.SqlClient.SqlBulkCopy bulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (System.Data.SqlClient.SqlBulkCopyOptions)PayloadReader.ReadInt(6482), transaction))
                            {
                                short stage = (short)PayloadReader.ReadInt(6486);
                                try
                                {
                                    // Without columns, the DataTable columns match destination
                                    // columns by ordinal position, so column order in the table
                                    // matters.
                                    if (columns != null)
                                    {
                                        bulkCopy.ColumnMappings.Clear();
                                        for (int index = PayloadReader.ReadInt(6490); index < columns.Length; index += PayloadReader.ReadInt(6494))
                                        {
                                            string column = columns[index];
                                            bulkCopy.ColumnMappings.Add(column, column);
                                        }
                                    }
                                    bulkCopy.DestinationTableName = tableName;
                                    bulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6498);
                                    bulkCopy.BatchSize = PayloadReader.ReadInt(6502);
                                    // The table's own column names are what the name mappings
                                    // above must match.
                                    bulkCopy.WriteToServer(table);
                                    stage = (short)PayloadReader.ReadInt(6506);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    Error = PayloadReader.ReadInt(6510);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // A failure before the stage changes leaves the rollback to
                                    // the disposal of the transaction at the end of its using
                                    // block.
                                    if (stage == PayloadReader.ReadInt(6514))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    ((System.IDisposable)(bulkCopy)).Dispose();
                                    bulkCopy.Close();
                                }
                            }
                            if (transaction != null)
                            {
                                ((System.IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6518);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        /// <summary>
        /// DataTable load that builds its connection string from parts. An empty table is reported
        /// before any connection string is built, and failures from BuildConnectionString end up in
        /// Mensaje through the outer handler.
        /// </summary>
        public virtual void BulkInsertDataTableFromParts(DataTable table, string server, string user, string password, string database, string tableName, string[] columns = null)
        {
            try
            {
                Error = PayloadReader.ReadInt(6522);
                Mensaje = "";
                if (TextChecks.IsEmptyTable(table))
                {
                    Error = PayloadReader.ReadInt(6526);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    // Connection-string construction happens inside the outer try, so invalid
                    // parts set Error instead of throwing to the caller.
                    using (SqlConnection connection = new SqlConnection(this.BuildConnectionString(server, user, password, database)))
                    {
                        connection.Open();
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6530) != 0);
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6534), transactionName))
                        {
                            using (SqlBulkCopy bulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (SqlBulkCopyOptions)PayloadReader.ReadInt(6538), transaction))
                            {
                                short stage = (short)PayloadReader.ReadInt(6542);
                                try
                                {
                                    if (columns != null)
                                    {
                                        bulkCopy.ColumnMappings.Clear();
                                        // Loop start and step are read at run time. Every visited
                                        // name maps to the same name on both sides.
                                        for (int index = PayloadReader.ReadInt(6546); index < columns.Length; index += PayloadReader.ReadInt(6550))
                                        {
                                            string column = columns[index];
                                            bulkCopy.ColumnMappings.Add(column, column);
                                        }
                                    }
                                    bulkCopy.DestinationTableName = tableName;
                                    bulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6554);
                                    bulkCopy.BatchSize = PayloadReader.ReadInt(6558);
                                    bulkCopy.WriteToServer(table);
                                    stage = (short)PayloadReader.ReadInt(6562);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    Error = PayloadReader.ReadInt(6566);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // An uncommitted transaction is also rolled back when its
                                    // using block disposes it.
                                    if (stage == PayloadReader.ReadInt(6570))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    ((IDisposable)(bulkCopy)).Dispose();
                                    bulkCopy.Close();
                                }
                            }
                            if (transaction != null)
                            {
                                ((IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Error = PayloadReader.ReadInt(6574);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        /// <summary>
        /// Copies a DataTable and always maps every table column by name to a destination column of
        /// the same name, so there is no columns parameter. Destination columns with no matching
        /// table column receive no data.
        /// </summary>
        public virtual void BulkCopyDataTable(DataTable table, string connectionString, string tableName)
        {
            try
            {
                Error = PayloadReader.ReadInt(6578);
                Mensaje = "";
                if (TextChecks.IsEmptyTable(table))
                {
                    Error = PayloadReader.ReadInt(6582);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6586) != 0);
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6590), transactionName))
                        {
                            // The helper holds the SqlBulkCopy so that its AddColumnMapping method
                            // can be passed as a delegate to Enumerables.ForEach.
                            ColumnMapCollector collector = new ColumnMapCollector();
                            // BulkCopy must be assigned before any AddColumnMapping call, because
                            // the helper dereferences it without a check.
                            collector.BulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (System.Data.SqlClient.SqlBulkCopyOptions)PayloadReader.ReadInt(6594), transaction);
                            try
                            {
                                short stage = (short)PayloadReader.ReadInt(6598);
                                try
                                {
                                    collector.BulkCopy.ColumnMappings.Clear();
                                    // Casts each entry of table.Columns to DataColumn and adds a
                                    // same-name mapping for it. If a name has no destination
                                    // column, WriteToServer throws InvalidOperationException,
                                    // which goes to the outer handler.
                                    Enumerables.ForEach<DataColumn>(Enumerables.CastEach<DataColumn>(table.Columns), collector.AddColumnMapping);
                                    collector.BulkCopy.DestinationTableName = tableName;
                                    collector.BulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6602);
                                    collector.BulkCopy.BatchSize = PayloadReader.ReadInt(6606);
                                    // With explicit mappings present, column order in the table no
                                    // longer matters; only the names do.
                                    collector.BulkCopy.WriteToServer(table);
                                    stage = (short)PayloadReader.ReadInt(6610);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    Error = PayloadReader.ReadInt(6614);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // When this check does not match, disposing the uncommitted
                                    // transaction still rolls it back.
                                    if (stage == PayloadReader.ReadInt(6618))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    if (collector.BulkCopy != null)
                                    {
                                        ((IDisposable)(collector.BulkCopy)).Dispose();
                                        collector.BulkCopy.Close();
                                    }
                                }
                            }
                            finally
                            {
                                if (collector.BulkCopy != null)
                                {
                                    ((System.IDisposable)(collector.BulkCopy)).Dispose();
                                }
                            }
                            if (transaction != null)
                            {
                                ((IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Receives connection, mapping and non-SQL failures; Mensaje then holds only this
                // handler's prefix and the exception text.
                Error = PayloadReader.ReadInt(6622);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        /// <summary>
        /// Same as BulkCopyDataTable, but the connection string comes from BuildConnectionString.
        /// Errors from that call are caught by the outer handler.
        /// </summary>
        public virtual void BulkCopyDataTableFromParts(DataTable table, string server, string user, string password, string database, string tableName)
        {
            try
            {
                Error = PayloadReader.ReadInt(6626);
                Mensaje = "";
                if (TextChecks.IsEmptyTable(table))
                {
                    Error = PayloadReader.ReadInt(6630);
                    Mensaje += StringResources.ReadString(22450) + tableName;
                    Mensaje += StringResources.ReadString(18584);
                    Mensaje += StringResources.ReadString(22463);
                    Mensaje += StringResources.ReadString(18584);
                }
                else
                {
                    // Building the string here, inside the outer try, turns an empty server, user,
                    // password or database into an error status.
                    using (SqlConnection connection = new SqlConnection(this.BuildConnectionString(server, user, password, database)))
                    {
                        connection.Open();
                        string transactionName = AppPaths.GetApplicationName(PayloadReader.ReadInt(6634) != 0);
                        using (SqlTransaction transaction = connection.BeginTransaction((IsolationLevel)PayloadReader.ReadInt(6638), transactionName))
                        {
                            // Works the same way as ColumnMapCollector: BulkCopy is assigned right
                            // after construction, so the delegate below has a target.
                            ColumnMapCollectorLocal collector = new ColumnMapCollectorLocal();
                            collector.BulkCopy = new System.Data.SqlClient.SqlBulkCopy(connection, (System.Data.SqlClient.SqlBulkCopyOptions)PayloadReader.ReadInt(6642), transaction);
                            try
                            {
                                short stage = (short)PayloadReader.ReadInt(6646);
                                try
                                {
                                    collector.BulkCopy.ColumnMappings.Clear();
                                    // Every column of the table is mapped to a same-named
                                    // destination column before any row is sent.
                                    Enumerables.ForEach<DataColumn>(Enumerables.CastEach<DataColumn>(table.Columns), collector.AddColumnMapping);
                                    collector.BulkCopy.DestinationTableName = tableName;
                                    collector.BulkCopy.BulkCopyTimeout = PayloadReader.ReadInt(6650);
                                    collector.BulkCopy.BatchSize = PayloadReader.ReadInt(6654);
                                    collector.BulkCopy.WriteToServer(table);
                                    stage = (short)PayloadReader.ReadInt(6658);
                                    transaction.Commit();
                                }
                                catch (SqlException ex)
                                {
                                    Error = PayloadReader.ReadInt(6662);
                                    Mensaje += StringResources.ReadString(22450) + tableName;
                                    Mensaje += StringResources.ReadString(18584);
                                    Mensaje += ex.Message.ToString();
                                    Mensaje += StringResources.ReadString(18584);
                                    // The rollback by name runs only when the stage matches.
                                    // Otherwise the transaction is undone when it is disposed
                                    // without a commit.
                                    if (stage == PayloadReader.ReadInt(6666))
                                    {
                                        transaction.Rollback(transactionName);
                                    }
                                }
                                finally
                                {
                                    if (collector.BulkCopy != null)
                                    {
                                        ((IDisposable)(collector.BulkCopy)).Dispose();
                                        collector.BulkCopy.Close();
                                    }
                                }
                            }
                            finally
                            {
                                if (collector.BulkCopy != null)
                                {
                                    ((System.IDisposable)(collector.BulkCopy)).Dispose();
                                }
                            }
                            if (transaction != null)
                            {
                                ((IDisposable)(transaction)).Dispose();
                            }
                        }
                        connection.Dispose();
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The last line of defence for this method; every remaining failure ends here as
                // an Error code plus a message.
                Error = PayloadReader.ReadInt(6670);
                Mensaje += StringResources.ReadString(22526) + ex.Message.ToString();
            }
        }
        ~SqlBulkLoader()
        {
        }
        /// <summary>
        /// Carries the SqlBulkCopy for BulkCopyDataTable so that a method group can add mappings
        /// while the columns are enumerated.
        /// </summary>
        private sealed class ColumnMapCollector
        {
            public System.Data.SqlClient.SqlBulkCopy BulkCopy;
            /// <summary>
            /// Maps a source column to the destination column with the same name. Adding the same
            /// name twice adds two mappings.
            /// </summary>
            internal void AddColumnMapping(DataColumn column)
            {
                BulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(column.ColumnName, column.ColumnName));
            }
        }
        /// <summary>
        /// Same role as ColumnMapCollector, used by BulkCopyDataTableFromParts.
        /// </summary>
        private sealed class ColumnMapCollectorLocal
        {
            public System.Data.SqlClient.SqlBulkCopy BulkCopy;
            /// <summary>
            /// Maps one DataColumn by its name to the identically named destination column.
            /// BulkCopy must already be set.
            /// </summary>
            internal void AddColumnMapping(DataColumn column)
            {
                BulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(column.ColumnName, column.ColumnName));
            }
        }
    }
}
