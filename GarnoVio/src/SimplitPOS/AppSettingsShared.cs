using System;
using System.Globalization;
using System.IO;
using Microsoft.Extensions.Configuration;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Settings shared by the SimplitPOS models (ConfigModel), read from section "AppSettings" of the
    /// service's appsettings.json beside the executable. A key that is not there reads as "".
    /// </summary>
    public static class AppSettingsShared
    {
        static readonly Lazy<IConfiguration> _config = new Lazy<IConfiguration>(() =>
            new ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true)
                .Build());

        public static string GetKeyValue(string sKey)
        {
            return _config.Value["AppSettings:" + sKey] ?? "";
        }
    }

    /// <summary>Conversions of setting texts; a text that is not a number gives 0.</summary>
    public static class AppSettingsSharedExtensions
    {
        public static int Int(this string sValue)
        {
            return int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;
        }

        public static decimal Decimal(this string sValue)
        {
            return decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal n) ? n : 0m;
        }
    }
}
