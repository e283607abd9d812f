using Newtonsoft.Json;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model InfoMergeRequestDTO.
    /// </summary>
    internal class InfoMergeRequestDTO
    {
        /// <summary>
        /// Name
        /// </summary>
        private string _Name;

        /// <summary>
        /// Email
        /// </summary>
        private string _Email;

        /// <summary>
        /// inicializar instancia de InfoMergeRequestDTO
        /// </summary>
        public InfoMergeRequestDTO()
        {
        }

        /// <summary>
        /// inicializar instancia con arg
        /// </summary>
        /// <param name="email"></param>
        /// <param name="name"></param>
        public InfoMergeRequestDTO(string email, string name = null)
        {
            // Name is optional and stays null when omitted, so "name" is then serialised as null.
            Email = email;
            Name = name;
        }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            // Serialised as "name".
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Email
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
    }
}
