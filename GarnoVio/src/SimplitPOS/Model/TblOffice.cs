/*
 * SQLite table TblOffice with a single string column named data and no declared primary key.
 */
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblOffice")]
    public class TblOffice
    {        
        [Column("data")]
        public string data { get; set; }        

        ~TblOffice()
        {
        }
    }
}
