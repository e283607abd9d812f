namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Error codes the controllers report with InternalServerError_EN (written from its callers in
    /// AdvacementController).
    /// </summary>
    public interface IGarnoVioCodeError
    {
        public enum Plataform
        {
            ServerIdentifyCode = 1
        }
    }
}
