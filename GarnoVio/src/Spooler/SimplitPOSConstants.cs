namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Formats, culture and status codes of the ticket formats (Spooler/TPublic.Orders.cs, the only
    /// caller); each value is taken from its name and its use there.
    /// </summary>
    public static class Constants
    {
        public const string NUMBER_FORMAT_MONEY = "N2";
        public const string LANGUAGE_ESLA = "es-419";

        /// <summary>The maker whose printer prints the document itself, so the ticket lists no items.</summary>
        public const int DEVICE_FAB = (int)GarnoVio.Spooler.TFabricantes.FiscalPrinter;

        public enum ESTATUS
        {
            EXITO = 0,
            TIMEOUT = 1
        }
    }
}
