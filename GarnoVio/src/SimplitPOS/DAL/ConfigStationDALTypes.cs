using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Text;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>Database kinds ConfigStationDAL.Get_DataSet runs a script on.</summary>
    public enum TTypeDB
    {
        TSqlServer = 0
    }

    /// <summary>
    /// The rows of a data set as an HTML table, one per data table: ConfigStationDAL returns it in
    /// Data when a script fails, so the caller sees what came back.
    /// </summary>
    public static class TReadDatasetToHTML
    {
        public static string TReadDataSet(DataSet oDataSet)
        {
            var sb = new StringBuilder();
            if (oDataSet == null) return "";
            foreach (DataTable dt in oDataSet.Tables)
            {
                sb.Append("<table><tr>");
                foreach (DataColumn c in dt.Columns) sb.Append("<th>").Append(WebUtility.HtmlEncode(c.ColumnName)).Append("</th>");
                sb.Append("</tr>");
                foreach (DataRow r in dt.Rows)
                {
                    sb.Append("<tr>");
                    foreach (DataColumn c in dt.Columns) sb.Append("<td>").Append(WebUtility.HtmlEncode(Convert.ToString(r[c]))).Append("</td>");
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Station ids of a branch for a new station (ConfigStationDAL.PostConfigStation): a random id
    /// that no station of TaSpStation holds. Values go to SQL Server as parameters; with no server
    /// the random id stands.
    /// </summary>
    public class TInfoEnvelope_DAL
    {
        private static readonly Random _oRandom = new Random();

        public Action<string> OnTraza { get; set; }

        /// <summary>An id the clients of the branch reserved for the station; none is kept, so "".</summary>
        public string GetRandIDAllIDClients(string sKey, string sBoffice) => "";

        public string GetRandIDAll(string sKey, string sBoffice)
        {
            for (int i = 0; i < 10; i++)
            {
                int nId;
                lock (_oRandom) nId = _oRandom.Next(10000000, 99999999);
                try
                {
                    using (var cn = new SqlConnection(TFuncSP.GetCnx(sKey)))
                    using (var cmd = new SqlCommand("SELECT COUNT(*) FROM TaSpStation WHERE StationKey = @id", cn))
                    {
                        cmd.Parameters.AddWithValue("@id", nId);
                        cn.Open();
                        if (Convert.ToInt32(cmd.ExecuteScalar()) == 0) return nId.ToString();
                    }
                }
                catch (Exception ex)
                {
                    OnTraza?.Invoke(ex.Message);
                    return nId.ToString();
                }
            }
            return "";
        }
    }
}

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Typed data set of the station configuration (ConfigStationDAL): the default printers
    /// (Printers, rows as PrintersRow) and the stations (ConfigStation). Columns come from the
    /// rows a query loads into them.
    /// </summary>
    public class DataSetConfigStation : DataSet
    {
        public DataSetConfigStation()
        {
            DataSetName = nameof(DataSetConfigStation);
            Tables.Add(new PrintersDataTable());
            Tables.Add(new ConfigStationDataTable());
        }

        public PrintersDataTable Printers => (PrintersDataTable)Tables["Printers"];

        public ConfigStationDataTable ConfigStation => (ConfigStationDataTable)Tables["ConfigStation"];

        public class PrintersDataTable : DataTable
        {
            public PrintersDataTable() : base("Printers") { }

            protected override Type GetRowType() => typeof(PrintersRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PrintersRow(builder);
        }

        public class PrintersRow : DataRow
        {
            internal PrintersRow(DataRowBuilder builder) : base(builder) { }
        }

        public class ConfigStationDataTable : DataTable
        {
            public ConfigStationDataTable() : base("ConfigStation") { }
        }
    }
}
