/*
 * Maps a single-column data table and defines VersionModel.
 */
using SQLite;

namespace GarnoVio.PelvavexPOS.Model
{
    [Table("TblVersionOffline")]
    public class TblVersionOffline
    {
        public TblVersionOffline()
        {

        }
        [Column("data")]
        public string data { get; set; }
    }
    /// <summary>
    /// Has no table attributes; it pairs API and SQL messages with status codes, plus version
    /// values.
    /// </summary>
    public class VersionModel
    {
        public string messageApi { get; set; }
        public int statusApi { get; set; }
        public string messageSql { get; set; }
        public int statusSql { get; set; }
        public string apiVersion { get; set; }
        public long iVersion { get; set; }
        public string sVersionDll { get; set; }
    }
}
