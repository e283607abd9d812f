namespace GarnoVio.Spooler
{
    /// <summary>
    /// The result codes, ticket states and messages TFenvalix_BLL uses; each is taken from its name
    /// and its use there.
    /// </summary>
    public partial class TFenvalix_BLL
    {
        private enum tRet
        {
            Ok = 0,
            NotExecute = 1,
            ErrorOpen = 2,
            ErrorPrinter = 3,
            Exception = 4
        }

        /// <summary>The printer's document state: a new ticket opens only when it is closed.</summary>
        private enum EstatusTicket
        {
            Cerrado = 0,
            Abierto = 1
        }

        private static class Message
        {
            public const string ErrorPuertoNoConfigurado = "Puerto de la impresora no configurado";
            public const string ErrorConectarPuerto = "Error al conectar el puerto de la impresora";
            public const string ErrorDesconectarPuerto = "Error al desconectar el puerto de la impresora";
            public const string ErrorDesmPuerto = "Error al liberar el puerto de la impresora";
            public const string ErrorImpresora = "Error en la impresora";
            public const string ErrorCerrarFactura = "Error al cerrar la factura";
            public const string ErrorCerrarCaja = "Error al cerrar la caja";
        }
    }
}
