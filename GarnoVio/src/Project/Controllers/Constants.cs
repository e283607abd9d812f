namespace GarnoVio.Project.BLL
{
    /// <summary>Texts of the Basic authentication filter; the realm is empty, as on every other controller.</summary>
    public static class Constants
    {
        public static class BasicAuthenticationStrings
        {
            public const string Realm = "";
        }
    }

    /// <summary>Names of the CORS policies the controllers ask for.</summary>
    public enum CORS
    {
        AllowAllHeaders
    }
}
