using System.Runtime.Serialization;

namespace TFHKAColVPEmision
{
    /// <summary>
    /// Data contract named by DocumentStatusResponse.historialDeEntregas; no code reads its
    /// members, so it carries none.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ServiceSoap.Models.Response", Name = "HistorialDeEntrega")]
    public class HistorialDeEntrega
    {
    }
}
