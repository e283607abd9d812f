namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Module flags the cash-box requests carry in IdModuleC (CashBoxController; written from its
    /// callers): Arqueo marks a cash count, any other value a reconciliation.
    /// </summary>
    public static class TFlags
    {
        public enum FlagsConciliate
        {
            Arqueo = 1
        }
    }
}
