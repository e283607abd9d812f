namespace GarnoVio.Project
{
    /// <summary>
    /// Settings of the restaurant models (table service, environments, logout time) and of the
    /// offline-sale calls between stations.
    /// </summary>
    public static class Utilities
    {
        public static class Settings
        {
            /// <summary>Content type (JSON), authorization (Basic) and certificate check (accept the
            /// station's own certificate) of the calls that send offline sales to another station.</summary>
            public const int cContentType_HttpInvoke = (int)GarnoVio.Package.GarnoVioContentType.application_json;
            public const int cTypeAuthorizationWS_HttpInvoke = (int)GarnoVio.Package.TypeAuthorizationWS.Basic;
            public const bool bCertificateCustomValidation = true;

            /// <summary>The setting of appsettings.json as a number; 0 when absent.</summary>
            public static int GetValue(string sName)
            {
                return Jes.jdb_config(sName, 0);
            }
        }
    }
}
