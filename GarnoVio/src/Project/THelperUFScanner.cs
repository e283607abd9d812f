namespace GarnoVio.Project
{
    /// <summary>
    /// Template type and message texts of the fingerprint capture (TFingerprintCap_BLL).
    /// </summary>
    public static class THelperUFScanner
    {
        /// <summary>Template format the scanner and matcher use (the reader's own format).</summary>
        public const int KEY_TEMPLATE_TYPE = 2001;

        public const string MSG_CAPTURE_AGAIN = "Capture la huella nuevamente.";
        public const string MSG_ERROR_CAPTURE = "Error al capturar la huella.";
        public const string MSG_NOT_CONNECTION = "No hay conexión con el lector de huellas";
        public const string MSG_ERROR_VALIDATE = "Error al validar la huella.";
        public const string MSG_FINGERPRINT_MATCH = "La huella ya está registrada.";
        public const string MSG_FINGERPRINT_MATCH_NOT = "La huella no coincide.";
        public const string MSG_FINGERPRINT_MATCH_OTHER_ID = "La huella está registrada con otro usuario.";
    }
}
