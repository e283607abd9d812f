/*
 * Carries two string arrays, fac and dev, which stay null until set. The setters store the given
 * array reference, so later changes to that array show through here.
 */
namespace GarnoVio.Project.Model
{
    public class TU4FC_Model
    {

        string[] _fac;
        string[] _dev;

        public TU4FC_Model()
        {
        }

        public string[] fac
        {
            get
            {
                return this._fac;
            }
            set
            {
                this._fac = value;
            }
        }

        public string[] dev
        {
            get
            {
                return this._dev;
            }
            set
            {
                this._dev = value;
            }
        }

        ~TU4FC_Model()
        {
        }

    }
}
