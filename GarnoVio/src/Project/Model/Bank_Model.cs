/*
 * Maps rows of the SQLite table TaSpBanks to string id and key columns.
 */
using SQLite;
namespace GarnoVio.Project.Model
{
    [Table("TaSpBanks")]
    public class Bank_Model
    {
        public string id { get; set; }
        public string key { get; set; }
    }
}
