/*
 * Wraps one payload of type T on top of TInfoEstatus_DTO. Data starts as a fresh T, so it is
 * non-null unless a caller sets null. The Describe methods pass this whole wrapper to the matching
 * base method.
 */
using System.Runtime.Serialization;
using App.Data;

namespace BraneNix.DTO
{
    [DataContractAttribute]
    internal class TBaseCG_DTO<T> : TInfoEstatus_DTO where T : class, new()
    {
        private T _Data = new T();

        public TBaseCG_DTO()
        {
        }

        public TBaseCG_DTO(T paramData)
        {
            Data = paramData;
        }

        [DataMemberAttribute(IsRequired = true)]
        public T Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public string SerializeToJson()
        {
            // Serializes the whole wrapper, base members and Data together, with a second argument
            // read from StringResources.
            return JsonExtensions.ToJson(this, StringResources.ReadString(6706));
        }

        /// <summary>
        /// Parses the text as a bare T, not as a wrapper, and returns it without touching this
        /// instance's Data.
        /// </summary>
        public T LoadByKey(string paramJsonText)
        {
            return JsonExtensions.FromJson<T>(paramJsonText);
        }

        public string DescribeStatus()
        {
            return base.DescribeStatus(this);
        }

        public string DescribeDetails()
        {
            return base.DescribeDetails(this);
        }

        public string DescribeSummary()
        {
            return base.DescribeSummary(this);
        }

        public string DescribeInfo()
        {
            return base.DescribeInfo(this);
        }

        ~TBaseCG_DTO()
        {
        }
    }
}
