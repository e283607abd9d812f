using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model TApproveEnableTextRequestDTO.
    /// </summary>
    internal class TApproveEnableTextRequestDTO
    {
        /// <summary>
        /// Enable
        /// </summary>
        private bool _Enable;

        /// <summary>
        /// EnableText
        /// </summary>
        private bool _EnableText;

        /// <summary>
        /// inicializar instancia de TApproveEnableTextRequestDTO
        /// </summary>
        public TApproveEnableTextRequestDTO()
        {
        }

        /// <summary>
        /// Enable
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable
        {
            // Serialised as "enable"; defaults to false.
            get { return _Enable; }
            set { _Enable = value; }
        }

        /// <summary>
        /// EnableText
        /// </summary>
        [JsonProperty(PropertyName = "enable_text")]
        public bool EnableText
        {
            // Separate "enable_text" flag, also false unless set.
            get { return _EnableText; }
            set { _EnableText = value; }
        }
    }
}
