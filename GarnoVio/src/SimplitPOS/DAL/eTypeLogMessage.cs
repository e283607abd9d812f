namespace GarnoVio.EventosSP.Base.Enumerate.Old
{
    /// <summary>
    /// Error numbers of the logged SiTef configuration and transaction saves (SitefDAL); they are
    /// numbered in the order they appear.
    /// </summary>
    public enum eTypeLogMessage : byte
    {
        SimplitPOS_CaixaCtrl_PostConfigSitef = 1,
        SimplitPOS_CaixaCtrl_PostTransactSitef = 2
    }
}
