namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Local settings of the image jobs (ImageDAL): where images are kept under the service folder, their
    /// extension, and the texts of the bulk-load log.
    /// </summary>
    public static class GarnoVioInformationLocal
    {
        public static string RutaSimplitPOSImage = "";
        public static string RutaSimplitPOSImageCategory = "/Images/Category/";
        public static string RutaSimplitPOSImageMassiveProd = "/Images/Products/";
        public static string RutaSimplitPOSImageMassiveServ = "/Images/Services/";
        public static string RutaSimplitPOSImageMassiveCategory = "/Images/Categories/";
        public static string RutaSimplitPOSImageMassiveMetodoPago = "/Images/PaymentMethods/";
        public static string ExtensionImg = ".png";
        public static string ExtensionLogDB = "Inicio Servicios";
        public static string ArchivoNoDefinido = "undefined";
        public static string ArchivoIncorrecto = "incorrect";
        public static string ArchivoExtIncorrecto = " - extension de archivo incorrecta";
        public static string BOffice = "00000";
        public static System.Globalization.CultureInfo CultureInfoConf = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>Image search service; no address is in the project, so the lookup answers with its own error until one is set.</summary>
        public static string EndpointImageApi = "";
        public static bool bActiveDebugAPP = false;
    }
}
