namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Unmapped holder for a JSON string; the empty finalizer only adds collection overhead.
    /// </summary>
    public class TMasterSP_Json_Model
    {
        string _json;

        public TMasterSP_Json_Model()
        {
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

        /// <summary>Serial and licence GUID of the station that publishes the master data.</summary>
        public string Sno { get; set; }

        public string Guid { get; set; }

        ~TMasterSP_Json_Model()
        {
        }
    }
}
