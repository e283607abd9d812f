namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Error codes the controllers report (ConfigDBController; written from its callers, the first
    /// commit does not hold it).
    /// </summary>
    public static class Config
    {
        public const int CodeError500 = 500;
    }
}
