/*
 * Holds one table name as a plain settable string property.
 */
namespace GarnoVio.Package.SQLite.DTO
{
    public class Table
    {
        public Table() { }

        private string sTableName;
        public string TableName { get { return sTableName; } set { sTableName = value; } }
    }
}
