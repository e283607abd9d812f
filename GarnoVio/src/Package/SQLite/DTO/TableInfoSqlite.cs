/*
 * Holds a single name value, read and written through its property.
 */
namespace GarnoVio.Package.SQLite.DTO
{
    public class TableInfoSqlite
    {
        public TableInfoSqlite() { }

        private string sName;
        public string name { get { return sName; } set { sName = value; } }
    }
}
