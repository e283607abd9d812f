/*
 * Data contract wrapping a single string, which must be present when deserialized.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Web.TotalCoin.DTO
{
    [DataContract]
    public class TSimplitStore_DTO
    {
        [DataMember(IsRequired = true)]
        public string Data { get; set; }
    }
}
