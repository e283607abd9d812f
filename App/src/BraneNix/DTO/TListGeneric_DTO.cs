using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    /// <summary>
    /// Envelope with a status part (Info) and a list of items (Data).
    /// </summary>
    [DataContract]
    internal class TListGeneric_DTO<T, U> : TInfoEstatus_DTO where T : class, new() where U : class, new()
    {
        private T _Info = new T();
        private List<U> _Data = new List<U>();

        [DataMember(IsRequired = true)]
        public T Info
        {
            get { return _Info; }
            set { _Info = value; }
        }

        [DataMember(IsRequired = false)]
        public List<U> Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
    }
}
