/*
 * Holds one key/value string pair as two settable properties with no validation; both stay null
 * until assigned.
 */
namespace GarnoVio.DTO
{
    public class TaHeaderWsDTO
    {
        public TaHeaderWsDTO()
        {
        }

        private string _key;
        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
