namespace BraneNix.Entity
{
    /// <summary>
    /// Defaults of the script DAL. EntityLogTrace: an empty single-object result is recorded as not
    /// found (as the DAL's own effLogVacio default), so IsOk is false when no row came back.
    /// </summary>
    internal static class CoreDefaultSettings
    {
        public const bool EntityLogTrace = true;
    }
}
