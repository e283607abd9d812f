using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace GarnoVio.Project.Stimulsoft
{
    public class MSSQLAdapter
    {
        #region Variables
        [ThreadStatic]
        private static SqlConnection MConnection;
        [ThreadStatic]
        private static SqlDataReader Reader;
        [ThreadStatic]
        private static CommandJson Command;
        #endregion

        public MSSQLAdapter()
        {
        }

        #region Proccess
        private static Result TProccessResult(Result Res)
        {
            try
            {
                if (Reader != null)
                    Reader.Close();

                if (MConnection != null)
                    MConnection.Close();

                return Res;
            }
            catch (Exception)
            {
                return Res;
            }
        }

        private static Result TProccessResult(string sNotice)
        {
            return TProccessResult(new Result()
            {
                Success = false,
                Notice = sNotice,
            });
        }
        #endregion

        #region Proccess
        private static Result TInit()
        {
            try
            {
                MConnection = new SqlConnection(Command.ConnectionString);
                MConnection.Open();

                return TRunSQL();
            }
            catch (Exception ex)
            {
                return TProccessResult(ex.Message);
            }
        }

        private static Result TRunSQL()
        {
            if (string.IsNullOrEmpty(Command.QueryString) == false)
                return TQuery(Command.QueryString);
            else
            {
                return TProccessResult(new Result()
                {
                    Success = false,
                });
            }
        }

        private static Result TQuery(string queryString)
        {
            try
            {
                var cmd = new SqlCommand(queryString, MConnection);
                Reader = cmd.ExecuteReader();

                return TBuildResult();
            }
            catch (Exception ex)
            {
                return TProccessResult(ex.Message);
            }
        }

        private static Result TBuildResult()
        {
            var columns = new List<string>();
            var rows = new List<string[]>();

            for (int i = 0; i < Reader.FieldCount; i += 1)
            {
                columns.Add(Reader.GetName(i));
            }

            while (Reader.Read())
            {
                var row = new string[Reader.FieldCount];

                for (int i = 0; i < Reader.FieldCount; i += 1)
                {
                    object value = null;

                    if (!Reader.IsDBNull(i))
                        value = Reader.GetValue(i);

                    if (value == null)
                        value = "";

                    row[i] = value.ToString();
                }

                rows.Add(row);
            }

            return TProccessResult(new Result()
            {
                Success = true,
                Columns = columns.ToArray(),
                Rows = rows.ToArray(),
            });
        }
        #endregion

        public static Result Process(CommandJson command)
        {
            Command = command;

            return TInit();
        }
    }
}
