/*
 * A plain data holder for one denomination: an id, a country id, a name, a decimal value and an
 * active flag. Each property reads and writes its own backing field with no checks, so callers
 * must validate values themselves.
 */
namespace GarnoVio.Project.Model
{
    public class TDenominationVE_Model
    {
        int _id = 0;
        int _id_country = 0;
        /// <summary>
        /// With no initializer, name reads as null until it is set, while the numeric fields start
        /// at zero and active starts at false.
        /// </summary>
        string _name;
        decimal _value = 0m;
        bool _active = false;

        public TDenominationVE_Model() {}

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int idCountry
        {
            get { return _id_country; }
            set { _id_country = value; }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public decimal value
        {
            get { return _value; }
            set { _value = value; }
        }
        public bool active
        {
            get { return _active; }
            set { _active = value; }
        }

        ~TDenominationVE_Model() {}
    }
}
