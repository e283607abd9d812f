namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Error codes the MultiCurrency actions report (written from its callers): failconG is the
    /// general failure of a currency request.
    /// </summary>
    public static class L
    {
        public const int failconG = 1;
    }
}
