namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Profile settings of the sale lines read by key (e.g. MVPOSO0022), from the shared app settings
    /// (AppSettingsShared); a key that is not set reads as 0.
    /// </summary>
    public static class sProfile
    {
        public static int keyToInt(string sKey)
        {
            return AppSettingsShared.GetKeyValue(sKey).Int();
        }
    }
}
