/*
 * Pairs a numeric id with the text of an SQL query.
 */
namespace GarnoVio.SimplitPOS.Util
{
    public class ModelQuery
    {
        public int id { get; set; }

        public string sqlquery { get; set; }
    }
}
