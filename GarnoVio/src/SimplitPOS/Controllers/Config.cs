namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Error codes the controllers report (ConfigDBController; written from its callers).
    /// </summary>
    public static class Config
    {
        public const int CodeError500 = 500;
    }
}
