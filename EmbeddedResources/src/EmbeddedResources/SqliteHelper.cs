using System;
using System.Data.SQLite;

namespace EmbeddedResources
{
    internal sealed class SqliteHelper
    {
        static int configType;

        // Manually is the first configuration type; Existe and Descargado are the
        // CertificateBLL.ExistsCert results KISuccess and KIwww.
        public const int Manually = 0;
        public const int Existe = 1;
        public const int Descargado = 2;

		public static int ConfigType
		{
			get
			{
				return EmbeddedResources.SqliteHelper.configType;
			}
			set
			{
				EmbeddedResources.SqliteHelper.configType = value;
			}
		}

        public static string DataDirectory => System.AppDomain.CurrentDomain.BaseDirectory.Replace(StringResources.ReadString(6197), StringResources.ReadString(6224)) + StringResources.ReadString(6229);

        /// <summary>
        /// Returns the packed value at offset 0 when the query executes, or the SQLite error code
        /// if it throws; other exception types propagate to the caller.
        /// </summary>
        public static int TestConnection(string query, string databasePath)
        {
            int result = PackedDataReader.ReadInt32(0);

            try
            {
                SQLiteConnection connection = new SQLiteConnection(StringResources.ReadString(6266) + databasePath);

                connection.Open();

                SQLiteCommand command = new SQLiteCommand(connection)
                {
                    CommandText = query
                };

                // The reader is never read; executing the command is enough to surface bad SQL or
                // an unreadable file as SQLiteException.
                SQLiteDataReader reader = command.ExecuteReader();

                connection.Close();
            }
            catch (SQLiteException ex)
            {
                result = ex.ErrorCode;
            }

            return result;
        }

        /// <summary>
        /// Returns the first row's column at the index from packed offset 4 as text, or null when
        /// there is no row or SQLite throws.
        /// </summary>
        public static string QueryFirstColumn(string query, string databasePath)
        {
            string value = null;

            try
            {
                SQLiteConnection connection = new SQLiteConnection(StringResources.ReadString(6266) + databasePath);

                connection.Open();

                SQLiteCommand command = new SQLiteCommand(connection);

                command.CommandText = query;

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        value = reader[PackedDataReader.ReadInt32(4)].ToString();
                    }
                }

                connection.Close();
            }
            catch (SQLiteException)
            {
                value = null;
            }

            return value;
        }
    }
}
