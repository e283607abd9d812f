using Newtonsoft.Json;
using System.Collections.Generic;

namespace GarnoVio.CorpusCDA.Model
{
    /// <summary>
    /// Model TGroupsEmbebbedResponseDTO.
    /// </summary>
    internal class TGroupsEmbebbedResponseDTO
    {
        /// <summary>
        /// GroupId
        /// </summary>
        private int _GroupId;

        /// <summary>
        /// GroupsToDisplay
        /// </summary>
        private List<int> _GroupsToDisplay;

        /// <summary>
        /// inicializar instancia de TGroupsEmbebbedResponseDTO
        /// </summary>
        public TGroupsEmbebbedResponseDTO()
        {
        }

        /// <summary>
        /// GroupId
        /// </summary>
        [JsonProperty(PropertyName = "group_id")]
        public int GroupId
        {
            // Serialised as "group_id"; with no value set it sends 0.
            get { return _GroupId; }
            set { _GroupId = value; }
        }

        /// <summary>
        /// GroupsToDisplay
        /// </summary>
        [JsonProperty(PropertyName = "groups_to_display")]
        public List<int> GroupsToDisplay
        {
            // Left null unless assigned, so "groups_to_display" goes out as null rather than an
            // empty array.
            get { return _GroupsToDisplay; }
            set { _GroupsToDisplay = value; }
        }
    }
}
