/*
 * Maps the SQLite table TblCompany to one string property, data, stored under that column name,
 * with no primary key declared.
 */
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblCompany")]
    public class TblCompany
    {
        private string _data;
        public TblCompany()
        {
        }

        public string data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }

        ~TblCompany()
        {
        }
    }
}
