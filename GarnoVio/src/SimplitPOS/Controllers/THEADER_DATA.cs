using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Keys of the values the auth filter leaves in HttpContext.Items (SitefController; written
    /// from its callers). aut is the caller's auth key.
    /// </summary>
    public static class THEADER_DATA
    {
        public const string aut = ConstSisSis.HEADER_KEY;
    }
}
