/*
 * Pairs a function name with a json text in two settable string properties; neither is checked or
 * defaulted, so both read null until set.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace GarnoVio.Project.Model
{
    public class TJsonSync_Model
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_Function;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_Json;

        public TJsonSync_Model()
        {

        }

        public string Function 
        {
            get => m_Function;
            set => m_Function = value;
        }

        /// <summary>
        /// The text is stored exactly as given, and no parsing happens here.
        /// </summary>
        public string Json
        {
            get => m_Json;
            set => m_Json = value;
        }

        ~TJsonSync_Model()
        {
            
        }
    }
}
