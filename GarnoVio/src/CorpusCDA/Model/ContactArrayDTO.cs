using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model ContactArrayDTO.
    /// </summary>
    internal class ContactArrayDTO
    {
        /// <summary>
        /// Type
        /// </summary>
        private string _Type;

        /// <summary>
        /// Value
        /// </summary>
        private string _Value;

        /// <summary>
        /// inicializar instancia de ContactArrayDTO
        /// </summary>
        public ContactArrayDTO()
        {
        }

        /// <summary>
        /// inicializar instancia con arg
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public ContactArrayDTO(string type, string value)
        {
            // Assigns through the properties so both constructors leave the same state as setting
            // Type and Value by hand.
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            // Serialised as "type"; the values allowed are decided by the receiving service.
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// Value
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
