/*
 * Bundles an int error, a message string and a configuration object into one holder, each behind a
 * plain get/set property with no checks. error starts from a value computed at construction,
 * message starts as "", and obj starts as a newly created Conf, so obj is non-null until a caller
 * assigns null.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Project.Model
{
    public class TOffLine_ConfigSPV_Model
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _error = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32640);
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _message = "";
        /// <summary>
        /// Each instance creates its own Conf. Two holders share one only if a caller assigns the
        /// same object to both.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GarnoVio.SimplitPOS.Model.ConfigModel.Conf _obj = new GarnoVio.SimplitPOS.Model.ConfigModel.Conf();
        public int error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }
        public string message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }
        public GarnoVio.SimplitPOS.Model.ConfigModel.Conf obj
        {
            get
            {
                return _obj;
            }
            set
            {
                _obj = value;
            }
        }

        ~TOffLine_ConfigSPV_Model()
        {
        }
    }
}
