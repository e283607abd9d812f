using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    /// <summary>
    /// Holds one JSON text: given as it is, or packed from an object with the encryption and
    /// compression flags that the reply is later decoded with (DecodeAs, DecodeList).
    /// </summary>
    [DataContract]
    internal class TJsonHelper_DTO : TInfoEstatus_DTO
    {
        private string _json = "";

        public TJsonHelper_DTO()
        {
        }

        public TJsonHelper_DTO(string sJson)
        {
            Json = sJson ?? "";
        }

        public TJsonHelper_DTO(object obj, bool bIsEcrypting = true, bool bIsCompressData = true)
        {
            Json = obj == null ? "" : PackObject(obj, bIsEcrypting, bIsCompressData);
        }

        [DataMember(IsRequired = true)]
        public string Json
        {
            get { return _json; }
            set { _json = value; }
        }

        public string ToJson()
        {
            return Json;
        }
    }
}
