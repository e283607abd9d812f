/*
 * Carries an add-on record with a numeric id, a name and an integer status. Each value is a
 * required data member with its own private field. Nothing is set by the constructor, so name
 * starts as null and id and status start at zero.
 */
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    public class TAddonsDTO
    {
        private int _id;
        private string _name;
        private int _status;

        public TAddonsDTO()
        {
        }

        [DataMemberAttribute(IsRequired = true)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
