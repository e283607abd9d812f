/*
 * Holds three plain string values (a url, a key and a json text) as settable properties with no
 * validation, and each reads null until it is assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace GarnoVio.Project.Model
{
    public class TJsonSucuContingency_Model
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so watch windows show each value once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_url;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_key;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_json;

        public TJsonSucuContingency_Model()
        {

        }

        public string url 
        {
            get => m_url;
            set => m_url = value;
        }

        public string key
        {
            get => m_key;
            set => m_key = value;
        }

        public string json
        {
            get => m_json;
            set => m_json = value;
        }

        ~TJsonSucuContingency_Model()
        {
            
        }
    }
}
