using System.ServiceModel;
using System.Threading.Tasks;

namespace TFHKAColVPEmision
{
    /// <summary>
    /// The e-invoice service's operations as the spooler calls them (send a document, ask for its
    /// state), written from its callers.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "TFHKAColVPEmision.IService")]
    public interface IService
    {
        [OperationContract(Action = "http://tempuri.org/IService/Enviar", ReplyAction = "http://tempuri.org/IService/EnviarResponse")]
        Task<DocumentResponse> EnviarAsync(string tokenEmpresa, string tokenPassword, FacturaGeneral factura, string adjuntos);

        [OperationContract(Action = "http://tempuri.org/IService/EstadoDocumento", ReplyAction = "http://tempuri.org/IService/EstadoDocumentoResponse")]
        Task<DocumentStatusResponse> EstadoDocumentoAsync(string tokenEmpresa, string tokenPassword, string documento);
    }

    /// <summary>SOAP client of the e-invoice service; the caller sets Endpoint.Address.</summary>
    public class ServiceClient : ClientBase<IService>, IService
    {
        public ServiceClient()
            : base(new BasicHttpBinding(BasicHttpSecurityMode.Transport) { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress("https://localhost/"))
        {
        }

        public Task<DocumentResponse> EnviarAsync(string tokenEmpresa, string tokenPassword, FacturaGeneral factura, string adjuntos)
            => Channel.EnviarAsync(tokenEmpresa, tokenPassword, factura, adjuntos);

        public Task<DocumentStatusResponse> EstadoDocumentoAsync(string tokenEmpresa, string tokenPassword, string documento)
            => Channel.EstadoDocumentoAsync(tokenEmpresa, tokenPassword, documento);
    }
}
