using System.Reflection;

namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// Settings the SimplitPOS controllers read by name (section "AppSettings" of appsettings.json,
    /// through <see cref="AppSettingsShared"/>). A key that is not there reads as "".
    /// </summary>
    public static class THelperAppSetting
    {
        /// <summary>Value of setting <paramref name="sKey"/>, or "" when it is not set.</summary>
        public static string GetValue(string sKey)
        {
            if (string.IsNullOrEmpty(sKey))
                return "";
            return AppSettingsShared.GetKeyValue(sKey);
        }

        /// <summary>
        /// Name the service reports in its errors: setting "ApplicationName", otherwise the name of
        /// the running program.
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                string sName = GetValue("ApplicationName");
                if (!string.IsNullOrEmpty(sName))
                    return sName;
                return (Assembly.GetEntryAssembly() ?? typeof(THelperAppSetting).Assembly).GetName().Name ?? "";
            }
        }
    }
}
