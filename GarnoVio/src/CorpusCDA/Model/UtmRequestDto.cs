using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model UtmRequestDto.
    /// </summary>
    internal class UtmRequestDto
    {
        /// <summary>
        /// Enable
        /// </summary>
        private bool _Enable;

        /// <summary>
        /// UtmSource
        /// </summary>
        private string _UtmSource;

        /// <summary>
        /// UtmMedium
        /// </summary>
        private string _UtmMedium;

        /// <summary>
        /// UtmTerm
        /// </summary>
        private string _UtmTerm;

        /// <summary>
        /// UtmContent
        /// </summary>
        private string _UtmContent;

        /// <summary>
        /// UtmCampaign
        /// </summary>
        private string _UtmCampaign;

        /// <summary>
        /// inicializar instancia de UtmRequestDto
        /// </summary>
        public UtmRequestDto()
        {
        }

        /// <summary>
        /// Enable
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable
        {
            // Serialised as "enable"; false unless set, and the utm fields below are sent whatever
            // its value.
            get { return _Enable; }
            set { _Enable = value; }
        }

        /// <summary>
        /// UtmSource
        /// </summary>
        [JsonProperty(PropertyName = "utm_source")]
        public string UtmSource
        {
            // Each utm field maps to the standard campaign parameter of the same name and is sent
            // as null unless assigned.
            get { return _UtmSource; }
            set { _UtmSource = value; }
        }

        /// <summary>
        /// UtmMedium
        /// </summary>
        [JsonProperty(PropertyName = "utm_medium")]
        public string UtmMedium
        {
            get { return _UtmMedium; }
            set { _UtmMedium = value; }
        }

        /// <summary>
        /// UtmTerm
        /// </summary>
        [JsonProperty(PropertyName = "utm_term")]
        public string UtmTerm
        {
            get { return _UtmTerm; }
            set { _UtmTerm = value; }
        }

        /// <summary>
        /// UtmContent
        /// </summary>
        [JsonProperty(PropertyName = "utm_content")]
        public string UtmContent
        {
            get { return _UtmContent; }
            set { _UtmContent = value; }
        }

        /// <summary>
        /// UtmCampaign
        /// </summary>
        [JsonProperty(PropertyName = "utm_campaign")]
        public string UtmCampaign
        {
            // Sent as "utm_campaign".
            get { return _UtmCampaign; }
            set { _UtmCampaign = value; }
        }
    }
}
