/*
 * Holds two strings, Action and Json, as plain get/set properties that store whatever is assigned
 * without parsing or checking it, and both read null until a caller sets them.
 */
using System;

namespace GarnoVio.Project.Model
{
    public class TJsonGeneric_Model
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _action;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _json;
        public string Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }
        public string Json
        {
            get
            {
                return _json;
            }
            set
            {
                _json = value;
            }
        }

        ~TJsonGeneric_Model()
        {
        }
    }
}
