/*
 * DTO holding one table name; GetListTables returns lists of these.
 */
namespace GarnoVio.Package.SQLite.DTO
{
    public class Table
    {
        public string name { get; set; }
    }
}
