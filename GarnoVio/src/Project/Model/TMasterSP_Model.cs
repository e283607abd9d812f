/*
 * Maps one row of the SQLite table MasterSP as a string key and a string payload. Because id is
 * the primary key, a plain insert of a duplicate id fails.
 */
using SQLite;

namespace GarnoVio.Project.Model
{
    [Table("MasterSP")]
    public class TMasterSP_Model
    {
        string _id;
        string _json;

        public TMasterSP_Model()
        {
        }

        [PrimaryKey]
        public string id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public string json
        {
            get
            {
                return _json;
            }

            set
            {
                _json = value;
            }
        }

        ~TMasterSP_Model()
        {
        }
    }
}
