/*
 * Wraps a list of T on top of TInfoEstatus_DTO, with the same JSON and Describe forwarding as the
 * single-payload wrapper. Data starts as an empty list, so callers can add items without a null
 * check, and it is an optional data member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Data;

namespace BraneNix.DTO
{
    [DataContractAttribute]
    internal class TBaseListCG_DTO<T> : TInfoEstatus_DTO where T : class, new()
    {
        private List<T> _Data = new List<T>();

        public TBaseListCG_DTO()
        {
        }

        /// <summary>
        /// Stores the given list reference as it is, so the caller's later changes show through,
        /// and null leaves Data null.
        /// </summary>
        public TBaseListCG_DTO(List<T> paramData)
        {
            Data = paramData;
        }

        [DataMemberAttribute(IsRequired = false)]
        public List<T> Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public string SerializeToJson()
        {
            return JsonExtensions.ToJson(this, StringResources.ReadString(6706));
        }

        /// <summary>
        /// Parses one T, not a list and not the wrapper, so it cannot read back what
        /// SerializeToJson writes.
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

        ~TBaseListCG_DTO()
        {
        }
    }
}
