namespace GarnoVio.Project
{
    /// <summary>
    /// Query tracing switch of the BLLs (1: trace the SQL they run), from the "_TRAZA_QUERYS" setting.
    /// </summary>
    public static class TBase_DBHelper
    {
        public static int DEBUG { get { return THelperApp.CheckParameter("_TRAZA_QUERYS") ? 1 : 0; } }
    }
}
