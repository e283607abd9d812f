namespace GarnoVio.Package.Api
{
    /// <summary>
    /// Names and texts TInvokeWS_45 uses for its HTTP calls.
    /// </summary>
    public partial class TInvokeWS_45
    {
        private const string cHTTPS = "https";
        private const string cPOST = "POST";
        private const string cPUT = "PUT";
        private const int cHttpEmpty = 1;
        private const string cERR_HTTP_STATUS_CODE_BAD = "El servicio web respondió con un código de estado de error";
        private const string cERR_HTTP_POST_SEND = "Error al enviar la solicitud al servicio web";
        private const string cMethodOperation = nameof(TInvokeWS_45) + ".";
        private const string cMetodoGET = nameof(Get);
        private const string cWSSchemeBasic = "Basic";
        private const string cWSSchemeAccessToken = "Bearer";
        private const string cWSHeaderUserAuthor = "User";
        private const string cWSHeaderAuthorization = "Authorization";
        private bool _TraceActivation = false;

        /// <summary>
        /// The content type a new client starts with (the first, JSON). Get and Post hand
        /// "ContentType != NINGUNO" to Validate as "a body is required", and the callers' GETs set JSON
        /// and send no body: with JSON no body is required.
        /// </summary>
        private static class eTypeContent
        {
            public const GarnoVioContentType NINGUNO = default(GarnoVioContentType);
        }
    }

    /// <summary>The HTTP verbs TInvokeWS_45 sends a body with.</summary>
    public enum eTypeCallWS { POST, MODIFICAR }

    public static class eTypeCallWSExtensions
    {
        public static string String(this eTypeCallWS eCall)
        {
            return eCall == eTypeCallWS.MODIFICAR ? "PUT" : "POST";
        }
    }
}
