/*
 * Pairs an Info object of type T with a Data object of type U on top of TInfoEstatus_DTO. Info is
 * a required data member and Data an optional one, and both start as fresh instances.
 * SerializeToJson writes the whole wrapper, while the Describe methods hand this instance to the
 * base class.
 */
using System.Runtime.Serialization;
using App.Data;

namespace BraneNix.DTO
{
    [DataContractAttribute]
    internal class TClassGeneric_DTO<T, U> : TInfoEstatus_DTO where T : class, new() where U : class, new()
    {
        private T _Info = new T();
        private U _Data = new U();

        public TClassGeneric_DTO()
        {
        }

        /// <summary>
        /// Keeps both references as given; passing null replaces the default instance with null.
        /// </summary>
        public TClassGeneric_DTO(T paramInfo, U paramData)
        {
            Info = paramInfo;
            Data = paramData;
        }

        [DataMemberAttribute(IsRequired = true)]
        public T Info
        {
            get { return _Info; }
            set { _Info = value; }
        }

        [DataMemberAttribute(IsRequired = false)]
        public U Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public string SerializeToJson()
        {
            return JsonExtensions.ToJson(this, StringResources.ReadString(6706));
        }

        /// <summary>
        /// Parses the text as T, the Info type, so it returns an info object alone and neither U
        /// nor the wrapper.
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

        ~TClassGeneric_DTO()
        {
        }
    }
}
