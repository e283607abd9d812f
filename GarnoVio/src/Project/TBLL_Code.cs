using System.Net;

namespace GarnoVio.Project
{
    /// <summary>
    /// Status a web-service call reports when it failed (the BCV rate lookup).
    /// </summary>
    public static class TBLL_Code
    {
        public const HttpStatusCode ErrorWS = HttpStatusCode.InternalServerError;
    }
}
