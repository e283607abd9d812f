using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model InfoTextDTO.
    /// </summary>
    internal class InfoTextDTO
    {
        /// <summary>
        /// Enable
        /// </summary>
        private bool _Enable;

        /// <summary>
        /// Text
        /// </summary>
        private string _Text;

        /// <summary>
        /// Html
        /// </summary>
        private string _Html;

        /// <summary>
        /// inicializar instancia de InfoTextDTO
        /// </summary>
        public InfoTextDTO()
        {
        }

        /// <summary>
        /// Enable
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable
        {
            // Serialised as "enable"; false when not assigned.
            get { return _Enable; }
            set { _Enable = value; }
        }

        /// <summary>
        /// Text
        /// </summary>
        [JsonProperty(PropertyName = "text")]
        public string Text
        {
            // Plain-text body, sent as "text".
            get { return _Text; }
            set { _Text = value; }
        }

        /// <summary>
        /// Html
        /// </summary>
        [JsonProperty(PropertyName = "html")]
        public string Html
        {
            // HTML body, sent as "html"; both bodies are null unless assigned.
            get { return _Html; }
            set { _Html = value; }
        }
    }
}
