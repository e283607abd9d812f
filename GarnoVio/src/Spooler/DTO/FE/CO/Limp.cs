/*
 * Holds an id string, a description and an act flag as plain settable properties.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class Limp
    {

        public Limp()
        {

        }
        string _id;
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        string _Descrip;

        public string Descrip
        {
            get { return _Descrip; }
            set { _Descrip = value; }
        }
        /// <summary>
        /// act is false on a new instance until assigned.
        /// </summary>
        bool _act;

        public bool act
        {
            get { return _act; }
            set { _act = value; }
        }


        ~Limp()
        {

        }

    }
}
