/*
 * Maps a TSitefMessageTran row of message text, CodEsta and IMessage; unlike its sibling tables it
 * sets no registration date.
 */
using SQLite;

namespace GarnoVio.PerPelvavexPos.Model
{
    [Table("TSitefMessageTran")]
    public class TblMessageTran
    {


        [Column("Message")]
        public string Message { get; set; }
        [Column("CodEsta")]
        public string CodEsta { get; set; }
        [Column("IMessage")]
        public long IMessage { get; set; }

        ~TblMessageTran()
        {
        }
    }
}
