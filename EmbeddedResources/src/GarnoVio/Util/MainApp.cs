using System.Configuration;

namespace GarnoVio.Util
{
    /// <summary>
    /// Reads the configurator's settings (appSettings of its .exe.config).
    /// </summary>
    public static class MainApp
    {
        public static string SCFG(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
