/*
 * WCF service contract. Each operation returns a RespuestaSolvaTia, except GenerarPaqueteCompra,
 * which returns a DataBlockSolvaTia.
 */
using static MerchantPOS.Objetos;
using System.ServiceModel;

namespace MerchantPOS.POS
{
    [ServiceContract]
    public interface ICliente
    {
        [OperationContract]
        RespuestaSolvaTia ObtenerSerial();

        [OperationContract]
        RespuestaSolvaTia CargarLLave(string llave);

        [OperationContract]
        RespuestaSolvaTia CargarLLaveTrabajo(string LlavePinPad);

        [OperationContract]
        RespuestaSolvaTia CompraSolvaTia(string LLavepublica, string LLavePrivada, string Cedula, decimal Monto, string LlavePinPad, TipoCuenta TipoCuenta);

        /// <summary>
        /// Builds a data block instead of completing the purchase; ProcesarRespuesta then takes a
        /// data block together with its host response.
        /// </summary>
        [OperationContract]
        DataBlockSolvaTia GenerarPaqueteCompra(string Cedula, decimal Monto, string LlavePinPad, TipoCuenta TipoCuenta, bool Anulacion, string Terminal);

        [OperationContract]
        RespuestaSolvaTia ProcesarRespuesta(string Datablock, string Respuesta);

        [OperationContract]
        RespuestaSolvaTia TestConexion();
    }
}
