using System.Data;

namespace GarnoVio.Package.SQLite
{
    /// <summary>
    /// Rows a local SQLite query returned (CommonModelDao.ExecuteBatchTransaction): the table and the
    /// row the caller is reading.
    /// </summary>
    public class TDbResult
    {
        public DataTable dbDataTable { get; set; } = new DataTable();
        public DataRow dataRow { get; set; }
    }
}
