/*
 * Holds one required boolean flag, log, stored in a private field and marked for data contract
 * serialization.
 */
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    public class TAJsonConfig
    {
        private bool _log;

        public TAJsonConfig()
        {
        }

        [DataMemberAttribute(IsRequired = true)]
        public bool log
        {
            get { return _log; }
            set { _log = value; }
        }
    }
}
