using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model TApproveEnableRequestDTO.
    /// </summary>
    internal class TApproveEnableRequestDTO
    {
        /// <summary>
        /// Enable
        /// </summary>
        private bool _Enable;

        /// <summary>
        /// inicializar instancia de TApproveEnableRequestDTO
        /// </summary>
        public TApproveEnableRequestDTO()
        {
        }

        /// <summary>
        /// Enable
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable
        {
            // The only field of this request; left unset it serialises as "enable": false.
            get { return _Enable; }
            set { _Enable = value; }
        }
    }
}
