using System.Runtime.Serialization;

namespace TFHKAColVPEmision
{
    /// <summary>
    /// Data contract named by Evento.extras; no code reads its members, so it carries none.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ServiceSoap.Models.Response", Name = "ExtrasEvento")]
    public class ExtrasEvento
    {
    }
}
