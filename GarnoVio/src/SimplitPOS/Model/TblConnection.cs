/*
 * Maps the SQLite table TblConnection, whose single column data holds a string.
 */
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblConnection")]
    public class TblConnection
    {
        [Column("data")]
        public string data { get; set; }

        ~TblConnection()
        {
        }
    }
}
