using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model TApproveEnableEmailRequestDTO.
    /// </summary>
    internal class TApproveEnableEmailRequestDTO
    {
        /// <summary>
        /// Enable
        /// </summary>
        private bool _Enable;

        /// <summary>
        /// Email
        /// </summary>
        private string _Email;

        /// <summary>
        /// inicializar instancia de TApproveEnableEmailRequestDTO
        /// </summary>
        public TApproveEnableEmailRequestDTO()
        {
        }

        /// <summary>
        /// Enable
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable
        {
            // A plain bool, so "enable" is always serialised, as false when never set.
            get { return _Enable; }
            set { _Enable = value; }
        }

        /// <summary>
        /// Email
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string Email
        {
            // Sent as "email"; null unless assigned.
            get { return _Email; }
            set { _Email = value; }
        }
    }
}
