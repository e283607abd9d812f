namespace GarnoVio.Spooler
{
    /// <summary>
    /// The value TVPOS passes as the station detail's language, as TSolvaTia_BLL does in the same
    /// call with TApp.APP_NAME_DEVELOPMENT_VALUE.
    /// </summary>
    public static class Produ
    {
        public const string Empre = TApp.APP_NAME_DEVELOPMENT_VALUE;
    }
}
