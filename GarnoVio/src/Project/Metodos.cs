namespace GarnoVio.Project
{
    /// <summary>
    /// Answer of the card-code check of the receivables BLL: 1 when payments carry a card code.
    /// </summary>
    public static class Metodos
    {
        public const int Tarj = 1;
    }

    /// <summary>
    /// Names of the receivables payment statements: with or without the card code.
    /// </summary>
    public static class SQLStatements
    {
        public const string UPSAIPA = "UPSAIPA";
        public const string UPSAIPATARJ = "UPSAIPATARJ";
    }
}
